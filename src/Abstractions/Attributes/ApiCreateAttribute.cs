/*
 * Declares a create right on a type; the abstract base lets callers fetch it without knowing the
 * right's generic type.
 */
using Dravotra.Utilisateurs.Models.Rights;

namespace Dravotra.Communs.Abstractions.Attributes;


public abstract class ApiCreateAttribute : Attribute
{
    public abstract AbstractDravotraRight GetCreateRight(string? resourceValue = null);
}

public class ApiCreateAttribute<TCreate> : ApiCreateAttribute where TCreate : AbstractDravotraRight, new()
{
    /// <summary>
    /// Delegates to the factory with resourceValue, which is null by default.
    /// </summary>
    public override AbstractDravotraRight GetCreateRight(string? resourceValue = null) => 
        DravotraRightFactory<TCreate>.InstantiateWithIdentityValue(resourceValue);
}
