/*
 * Checks the NumeroAffaire edit model, the grid filter and the sync filter against the database
 * seeded by DbFixture. Rows point at the seeded dashboards, and the tests expect a numero's
 * service to follow its dashboard: TdbA is on SA and TdbB is on SB. The grid and sync tests each
 * create their own agency and also store a look-alike row in A, so the agency criterion is seen to
 * exclude it.
 */
using Dravotra.Communs.Models.Dto.NumeroAffaires;
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models.Entities;
using Xunit;
using static Dravotra.Communs.Tests.DbFixture;

namespace Dravotra.Communs.Tests;

[Collection("db")]
public class NumeroAffaireTests
{
    /// <summary>
    /// Creation and Update both take `at`, defaulting to T0, so Creation sorts and LastUpdate
    /// filters see the same instant.
    /// </summary>
    private static NumeroAffaire NewNumero(Agence agence, string name, TableauDeBord tdb, string description = "", DateTime? at = null)
        => new() { Name = name, Description = description, IdAgence = agence.Id, TableauDeBordId = tdb.Id, Creation = at ?? T0, Update = at ?? T0 };

    [Fact]
    public async Task EditNumeroAffaireData_validates_creates_reads_and_updates()
    {
        // The setter is expected to upper-case the value and keep six characters: "ab12345x"
        // becomes "AB1234".
        Assert.Equal("AB1234", new EditNumeroAffaireData { Numero = "ab12345x" }.Numero);
        // Messages come back in this order; AgenceId is not among the required fields.
        Assert.Equal(["- Numéro", "- Service", "- Tableau de bord"], Host.Errors(new EditNumeroAffaireData()));

        var created = await Host.Create(new EditNumeroAffaireData { Numero = "ed001", AgenceId = A.Id, ServiceId = SA.Id, TdbId = TdbA.Id });
        var read = Host.Read(new NumeroAffaireFilter { Ids = [created.Id] }, new EditNumeroAffaireData()).Single();
        Assert.Equal(("ED001", "", A.Id, SA.Id, TdbA.Id), (read.Numero, read.Description, read.AgenceId, read.ServiceId, read.TdbId));
        // The resource identifiers are expected to be just the agency Id.
        Assert.Equal([A.Id], read.IResourceIdentifiers);

        read.Description = "maj";
        read.TdbId = TdbB.Id;
        // SA is set, yet the stored service reads back as SB: the service is taken from the new
        // dashboard TdbB, not from the value assigned.
        read.ServiceId = SA.Id;
        Host.Update(read);
        var updated = Host.Read(new NumeroAffaireFilter { Ids = [created.Id] }, new NumeroAffaireReadData()).Single();
        Assert.Equal(("ED001", "maj", TdbB.Id, SB.Id), (updated.Numero, updated.Description, updated.TdbId, updated.ServiceId));
    }

