/*
 * Projects a user entity into a read model scoped to one agency, as a LINQ expression a query
 * provider can translate. The Mapper reads the agency id from MapperContext, a UserFilter that
 * must be assigned before the expression is evaluated. It uses that id to pick the matching agency
 * link and one role check, and turns role records into three portal flags.
 */
using Dravotra.Communs.Abstractions.Attributes;
using Dravotra.Utilisateurs.Models.Rights;
using BlazorParameter.Commons.Interfaces;
using Nabu.Data.Querying;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using Dravotra.Utilisateurs.Models.Roles.Portail;

namespace Dravotra.Communs.Models.Dto.Users;

[ApiRead<CommunsRights.ReadUser>]
public class UserReadData : IReadModel<Utilisateurs.Models.Entities.User, UserReadData>, ISelectMapperWithContext<Utilisateurs.Models.Entities.User, UserReadData,UserFilter>
{
    public string Identifiant { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public string Nom { get; set; }
    public string Prenom { get; set; }
    public string IdAgencePrincipale { get; set; }
    public string TypeContratId { get; set; }
    public string EntrepriseExtId { get; set; }
    public string PosteId { get; set; }
    
    public string ServiceId { get; set; }

    public bool Enabled { get; set; }
    public bool AllowPhoneEdit { get; set; }
    public bool IsAdminPortail { get; set; } = false;
    public bool IsSuperviseurPortail { get; set; } = false;
    public bool IsReadOnlyUser { get; set; } = false;

    /// <summary>
    /// Kept out of JSON and data-contract serialization so only the plain properties are sent.
    /// </summary>
    [JsonIgnore][IgnoreDataMember]
    public Expression<Func<Utilisateurs.Models.Entities.User, UserReadData>> Mapper
    {
        get
        {
            // Enabled and ServiceId come from the first user-agency link whose IdAgence equals
            // MapperContext.IdAgence. With no such link, FirstOrDefault gives false and null.
            // Roles are matched by comparing RoleFullName with a role type's full name. Only
            // IsAdminPortail also requires RoleIdentityValue to equal the current agency id.
            return entity => new UserReadData
            {
                Identifiant = entity.Identifiant,
                Email = entity.Email,
                PhoneNumber = entity.PhoneNumber,
                Nom = entity.Nom,
                Prenom = entity.Prenom,
                EntrepriseExtId = entity.EntrepriseExtId,
                Enabled = entity.UserAgenceLinks.Where(ual => ual.IdAgence == MapperContext.IdAgence).Select(ual => ual.Enabled).FirstOrDefault(),
                PosteId = entity.PosteId,
                IdAgencePrincipale = entity.IdAgencePrincipale,
                TypeContratId = entity.TypeContratId,
                ServiceId = entity.UserAgenceLinks.Where(ual => ual.IdAgence == MapperContext.IdAgence).Select(ual => ual.IdService).FirstOrDefault(),
                AllowPhoneEdit = entity.AllowPhoneEdit,
                IsSuperviseurPortail = entity.Roles.Any(r => r.RoleFullName == typeof(RSuperviseurPortail).FullName 
                                                             || r.RoleFullName == typeof(REvrivoPortail).FullName),
                IsAdminPortail = entity.Roles.Any(r =>  r.RoleFullName == typeof(RGestionnairePortail).FullName &&
                                                          r.RoleIdentityValue == MapperContext.IdAgence),
                IsReadOnlyUser = entity.Roles.Any(r =>  r.RoleFullName == typeof(RRocPortail).FullName )
            };
        }
    }
    /// <summary>
    /// Supplies the agency id the Mapper filters on.
    /// </summary>
    public UserFilter MapperContext { get; set; }
}
