/*
 * Maps between the TypeContrat entity and its parameter-screen model, which adds a colour tag to
 * the name and agency. GetEntity builds a new entity from the model, EntityUpdater applies the two
 * editable fields to an existing one, and Mapper projects stored entities back into models.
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
using System.Threading.Tasks;
using Dravotra.Communs.Abstractions.Attributes;

namespace Dravotra.Communs.Models.Dto.Parametrage {
	[ApiCreate<CommunsRights.EditTypeContrat>()]
	[ApiRead<CommunsRights.ReadTypeContrat>()]
	[ApiUpdate<CommunsRights.EditTypeContrat>()]
	[ApiDelete<CommunsRights.DeleteTypeContrat>()]
	[ParameterAdd()]
	public class TypeContratParametrageModel : AbstractParametrable<TypeContrat, TypeContratParametrageModel> {
		[ParameterEdit(EParameterType.Text, "Nom",EParameterDisplayType.EditDataCell),ParameterRequired]
		public string Name { get; set; } = "";

		[ParameterEdit(EParameterType.Color, "Couleur",EParameterDisplayType.EditDataCell),ParameterRequired]
		public string TagColorRGB { get; set; } = "#000";

		public override string Id { get; set; }

		[ParameterRequired]
		public string IdAgence { get; set; }

		public override async Task<TypeContrat> GetEntity() {
			return new TypeContrat() {
				Name = Name,
				IdAgence = IdAgence,
				TagColorRGB = TagColorRGB
			};
		}

		public override void EntityUpdater(TypeContrat entity) {
			// Name and colour are both updated, but IdAgence is not, so a contract type stays with
			// the agency it was created under.
			entity.Name = Name;
			entity.TagColorRGB = TagColorRGB;
		}

		[JsonIgnore,IgnoreDataMember]
		public override Expression<Func<TypeContrat,TypeContratParametrageModel>> Mapper =>t => new TypeContratParametrageModel {
			Id=t.Id,
			Name = t.Name,
			IdAgence = t.IdAgence,
			TagColorRGB=t.TagColorRGB
		};
	}
}
