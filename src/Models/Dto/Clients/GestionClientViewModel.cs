using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Communs.Models.Entities;
using Dravotra.Utilisateurs.Models.Entities;
using Dravotra.Utilisateurs.Models.Rights;
using BlazorParameter.Commons.Interfaces;
using Nabu.Data.Querying;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Dravotra.Communs.Models.Dto.Clients;

/// <summary>
/// ViewModel utilisé par la page de gestion des clients (Données du paramètrage Armonie)
/// </summary>
[ApiCreate<AccesParametrageClients>]
public class GestionClientViewModel : IReadModel<Client, GestionClientViewModel>, ISelectMapper<Client, GestionClientViewModel>
{
    #region Propriétés
    /// <summary>
    /// Identifiant unique du Client 
    /// </summary>
    /// <value>
    /// Correspond l'identifiant unique d'un Client
    /// </value>
    public string Id { get; set; }

    /// <summary>
    /// Le nom complet d'un Client d'Armonie
    /// </summary>
    /// <value>
    /// correspond au nom d'un Client
    /// </value>
    public string Name { get; set; }

    /// <summary>
    /// La description d'un Client d'Armonie
    /// </summary>
    /// <value>
    /// correspond à la description d'un Client
    /// </value>
    public string Description { get; set; }

    /// <summary>
    /// Le nom de l'agence d'un Client
    /// </summary>
    /// <value>
    /// correspond au nom de l'Agence
    /// </value>
    public string AgenceName { get; set; }

    /// <summary>
    /// Copied directly from Client.Createur in Mapper, unlike Description and AgenceName, which
    /// come from Details and Agence.NomBu. Mapper is an expression tree, so a query provider such
    /// as Entity Framework Core can translate it into the select query. Any new property must be
    /// assigned there, or it stays null in the results. Mapper is excluded from JSON and
    /// data-contract serialization, so only these data properties are sent.
    /// </summary>
    public string Createur { get; set; }
    #endregion

    /// <summary>
    /// Sélecteur permettant la récupération des informations du Client
    /// de ce viewmodel depuis la Table contenant les clients.
    /// </summary>
    [JsonIgnore]
    [IgnoreDataMember]
    public Expression<Func<Client, GestionClientViewModel>> Mapper 
        => c => new GestionClientViewModel 
        { 
            Id = c.Id,
            Name = c.Name,
            Description = c.Details,
            AgenceName = c.Agence.NomBu,
            Createur = c.Createur
        };
}
