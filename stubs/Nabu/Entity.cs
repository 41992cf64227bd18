// Stand-in for the maker's data layer (Nabu.Data.Models), which is not served: the base of every entity.

namespace Nabu.Data.Models;

/// <summary>
/// Base entity: a new instance gets its own Id and its creation and update dates (UTC).
/// </summary>
public abstract class Entity
{
    public string Id { get; set; } = Guid.NewGuid().ToString();
    public DateTime Creation { get; set; } = DateTime.UtcNow;
    public DateTime Update { get; set; } = DateTime.UtcNow;
}
