using Dravotra.Utilisateurs.Models.Entities;
using Microsoft.EntityFrameworkCore;
using Nabu.Data.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dravotra.Communs.Models.Entities;

/// <summary>
/// Unique on tool and agency, so each agency holds at most one settings row per tool.
/// </summary>
[Table("tools_infos",Schema ="communs")]
[Index(nameof(Tool), nameof(IdAgence), IsUnique = true)]
public class ToolInfo : Entity, IAgencySpecificEntity, IAgencySpecifiedEntity
{
    /// <summary>
    /// the target tool (ex: velteRiaPlanning, velteRiaPreferences, velteRiaRhPerformance or DravotraUtilisateurs). Note that a given ToolInfo always apply to all tools of the same type, until there is a specific ToolInfo for a given tool (disambiguated by IdAgence)
    /// </summary>
    public EDravotraTool Tool { get; set; }
 
    public string IdAgence { get; set; }
    [ForeignKey(nameof(IdAgence))]
    public Agence Agence { get; set; }
    public bool IsActive { get; set; }
    /// <summary>
    /// base URI of the tool but not including any path (except if not in root folder of the webserver)
    /// </summary>
    public string BaseUri { get; set; }
    /// <summary>
    /// Logout address kept apart from BaseUri, which carries no path.
    /// </summary>
    public string LogoutUri { get; set; }
    public string EditUserUri { get; set; }
    /// <summary>
    /// a note on how the other properties were set
    /// </summary>
    public bool HasBeenManuallyOverridden { get; set; }
}