    [Fact]
    public void GestionNumeroAffaireFilterData_filters_sorts_and_projects_the_grid()
    {
        Agence agence = new() { NomBu = "Grille" };
        // ab uses TdbA (Service A, code CA), description "b", at T1; cd uses TdbB (Service B, code
        // CB), description "a", at T0. Every sort below therefore puts CD456 first.
        NumeroAffaire ab = NewNumero(agence, "AB123", TdbA, "b", T1), cd = NewNumero(agence, "CD456", TdbB, "a", T0);
        Save(agence, ab, cd, NewNumero(A, "AB123", TdbA));
        string[] Read(GestionNumeroAffaireFilterData filter)
        {
            // Forcing AgenceId on every filter keeps A's AB123 out of all these reads.
            filter.AgenceId = agence.Id;
            return Host.Read(filter, new GestionNumeroAffaireViewModel()).Select(n => n.Numero).ToArray();
        }

        Assert.Equal(new[] { ab.Id, cd.Id }.Order(StringComparer.Ordinal), Host.Read(new GestionNumeroAffaireFilterData { AgenceId = agence.Id }, new GestionNumeroAffaireViewModel()).Select(n => n.Id));
        // The term is trimmed, matched without regard to case and matched as a prefix or
        // substring: " ab1 " finds AB123.
        Assert.Equal(["AB123"], Read(new() { NumeroAffaire = " ab1 " }));
        Assert.Equal(["CD456"], Read(new() { ServiceIds = [SB.Id] }));
        Assert.Equal(["AB123"], Read(new() { TdbIds = [TdbA.Id] }));
        // Empty lists are expected not to restrict the grid.
        Assert.Equal(2, Read(new() { ServiceIds = [], TdbIds = [] }).Length);
        Assert.Equal(["CD456", "AB123"], Read(new() { OrderedBy = "Numero desc" }));
        Assert.Equal(["CD456", "AB123"], Read(new() { OrderedBy = "Description" }));
        Assert.Equal(["CD456", "AB123"], Read(new() { OrderedBy = "Service desc" }));
        Assert.Equal(["CD456", "AB123"], Read(new() { OrderedBy = "CodeActivite desc" }));
        // Ascending Creation puts cd (T0) before ab (T1).
        Assert.Equal(["CD456", "AB123"], Read(new() { OrderedBy = "Creation" }));

        var view = Host.Read(new GestionNumeroAffaireFilterData { AgenceId = agence.Id, TdbIds = [TdbA.Id] }, new GestionNumeroAffaireViewModel()).Single();
        // Service is the service name, CodeActivite is the dashboard's Code, and Creation is ab's
        // T1 formatted day first.
        Assert.Equal(("Service A", "CA", "02/01/2026", true), (view.Service, view.CodeActivite, view.Creation, view.CanBeDeleted));

        var filter = new GestionNumeroAffaireFilterData { AgenceId = agence.Id, NumeroAffaire = "x", ServiceIds = [SA.Id], TdbIds = [TdbA.Id] };
        filter.ReinitFilters();
        // ReinitFilters keeps AgenceId and clears the search term and both lists to null.
        Assert.Equal((agence.Id, null, null, null), (filter.AgenceId, filter.NumeroAffaire, filter.ServiceIds, filter.TdbIds));
        Assert.IsType<GestionNumeroAffaireFilterData>(filter.GetNewFilterEmpty());
    }

    [Fact]
    public void NumeroAffaireFilter_selects_for_sync_and_deletes()
    {
        Agence agence = new() { NomBu = "Synchro" };
        // This dashboard's Update is T2, later than any numero's own Update.
        TableauDeBord changed = new() { Name = "Changé", IdAgence = agence.Id, ServiceId = SA.Id, Update = T2 };
        NumeroAffaire old = NewNumero(agence, "OLD", TdbA), recent = NewNumero(agence, "RECENT", TdbA, at: T1), viaTdb = NewNumero(agence, "TDB", changed);
        Save(agence, changed, old, recent, viaTdb, NewNumero(A, "RECENT", TdbA, at: T1));
        string[] Read(NumeroAffaireFilter filter) => Host.Read(filter, new NumeroAffaireReadData()).Select(n => n.Numero).Order().ToArray();

        Assert.Equal(["OLD", "RECENT", "TDB"], Read(new() { IdAgence = agence.Id, Ids = [] }));
        // TDB's own Update is T0, yet it is kept because its dashboard changed at T2. OLD is
        // dropped because both it and TdbA are at T0.
        Assert.Equal(["RECENT", "TDB"], Read(new() { IdAgence = agence.Id, LastUpdate = T1 }));
        // Ids and LastUpdate combine: old is listed but too old, so only RECENT remains.
        Assert.Equal(["RECENT"], Read(new() { IdAgence = agence.Id, Ids = [old.Id, recent.Id], LastUpdate = T1 }));
        Assert.Null(new NumeroAffaireFilter().GetSpecification().Criteria);

        var read = Host.Read(new NumeroAffaireFilter { Ids = [viaTdb.Id] }, new NumeroAffaireReadData()).Single();
        Assert.Equal((agence.Id, SA.Id, changed.Id), (read.AgenceId, read.ServiceId, read.TdbId));

        // The same criteria delete RECENT and TDB in this agency; A's RECENT is outside IdAgence
        // and stays.
        Assert.Equal(2, Host.Delete(new NumeroAffaireFilter { IdAgence = agence.Id, LastUpdate = T1 }));
        Assert.Equal(["OLD"], Read(new() { IdAgence = agence.Id }));
    }
}
