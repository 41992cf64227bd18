/*
 * Provides the test database shared by the "db" collection and a Host that runs filters and models
 * the way the back end does. DbFixture's static fields derive the test connection from the
 * context's default string and hold seed entities that tests reference by Id. Its constructor, run
 * once for the collection, drops and recreates the database, then stores those seeds. Host opens a
 * new context for each call, so every read sees only what earlier calls saved, and nothing stays
 * tracked between calls.
 */
using System.ComponentModel.DataAnnotations;
using BlazorParameter.Commons.Interfaces;
using Dravotra.Communs.Models;
using Dravotra.Utilisateurs.Models.Entities;
using Dravotra.Utilisateurs.Models;
using Microsoft.EntityFrameworkCore;
using Nabu.Data.Querying;
using Npgsql;
using Xunit;

namespace Dravotra.Communs.Tests;

/// <summary>A fresh test database (the configured one, suffixed _tests), built once for all tests.</summary>
public class DbFixture
{
    /// <summary>
    /// With the default string, Database=communs becomes communs_tests, which is the database
    /// EnsureDeleted below drops.
    /// </summary>
    public static readonly string Connection = TestConnection(new NpgsqlConnectionStringBuilder(new CommunsDbContext().ConnectionString));

    private static string TestConnection(NpgsqlConnectionStringBuilder builder)
    {
        builder.Database += "_tests";
        return builder.ConnectionString;
    }

    public static readonly DateTime T0 = new(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc), T1 = T0.AddDays(1), T2 = T0.AddDays(2);
    /// <summary>
    /// Entity assigns Ids at construction, so A.Id and the other seed Ids exist before they are
    /// saved. B's name contains "Dupont" for the client search test.
    /// </summary>
    public static readonly Agence A = new() { NomBu = "Agence A" }, B = new() { NomBu = "Agence Dupont" };
    public static readonly Service SA = new() { Name = "Service A", IdAgence = A.Id, Enabled = true },
        SB = new() { Name = "Service B", IdAgence = A.Id, Enabled = false };
    /// <summary>
    /// Both dashboards belong to A. TdbA sits on the enabled SA and TdbB on the disabled SB, which
    /// is how the numero tests tell the services apart.
    /// </summary>
    public static readonly TableauDeBord TdbA = new() { Name = "Tdb A", Code = "CA", IdAgence = A.Id, ServiceId = SA.Id, Update = T0 },
        TdbB = new() { Name = "Tdb B", Code = "CB", IdAgence = A.Id, ServiceId = SB.Id, Update = T0 };

    public DbFixture()
    {
        using var db = New();
        // Dropping first removes rows from earlier runs, so counts and whole-table reads start
        // from the seeds alone.
        db.Database.EnsureDeleted();
        db.Database.EnsureCreated();
        Save(A, B, SA, SB, TdbA, TdbB);
    }

    public static CommunsDbContext New() => new(Connection);

    /// <summary>Stores the entities in a context of their own.</summary>
    public static void Save(params object[] entities)
    {
        using var db = New();
        db.AddRange(entities);
        db.SaveChanges();
    }
}

/// <summary>
/// Classes marked [Collection("db")] share one DbFixture instance, and xUnit does not run them in
/// parallel with one another.
/// </summary>
[CollectionDefinition("db")]
public class DbCollection : ICollectionFixture<DbFixture>
{
}

/// <summary>The host's chain, as the back end runs the models.</summary>
public static class Host
{
    public static List<TModel> Read<TEntity, TModel>(IFilter<TEntity> filter, ISelectMapper<TEntity, TModel> model) where TEntity : class
    {
        using var db = DbFixture.New();
        return db.Set<TEntity>().Apply(filter.GetSpecification()).Select(model.Mapper).ToList();
    }

    public static List<string?> Errors(IValidable model)
    {
        var results = new List<ValidationResult>();
        // With validateAllProperties true, every failing attribute is collected in order rather
        // than stopping at the first. A result may carry a null message, hence string?.
        Validator.TryValidateObject(model, new ValidationContext(model), results, true);
        return results.Select(r => r.ErrorMessage).ToList();
    }

    public static async Task<TEntity> Create<TEntity>(ICreateModel<TEntity> model) where TEntity : class
    {
        // Only IValidable models are checked; any message fails the test before the entity is
        // saved.
        if (model is IValidable validable)
            Assert.Empty(Errors(validable));
        var entity = await model.GetEntity();
        DbFixture.Save(entity);
        return entity;
    }

    public static TEntity Update<TEntity>(IUpdateModel<TEntity> model) where TEntity : class
    {
        using var db = DbFixture.New();
        // Find looks the row up by primary key and tracks it. model.Id must name a stored row.
        var entity = db.Set<TEntity>().Find(model.Id)!;
        model.EntityUpdater(entity);
        // The entity is tracked, so SaveChanges writes only the properties that EntityUpdater
        // changed.
        db.SaveChanges();
        return entity;
    }

    public static int Delete<TEntity>(IFilter<TEntity> filter) where TEntity : class
    {
        using var db = DbFixture.New();
        // Rows are loaded before removal, so the count returned is the number of rows the filter
        // matched.
        var rows = db.Set<TEntity>().Apply(filter.GetSpecification()).ToList();
        db.RemoveRange(rows);
        db.SaveChanges();
        return rows.Count;
    }
}
