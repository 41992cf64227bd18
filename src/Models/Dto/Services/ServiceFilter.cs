/*
 * Builds a filtered and optionally sorted query specification for Service entities. Agency,
 * last-update date, an Ids list and a set of enabled states each add a predicate when set. The
 * OrderedBy text is then parsed to choose a sort. The filter can also hand out a blank copy of
 * itself and reset its state selection.
 */
using Nabu.Data.Querying;
using Dravotra.Utilisateurs.Models.Dto.Filters;
using Dravotra.Utilisateurs.Models.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using Dravotra.Utilisateurs.Models.Rights;
using BlazorParameter.Commons.Interfaces;
using Dravotra.Communs.Abstractions.Attributes;
using System.Linq.Expressions;
using Hydra.LinQ;
using BlazorParameter.Commons.Attributes;

namespace Dravotra.Communs.Models.Dto.Services {
	[ApiDelete<CommunsRights.DeleteService>()]
	public class ServiceFilter : IFilter<Service>,IFilterData {
		public string[] Ids { get; set; }
		public string? IdAgence { get; set; }

		public DateTime? LastUpdate { get; set; }

		public string OrderedBy { get; set; }

		public string OrderField => OrderedBy?.Split(" ")[0].Replace("@", "");
		public bool IsOrderByDescending => OrderedBy?.Contains("desc") ?? false;

		public IFilterData GetNewFilterEmpty() {
			// The new filter has only default values, including an empty Etats.
			return new ServiceFilter();
		}

		public Specification<Service> GetSpecification()
		{
			Expression<Func<Service, bool>>? criteria = null;
			if (IdAgence != null) {
				criteria = s => s.IdAgence == IdAgence;
			}
			if (LastUpdate.HasValue) {
				Expression<Func<Service,bool>> specLastUpdate = s => s.Update >= LastUpdate;
				criteria = criteria == null ? specLastUpdate : LinQUtils.CombineWithAnd(criteria, specLastUpdate);
			}
            if (Ids is not null and { Length:>0}) {
                Expression<Func<Service,bool>> idsCriteria = s => Ids.Contains(s.Id);
                criteria = (criteria == null? idsCriteria : LinQUtils.CombineWithAnd(criteria, idsCriteria));
            }
			// Each value in Etats is matched against Enabled: [true] keeps enabled services,
			// [true, false] keeps both, and an empty set adds no predicate.
			if(Etats!=null&& Etats.Any()) {
				Expression<Func<Service,bool>> specEtat= service => Etats.Contains(service.Enabled);
				criteria = criteria == null? specEtat:LinQUtils.CombineWithAnd(criteria, specEtat);
            }
            Specification<Service> spec = new Specification<Service> {
                Criteria = criteria
			};
			// A field name that matches no case leaves the specification unsorted.
			switch(OrderField) {
				case "Name":
					spec.OrderBy(t => t.Name, IsOrderByDescending);
					break;
				case "ChefServiceName":
					// Sorts by the chief's last name and then first name, both in the same
					// direction.
					spec.OrderBy(t => t.ChefService.Nom, IsOrderByDescending).ThenBy(t => t.ChefService.Prenom, IsOrderByDescending);
					break;
				case "MontantMaxDelegation":
					spec.OrderBy(t => t.MontantMaxDelegation, IsOrderByDescending);
					break;
				case "Enabled":
					spec.OrderBy(t => t.Enabled, IsOrderByDescending);
					break;
			}

			return spec;
		}

		public IEnumerable<bool> Etats { get; set; } = [];

        public void ReinitFilters() {	
           // Only the enabled-state selection is cleared; Ids, IdAgence, LastUpdate and OrderedBy
           // keep their values.
           Etats =[];
        }
    }
}
