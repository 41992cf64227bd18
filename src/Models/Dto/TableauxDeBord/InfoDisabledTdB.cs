using System.Text;

namespace Dravotra.Communs.Models.Dto.TableauxDeBord;

public class InfoDisabledTdB
{
    /// <summary>
    /// Starts empty so AnyInfos and BuildInfoMsg work even when the mapper never filled the list.
    /// </summary>
    public List<string> Users { get; set; } = [];

    /// <summary>
    /// Indique s'il y a des informations d'utilisation du tableau de bord en cours pour le tableau de bord source
    /// </summary>
    /// <returns><c>true</c> s'il existe des informations</returns>
    public bool AnyInfos() => Users.Any();

    /// <summary>
    /// Construit le message décrivant les utilisateurs qui utilisent encore le tableau de bord source
    /// </summary>
    /// <returns>Le message décrivant les utilisateurs qui seront affectés par la désactivation du tableau de bord source</returns>
    public string BuildInfoMsg()
    {
        StringBuilder sb = new();

        sb.AppendLine("Le tableau de bord est encore actif sur les utilisateurs ci-dessous :");

        // Users keep the order they were set in. An empty list still yields the header and the
        // question, so callers check AnyInfos first.
        foreach (string user in Users)
        {
            sb.AppendLine($"- {user}");
        }

        // Blank lines separate the user list, the warning and the question.
        sb.AppendLine();
        sb.AppendLine("Valider la désactivation retirera ces utilisateurs du tableaude de bord.");
        sb.AppendLine();
        sb.AppendLine("Voulez-vous continuer ?");

        return sb.ToString();
    }
}
