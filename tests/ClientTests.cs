/*
 * Exercises the Client models, filters and API attributes against the shared test database, going
 * through Host the same way the back end does. Each test stores its own rows and scopes its reads
 * to its own agency or Ids, so rows left by other tests in the "db" collection do not change the
 * expected results. The grid test's five clients are chosen so that every sort column yields a
 * different order and the search term hits a different field in each row.
 */
using System.Reflection;
using System.Text.Json;
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Communs.Models.Dto.Clients;
using Dravotra.Communs.Models.Dto.NumeroAffaires;
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models.Entities;
using Dravotra.Utilisateurs.Models.Rights;
using Xunit;
using static Dravotra.Communs.Tests.DbFixture;
using static Dravotra.Utilisateurs.Models.Rights.CommunsRights;

namespace Dravotra.Communs.Tests;

[Collection("db")]
public class ClientTests
{
    /// <summary>
    /// The agency defaults to the seeded A. Update defaults to T0, so a LastUpdate filter set to T1
    /// separates rows built with update: T1.
    /// </summary>
    private static Client NewClient(string name, string details = "", string createur = "", Agence? agence = null, DateTime? update = null)
        => new() { Name = name, Details = details, Createur = createur, IdAgence = (agence ?? A).Id, Update = update ?? T0 };

    [Fact]
    public void Api_attributes_give_a_new_right_of_their_type_with_the_identity_value()
    {
        // Checks both the concrete right type and the identity value it carries.
        static void Check<TRight>(AbstractDravotraRight right, string? value)
        {
            Assert.IsType<TRight>(right);
            Assert.Equal(value, right.IdentityValue);
        }
        var edit = typeof(EditClientData);
        Check<ReadClient>(edit.GetCustomAttribute<ApiReadAttribute>()!.GetReadRight("a1"), "a1");
        // Without an argument the create right is expected to carry no identity value; the example
        // host passes the agency Id.
        Check<EditClient>(edit.GetCustomAttribute<ApiCreateAttribute>()!.GetCreateRight(), null);
        Check<EditClient>(edit.GetCustomAttribute<ApiUpdateAttribute>()!.GetUpdateRight("a2"), "a2");
        Check<DeleteClient>(typeof(GestionClientFilterData).GetCustomAttribute<ApiDeleteAttribute>()!.GetDeleteRight("a3"), "a3");
        // The grid model's create right is AccesParametrageClients rather than EditClient.
        Check<AccesParametrageClients>(typeof(GestionClientViewModel).GetCustomAttribute<ApiCreateAttribute>()!.GetCreateRight("a4"), "a4");
        var delete = typeof(NumeroAffaireFilter).GetCustomAttribute<ApiDeleteAttribute>()!;
        Check<DeleteNumeroAffaire>(delete.GetDeleteRight("a5"), "a5");
        // Each call is expected to build a new right instance, even with the same value.
        Assert.NotSame(delete.GetDeleteRight("a5"), delete.GetDeleteRight("a5"));
    }

    [Fact]
    public void ClientFilter_selects_clients_for_sync()
    {
        Agence agence = new() { NomBu = "Sync" };
        Client c1 = NewClient("Sync 1", "d1", agence: agence), c2 = NewClient("Sync 2", agence: agence, update: T1), other = NewClient("Sync 3");
        Save(agence, c1, c2, other);
        string[] Read(ClientFilter filter) => Host.Read(filter, new ClientReadData()).Select(c => c.Name).Order().ToArray();

        // An empty Ids list is expected not to restrict the sync filter, unlike the grid filter,
        // where empty Ids yield nothing.
        Assert.Equal(["Sync 1", "Sync 2"], Read(new() { IdAgence = agence.Id, Ids = [] }));
        // c2's Update equals T1 and it is kept, so the bound is inclusive; c1, still at T0, is
        // dropped.
        Assert.Equal(["Sync 2"], Read(new() { IdAgence = agence.Id, LastUpdate = T1 }));
        // other is in the Ids list but belongs to A, so the agency criterion still removes it.
        Assert.Equal(["Sync 1"], Read(new() { IdAgence = agence.Id, Ids = [c1.Id, other.Id] }));
        // An empty filter builds no Criteria, so the next read is expected to return the whole
        // table.
        Assert.Null(new ClientFilter().GetSpecification().Criteria);
        using (var db = New())
            Assert.Equal(db.Clients.Count(), Read(new()).Length);

        var read = Host.Read(new ClientFilter { Ids = [c1.Id] }, new ClientReadData()).Single();
        Assert.Equal(("d1", agence.Id), (read.Description, read.AgenceId));
        // Mapper must not show up in the JSON, since the example host serializes these objects.
        Assert.DoesNotContain("Mapper", JsonSerializer.Serialize(read));
    }

