using System.Linq.Expressions;
using BlazorParameter.Commons.Interfaces;
using Nabu.Data.Querying;
using System.Linq;
using Dravotra.Utilisateurs.Models.Entities;
using Hydra.LinQ;
using System;

namespace Dravotra.Communs.Models.Dto.TypeDeContrat;

/// <summary>
/// Filtre Dto de recherche pour <see cref="Utilisateurs.Models.Entities.TypeContrat"/>.
/// </summary>
public class TypeContratFilter : IFilter<Utilisateurs.Models.Entities.TypeContrat>
{
    /// <summary>
    /// Identifiants des entités.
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

    /// <inheritdoc />
    public Specification<Utilisateurs.Models.Entities.TypeContrat> GetSpecification()
    {
        // Starts null so that a filter with no criteria gives a specification with no criteria.
        Expression<Func<Utilisateurs.Models.Entities.TypeContrat, bool>> expr = null;
        
        //Filtrer les types de contrats par agence
        if (IdAgence != null)
        {
            // A null IdAgence means no agency filter, so types of every agency are returned.
            expr = s => s.IdAgence == IdAgence;
        }
            
        //Verification de la date de dernière modification
        if(LastUpdate != null)
        {
            // Lower bound only, inclusive; there is no upper date here, unlike the user filter.
            Expression<Func<Utilisateurs.Models.Entities.TypeContrat, bool>> whereLastUpdate = s => s.Update >= LastUpdate;
            
            // Each step uses the new predicate alone when nothing came before, and otherwise ANDs
            // it, so the order of steps does not change the result.
            expr = expr == null ? whereLastUpdate : expr.CombineWithAnd(whereLastUpdate);
        }
        
        //Si on précise les identifiants
        if (Ids is { Length: > 0 })
        {
            // An empty Ids array adds no condition instead of matching nothing.
            Expression<Func<Utilisateurs.Models.Entities.TypeContrat, bool>> whereId = s => Ids.Contains(s.Id);
            expr = expr == null ? whereId : expr.CombineWithAnd(whereId);
        }

        // Criteria stays null when IdAgence, LastUpdate and Ids are all unset.
        return new Specification<Utilisateurs.Models.Entities.TypeContrat>{Criteria = expr};
    }
}
