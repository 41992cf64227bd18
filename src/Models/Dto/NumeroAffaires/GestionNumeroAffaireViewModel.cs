/*
 * Shapes one row of the business number management grid from a NumeroAffaire entity through an
 * expression mapper. Its property names are the column keys that the grid filter matches to choose
 * a sort field.
 */
using Dravotra.Communs.Models.Entities;

using Nabu.Data.Models;
using Nabu.Data.Querying;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Dravotra.Communs.Models.Dto.NumeroAffaires
{
    public class GestionNumeroAffaireViewModel : ISelectMapper<NumeroAffaire, GestionNumeroAffaireViewModel>
    {
        public string Id { get; set; }
        public string Numero { get; set; }
        public string? Description { get; set; }
        public string Service { get; set; }
        public string? CodeActivite { get; set; }
        public string Creation { get; set; }
        public bool CanBeDeleted { get; set; }

        /// <summary>
        /// Creation is formatted as two-digit day, two-digit month and four-digit year separated by
        /// slashes, and CanBeDeleted is always set to true by this mapper.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public Expression<Func<NumeroAffaire, GestionNumeroAffaireViewModel>> Mapper => n => new GestionNumeroAffaireViewModel
        {
            Id = n.Id,
            Numero = n.Name,
            Description = n.Description,
            Service = n.TableauDeBord.Service!.Name,
            CodeActivite = n.TableauDeBord == null ? "" : n.TableauDeBord.Code!,
            Creation = n.Creation.ToString("dd/MM/yyyy"),
            CanBeDeleted=true,
        };
    }
}
