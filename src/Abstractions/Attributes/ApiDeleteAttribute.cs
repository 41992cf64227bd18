using Dravotra.Utilisateurs.Models.Rights;

namespace Dravotra.Communs.Abstractions.Attributes;


/// <summary>
/// Non-generic base so a delete attribute can be found and called on a method whatever its right
/// type is.
/// </summary>
public abstract class ApiDeleteAttribute : Attribute
{
    /// <summary>
    /// With no resourceValue, the right is still created, only without a resource identity value.
    /// </summary>
    public abstract AbstractDravotraRight GetDeleteRight(string? resourceValue = null);
}

/// <summary>
/// Cet attribut permet d'indiquer le droit requis d'une méthode d'un controller surchargeant l'action de delete prévue pour le resourceType du controller.<br/>
/// </summary>
/// <typeparam name="TDelete">Le type du droit</typeparam>
public class ApiDeleteAttribute <TDelete>: ApiDeleteAttribute where TDelete : AbstractDravotraRight, new()
{
    /// <summary>
    /// Récupérer un nouveau droit de delete selon le type du droit renseigné au constructeur de l'attribut et l'identité fournie du resourcetype.
    /// </summary>
    /// <param name="resourceValue">Identité du resourcetype désiré</param>
    /// <returns>Le droit créé selon ces paramètres.</returns>
    public override AbstractDravotraRight GetDeleteRight(string? resourceValue = null) =>
        DravotraRightFactory<TDelete>.InstantiateWithIdentityValue(resourceValue);
}
