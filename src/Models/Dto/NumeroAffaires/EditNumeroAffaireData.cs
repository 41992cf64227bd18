/*
 * Carries a business number for creation, update and reading through the API, as the attributes on
 * the class declare. Reading projects a NumeroAffaire entity into this object through Mapper.
 * Creating builds a new entity with GetEntity, and updating copies the fields onto an existing
 * entity with EntityUpdater. The agency id serves as the resource identifier for authorization
 * checks. Required fields carry short error messages used by validation.
 */
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models;
using Dravotra.Utilisateurs.Models.Rights;
using BlazorParameter.Commons.Interfaces;
using Humbaba.Authorization;
using Nabu.Data.Models;
using Nabu.Data.Querying;

using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using static Dravotra.Utilisateurs.Models.Rights.CommunsRights;

namespace Dravotra.Communs.Models.Dto.NumeroAffaires
{
    [ApiCreate<EditNumeroAffaire>]
    [ApiUpdate<EditNumeroAffaire>]
    [ApiRead<ReadNumeroAffaire>]
    public class EditNumeroAffaireData : IValidable, IResourceApiData, IReadModel<NumeroAffaire, EditNumeroAffaireData>, IUpdateModel<NumeroAffaire>, ICreateModel<NumeroAffaire>
    {
        #region Champs principaux

        /// <summary>
        /// Starts as an empty string, so Numero is never null before its first assignment.
        /// </summary>
        private string _numero = "";

        /// <summary>
        /// Numero du donner d'affaire CRM le numero d'affaire dans DRAVOTRA
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Numero du donner d'affaire CRM le numero d'affaire dans DRAVOTRA
        /// </summary>
        [Required(ErrorMessage = "- Numéro")]
        public string Numero
        {
            get => _numero;
            // Upper-cases the value and keeps at most six characters, so "ab12345x" is stored as
            // "AB1234" and "ab12" as "AB12".
            set => _numero = value.Length <= 6 ? value.ToUpper() : value.ToUpper().Substring(0, 6);
        }

        public string? Description { get; set; }

        public string? AgenceId { get; set; }

        /// <summary>
        /// service du tableau de bord
        /// </summary>
        [Required(ErrorMessage = "- Service")]
        public string ServiceId { get; set; }

        /// <summary>
        /// identifiant tableau de bord
        /// </summary>
        [Required(ErrorMessage = "- Tableau de bord")]
        public string TdbId { get; set; }
        #endregion Champs principaux

        [JsonIgnore]
        [IgnoreDataMember]
        public string[] IResourceIdentifiers => new[] { AgenceId };


        /// <summary>
        /// Numero goes through its setter here too, so a stored name read back is upper-cased and
        /// cut to six characters; ServiceId is taken from the dashboard navigation.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public Expression<Func<NumeroAffaire, EditNumeroAffaireData>> Mapper
            => n => new EditNumeroAffaireData
            {
                Id = n.Id,
                Numero = n.Name,
                Description = n.Description,
                AgenceId = n.IdAgence,
                ServiceId = n.TableauDeBord.ServiceId,
                TdbId = n.TableauDeBordId
            };

        /// <summary>
        /// Writes name, description, agency and dashboard; ServiceId is not written, since the
        /// service is reached through the dashboard. A null description is stored as an empty
        /// string.
        /// </summary>
        public void EntityUpdater(NumeroAffaire entity)
        {
            entity.Name = Numero;
            entity.Description = Description ?? "";
            entity.IdAgence = AgenceId;
            entity.TableauDeBordId = TdbId;
        }

        /// <summary>
        /// Builds an entity without an Id and with the same field rules as EntityUpdater; the
        /// method contains no await.
        /// </summary>
        public async Task<NumeroAffaire> GetEntity()
        {
            return new NumeroAffaire()
            {
                Name = Numero,
                Description= Description ?? "",
                IdAgence = AgenceId,
                TableauDeBordId = TdbId,
            };
        }
    }
}
