/*
 * Projects a tool entry into a logout view made of the tool's description text, its logout URI and
 * its agency name.
 */
using Dravotra.Communs.Models.Entities;
using Hydra.Enum.Extents;
using Nabu.Data.Querying;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Dravotra.Communs.Models.Dto.InfoTools
{
    public class LogoutInfoToolData : ISelectMapper<ToolInfo, LogoutInfoToolData>
    {
        public string Tool { get; set; }

        public string LogoutUri{get;set;}

        public string Agence { get; set; }

        [JsonIgnore, IgnoreDataMember]
        public Expression<Func<ToolInfo, LogoutInfoToolData>> Mapper
        {
            get
            {
                // Tool becomes its enum description string, and Agence is the navigated agency's
                // NomBu, not its id.
                return t => new LogoutInfoToolData()
                {
                    Tool = t.Tool.GetDescription(),
                    LogoutUri = t.LogoutUri,
                    Agence = t.Agence.NomBu
                };
            }
        }
    }
}
