// Stand-in for the Utilisateurs entities (Dravotra.Utilisateurs.Models.Entities), which belong to the maker
// and are not served: only the members the Communs filters and mappers read and write.

using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using Nabu.Data.Models;

namespace Dravotra.Utilisateurs.Models.Entities;

/// <summary>An entity that belongs to one agency.</summary>
public interface IAgencySpecificEntity { }

/// <summary>An entity that names its agency.</summary>
public interface IAgencySpecifiedEntity { }

public enum EDravotraTool
{
    [Description("VelteRia Planning")] VelteRiaPlanning,
    [Description("VelteRia Préférences")] VelteRiaPreferences,
    [Description("VelteRia RH Performance")] VelteRiaRhPerformance,
    [Description("Dravotra Utilisateurs")] DravotraUtilisateurs,
}

public enum UserType { PersonnelInterne, PersonnelExterne }

[Table("agences", Schema = "utilisateurs")]
public class Agence : Entity
{
    public string NomBu { get; set; } = "";
}

[Table("users", Schema = "utilisateurs")]
public class User : Entity
{
    public string Identifiant { get; set; } = "";
    public string? Email { get; set; }
    public string? PhoneNumber { get; set; }
    public string Nom { get; set; } = "";
    public string Prenom { get; set; } = "";
    public UserType UserType { get; set; }
    public string? IdAgencePrincipale { get; set; }
    public string? TypeContratId { get; set; }
    public string? EntrepriseExtId { get; set; }
    public string? PosteId { get; set; }
    public bool AllowPhoneEdit { get; set; }
    public List<UserAgenceLink> UserAgenceLinks { get; set; } = [];
    /// <summary>The dashboards the user is linked to through UserTableauDeBordLink.</summary>
    public List<TableauDeBord> TableauDeBords { get; set; } = [];
    public List<UserRole> Roles { get; set; } = [];
}

/// <summary>A role held by a user, optionally on one resource (e.g. an agency).</summary>
[Table("user_roles", Schema = "utilisateurs")]
public class UserRole : Entity
{
    public string IdUser { get; set; } = "";
    public string RoleFullName { get; set; } = "";
    public string? RoleIdentityValue { get; set; }
}

[Table("user_agence_links", Schema = "utilisateurs")]
public class UserAgenceLink : Entity
{
    public string IdUser { get; set; } = "";
    public string IdAgence { get; set; } = "";
    public string? IdService { get; set; }
    public bool Enabled { get; set; }
}

[Table("tableaux_de_bord", Schema = "utilisateurs")]
public class TableauDeBord : Entity
{
    public string Name { get; set; } = "";
    public string? Code { get; set; }
    public string IdAgence { get; set; } = "";
    public string? ServiceId { get; set; }
    [ForeignKey(nameof(ServiceId))]
    public Service? Service { get; set; }
    public string? IdReferent { get; set; }
    public string? IdManager { get; set; }
    public List<UserTableauDeBordLink> UserTableauDeBordLinks { get; set; } = [];
}

[Table("user_tableau_de_bord_links", Schema = "utilisateurs")]
public class UserTableauDeBordLink : Entity
{
    public string IdUser { get; set; } = "";
    public User User { get; set; } = null!;
    public string IdTableauDeBord { get; set; } = "";
    public TableauDeBord TableauDeBord { get; set; } = null!;
}

[Table("services", Schema = "utilisateurs")]
public class Service : Entity
{
    public string Name { get; set; } = "";
    public string IdAgence { get; set; } = "";
    public bool Enabled { get; set; }
    public decimal MontantMaxDelegation { get; set; }
    public string? IdChefService { get; set; }
    [ForeignKey(nameof(IdChefService))]
    public User? ChefService { get; set; }
}

[Table("postes", Schema = "utilisateurs")]
public class Poste : Entity
{
    public string Name { get; set; } = "";
    public string IdAgence { get; set; } = "";
}

[Table("types_contrat", Schema = "utilisateurs")]
public class TypeContrat : Entity
{
    public string Name { get; set; } = "";
    public string IdAgence { get; set; } = "";
    public string TagColorRGB { get; set; } = "";
}

[Table("entreprises_ext", Schema = "utilisateurs")]
public class EntrepriseExt : Entity
{
    public string Name { get; set; } = "";
    public string IdAgence { get; set; } = "";
}
