using System;
using System.Collections.Generic;
using System.Text;
using Dravotra.Utilisateurs.Models.Entities;
using Nabu.Data.Querying;
using System.Linq;
using System.Linq.Expressions;

namespace Dravotra.Communs.Models.Dto.TableauxDeBord;

/// <summary>
/// Aggrège les informations utiles pour le toggle d'un TdB.
/// </summary>
public class InfoToggleTdB
{
    /// <summary>
    /// Les noms complet des personnes possédant le TdB.
    /// </summary>
    public List<string> Users { get; set; } = new();

    /// <summary>
    /// Le nom du service.
    /// </summary>
    public string ServiceName { get; set; }
    
    /// <summary>
    /// Le service est-il désactivé ?
    /// </summary>
    public bool ServiceDisabled { get; set; }

    /// <summary>
    /// Y-a-t-il des informations à donner sur un redémarage du TdB ?
    /// </summary>
    /// <returns></returns>
    public bool AnyEnabledInfos()
        => ServiceDisabled;

    /// <summary>
    /// Y-a-t-il des informations à donner sur une désactivation du TdB ?
    /// </summary>
    /// <returns></returns>
    public bool AnyDisabledInfos()
        => Users.Any();

    /// <summary>
    /// Construit le message d'information pour un redémarage du TdB.
    /// </summary>
    /// <returns></returns>
    public string BuildEnabledInfoMsg()
    {
        // The message names the disabled service; re-enabling is blocked while it stays disabled.
        StringBuilder msgBuilder = new();
        // AppendLine leaves a trailing newline at the end of the message.
        msgBuilder.AppendLine($"Le service \"{ServiceName}\" étant désactivé, vous ne pouvez réactiver ce tableau de bord");
        return msgBuilder.ToString();
    }
    
    /// <summary>
    /// Construit le message d'information pour une désactivation du TdB.
    /// </summary>
    /// <returns></returns>
    public string BuildDisabledInfoMsg()
    {
        // Meant for use when AnyDisabledInfos is true; with no users the header still prints with
        // an empty list.
        StringBuilder msgBuilder = new();

        // Users are listed in the order held, which the mapper sets to last name then first name.
        msgBuilder.AppendLine("Le tableau de bord est encore actif sur les utilisateurs ci-dessous :");
        foreach (string user in Users)
        {
            msgBuilder.AppendLine($"- {user}");
        }

        // Blank lines separate the list, the consequence and the question.
        msgBuilder.AppendLine();
        msgBuilder.AppendLine("Valider la désactivation retirera ce tableau de bord de ces utilisateurs.");
        msgBuilder.AppendLine();
        msgBuilder.AppendLine("Voulez-vous continuer ?");
        return msgBuilder.ToString();
    }
}

/// <summary>
/// Projects a dashboard into the toggle warning data inside the query.
/// </summary>
public class InfoToggleTdBMapper : ISelectMapper<TableauDeBord, InfoToggleTdB>
{
    /// <summary>
    /// Users is the list of people linked to the dashboard, formatted as "Nom Prenom";
    /// ServiceDisabled is the negation of the service's Enabled flag.
    /// </summary>
    public Expression<Func<TableauDeBord, InfoToggleTdB>> Mapper => tdb => new InfoToggleTdB
    {
        Users = tdb.UserTableauDeBordLinks.OrderBy(link => link.User.Nom).ThenBy(link => link.User.Prenom)
            .Select(link => $"{link.User.Nom} {link.User.Prenom}").ToList(),
        ServiceName = tdb.Service.Name,
        ServiceDisabled = !tdb.Service.Enabled
    };
}
