using Dravotra.Utilisateurs.Models.Rights;

namespace Dravotra.Communs.Abstractions.Attributes;


/// <summary>
/// Non-generic base so callers can find any read attribute by reflection without knowing the right
/// type.
/// </summary>
public abstract class ApiReadAttribute : Attribute
{
    /// <summary>
    /// resourceValue defaults to null, so a right can be built without a specific resource
    /// identity.
    /// </summary>
    public abstract AbstractDravotraRight GetReadRight(string? resourceValue = null);
}

/// <summary>
/// Cet attribut permet d'indiquer le droit requis d'une méthode d'un controller surchargeant l'action de read prévue pour le resourceType du controller.<br/>
/// </summary>
/// <typeparam name="TRead">Le type du droit</typeparam>
public class ApiReadAttribute<TRead> : ApiReadAttribute where TRead : AbstractDravotraRight, new()
{
    /// <summary>
    /// Récupérer un nouveau droit de read selon le type du droit renseigné au constructeur de l'attribut et l'identité fournie du resourcetype.
    /// </summary>
    /// <param name="resourceValue">Identité du resourcetype désiré</param>
    /// <returns>Le droit créé selon ces paramètres.</returns>
    public override AbstractDravotraRight GetReadRight(string? resourceValue = null) =>
        DravotraRightFactory<TRead>.InstantiateWithIdentityValue(resourceValue);
}
