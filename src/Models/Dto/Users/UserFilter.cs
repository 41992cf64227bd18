using System;
using System.Linq.Expressions;
using BlazorParameter.Commons.Interfaces;
using Nabu.Data.Querying;
using System.Linq;
using Dravotra.Utilisateurs.Models.Entities;
using Hydra.LinQ;

namespace Dravotra.Communs.Models.Dto.Users
{
    /// <summary>
    /// Filtre Dto de recherche pour <see cref="User"/>.
    /// </summary>
    public class UserFilter : IFilter<User>
    {
        /// <summary>
        /// Identifiants des utilisateurs.
        /// </summary>
        public string[] Ids { get; set; }

        /// <summary>
        /// Identifiant de l'agence.
        /// </summary>
        public string IdAgence { get; set; }
        
        /// <summary>
        /// Date minimum de dernière mise à jour.
        /// </summary>
        public DateTime? LastUpdate { get; set; }
        
        /// <summary>
        /// Date maximum de dernière mise à jour.
        /// </summary>
        public DateTime? MaxUpdate { get; set; }
        
        /// <inheritdoc />
        public Specification<User> GetSpecification()
        {
            //Seul le personnel interne est concerné
            Expression<Func<User, bool>> expr = u =>
                u.UserType == UserType.PersonnelInterne;

            //Verification de la date de dernière modification
            if (LastUpdate != null)
            {
                // The true default is always replaced by one of the two branches below; it only
                // gives the variable a value.
                Expression<Func<User, bool>> whereLastUpdate = u => true;
                if (MaxUpdate != null)
                {
                    // With both bounds set, a user matches when the user row, any agency link or
                    // any dashboard was updated inside the closed range, so a change to a link
                    // alone still returns the user.
                    whereLastUpdate = u => 
                        (LastUpdate <= u.Update && u.Update <= MaxUpdate) ||
                        u.UserAgenceLinks.Any(l => LastUpdate <= l.Update && l.Update <= MaxUpdate) ||
                        u.TableauDeBords.Any(r => LastUpdate <= r.Update && r.Update <= MaxUpdate);
                }
                else
                {
                    // Without MaxUpdate the range is open-ended: anything updated at or after
                    // LastUpdate matches.
                    whereLastUpdate = u => 
                        (u.Update >= LastUpdate) ||
                        u.UserAgenceLinks.Any(l => l.Update >= LastUpdate) ||
                        u.TableauDeBords.Any(r => r.Update >= LastUpdate);
                }
                // Combined with AND, so the internal-staff rule always applies on top of the date
                // rule.
                expr = expr.CombineWithAnd(whereLastUpdate);
            }

            //Si on précise les identifiants
            if (Ids is { Length: > 0 })
            {
                // An empty Ids array is skipped by the test above, so it means no id filter rather
                // than no result.
                Expression<Func<User, bool>> whereId = s => Ids.Contains(s.Id);
                // expr is never null here because it starts with the internal-staff rule; the null
                // check only keeps the same pattern as the other filters.
                expr = expr == null ? whereId : expr.CombineWithAnd(whereId);
            }
            
            //Création de la spécification
            Specification<User> spec = new()
            {
                Criteria = expr
            };
            
            //Charger les liens avec l'agence seulement
            spec.Include(u => u.UserAgenceLinks.Where(ual => ual.IdAgence == IdAgence), false);
            
            // Only the links of IdAgence are loaded; a null IdAgence keeps links whose IdAgence is
            // null.
            return spec;
        }
    }
}
