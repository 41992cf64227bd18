/*
 * Tests the read filters and parameter-screen models for external companies, postes, contract
 * types and services against the shared test database. Each test saves entities through the
 * fixture, reads them back through Host with a filter and a read-data projection, and compares the
 * names that come back. The first three tests then use the generic CreateReadUpdate helper for a
 * create, read, edit, update and read round trip. The services test applies ServiceFilter
 * specifications straight to the Services set to check filtering, ordering, reset and delete.
 */
using Dravotra.Communs.Models.Dto.EntreprisesExternes;
using Dravotra.Communs.Models.Dto.Parametrage;
using Dravotra.Communs.Models.Dto.Poste;
using Dravotra.Communs.Models.Dto.Services;
using Dravotra.Communs.Models.Dto.TypeDeContrat;
using Dravotra.Utilisateurs.Models.Entities;
using BlazorParameter.Commons.Interfaces;
using Nabu.Data.Models;
using Nabu.Data.Querying;
using Xunit;
using static Dravotra.Communs.Tests.DbFixture;

namespace Dravotra.Communs.Tests;

/// <summary>
/// xUnit runs classes of the same "db" collection one after another, so these writes never run at
/// the same time as other database tests.
/// </summary>
[Collection("db")]
public class ParametrageTests
{
    /// <summary>Creates through the parameter model, reads it back, then edits, updates and reads it again.</summary>
    private static async Task<(TModel Created, TModel Updated)> CreateReadUpdate<TEntity, TModel>(TModel model, Func<string, IFilter<TEntity>> byId, Action<TModel> edit)
        where TEntity : Entity where TModel : AbstractParametrable<TEntity, TModel>, new()
    {
        var id = (await Host.Create<TEntity>(model)).Id;
        // Each call builds a new TModel and re-reads the row; Single throws if the id filter
        // matches no row or several rows.
        TModel Read() => Host.Read(byId(id), new TModel()).Single();
        // Two separate reads give two distinct objects, so mutating `edited` leaves `created` as
        // an untouched snapshot.
        var (created, edited) = (Read(), Read());
        edit(edited);
        Host.Update<TEntity>(edited);
        // The second value is re-read after Update, so it shows what was persisted rather than the
        // edited model in memory.
        return (created, Read());
    }

    [Fact]
    public async Task External_companies_are_read_for_sync_and_edited_in_the_parameter_screen()
    {
        EntrepriseExt old = new() { Name = "Ext 1", IdAgence = A.Id, Update = T0 }, recent = new() { Name = "Ext 2", IdAgence = A.Id, Update = T1 };
        Save(old, recent);
        // Names are sorted so the assertions do not depend on the order the database returns rows.
        string[] Read(EntrepriseExterneFilter filter) => Host.Read(filter, new EntrepriseExterneReadData()).Select(e => e.Name).Order().ToArray();
        Assert.Equal(["Ext 1", "Ext 2"], Read(new() { Ids = [old.Id, recent.Id] }));
        // LastUpdate = T1 drops the row stamped T0 and keeps the one stamped T1.
        Assert.Equal(["Ext 2"], Read(new() { Ids = [old.Id, recent.Id], LastUpdate = T1 }));
        // An empty Ids array adds no criterion at all; it does not make the filter match nothing.
        Assert.Null(new EntrepriseExterneFilter { Ids = [] }.GetSpecification().Criteria);

        var (created, updated) = await CreateReadUpdate(new EntrepriseExtParametrageModel { Name = "Ext 3", IdAgence = A.Id },
            id => new EntrepriseExterneFilter { Ids = [id] }, m => (m.Name, m.IdAgence) = ("Ext 4", B.Id));
        Assert.Equal(("Ext 3", A.Id), (created.Name, created.IdAgence));
        // The edit set ("Ext 4", B.Id) but the read back gives ("Ext 4", A.Id): the name is
        // updated and the agency is not.
        Assert.Equal(("Ext 4", A.Id), (updated.Name, updated.IdAgence));
    }

