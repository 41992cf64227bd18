/*
 * Projects a ToolInfo entry into its settings (base URI, active flag, tool kind and agency id),
 * with Mapper supplying the projection as an expression.
 */
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models.Entities;
using Nabu.Data.Querying;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Dravotra.Communs.Models.Dto.InfoTools
{
    public class ToolInfoData : ISelectMapper<ToolInfo, ToolInfoData>
    {
        public string BaseUri { get; set; }
        public bool IsActive { get; set; }
        public EDravotraTool Tool { get; set; }
        public string IdAgence { get; set; }

        [JsonIgnore, IgnoreDataMember]
        public Expression<Func<ToolInfo, ToolInfoData>> Mapper
        {
            get
            {
                // Tool keeps its EDravotraTool enum value here, while LogoutInfoToolData turns it
                // into description text.
                return t => new ToolInfoData()
                {
                    BaseUri = t.BaseUri,
                    IsActive = t.IsActive,
                    Tool = t.Tool,
                    IdAgence = t.IdAgence,
                };
            }
        }
    }
}
