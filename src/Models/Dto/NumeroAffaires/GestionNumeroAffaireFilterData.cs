/*
 * Builds the query for the paged business number grid of one agency. GetSpecification combines an
 * ordering, chosen from the grid column name, with filter criteria built from the set fields. The
 * agency condition is always applied. Optional text, service and dashboard filters are added only
 * when set, and all conditions are joined with AND. ReinitFilters clears the optional filters,
 * while GetNewFilterEmpty returns a fresh instance.
 */
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models;
using Dravotra.Utilisateurs.Models.Dto.Filters;
using Hydra.LinQ;
using Nabu.Data.Querying;
using System.Linq.Expressions;

namespace Dravotra.Communs.Models.Dto.NumeroAffaires
{
    /// <summary>
    /// Filtre pour recuperer les numeros d'affaires
    /// </summary>
    public class GestionNumeroAffaireFilterData : ADataGridFilterData, IFilterData<NumeroAffaire>
    {
        /// <summary>
        /// Always filtered on, even when null, in which case only numbers whose agency id is null
        /// match.
        /// </summary>
        public string AgenceId { get; set; }

        /// <summary>
        /// Filtre sur le nom du numero d'affaire
        /// </summary>
        public string? NumeroAffaire { get; set; }

        /// <summary>
        /// Filtre sur les id de services
        /// </summary>
        public IEnumerable<string>? ServiceIds { get; set; }

        /// <summary>
        /// Filtre sur les Ids de TDB
        /// </summary>
        public IEnumerable<string>? TdbIds { get; set; }

        /// <summary>
        /// With no ordering set the grid sorts by Id; otherwise OrderField is matched against view
        /// model property names, so "Service" sorts by the service name of the dashboard, and any
        /// unknown column falls back to Id.
        /// </summary>
        public Expression<Func<NumeroAffaire, object>> GetOrderByExpression()
        {
            if (OrderedBy is null)
                return n => n.Id;

            Expression<Func<NumeroAffaire, object>> by;
            switch (OrderField)
            {
                case nameof(GestionNumeroAffaireViewModel.Numero): by = n => n.Name; break;
                case nameof(GestionNumeroAffaireViewModel.Description): by = n => n.Description; break;
                case nameof(GestionNumeroAffaireViewModel.Service): by = n => n.TableauDeBord.Service.Name; break;
                case nameof(GestionNumeroAffaireViewModel.CodeActivite): by = n => n.TableauDeBord.Code; break;
                case nameof(GestionNumeroAffaireViewModel.Creation): by = n => n.Creation; break;
                default: by = u => u.Id; break;
            }

            return by;
        }

        /// <summary>
        /// Ordering direction comes from IsOrderByDescending on the base filter.
        /// </summary>
        public Specification<NumeroAffaire> GetSpecification()
        {
            var spec = new Specification<NumeroAffaire>();

            spec.OrderBy(GetOrderByExpression(), IsOrderByDescending);

            spec.Criteria = GenerateCriteria();

            return spec;
        }

        /// <summary>
        /// Starts with the agency condition so the list is never empty when combined.
        /// </summary>
        protected Expression<Func<NumeroAffaire, bool>> GenerateCriteria()
        {
            List<Expression<Func<NumeroAffaire, bool>>> conditions =
            [
                c => c.IdAgence == AgenceId
            ];

            if (!string.IsNullOrWhiteSpace(NumeroAffaire))
            {
                // Lower-cases and trims the search text, so " AB1 " becomes "ab1" and matches
                // names such as "XAB123" regardless of case.
                var normalizeNumeroAffaire = NumeroAffaire.ToLower().Trim();
                conditions.Add(c => c.Name.ToLower().Contains(normalizeNumeroAffaire));
            }

            // A null or empty service list adds no condition, rather than one matching nothing.
            if (ServiceIds is not null && ServiceIds.Any())
            {
                conditions.Add(c => ServiceIds.Contains(c.TableauDeBord.ServiceId));
            }

            if (TdbIds is not null && TdbIds.Any())
                conditions.Add(c => TdbIds.Contains(c.TableauDeBordId));

            // Joins every condition with AND, so a row must satisfy the agency and each optional
            // filter that was set.
            return LinQUtils.CombineWithAnd<NumeroAffaire>([.. conditions]);
        }

        /// <summary>
        /// Leaves AgenceId and ordering untouched, so the grid stays on the same agency.
        /// </summary>
        public void ReinitFilters()
        {
            NumeroAffaire = null;
            ServiceIds = null;
            TdbIds = null;
        }

        public IFilterData GetNewFilterEmpty() => new GestionNumeroAffaireFilterData();
    }
}
