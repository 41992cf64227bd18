/*
 * Builds the sorted, paged and filtered query for a client management grid, under the DeleteClient
 * right. GetSpecification combines the ordering from GetOrderByExpression, the predicate from
 * GenerateCriteria and the paging values inherited from ADataGridFilterData. The predicate ANDs an
 * optional id list with a case-insensitive text search over name, details, creator and agency
 * name.
 */
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models.Dto.Filters;
using static Dravotra.Utilisateurs.Models.Rights.CommunsRights;
using BlazorParameter.Commons.Interfaces;
using Hydra.LinQ;
using Humbaba.Authorization;
using Nabu.Data.Querying;
using System.Linq.Expressions;

namespace Dravotra.Communs.Models.Dto.Clients
{
    [ApiDelete<DeleteClient>]
    public class GestionClientFilterData : ADataGridFilterData, IFilterData<Client>, IFilter<Client>
    {
        public string[] Ids { get; set; }
        public string Multicritere { get; set; }

        public Expression<Func<Client, object>> GetOrderByExpression()
        {
            // With no sort column, rows are ordered by Id, so pages follow a fixed order.
            if (OrderedBy == null)
            {
                return e => e.Id;
            }

            // OrderField names a GestionClientViewModel property: Description sorts on Details,
            // AgenceName sorts on the agency's NomBu, and any unknown name falls back to Id.
            return OrderField switch
            {
                nameof(GestionClientViewModel.Name) => c => c.Name,
                nameof(GestionClientViewModel.Description) => c => c.Details,
                nameof(GestionClientViewModel.AgenceName) => c => c.Agence.NomBu,
                nameof(GestionClientViewModel.Createur) => c => c.Createur,
                _ => u => u.Id
            };
        }

        public Specification<Client> GetSpecification()
        {
            var specs = new Specification<Client>();

            specs.OrderBy(GetOrderByExpression(), IsOrderByDescending);
            specs.Criteria = GenerateCriteria();
            specs.Take = PageSize;
            specs.Skip = Skip;
            specs.IsPagingEnabled = true;

            return specs;
        }

        protected Expression<Func<Client, bool>> GenerateCriteria()
        {
            var conditions = new List<Expression<Func<Client, bool>>>();

            // An empty but non-null array is still added, so it matches no client.
            if (Ids != null)
            {
                Expression<Func<Client, bool>> idsCondition = c => Ids.Contains(c.Id);
                conditions.Add(idsCondition);
            }

            if (!string.IsNullOrWhiteSpace(Multicritere))
            {
                // The term is lowered and trimmed once, and each column is lowered in the query,
                // so " ABC " matches "abc".
                string normalizeMulticritere = Multicritere.ToLower().Trim();
                Expression<Func<Client, bool>> multicritereCondition = c => c.Name.ToLower().Contains(normalizeMulticritere)
                                                                        || c.Details.ToLower().Contains(normalizeMulticritere)
                                                                        || c.Createur.ToLower().Contains(normalizeMulticritere)
                                                                        || c.Agence.NomBu.ToLower().Contains(normalizeMulticritere);
                conditions.Add(multicritereCondition);
            }

            // With no condition, a match-all predicate is returned, so CombineWithAnd never
            // receives an empty array.
            if (!conditions.Any())
            {
                return c => true;
            }

            return LinQUtils.CombineWithAnd(conditions.ToArray());
        }

        public void ReinitFilters()
        {
            // Only the search text is cleared; Ids keeps its value.
            Multicritere = null;
        }

        public IFilterData GetNewFilterEmpty()
        {
            return new GestionClientFilterData();
        }
    }
}
