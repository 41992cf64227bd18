// Stand-in for the maker's Humbaba.Authorization, which is not served.

namespace Humbaba.Authorization;

/// <summary>Data whose access is checked against the resources it names.</summary>
public interface IResourceApiData
{
    string[] IResourceIdentifiers { get; }
}
