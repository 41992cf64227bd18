using System;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using Dravotra.Utilisateurs.Models.Entities;
using BlazorParameter.Commons.Interfaces;
using Nabu.Data.Querying;
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Utilisateurs.Models.Rights;

namespace Dravotra.Communs.Models.Dto.TypeDeContrat;

/// <summary>
/// Dto de lecture pour les types de contrats.
/// </summary>
[ApiRead<CommunsRights.ReadTypeContrat>]
public class TypeContratReadData : 
    IReadModel<Utilisateurs.Models.Entities.TypeContrat, TypeContratReadData>, 
    ISelectMapper<Utilisateurs.Models.Entities.TypeContrat, TypeContratReadData>
{
    /// <summary>
    /// Identifiant du type de contrat.
    /// </summary>
    public string Id { get; set; }
    
    /// <summary>
    /// Nom du type de contrat.
    /// </summary>
    public string Name { get; set; }
    
    /// <summary>
    /// Identifiant de l'agence à laquelle le contrat appartient.
    /// </summary>
    public string AgenceId { get; set; }

    /// <summary>
    /// Code de la couleur utilisée pour afficher le type de contrat.
    /// </summary>
    public string TagColorRGB { get; set; }

    /// <summary>
    /// The mapper is an expression, not a delegate, so the query provider can turn it into a
    /// projection; the attributes keep it out of serialized payloads.
    /// </summary>
    [JsonIgnore][IgnoreDataMember]
    public Expression<Func<Utilisateurs.Models.Entities.TypeContrat, 
        TypeContratReadData>> Mapper => entity => new TypeContratReadData
    {
        Id = entity.Id,
        AgenceId = entity.IdAgence,
        Name = entity.Name,
        TagColorRGB = entity.TagColorRGB
    };
}
