/*
 * Maps a client in communs.clients, owned by one agency through IdAgence.
 */
using Dravotra.Utilisateurs.Models.Entities;
using Microsoft.EntityFrameworkCore;
using Nabu.Data.Models;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dravotra.Communs.Models.Entities;

/// <summary>
/// Name alone is unique, so no two clients may share a name, even in different agencies.
/// </summary>
[Table("clients", Schema = "communs")]
[Index(nameof(Name), IsUnique = true)] 
public class Client : Entity, IAgencySpecifiedEntity
{
    public string Name { get; set; }
    public string Details { get; set; }
    public string IdAgence { get; set; }
    [ForeignKey(nameof(IdAgence))]
    public Agence Agence { get; set; }
    public string Createur { get; set; }
}
