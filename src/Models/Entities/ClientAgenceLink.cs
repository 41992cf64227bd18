/*
 * Pairs one client with one agency in communs.client_agence_links.
 */
using Dravotra.Utilisateurs.Models.Entities;
using Microsoft.EntityFrameworkCore;
using Nabu.Data.Models;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dravotra.Communs.Models.Entities;

[Table("client_agence_links",Schema ="communs")]
[Index(nameof(IdClient), nameof(IdAgence),IsUnique =true)]         
public class ClientAgenceLink:Entity
{
    public string IdAgence { get; set; }
    [ForeignKey(nameof(IdAgence))]
    public Agence Agence { get; set; }
    public string IdClient { get; set; }
    [ForeignKey(nameof(IdClient))]
    public Client Client { get; set; }
    /// <summary>
    /// New links start with -1 here unless a value is assigned.
    /// </summary>
    public int SoPlanningId { get; set; } = -1;
}
