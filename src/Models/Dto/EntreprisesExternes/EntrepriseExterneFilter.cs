/*
 * Builds a criteria-only specification for external companies from an optional non-empty id list
 * and an optional minimum update date, ANDed together when both are set.
 */
using Dravotra.Utilisateurs.Models.Entities;
using BlazorParameter.Commons.Interfaces;
using Hydra.LinQ;
using Nabu.Data.Querying;
using System.Linq.Expressions;

namespace Dravotra.Communs.Models.Dto.EntreprisesExternes
{
    public class EntrepriseExterneFilter : IFilter<EntrepriseExt>
    {
        public string[] Ids { get; set; }
        public DateTime? LastUpdate { get; set; }

        public Specification<EntrepriseExt> GetSpecification()
        {
            Expression<Func<EntrepriseExt, bool>> exp = null;

            if (Ids is not null && Ids.Length > 0)
            {
                Expression<Func<EntrepriseExt, bool>> expType = (s) => Ids.Contains(s.Id);

                // exp is always null here, so expType is taken as it is; the ternary only matters
                // in the next block.
                exp = exp == null ? expType : LinQUtils.CombineWithAnd(exp, expType);
            }

            if (LastUpdate is not null)
            {
                Expression<Func<EntrepriseExt, bool>> expType = (s) => s.Update >= LastUpdate;
                exp = exp == null ? expType : LinQUtils.CombineWithAnd(exp, expType);
            }

            // Criteria stays null when neither field is set.
            return new Specification<EntrepriseExt>() { Criteria = exp };
        }
    }
}
