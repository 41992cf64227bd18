// Stand-in for the Utilisateurs rights and portal roles (Dravotra.Utilisateurs.Models.Rights, .Roles.Portail),
// which belong to the maker and are not served.

namespace Dravotra.Utilisateurs.Models.Rights
{
    /// <summary>A right, optionally tied to one resource by its identity value.</summary>
    public abstract class AbstractDravotraRight
    {
        public string? IdentityValue { get; set; }
    }

    public static class DravotraRightFactory<T> where T : AbstractDravotraRight, new()
    {
        /// <summary>A new right of type T carrying the given identity value.</summary>
        public static T InstantiateWithIdentityValue(string? identityValue) => new() { IdentityValue = identityValue };
    }

    public class AccesParametrageClients : AbstractDravotraRight { }

    /// <summary>The rights of the Communs resources.</summary>
    public static class CommunsRights
    {
        public class ReadClient : AbstractDravotraRight { }
        public class EditClient : AbstractDravotraRight { }
        public class DeleteClient : AbstractDravotraRight { }
        public class ReadNumeroAffaire : AbstractDravotraRight { }
        public class EditNumeroAffaire : AbstractDravotraRight { }
        public class DeleteNumeroAffaire : AbstractDravotraRight { }
        public class ReadEntrepriseExt : AbstractDravotraRight { }
        public class EditEntrepriseExt : AbstractDravotraRight { }
        public class DeleteEntrepriseExt : AbstractDravotraRight { }
        public class ReadPoste : AbstractDravotraRight { }
        public class EditPoste : AbstractDravotraRight { }
        public class DeletePoste : AbstractDravotraRight { }
        public class ReadTypeContrat : AbstractDravotraRight { }
        public class EditTypeContrat : AbstractDravotraRight { }
        public class DeleteTypeContrat : AbstractDravotraRight { }
        public class DeleteService : AbstractDravotraRight { }
        public class EditTableauDeBord : AbstractDravotraRight { }
        public class ReadUser : AbstractDravotraRight { }
    }
}

namespace Dravotra.Utilisateurs.Models.Roles.Portail
{
    public class RGestionnairePortail { }
    public class RSuperviseurPortail { }
    public class REvrivoPortail { }
    public class RRocPortail { }
}
