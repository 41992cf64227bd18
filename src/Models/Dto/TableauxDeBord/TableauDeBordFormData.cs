using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Utilisateurs.Models;
using Dravotra.Utilisateurs.Models.Entities;
using Dravotra.Utilisateurs.Models.Rights;
using BlazorParameter.Commons.Interfaces;

namespace Dravotra.Communs.Models.Dto.TableauxDeBord;

/// <summary>
/// Dto d'écriture pour les tableaux de bord.
/// </summary>
[ApiCreate<CommunsRights.EditTableauDeBord>]
[ApiUpdate<CommunsRights.EditTableauDeBord>]
public class TableauDeBordFormData : IUpdateModel<TableauDeBord>, ICreateModel<TableauDeBord>, IValidable
{
    /// <summary>
    /// Identifiant du tableau de bord.
    /// </summary>
    public string Id { get; set; }
    
    /// <summary>
    /// Code du tableau de bord.
    /// </summary>
    [Required(ErrorMessage="Code manquant")]
    public string Code { get; set; }

    /// <summary>
    /// Nom du tableau de bord.
    /// </summary>
    [Required(ErrorMessage="Nom manquant")]
    public string Name { get; set; }
    
    /// <summary>
    /// Identifiant du service.
    /// </summary>
    [Required(ErrorMessage="Service manquant")]
    public string ServiceId { get; set; }
    
    /// <summary>
    /// Identifiant du manager.
    /// </summary>
    public string ManagerId { get; set; }
    
    /// <summary>
    /// Identifiant du référent.
    /// </summary>
    public string ReferentId { get; set; }
    
    /// <summary>
    /// Identifiant de l'agence.
    /// </summary>
    public string IdAgence { get; set; }

    /// <summary>
    /// Le tableau de bord est-il le tableau de bord de référent de l'agence ?
    /// </summary>
    public bool IsReferent { get; set; }

    /// <summary>
    /// Initialise une nouvelle instance de TableauDeBordFormData.
    /// </summary>
    public TableauDeBordFormData()
    {
        
    }
    
    /// <summary>
    /// Initialise une nouvelle instance de TableauDeBordFormData avec les propriétés du tableau de bord du Dto de lecture spécifié.
    /// </summary>
    /// <param name="tdbRead">Dto de lecture avec les informations du tableau de bord à inférer.</param>
    public TableauDeBordFormData(TableauDeBordReadData tdbRead)
    {
        // Copies every field of the read model, including Id and IsReferent, so the form starts
        // from the current values.
        Id = tdbRead.Id;
        Code = tdbRead.Code;
        Name = tdbRead.Name;
        ServiceId = tdbRead.ServiceId;
        ManagerId = tdbRead.ManagerId;
        ReferentId = tdbRead.ReferentId;
        IdAgence = tdbRead.IdAgence;
        IsReferent = tdbRead.IsReferent;
    }

    /// <inheritdoc />
    public void EntityUpdater(TableauDeBord entity)
    {
        // IdAgence and IsReferent are not written here, so an update never moves a dashboard to
        // another agency or changes its referent flag.
        entity.Name = Name;
        entity.ServiceId = ServiceId;
        entity.Code = Code;
        entity.IdReferent = ReferentId;
        entity.IdManager = ManagerId;
    }

    /// <inheritdoc />
    public async Task<TableauDeBord> GetEntity()
    {
        // Id and IsReferent are not set on creation; only the agency and the editable fields are
        // passed to the new entity. The method awaits nothing, so it completes synchronously.
        return new TableauDeBord
        {
            IdAgence = IdAgence,
            Name = Name,
            ServiceId = ServiceId,
            Code = Code,
            IdReferent = ReferentId,
            IdManager = ManagerId
        };
    }
}    
