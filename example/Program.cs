// Exemple d'hôte : fait la part du back end qui charge les modèles Communs, et rien de plus.
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Communs.Models;
using Dravotra.Communs.Models.Dto.Clients;
using Dravotra.Utilisateurs.Models.Entities;
using Nabu.Data.Querying;

// Without an argument the context connects through COMMUNS_CONNECTION, or else through the
// localhost default. EnsureCreated builds the schema when the database lacks it and leaves an
// existing one untouched, without migrating it.
using var db = new CommunsDbContext();
db.Database.EnsureCreated();

// Looking the agency up by name lets repeated runs share one row instead of adding a new agency
// each time.
var agence = db.Agences.FirstOrDefault(a => a.NomBu == "Agence exemple");
if (agence == null)
{
    agence = new Agence { NomBu = "Agence exemple" };
    db.Agences.Add(agence);
    db.SaveChanges();
}

var model = new EditClientData
{
    Name = $"Client {DateTime.UtcNow:yyyyMMdd-HHmmss.fff}",
    Description = "Créé par l'exemple",
    AgenceId = agence.Id,
    Createur = Environment.UserName,
};
// The ! means the model type must carry ApiCreate. If it does not, the call throws. The right
// carries the agency Id as its identity value.
var right = typeof(EditClientData).GetCustomAttribute<ApiCreateAttribute>()!.GetCreateRight(agence.Id);
Console.WriteLine($"Droit requis pour créer : {right.GetType().Name} ({right.IdentityValue})");
// With true, every property's attributes are checked. The first failure throws
// ValidationException, so an invalid model stops before GetEntity and SaveChanges.
Validator.ValidateObject(model, new ValidationContext(model), true);
var client = await model.GetEntity();
db.Clients.Add(client);
db.SaveChanges();
Console.WriteLine($"Client créé : {client.Id} {client.Name}");

// The Specification filters in SQL. Mapper is an expression, so the projection is translated into
// the query too.
var clients = db.Clients.Apply(new ClientFilter { IdAgence = agence.Id }.GetSpecification())
    .Select(new ClientReadData().Mapper)
    .ToList();
Console.WriteLine(JsonSerializer.Serialize(clients, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
