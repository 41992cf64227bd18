/*
 * Read-only projection of a business number for the API, built from a NumeroAffaire entity through
 * Mapper. Unlike the edit model, Numero here is a plain property, so the stored name is returned
 * as is, without upper-casing or truncation.
 */
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models.Rights;
using BlazorParameter.Commons.Interfaces;

using Nabu.Data.Models;
using Nabu.Data.Querying;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using static Dravotra.Utilisateurs.Models.Rights.CommunsRights;

namespace Dravotra.Communs.Models.Dto.NumeroAffaires
{
    [ApiRead<ReadNumeroAffaire>]
    public class NumeroAffaireReadData : IReadModel<NumeroAffaire, NumeroAffaireReadData>
    {
        #region Champs principaux
        /// <summary>
        /// Numero du donner d'affaire CRM le numero d'affaire dans DRAVOTRA
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Defaults to an empty string so the value is not null before mapping.
        /// </summary>
        public string Numero { get; set; } = "";
        public string? Description { get; set; }
        /// <summary>
        /// Also defaults to an empty string; the mapper then copies the entity agency id, which may
        /// overwrite it.
        /// </summary>
        public string AgenceId { get; set; } = "";

        /// <summary>
        /// service du tableau de bord
        /// </summary>
        public string ServiceId { get; set; }

        /// <summary>
        /// identifiant tableau de bord
        /// </summary>
        public string TdbId { get; set; }
        #endregion Champs principaux

        /// <summary>
        /// ServiceId is read through the dashboard navigation and the null-forgiving operator,
        /// while TdbId comes straight from the foreign key on the entity.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public Expression<Func<NumeroAffaire, NumeroAffaireReadData>> Mapper
            => entity => new NumeroAffaireReadData
            {
                Id = entity.Id,
                AgenceId = entity.IdAgence,
                ServiceId = entity.TableauDeBord.ServiceId!,
                TdbId = entity.TableauDeBordId,
                Numero = entity.Name,
                Description = entity.Description
            };
    }
}