    [Fact]
    public async Task Postes_are_read_for_sync_and_edited_in_the_parameter_screen()
    {
        Agence agence = new() { NomBu = "Postes" };
        Poste old = new() { Name = "Poste 1", IdAgence = agence.Id, Update = T0 }, recent = new() { Name = "Poste 2", IdAgence = agence.Id, Update = T1 };
        // Poste 3 belongs to another agency but is stamped T1, so the LastUpdate read below must
        // still exclude it through IdAgence.
        Save(agence, old, recent, new Poste { Name = "Poste 3", IdAgence = A.Id, Update = T1 });
        string[] Read(PosteFilter filter) => Host.Read(filter, new PosteReadData()).Select(e => e.Name).Order().ToArray();
        // Here, too, the empty Ids array does not restrict, so both postes of the agency come
        // back.
        Assert.Equal(["Poste 1", "Poste 2"], Read(new() { IdAgence = agence.Id, Ids = [] }));
        Assert.Equal(["Poste 2"], Read(new() { IdAgence = agence.Id, LastUpdate = T1 }));
        Assert.Equal(["Poste 1"], Read(new() { IdAgence = agence.Id, Ids = [old.Id] }));
        // Reading by Ids alone, without IdAgence, still finds the poste, and the projection
        // exposes its agency as AgenceId.
        Assert.Equal(agence.Id, Host.Read(new PosteFilter { Ids = [old.Id] }, new PosteReadData()).Single().AgenceId);

        var (created, updated) = await CreateReadUpdate(new PosteParametrageModel { Name = "Poste 4", IdAgence = agence.Id },
            id => new PosteFilter { Ids = [id] }, m => (m.Name, m.IdAgence) = ("Poste 5", A.Id));
        Assert.Equal(("Poste 4", agence.Id), (created.Name, created.IdAgence));
        // As with external companies, the updated name is kept while IdAgence stays at the
        // original agency.
        Assert.Equal(("Poste 5", agence.Id), (updated.Name, updated.IdAgence));
    }

    [Fact]
    public async Task Contract_types_are_read_for_sync_and_edited_in_the_parameter_screen()
    {
        Agence agence = new() { NomBu = "Contrats" };
        // Only the old contract type sets TagColorRGB, so that value can be checked in the
        // projection below.
        TypeContrat old = new() { Name = "CDI", IdAgence = agence.Id, TagColorRGB = "#fff", Update = T0 }, recent = new() { Name = "CDD", IdAgence = agence.Id, Update = T1 };
        Save(agence, old, recent);
        string[] Read(TypeContratFilter filter) => Host.Read(filter, new TypeContratReadData()).Select(e => e.Name).Order().ToArray();
        Assert.Equal(["CDD", "CDI"], Read(new() { IdAgence = agence.Id, Ids = [] }));
        Assert.Equal(["CDD"], Read(new() { IdAgence = agence.Id, LastUpdate = T1 }));
        Assert.Equal(["CDI"], Read(new() { IdAgence = agence.Id, Ids = [old.Id] }));
        var data = Host.Read(new TypeContratFilter { Ids = [old.Id] }, new TypeContratReadData()).Single();
        Assert.Equal(("#fff", agence.Id), (data.TagColorRGB, data.AgenceId));

        var (created, updated) = await CreateReadUpdate(new TypeContratParametrageModel { Name = "Intérim", IdAgence = agence.Id },
            id => new TypeContratFilter { Ids = [id] }, m => (m.Name, m.TagColorRGB, m.IdAgence) = ("Stage", "#123", A.Id));
        // The model created without a TagColorRGB reads back as "#000".
        Assert.Equal(("Intérim", "#000", agence.Id), (created.Name, created.TagColorRGB, created.IdAgence));
        // The name and colour edits are persisted, but the agency change is not.
        Assert.Equal(("Stage", "#123", agence.Id), (updated.Name, updated.TagColorRGB, updated.IdAgence));
    }

