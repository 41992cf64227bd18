using Dravotra.Communs.Models.Entities;
using BlazorParameter.Commons.Interfaces;
using Hydra.LinQ;
using Nabu.Data.Querying;
using System.Linq.Expressions;

namespace Dravotra.Communs.Models.Dto.Clients
{
    /// <summary>
    /// Peut contenir un sous-ensemble de critères relatifs aux clients.
    /// </summary>
    public class ClientFilter : IFilter<Client>
    {
        /// <summary>
        /// L'identifiant d'un ou plusieurs clients.
        /// </summary>
        public string[] Ids { get; set; }

        /// <summary>
        /// L'identifiant de l'agence des clients.
        /// </summary>
        public string IdAgence { get; set; }

        public DateTime? LastUpdate { get; set; }

        /// <summary>
        /// Each set field adds a condition joined with AND; with none set Criteria stays null.
        /// </summary>
        public Specification<Client> GetSpecification()
        {
            Expression<Func<Client, bool>> exp = null;
            
            // Si IdAgence est renseigné, ajouter le filtre
            if (IdAgence != null)
            {
                // Assigned directly because this is always the first condition when present.
                exp = s => s.IdAgence == IdAgence;
            }

            // Si LastUpdate est renseigné, ajouter le filtre combiné avec AND
            if (LastUpdate is not null)
            {
                // Inclusive bound, so a client updated exactly at LastUpdate still matches.
                Expression<Func<Client, bool>> lastUpdateExp = s => s.Update >= LastUpdate;
                exp = exp == null ? lastUpdateExp : LinQUtils.CombineWithAnd(exp, lastUpdateExp);
            }

            // Si Ids n'est pas vide, ajouter le filtre combiné avec AND
            if (Ids?.Length > 0)
            {
                Expression<Func<Client, bool>> idsExp = s => Ids.Contains(s.Id);
                exp = exp == null ? idsExp : LinQUtils.CombineWithAnd(exp, idsExp);
            }

            return new Specification<Client> { Criteria = exp };
        }
    }

}
