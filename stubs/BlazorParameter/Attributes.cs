// Stand-in for the maker's BlazorParameter.Commons attributes and enums, which are not served. They
// only describe the parameter screens of a front end, which is not rebuilt.

namespace BlazorParameter.Commons.Enums
{
    public enum EParameterType { Text, Color }

    public enum EParameterDisplayType { EditDataCell }
}

namespace BlazorParameter.Commons.Attributes
{
    using BlazorParameter.Commons.Enums;

    /// <summary>The screen may add new rows.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ParameterAddAttribute : Attribute
    {
    }

    /// <summary>The property is edited in the screen, of this type, under this label.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ParameterEditAttribute : Attribute
    {
        public ParameterEditAttribute(EParameterType type, string label, EParameterDisplayType displayType)
        {
        }
    }

    /// <summary>The property must be filled in the screen.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ParameterRequiredAttribute : Attribute
    {
    }
}