    [Fact]
    public void ServiceFilter_filters_sorts_resets_and_deletes_services()
    {
        Agence agence = new() { NomBu = "Services" };
        // Two users share the Nom "Durand", so ordering by chief name must use Prenom as the
        // tie-break.
        User martin = new() { Nom = "Martin", Prenom = "Luc" }, durand = new() { Nom = "Durand", Prenom = "Zoé" }, durandAnne = new() { Nom = "Durand", Prenom = "Anne" };
        Service compta = new() { Name = "Compta", IdAgence = agence.Id, Enabled = true, MontantMaxDelegation = 300, IdChefService = martin.Id, Update = T0 },
            achats = new() { Name = "Achats", IdAgence = agence.Id, Enabled = false, MontantMaxDelegation = 100, IdChefService = durand.Id, Update = T1 },
            ventes = new() { Name = "Ventes", IdAgence = agence.Id, Enabled = true, MontantMaxDelegation = 200, IdChefService = durandAnne.Id, Update = T1 };
        Save(agence, martin, durand, durandAnne, compta, achats, ventes);
        string[] Read(ServiceFilter filter)
        {
            // Every filter is pinned to this test's agency, so services saved by other tests never
            // appear in the results.
            filter.IdAgence = agence.Id;
            using var db = New();
            // The specification is applied directly to the DbSet, so the result order is whatever
            // the specification imposes.
            return db.Services.Apply(filter.GetSpecification()).Select(s => s.Name).ToArray();
        }

        Assert.Equal(["Achats", "Ventes"], Read(new() { LastUpdate = T1, OrderedBy = "Name" }));
        // Ids and Etats combine: Compta and Achats are both in Ids, but only Compta has Enabled =
        // true.
        Assert.Equal(["Compta"], Read(new() { Ids = [compta.Id, achats.Id], Etats = [true] }));
        Assert.Equal(["Achats"], Read(new() { Ids = [], Etats = [false] }));
        // The "@Name desc" form is also accepted, and it sorts by name in descending order.
        Assert.Equal(["Ventes", "Compta", "Achats"], Read(new() { Etats = [true, false], OrderedBy = "@Name desc" }));
        // Chiefs sort as Durand Anne, Durand Zoé, Martin Luc, which gives Ventes, Achats, Compta.
        Assert.Equal(["Ventes", "Achats", "Compta"], Read(new() { OrderedBy = "ChefServiceName" }));
        // The word "descending" reverses the order just as "desc" does.
        Assert.Equal(["Compta", "Achats", "Ventes"], Read(new() { OrderedBy = "ChefServiceName descending" }));
        // The amounts 100, 200 and 300 give Achats, Ventes, Compta.
        Assert.Equal(["Achats", "Ventes", "Compta"], Read(new() { OrderedBy = "MontantMaxDelegation" }));
        // An ascending sort on Enabled puts the only disabled service first; the two enabled
        // services tie, so only index 0 is checked.
        Assert.Equal("Achats", Read(new() { OrderedBy = "Enabled" })[0]);
        // An unknown property name adds no OrderBy to the query instead of throwing, and an empty
        // in-memory queryable is enough because only the expression is inspected.
        Assert.DoesNotContain("OrderBy", Array.Empty<Service>().AsQueryable().Apply(new ServiceFilter { OrderedBy = "Inconnu desc" }.GetSpecification()).Expression.ToString());

        var filter = new ServiceFilter { IdAgence = agence.Id, Ids = [compta.Id], Etats = [true], OrderedBy = "Name" };
        filter.ReinitFilters();
        // ReinitFilters empties Etats but keeps IdAgence, the single id in Ids and OrderedBy.
        Assert.Equal((agence.Id, 1, 0, "Name"), (filter.IdAgence, filter.Ids.Length, filter.Etats.Count(), filter.OrderedBy));
        Assert.IsType<ServiceFilter>(filter.GetNewFilterEmpty());

        // Deleting with Etats = [false] removes only the disabled Achats from this agency.
        Host.Delete(new ServiceFilter { IdAgence = agence.Id, Etats = [false] });
        Assert.Equal(["Compta", "Ventes"], Read(new() { OrderedBy = "Name" }));
    }
}
