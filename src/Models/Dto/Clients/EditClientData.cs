/*
 * Carries a client's editable fields for read, create and update calls, each under its own right
 * attribute. Mapper projects a stored entity into this form, EntityUpdater copies the fields onto
 * an existing entity, and GetEntity builds a new entity that is stamped with Createur, which
 * defaults to an empty string.
 */
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models;
using static Dravotra.Utilisateurs.Models.Rights.CommunsRights;
using BlazorParameter.Commons.Interfaces;
using Nabu.Data.Querying;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Dravotra.Communs.Models.Dto.Clients
{
    [ApiRead<ReadClient>]
    [ApiCreate<EditClient>]
    [ApiUpdate<EditClient>]
    public class EditClientData : IValidable, IReadModel<Client, EditClientData>, IUpdateModel<Client>, ICreateModel<Client>
    {
        public string Id { get; set; }
        [Required(ErrorMessage = "- Nom")]
        public string Name { get; set; }
        public string Description { get; set; }
        public string AgenceId { get; set; }

        [JsonIgnore, IgnoreDataMember]
        public Expression<Func<Client, EditClientData>> Mapper
        {
            get
            {
                // Only the four edit fields are read back; Createur keeps its default.
                return c => new EditClientData()
                {
                    Id = c.Id,
                    Name = c.Name,
                    Description = c.Details,
                    AgenceId = c.IdAgence,
                };
            }
        }

        public void EntityUpdater(Client entity)
        {
            entity.Name = Name;
            // A null description is stored as an empty string, and GetEntity applies the same
            // rule, so Details never receives null from this type.
            entity.Details = Description ?? "";
            entity.IdAgence = AgenceId;
        }

        public async Task<Client> GetEntity()
        {
            return new Client { Name = Name, Details = Description ?? "", IdAgence = AgenceId, Createur = Createur };
        }

        public string Createur { get; set; } = "";
    }
}
