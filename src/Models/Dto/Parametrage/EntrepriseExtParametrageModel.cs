/*
 * Maps between the EntrepriseExt entity and the parameter-screen model. GetEntity builds a new
 * entity when one is created, EntityUpdater copies the edited fields onto an existing entity when
 * it is updated, and Mapper projects stored entities back into this model when they are read. The
 * class attributes pair each API operation with a rights type.
 */
using Dravotra.Utilisateurs.Models.Entities;
using BlazorParameter.Commons.Attributes;
using BlazorParameter.Commons.Enums;
using BlazorParameter.Commons.Interfaces;
using Dravotra.Utilisateurs.Models.Rights;
using System.Linq.Expressions;
using System.Text.Json.Serialization;
using System.Runtime.Serialization;
using System;
using Dravotra.Communs.Abstractions.Attributes;
using Nabu.Data.Models;
using System.Threading.Tasks;

namespace Dravotra.Communs.Models.Dto.Parametrage {
	[ApiCreate<CommunsRights.EditEntrepriseExt>()]
	[ApiRead<CommunsRights.ReadEntrepriseExt>()]
	[ApiUpdate<CommunsRights.EditEntrepriseExt>()]
	[ApiDelete<CommunsRights.DeleteEntrepriseExt>()]
	[ParameterAdd()]
	public class EntrepriseExtParametrageModel : AbstractParametrable<EntrepriseExt, EntrepriseExtParametrageModel> {

		public override string Id { get; set; }

		[ParameterEdit(EParameterType.Text, "Nom",EParameterDisplayType.EditDataCell),ParameterRequired]
		public string Name { get; set; }
		[ParameterRequired]
		public string IdAgence { get; set; }

		public override async Task<EntrepriseExt> GetEntity() {
			// Id is not set here; only the name and agency are carried into the new entity.
			return new EntrepriseExt() {
				Name = Name,
				IdAgence = IdAgence
			};
		}

		public override void EntityUpdater(EntrepriseExt entity) {
			// Only Name is copied, so the entity's IdAgence keeps the value it was given at
			// creation even if the model carries a different one.
			entity.Name = Name;
		}

		/// <summary>
		/// Hidden from JSON and data-contract serialization so that only the data properties
		/// travel.
		/// </summary>
		[JsonIgnore,IgnoreDataMember]
		public override Expression<Func<EntrepriseExt,EntrepriseExtParametrageModel>> Mapper =>e => new EntrepriseExtParametrageModel {
			Id=e.Id,
			Name = e.Name,
			IdAgence = e.IdAgence
		};
	}
}