    [Fact]
    public async Task EditClientData_validates_creates_reads_and_updates_a_client()
    {
        Assert.Contains("- Nom", Host.Errors(new EditClientData()));

        var client = await Host.Create(new EditClientData { Name = "Edit 1", AgenceId = A.Id, Createur = "jdoe" });
        using (var db = New())
            Assert.Equal(("", "jdoe"), db.Clients.Where(c => c.Id == client.Id).Select(c => new ValueTuple<string, string>(c.Details, c.Createur)).Single());

        var read = Host.Read(new ClientFilter { Ids = [client.Id] }, new EditClientData()).Single();
        Assert.Equal(("Edit 1", A.Id), (read.Name, read.AgenceId));

        read.Name = "Edit 2";
        read.Description = "détails";
        read.AgenceId = B.Id;
        Host.Update(read);
        var updated = Host.Read(new ClientFilter { Ids = [client.Id] }, new EditClientData()).Single();
        Assert.Equal(("Edit 2", "détails", B.Id), (updated.Name, updated.Description, updated.AgenceId));
    }

    [Fact]
    public void GestionClientFilterData_pages_sorts_searches_and_deletes_the_clients_grid()
    {
        // "dupont" appears in the first client's name, the second's description, the third's
        // creator (as "DuPont") and the fourth's agency (B is "Agence Dupont"). The fifth has it
        // nowhere.
        Client[] clients =
        [
            NewClient("GRID DUPONT SA", "d", "c"), NewClient("GRID B", "x dupont", "b"),
            NewClient("GRID C", "a", "e. DuPont"), NewClient("GRID D", "c", "a", B), NewClient("GRID E", "b", "d"),
        ];
        Save(clients);
        string[] ids = clients.Select(c => c.Id).ToArray();
        string[] Names(GestionClientFilterData filter) => Host.Read(filter, new GestionClientViewModel()).Select(c => c.Name).ToArray();

        // With no OrderedBy, rows come back in ordinal order of Id.
        Assert.Equal(ids.Order(StringComparer.Ordinal), Host.Read(new GestionClientFilterData { Ids = ids }, new GestionClientViewModel()).Select(c => c.Id));
        // By name the order is B, C, D, DUPONT SA, E; skipping 2 and taking 2 leaves D and DUPONT
        // SA.
        Assert.Equal(["GRID D", "GRID DUPONT SA"], Names(new() { Ids = ids, OrderedBy = "Name", PageSize = 2, Skip = 2 }));
        Assert.Equal(["GRID B", "GRID DUPONT SA", "GRID D", "GRID E", "GRID C"], Names(new() { Ids = ids, OrderedBy = "Description desc" }));
        // "Agence Dupont" sorts after "Agence A", so descending puts GRID D first; PageSize 1
        // keeps only that row.
        Assert.Equal(["GRID D"], Names(new() { Ids = ids, OrderedBy = "AgenceName desc", PageSize = 1 }));
        Assert.Equal(["GRID D", "GRID B", "GRID DUPONT SA", "GRID E", "GRID C"], Names(new() { Ids = ids, OrderedBy = "Createur" }));
        // An unknown column is expected to fall back to the default order.
        Assert.Equal(Names(new() { Ids = ids }), Names(new() { Ids = ids, OrderedBy = "Inconnu" }));
        // The term is trimmed and matched without regard to case across name, description, creator
        // and agency name; GRID E is the only miss.
        Assert.Equal(["GRID B", "GRID C", "GRID D", "GRID DUPONT SA"], Names(new() { Ids = ids, Multicritere = " dupont ", OrderedBy = "Name" }));
        Assert.Empty(Names(new() { Ids = [] }));

        var view = Host.Read(new GestionClientFilterData { Ids = [clients[3].Id] }, new GestionClientViewModel()).Single();
        Assert.Equal(("GRID D", "c", "Agence Dupont", "a"), (view.Name, view.Description, view.AgenceName, view.Createur));

        var filter = new GestionClientFilterData { Ids = ids, Multicritere = "x" };
        filter.ReinitFilters();
        // ReinitFilters clears the search term but keeps Ids.
        Assert.Equal((null, ids), (filter.Multicritere, filter.Ids));
        var empty = Assert.IsType<GestionClientFilterData>(filter.GetNewFilterEmpty());
        Assert.Null(empty.Ids);

        // Delete removes only the rows the filter selects, here one, so four of the five remain.
        Assert.Equal(1, Host.Delete(new GestionClientFilterData { Ids = [clients[4].Id] }));
        Assert.Equal(4, Names(new() { Ids = ids }).Length);
    }
}
