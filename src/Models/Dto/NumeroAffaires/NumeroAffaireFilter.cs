/*
 * Builds the selection used for deleting business numbers and for filtering them by agency, last
 * update and id list. Each optional field adds a condition only when set, and the conditions are
 * joined with AND. With no field set, the specification carries a null criteria.
 */
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models.Rights;
using BlazorParameter.Commons.Interfaces;
using Hydra.LinQ;
using Nabu.Data.Querying;
using System.Linq.Expressions;
using static Dravotra.Utilisateurs.Models.Rights.CommunsRights;

namespace Dravotra.Communs.Models.Dto.NumeroAffaires
{
    [ApiDelete<DeleteNumeroAffaire>]
    public class NumeroAffaireFilter : IFilter<NumeroAffaire>
    {
        public string[]? Ids { get; set; }
        public string? IdAgence { get; set; }

        public DateTime? LastUpdate { get; set; }

        public Specification<NumeroAffaire> GetSpecification()
        {
            // Stays null until a field adds a condition, so the first condition is used alone and
            // later ones are combined with it.
            Expression<Func<NumeroAffaire, bool>>? criteria = null;

            if (IdAgence != null)
            {
                criteria = s => s.IdAgence == IdAgence;
            }

            if (LastUpdate.HasValue)
            {
                // Matches when either the number itself or its dashboard changed at or after
                // LastUpdate.
                Expression<Func<NumeroAffaire, bool>> lastUpdateCriteria = s => s.Update >= LastUpdate || s.TableauDeBord.Update >= LastUpdate;
                criteria = criteria is null ? lastUpdateCriteria : LinQUtils.CombineWithAnd(criteria, lastUpdateCriteria);
            }

            // A null or empty id array adds no condition instead of matching nothing.
            if (Ids is { Length: > 0 })
            {
                Expression<Func<NumeroAffaire, bool>> intersectionCriteria = s => Ids.Contains(s.Id);
                criteria = criteria is null ? intersectionCriteria : LinQUtils.CombineWithAnd(criteria, intersectionCriteria);
            }

            return new()
            {
                Criteria = criteria
            };
        }
    }
}
