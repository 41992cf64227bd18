/*
 * Maps a named entry in communs.numero_affaires that belongs to one agency and points to one
 * TableauDeBord through TableauDeBordId.
 */
using Dravotra.Utilisateurs.Models.Entities;
using Microsoft.EntityFrameworkCore;
using Nabu.Data.Models;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dravotra.Communs.Models.Entities;

[Table("numero_affaires", Schema = "communs")]
[Index(nameof(Name), nameof(IdAgence), IsUnique = true)]
public class NumeroAffaire : Entity, IAgencySpecificEntity, IAgencySpecifiedEntity
{
    public string Name { get; set; }
    public string Description { get; set; }
    public string TableauDeBordId { get; set; }
    [ForeignKey(nameof(TableauDeBordId))]
    public TableauDeBord TableauDeBord { get; set; }
    public string IdAgence { get; set; }
    [ForeignKey(nameof(IdAgence))]
    public Agence Agence { get; set; }
}
