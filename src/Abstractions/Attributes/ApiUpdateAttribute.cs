using Dravotra.Utilisateurs.Models.Rights;

namespace Dravotra.Communs.Abstractions.Attributes;


/// <summary>
/// Non-generic base so an update attribute can be looked up on a method whatever its right type
/// argument is.
/// </summary>
public abstract class ApiUpdateAttribute : Attribute
{
    /// <summary>
    /// The right is built per call from resourceValue, so each call gets its own instance tied to
    /// that identity.
    /// </summary>
    public abstract AbstractDravotraRight GetUpdateRight(string? resourceValue = null);
}

/// <summary>
/// Cet attribut permet d'indiquer le droit requis d'une méthode d'un controller surchargeant l'action de update prévue pour le resourceType du controller.<br/>
/// </summary>
/// <typeparam name="TUpdate">Le type du droit</typeparam>
public class ApiUpdateAttribute<TUpdate> : ApiUpdateAttribute where TUpdate : AbstractDravotraRight, new()
{
    /// <summary>
    /// Récupérer un nouveau droit de update selon le type du droit renseigné au constructeur de l'attribut et l'identité fournie du resourcetype.
    /// </summary>
    /// <param name="resourceValue">Identité du resourcetype désiré</param>
    /// <returns>Le droit créé selon ces paramètres.</returns>
    public override AbstractDravotraRight GetUpdateRight(string? resourceValue = null) => 
        DravotraRightFactory<TUpdate>.InstantiateWithIdentityValue(resourceValue);
}
