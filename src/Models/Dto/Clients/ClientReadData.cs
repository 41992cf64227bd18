/*
 * Projects a Client entity into a flat read view of its id, name, description and agency id, under
 * the ReadClient right, with Mapper supplying the projection as an expression a query provider can
 * translate.
 */
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Communs.Models.Entities;
using static Dravotra.Utilisateurs.Models.Rights.CommunsRights;
using BlazorParameter.Commons.Interfaces;
using Nabu.Data.Querying;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Dravotra.Communs.Models.Dto.Clients
{
    [ApiRead<ReadClient>]
    public class ClientReadData : IReadModel<Client, ClientReadData>
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string AgenceId { get; set; }

        /// <summary>
        /// Kept out of JSON and data-contract output, so only the four data fields are serialized.
        /// </summary>
        [JsonIgnore, IgnoreDataMember]
        public Expression<Func<Client, ClientReadData>> Mapper
        {
            get
            {
                // Details is exposed as Description and IdAgence as AgenceId.
                return entity => new ClientReadData()
                {
                    Id = entity.Id,
                    AgenceId = entity.IdAgence,
                    Name = entity.Name,
                    Description = entity.Details,
                };
            }
        }
    }
}
