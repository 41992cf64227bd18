/*
 * Projects a dashboard into an InfoDisabledTdB whose Users list holds a "Nom Prenom" string for
 * each linked user, sorted by last name, then first name.
 */
using Dravotra.Utilisateurs.Models.Entities;
using Nabu.Data.Querying;
using System.Linq.Expressions;

namespace Dravotra.Communs.Models.Dto.TableauxDeBord;

public class InfoDisabledTdBMapper : ISelectMapper<TableauDeBord, InfoDisabledTdB>
{
    /// <summary>
    /// For example, links to Martin Paul and Durand Anne yield "Durand Anne", then "Martin Paul".
    /// </summary>
    public Expression<Func<TableauDeBord, InfoDisabledTdB>> Mapper
        => tdb => new InfoDisabledTdB()
        {
            Users = tdb
                .UserTableauDeBordLinks
                .OrderBy(link => link.User.Nom)
                .ThenBy(link => link.User.Prenom)
                .Select(link => string.Format("{0} {1}", link.User.Nom, link.User.Prenom))
                .ToList()
        };
}
