/*
 * Reads tool info rows through three projections that share GestionInfoToolFilterData: the grid
 * row, the editor data and the logout data. Three tools are saved for a new agency and a fourth
 * for another agency. The test then checks the default and named orderings, agency filtering,
 * resource identifiers, and the display names shown for tools and agencies.
 */
using Dravotra.Communs.Models.Dto.InfoTools;
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models.Entities;
using Xunit;
using static Dravotra.Communs.Tests.DbFixture;

namespace Dravotra.Communs.Tests;

[Collection("db")]
public class ToolInfoTests
{
    [Fact]
    public void Tool_infos_are_sorted_and_projected_for_the_grid_the_editor_and_logout()
    {
        Agence agence = new() { NomBu = "Outils" };
        // The `other` row reuses the planning tool at another agency, so agency filtering must
        // separate the two.
        ToolInfo planning = new() { Tool = EDravotraTool.VelteRiaPlanning, IdAgence = agence.Id, BaseUri = "https://c", LogoutUri = "https://c/logout", EditUserUri = "e", IsActive = true },
            users = new() { Tool = EDravotraTool.DravotraUtilisateurs, IdAgence = agence.Id, BaseUri = "https://a", LogoutUri = "", EditUserUri = "", IsActive = false },
            preferences = new() { Tool = EDravotraTool.VelteRiaPreferences, IdAgence = agence.Id, BaseUri = "https://b", LogoutUri = "", EditUserUri = "", IsActive = true },
            other = new() { Tool = EDravotraTool.VelteRiaPlanning, IdAgence = B.Id, BaseUri = "https://b", LogoutUri = "", EditUserUri = "" };
        Save(agence, planning, users, preferences, other);
        // The read covers every agency and is narrowed afterwards in memory, so the order checked
        // is the one the filter applied.
        string[] Uris(string? orderedBy) => Host.Read(new GestionInfoToolFilterData { OrderedBy = orderedBy }, new GestionInfoToolData())
            .Where(t => t.AgenceId == agence.Id).Select(t => t.BaseUri).ToArray();

        // With no OrderedBy, rows come back in ordinal Id order.
        Assert.Equal(new[] { planning, users, preferences }.OrderBy(t => t.Id, StringComparer.Ordinal).Select(t => t.BaseUri), Uris(null));
        Assert.Equal(["https://c", "https://b", "https://a"], Uris("BaseUri desc"));
        // Ordering by Tool gives planning, preferences, users for these three rows.
        Assert.Equal(["https://c", "https://b", "https://a"], Uris("Tool"));
        // Users is the only inactive tool, so an ascending sort on IsActive puts it first.
        Assert.Equal("https://a", Uris("IsActive")[0]);
        var byAgence = Host.Read(new GestionInfoToolFilterData { OrderedBy = "AgenceName" }, new GestionInfoToolData()).Select(t => t.AgenceName).ToArray();
        // This check runs over all agencies and requires the AgenceName order to match an ordinal
        // sort.
        Assert.Equal(byAgence.Order(StringComparer.Ordinal), byAgence);

        var grid = Host.Read(new GestionInfoToolFilterData(), new GestionInfoToolData()).Single(t => t.BaseUri == "https://c");
        // The grid shows the tool as display text, and AgenceName comes from the agency's NomBu.
        Assert.Equal((planning.Id, "VelteRia Planning", true, "e", "Outils", agence.Id), (grid.Id, grid.Tool, grid.IsActive, grid.EditUserUri, grid.AgenceName, grid.AgenceId));
        Assert.Equal(new[] { planning.Id, users.Id, preferences.Id }.Order(), Host.Read(new GestionInfoToolFilterData { IdAgence = agence.Id }, new GestionInfoToolData()).Select(t => t.Id).Order());
        Assert.Equal([agence.Id], grid.IResourceIdentifiers);
        // A grid row and a filter both report the agency id as their single resource identifier.
        Assert.Equal([agence.Id], new GestionInfoToolFilterData { IdAgence = agence.Id }.IResourceIdentifiers);

        // The editor projection keeps the enum value and IdAgence instead of display names.
        var data = Host.Read(new GestionInfoToolFilterData(), new ToolInfoData()).Single(t => t.BaseUri == "https://c");
        Assert.Equal((EDravotraTool.VelteRiaPlanning, true, agence.Id), (data.Tool, data.IsActive, data.IdAgence));
        var logout = Host.Read(new GestionInfoToolFilterData(), new LogoutInfoToolData()).Single(t => t.LogoutUri == "https://c/logout");
        // The logout projection carries the tool's display name and the agency name under Agence.
        Assert.Equal(("VelteRia Planning", "Outils"), (logout.Tool, logout.Agence));
    }
}
