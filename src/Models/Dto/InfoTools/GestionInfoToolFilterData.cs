/*
 * Builds the sorted query for a grid of ToolInfo entries, optionally limited to one agency. The
 * same IdAgence that filters the rows is also exposed as the resource identifier through
 * IResourceApiData. Unlike the client grid, the specification sets no paging values.
 */
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models.Dto.Filters;
using Hydra.Enum.Extents;
using Nabu.Data.Querying;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using Humbaba.Authorization;

namespace Dravotra.Communs.Models.Dto.InfoTools
{
    public class GestionInfoToolFilterData : ADataGridFilterData, IFilterData<ToolInfo>, IResourceApiData
    {
        public string IdAgence { get; set; }

        [JsonIgnore, IgnoreDataMember]
        public string[] IResourceIdentifiers { get { return [IdAgence]; } }

        public IFilterData GetNewFilterEmpty()
        {
            return new GestionInfoToolFilterData();
        }

        public Expression<Func<ToolInfo, object>> GetOrderByExpression()
        {
            if (OrderedBy == null)
            {
                return t => t.Id;
            }

            // Sort keys are ToolInfoData and GestionInfoToolData property names; AgenceName sorts
            // on the agency's NomBu, and unknown names sort by Id.
            return OrderField switch
            {
                nameof(ToolInfoData.Tool) => t => t.Tool,
                nameof(ToolInfoData.BaseUri) => t => t.BaseUri,
                nameof(GestionInfoToolData.AgenceName) => t => t.Agence.NomBu,
                nameof(ToolInfoData.IsActive) => t => t.IsActive,
                _ => u => u.Id
            };
        }

        public Specification<ToolInfo> GetSpecification()
        {
            var specs = new Specification<ToolInfo>();
            specs.OrderBy(GetOrderByExpression(), IsOrderByDescending);

            // Only the filter's agency when one is given; else every ToolInfo row matches.
            specs.Criteria = t => string.IsNullOrEmpty(IdAgence) || t.IdAgence == IdAgence;

            return specs;
        }

        /// <summary>
        /// Left empty, so IdAgence survives a reset.
        /// </summary>
        public void ReinitFilters()
        {
        }
    }
}
