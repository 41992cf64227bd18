/*
 * Read-only projection of a Poste entity, exposing its agency identifier under the name AgenceId.
 */
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Utilisateurs.Models.Entities;
using Dravotra.Utilisateurs.Models.Rights;
using BlazorParameter.Commons.Interfaces;
using Nabu.Data.Querying;
using Nabu.Data.Models;
using System;
using System.Linq.Expressions;
using BlazorParameter.Commons.Attributes;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Dravotra.Communs.Models.Dto.Poste {
	[ApiRead<CommunsRights.ReadPoste>()]
	public class PosteReadData : IReadModel<Utilisateurs.Models.Entities.Poste,PosteReadData>,ISelectMapper<Utilisateurs.Models.Entities.Poste,PosteReadData> {
		public string Id { get; set; }
		public string Name { get; set; }
		/// <summary>
		/// Filled from the entity's IdAgence in Mapper.
		/// </summary>
		public string AgenceId { get; set; }
		/// <summary>
		/// The getter builds a new expression on each access; it is excluded from serialization.
		/// </summary>
		[JsonIgnore,IgnoreDataMember]
		public Expression<Func<Utilisateurs.Models.Entities.Poste,PosteReadData>> Mapper{get=>p => new PosteReadData {
			Id = p.Id,
			AgenceId = p.IdAgence,
			Name = p.Name
		};}
	}
}
