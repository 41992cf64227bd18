/*
 * Builds a query specification for Poste entities from optional filter values. Each value that is
 * set adds one predicate, and predicates are joined through LinQUtils.CombineWithAnd.
 */
using Nabu.Data.Querying;
using Dravotra.Utilisateurs.Models.Entities;
using System;
using System.Linq;
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Utilisateurs.Models.Rights;
using BlazorParameter.Commons.Interfaces;
using System.Linq.Expressions;
using Hydra.LinQ;

namespace Dravotra.Communs.Models.Dto.Poste {
    public class PosteFilter : IFilter<Utilisateurs.Models.Entities.Poste> {
        public string[] Ids{ get;set;}
        public string? IdAgence{ get;set;}

        public DateTime? LastUpdate { get; set; }

        public Specification<Utilisateurs.Models.Entities.Poste> GetSpecification()
        {
            // Stays null when no filter value is set, and the returned Specification then carries
            // no Criteria.
            Expression<Func<Utilisateurs.Models.Entities.Poste,bool>>? criteria = null;
			if (IdAgence != null) {
				// The lambda reads IdAgence from this filter, so a change to the property after
				// this call but before the query runs changes the result.
				criteria = s => s.IdAgence == IdAgence;
			}
			if (LastUpdate.HasValue) {
				Expression<Func<Utilisateurs.Models.Entities.Poste,bool>> specLastUpdate = s => s.Update >= LastUpdate;
				criteria = criteria == null ? specLastUpdate : LinQUtils.CombineWithAnd(criteria, specLastUpdate);
			}
            // A null or empty Ids array adds no predicate, rather than one that would match no
            // rows.
            if (Ids is not null and { Length:>0}) {
                Expression<Func<Utilisateurs.Models.Entities.Poste,bool>> idsCriteria = s => Ids.Contains(s.Id);
                criteria = (criteria == null? idsCriteria : LinQUtils.CombineWithAnd(criteria, idsCriteria));
            }


			return new Specification<Utilisateurs.Models.Entities.Poste> {
				Criteria = criteria
			};
        }
    }
}
