/*
 * Checks the schema that EnsureCreated builds: the exact set of tables in the "communs" schema and
 * the unique rules that reject duplicates with DbUpdateException. Each rule is tested by saving a
 * valid row and then a clashing one, and the rows that are accepted show which columns each rule
 * covers.
 */
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models.Entities;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Dravotra.Communs.Tests;

[Collection("db")]
public class SchemaTests
{
    [Fact]
    public void EnsureCreated_builds_the_communs_tables_and_their_unique_rules()
    {
        using (var db = DbFixture.New())
        {
            // EF Core maps a scalar SqlQuery to a column named "Value", and the interpolated
            // schema name is sent as a parameter.
            var tables = db.Database.SqlQuery<string>($"SELECT table_name AS \"Value\" FROM information_schema.tables WHERE table_schema = {"communs"}").ToList();
            Assert.Equal(["client_agence_links", "clients", "numero_affaires", "tools_infos"], tables.Order());
        }

        Agence a = new() { NomBu = "Schema A" }, b = new() { NomBu = "Schema B" };
        var service = new Service { Name = "Schema", IdAgence = a.Id };
        var tdb = new TableauDeBord { Name = "Schema", IdAgence = a.Id, ServiceId = service.Id };
        var client = new Client { Name = "Schema client", Details = "", IdAgence = a.Id, Createur = "" };
        DbFixture.Save(a, b, service, tdb, client);

        // The duplicate client fails even though it belongs to agency b, so IdAgence does not
        // separate clients under this rule.
        Assert.Throws<DbUpdateException>(() => DbFixture.Save(new Client { Name = "Schema client", Details = "", IdAgence = b.Id, Createur = "" }));

        NumeroAffaire Numero(Agence agence) => new() { Name = "SCH001", Description = "", IdAgence = agence.Id, TableauDeBordId = tdb.Id };
        // The same Name "SCH001" is accepted under two agencies; only a repeat within agency a
        // fails.
        DbFixture.Save(Numero(a), Numero(b));
        Assert.Throws<DbUpdateException>(() => DbFixture.Save(Numero(a)));

        ToolInfo Tool() => new() { Tool = EDravotraTool.VelteRiaPlanning, IdAgence = a.Id, BaseUri = "", LogoutUri = "", EditUserUri = "" };
        DbFixture.Save(Tool());
        Assert.Throws<DbUpdateException>(() => DbFixture.Save(Tool()));

        var link = new ClientAgenceLink { IdClient = client.Id, IdAgence = b.Id };
        DbFixture.Save(link);
        Assert.Throws<DbUpdateException>(() => DbFixture.Save(new ClientAgenceLink { IdClient = client.Id, IdAgence = b.Id }));
        // A link saved without a SoPlanningId reads back as -1.
        using (var db = DbFixture.New())
            Assert.Equal(-1, db.ClientAgenceLinks.Single(l => l.Id == link.Id).SoPlanningId);
    }
}
