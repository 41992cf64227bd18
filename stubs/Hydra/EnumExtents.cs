// Stand-in for the maker's Hydra.Enum.Extents helpers, which are not served.

using System.ComponentModel;

namespace Hydra.Enum.Extents;

public static class EnumExtents
{
    /// <summary>The value's [Description], else its name.</summary>
    public static string GetDescription(this System.Enum value)
    {
        var name = value.ToString();
        var field = value.GetType().GetField(name);
        return field?.GetCustomAttributes(typeof(DescriptionAttribute), false) is [DescriptionAttribute description, ..]
            ? description.Description
            : name;
    }
}
