/*
 * Maps between the Poste entity and its parameter-screen model. GetEntity creates an entity from
 * the model, EntityUpdater applies edits to an existing entity, and Mapper turns stored entities
 * back into models for reading. Rights types are attached per operation through the class
 * attributes.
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
	[ApiCreate<CommunsRights.EditPoste>()]
	[ApiRead<CommunsRights.ReadPoste>()]
	[ApiUpdate<CommunsRights.EditPoste>()]
	[ApiDelete<CommunsRights.DeletePoste>()]
	[ParameterAdd()]
	public class PosteParametrageModel : AbstractParametrable<Utilisateurs.Models.Entities.Poste, PosteParametrageModel> {
		[ParameterEdit(EParameterType.Text, "Nom",EParameterDisplayType.EditDataCell),ParameterRequired]
		public string Name { get; set; } = "";

		public override string Id { get; set; }

		[ParameterRequired]
		public string IdAgence { get; set; }

		public override async Task<Utilisateurs.Models.Entities.Poste> GetEntity() {
			return new Utilisateurs.Models.Entities.Poste() {
				Name = Name,
				IdAgence = IdAgence
			};
		}

		public override void EntityUpdater(Utilisateurs.Models.Entities.Poste entity) {
			// Only Name changes on update; Id and IdAgence of the stored entity are left as they
			// were.
			entity.Name = Name;
		}

		/// <summary>
		/// Kept as an expression tree rather than a compiled delegate, so a LINQ query provider can
		/// translate the projection into its own query.
		/// </summary>
		[JsonIgnore,IgnoreDataMember]
		public override Expression<Func<Utilisateurs.Models.Entities.Poste,PosteParametrageModel>> Mapper =>p => new PosteParametrageModel {
			Id=p.Id,
			Name = p.Name,
			IdAgence = p.IdAgence
		};
	}
}
