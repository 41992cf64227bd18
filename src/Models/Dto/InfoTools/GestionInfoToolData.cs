/*
 * Describes one tool entry of an agency for a management screen, built from a ToolInfo entity
 * through an expression mapper, with the agency id exposed as the resource identifier for
 * authorization checks.
 */
using Dravotra.Communs.Models.Entities;

using BlazorParameter.Commons.Interfaces;

using Humbaba.Authorization;
using Hydra.Enum.Extents;
using Nabu.Data.Models;
using Nabu.Data.Querying;


using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Dravotra.Communs.Models.Dto.InfoTools
{
    public class GestionInfoToolData:ISelectMapper<ToolInfo, GestionInfoToolData>, IResourceApiData
    {
        public string Id { get; set; }
        public string Tool { get; set; }
        public bool IsActive { get; set; }
        public string BaseUri { get; set; }
        public string EditUserUri { get; set; }
        public string AgenceName { get; set; }
        public string AgenceId { get; set; }

        /// <summary>
        /// Holds only the agency id, so access to this entry is decided by its agency; it is hidden
        /// from JSON and data-contract serialization.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public string[] IResourceIdentifiers => new[] { AgenceId };

        /// <summary>
        /// The tool enum value is turned into its description text, and the agency name is read
        /// through the Agence navigation.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public Expression<Func<ToolInfo, GestionInfoToolData>> Mapper => t => new GestionInfoToolData
        {
            Id = t.Id,
            Tool = t.Tool.GetDescription(),
            IsActive = t.IsActive,
            BaseUri = t.BaseUri,
            EditUserUri = t.EditUserUri,
            AgenceName =t.Agence.NomBu,
            AgenceId = t.IdAgence
        };

    }


}
