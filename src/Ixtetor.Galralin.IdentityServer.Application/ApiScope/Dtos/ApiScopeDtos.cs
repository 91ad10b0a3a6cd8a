/*
 * These are the shapes of an API scope. The update input has everything but the name, the create
 * input adds the required name, and the stored form adds the ID.
 */
using System.ComponentModel.DataAnnotations;
using Ixtetor.Galralin.Application.Dtos;

namespace Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;

public class ApiScopeWithDetailsDto : CreateApiScopeDto, IEntityDto<Guid>
{
    public Guid Id { get; set; }

    /// <summary>
    /// These defaults hold for a scope built directly. Mapping a create input over it copies that
    /// input's own Enabled and ShowInDiscoveryDocument, which start false.
    /// </summary>
    public ApiScopeWithDetailsDto()
    {
        Enabled = true;
        ShowInDiscoveryDocument = true;
    }
}

public class CreateApiScopeDto : UpdateApiScopeDto
{
    [Required]
    public string Name { get; set; }
}

public class UpdateApiScopeDto
{
    public string DisplayName { get; set; }
    public string Description { get; set; }
    public bool Required { get; set; }
    public bool Enabled { get; set; }
    public bool ShowInDiscoveryDocument { get; set; }
    public bool Emphasize { get; set; }
    public List<ApiScopeClaimDto> UserClaims { get; set; } = [];
    public List<ApiScopePropertyDto> Properties { get; set; } = [];
}

public class ApiScopeClaimDto
{
    public string Type { get; set; }
}

public class ApiScopePropertyDto
{
    public string Key { get; set; }
    public string Value { get; set; }
}

public class GetApiScopeListInput : PagedAndSortedResultRequestDto
{
    public string Filter { get; set; }
}
