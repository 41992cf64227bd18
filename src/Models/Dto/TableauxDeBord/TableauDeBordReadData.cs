namespace Dravotra.Communs.Models.Dto.TableauxDeBord;

/// <summary>
/// Dto de lecture pour les tableaux de bord.
/// </summary>
public class TableauDeBordReadData
{
    /// <summary>
    /// Identifiant du tableau de bord.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Code du tableau de bord.
    /// </summary>
    public string Code { get; set; }

    /// <summary>
    /// Nom du tableau de bord.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Identifiant du service.
    /// </summary>
    public string ServiceId { get; set; }

    /// <summary>
    /// Identifiant du manager.
    /// </summary>
    public string ManagerId { get; set; }

    /// <summary>
    /// Identifiant du référent.
    /// </summary>
    public string ReferentId { get; set; }

    /// <summary>
    /// Identifiant de l'agence.
    /// </summary>
    public string IdAgence { get; set; }

    /// <summary>
    /// Le tableau de bord est-il le tableau de bord de référent de l'agence ?
    /// </summary>
    public bool IsReferent { get; set; }
}
