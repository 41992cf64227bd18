/*
 * Tests the user filter and its projection, the dashboard form, and two dashboard toggle-info
 * mappers. The user test saves five users with agency links, a dashboard link and roles, then
 * checks which users UserFilter selects and which per-agency flags UserReadData computes. The form
 * test validates, copies, creates and updates a dashboard. The last test checks the sorted user
 * names and messages built from a dashboard whose users are linked to it.
 */
using Dravotra.Communs.Models.Dto.TableauxDeBord;
using Dravotra.Communs.Models.Dto.Users;
using Dravotra.Utilisateurs.Models.Entities;
using Dravotra.Utilisateurs.Models.Roles.Portail;
using Xunit;
using static Dravotra.Communs.Tests.DbFixture;

namespace Dravotra.Communs.Tests;

[Collection("db")]
public class UserTests
{
    /// <summary>
    /// Roles are stored by the role type's full name; a null identity leaves RoleIdentityValue
    /// empty.
    /// </summary>
    private static UserRole Role<TRole>(User user, string? identity = null) => new() { IdUser = user.Id, RoleFullName = typeof(TRole).FullName!, RoleIdentityValue = identity };

    [Fact]
    public void UserFilter_selects_internal_staff_changed_in_range_and_UserReadData_reads_the_agency_link_and_roles()
    {
        User self = new() { Nom = "Soi", Update = T1 }, external = new() { Nom = "Ext", UserType = UserType.PersonnelExterne, Update = T2 },
            viaLink = new() { Nom = "Lien", Update = T0 }, viaTdb = new() { Nom = "Tdb", Update = T0 }, old = new() { Nom = "Vieux", Update = T0 };
        TableauDeBord tdb = new() { Name = "Users", IdAgence = A.Id, Update = T2 };
        Save(self, external, viaLink, viaTdb, old, tdb,
            new UserAgenceLink { IdUser = self.Id, IdAgence = A.Id, Enabled = true, IdService = SA.Id, Update = T0 },
            new UserAgenceLink { IdUser = self.Id, IdAgence = B.Id, IdService = SB.Id, Update = T0 },
            new UserAgenceLink { IdUser = viaLink.Id, IdAgence = B.Id, Update = T2 },
            new UserTableauDeBordLink { IdUser = viaTdb.Id, IdTableauDeBord = tdb.Id },
            Role<RGestionnairePortail>(self, A.Id), Role<RGestionnairePortail>(viaLink, B.Id), Role<RSuperviseurPortail>(viaLink),
            Role<REvrivoPortail>(viaTdb), Role<RRocPortail>(viaTdb));
        string[] ids = [self.Id, external.Id, viaLink.Id, viaTdb.Id, old.Id];
        UserReadData[] Read(UserFilter filter)
        {
            // Ids are pinned to these five users so that users saved by other tests do not leak
            // in.
            filter.Ids = ids;
            filter.IdAgence = A.Id;
            // The filter is also passed as MapperContext, and the agency-dependent fields below
            // follow its IdAgence.
            return Host.Read(filter, new UserReadData { MapperContext = filter }).OrderBy(u => u.Nom).ToArray();
        }

        // Only the PersonnelExterne user is left out; Vieux comes back even though it has no links
        // or roles.
        Assert.Equal(["Lien", "Soi", "Tdb", "Vieux"], Read(new()).Select(u => u.Nom));
        // Lien and Tdb are stamped T0 but come back: Lien's agency link and Tdb's dashboard are
        // stamped T2, so related rows count. Vieux, with only T0, is dropped.
        Assert.Equal(["Lien", "Soi", "Tdb"], Read(new() { LastUpdate = T1 }).Select(u => u.Nom));
        // With MaxUpdate = T1, Lien and Tdb drop out because of their T2 stamps, while Soi (T1)
        // stays.
        Assert.Equal(["Soi"], Read(new() { LastUpdate = T1, MaxUpdate = T1 }).Select(u => u.Nom));
        Assert.Equal(["Lien", "Tdb"], Read(new() { LastUpdate = T2, MaxUpdate = T2 }).Select(u => u.Nom));

        var flags = Read(new()).Select(u => (u.Nom, u.Enabled, (string?)u.ServiceId, u.IsAdminPortail, u.IsSuperviseurPortail, u.IsReadOnlyUser));
        // Soi takes Enabled and SA.Id from the link whose IdAgence matches the filter and not from
        // its other link. Its role with identity A.Id makes it admin, whereas Lien's B.Id role
        // does not. Tdb's two identity-less roles make it both superviseur and read-only.
        Assert.Equal([("Lien", false, null, false, true, false), ("Soi", true, SA.Id, true, false, false),
            ("Tdb", false, null, false, true, true), ("Vieux", false, null, false, false, false)], flags);
    }

