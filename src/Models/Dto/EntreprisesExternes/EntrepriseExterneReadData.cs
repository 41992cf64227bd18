/*
 * Projects an external company entity onto its id and name alone, for reads under the
 * ReadEntrepriseExt right. Mapper is left out of serialized output and supplies the projection as
 * an expression, so it can be applied inside the query.
 */
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Utilisateurs.Models.Entities;
using static Dravotra.Utilisateurs.Models.Rights.CommunsRights;
using BlazorParameter.Commons.Interfaces;
using Nabu.Data.Querying;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Dravotra.Communs.Models.Dto.EntreprisesExternes
{
    [ApiRead<ReadEntrepriseExt>]
    public class EntrepriseExterneReadData : IReadModel<EntrepriseExt, EntrepriseExterneReadData>
    {
        public string Id { get; set; }
        public string Name { get; set; }


        [JsonIgnore, IgnoreDataMember]
        public Expression<Func<EntrepriseExt, EntrepriseExterneReadData>> Mapper
        {
            get
            {
                return entity => new EntrepriseExterneReadData()
                {
                    Id = entity.Id,
                    Name = entity.Name,
                };
            }
        }
    }
}
