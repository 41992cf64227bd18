/*
 * Gives EF Core one context over the Communs tables and the Utilisateurs entities they relate to,
 * using PostgreSQL through Npgsql. The connection string is fixed once, when the context is
 * constructed. Each set property calls Set<T>() on this context, so every set shares one change
 * tracker. OnModelCreating wires only the User relations; the other mappings come from EF Core
 * conventions and the attributes on the entities.
 */
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models.Entities;
using Microsoft.EntityFrameworkCore;

namespace Dravotra.Communs.Models;

/// <summary>
/// Contexte EF Core des entités Communs (schéma <c>communs</c>) et des entités Utilisateurs que leurs
/// filtres interrogent. La connexion vient de la variable d'environnement COMMUNS_CONNECTION, à défaut
/// PostgreSQL sur localhost.
/// </summary>
public class CommunsDbContext(string? connectionString = null) : DbContext
{
    /// <summary>
    /// This variable is consulted only when the constructor receives no string.
    /// </summary>
    public const string ConnectionVariable = "COMMUNS_CONNECTION";

    /// <summary>
    /// Precedence is the constructor argument, then the environment variable, then the localhost
    /// default. The value is read at construction, so changing the variable later does not affect a
    /// context that already exists. The test fixture derives its own database from this value.
    /// </summary>
    public string ConnectionString { get; } = connectionString
        ?? Environment.GetEnvironmentVariable(ConnectionVariable)
        ?? "Host=localhost;Database=communs;Username=communs;Password=communs";

    public DbSet<Client> Clients => Set<Client>();
    public DbSet<ClientAgenceLink> ClientAgenceLinks => Set<ClientAgenceLink>();
    public DbSet<NumeroAffaire> NumeroAffaires => Set<NumeroAffaire>();
    public DbSet<ToolInfo> ToolInfos => Set<ToolInfo>();
    public DbSet<Agence> Agences => Set<Agence>();
    public DbSet<User> Users => Set<User>();
    public DbSet<UserAgenceLink> UserAgenceLinks => Set<UserAgenceLink>();
    public DbSet<UserRole> UserRoles => Set<UserRole>();
    public DbSet<TableauDeBord> TableauDeBords => Set<TableauDeBord>();
    public DbSet<UserTableauDeBordLink> UserTableauDeBordLinks => Set<UserTableauDeBordLink>();
    public DbSet<Service> Services => Set<Service>();
    public DbSet<Utilisateurs.Models.Entities.Poste> Postes => Set<Utilisateurs.Models.Entities.Poste>();
    public DbSet<TypeContrat> TypeContrats => Set<TypeContrat>();
    public DbSet<EntrepriseExt> EntrepriseExts => Set<EntrepriseExt>();

    /// <summary>
    /// No options are passed in from outside, so this is the only place where the provider and the
    /// connection are set.
    /// </summary>
    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        => optionsBuilder.UseNpgsql(ConnectionString);

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // WithOne() with no argument leaves the link and role rows without a navigation back to
        // User. IdUser is a non-nullable string, so EF Core treats both relations as required.
        modelBuilder.Entity<User>().HasMany(u => u.UserAgenceLinks).WithOne().HasForeignKey(l => l.IdUser);
        modelBuilder.Entity<User>().HasMany(u => u.Roles).WithOne().HasForeignKey(r => r.IdUser);
        // This is a many-to-many relation through UserTableauDeBordLink. The first lambda
        // configures the dashboard side, which exposes its link rows. The second configures the
        // user side, whose link has no inverse collection. User reaches its dashboards directly
        // through TableauDeBords.
        modelBuilder.Entity<User>().HasMany(u => u.TableauDeBords).WithMany()
            .UsingEntity<UserTableauDeBordLink>(
                l => l.HasOne(x => x.TableauDeBord).WithMany(t => t.UserTableauDeBordLinks).HasForeignKey(x => x.IdTableauDeBord),
                r => r.HasOne(x => x.User).WithMany().HasForeignKey(x => x.IdUser));
    }
}