    [Fact]
    public async Task TableauDeBordFormData_validates_copies_the_read_data_creates_and_updates()
    {
        // An empty form yields three messages, in this order.
        Assert.Equal(["Code manquant", "Nom manquant", "Service manquant"], Host.Errors(new TableauDeBordFormData()));

        var form = new TableauDeBordFormData(new TableauDeBordReadData
        {
            Id = "id", Code = "F1", Name = "Form", ServiceId = SA.Id, ManagerId = "m", ReferentId = "r", IdAgence = A.Id, IsReferent = true,
        });
        // The constructor copies every field of the read data, including IsReferent.
        Assert.Equal(("id", "F1", "Form", SA.Id, "m", "r", A.Id, true),
            (form.Id, form.Code, form.Name, form.ServiceId, form.ManagerId, form.ReferentId, form.IdAgence, form.IsReferent));

        var tdb = await Host.Create(form);
        var update = new TableauDeBordFormData { Id = tdb.Id, Code = "F2", Name = "Form 2", ServiceId = SB.Id, ManagerId = "m2", ReferentId = "r2", IdAgence = B.Id };
        Host.Update(update);
        using var db = New();
        var saved = db.TableauDeBords.Single(t => t.Id == tdb.Id);
        // ManagerId and ReferentId are saved as IdManager and IdReferent, and IdAgence keeps A.Id
        // even though the update set B.Id.
        Assert.Equal(("F2", "Form 2", SB.Id, "m2", "r2", A.Id), (saved.Code, saved.Name, saved.ServiceId, saved.IdManager, saved.IdReferent, saved.IdAgence));
    }

    [Fact]
    public void Dashboard_toggle_infos_name_the_disabled_service_and_the_users_in_order()
    {
        User martin = new() { Nom = "Martin", Prenom = "Luc" }, durandZ = new() { Nom = "Durand", Prenom = "Zoé" }, durandA = new() { Nom = "Durand", Prenom = "Anne" };
        TableauDeBord tdb = new() { Name = "Toggle", IdAgence = A.Id, ServiceId = SB.Id }, empty = new() { Name = "Vide", IdAgence = A.Id, ServiceId = SA.Id };
        // The collection expression spreads one dashboard link per user after the entities, so
        // everything is saved in one call.
        Save([martin, durandZ, durandA, tdb, empty, .. new[] { martin, durandZ, durandA }.Select(u => new UserTableauDeBordLink { IdUser = u.Id, IdTableauDeBord = tdb.Id })]);
        using var db = New();
        // The mappers are used as EF projections, and `empty` is a dashboard with no linked users.
        var toggle = db.TableauDeBords.Where(t => t.Id == tdb.Id).Select(new InfoToggleTdBMapper().Mapper).Single();
        var none = db.TableauDeBords.Where(t => t.Id == empty.Id).Select(new InfoToggleTdBMapper().Mapper).Single();
        var disabled = db.TableauDeBords.Where(t => t.Id == tdb.Id).Select(new InfoDisabledTdBMapper().Mapper).Single();

        string[] users = ["Durand Anne", "Durand Zoé", "Martin Luc"];
        // Users are listed as "Nom Prenom", sorted so that the two Durands are ordered by Prenom.
        Assert.Equal(users, toggle.Users);
        Assert.Equal(("Service B", true), (toggle.ServiceName, toggle.ServiceDisabled));
        Assert.True(toggle.AnyEnabledInfos() && toggle.AnyDisabledInfos());
        // The dashboard with no users yields neither kind of info.
        Assert.False(none.AnyEnabledInfos() || none.AnyDisabledInfos());
        Assert.Contains("Le service \"Service B\" étant désactivé", toggle.BuildEnabledInfoMsg());
        // Line endings are normalised so the bulleted list compares the same on every platform.
        Assert.Contains("- Durand Anne\n- Durand Zoé\n- Martin Luc\n", toggle.BuildDisabledInfoMsg().ReplaceLineEndings("\n"));
        Assert.Equal(users, disabled.Users);
        Assert.True(disabled.AnyInfos());
        Assert.Contains("- Durand Anne\n- Durand Zoé\n- Martin Luc\n", disabled.BuildInfoMsg().ReplaceLineEndings("\n"));
    }
}
