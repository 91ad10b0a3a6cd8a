/*
 * These are the shapes of an API resource. The create input holds the name, texts, flags and user
 * claims. The update input adds scopes, secrets and properties. The stored form builds on the
 * update input and adds the ID and creation time. List requests carry only paging and sorting.
 */
using System.ComponentModel.DataAnnotations;
using Ixtetor.Galralin.Application.Dtos;

namespace Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;

public class ApiResourceWithDetailsDto : UpdateApiResourceDto, IEntityDto<Guid>
{
    public Guid Id { get; set; }
    public DateTime CreationTime { get; set; }
}

public class CreateApiResourceDto
{
    [Required]
    public string Name { get; set; }
    public string DisplayName { get; set; }
    public string Description { get; set; }
    public string AllowedAccessTokenSigningAlgorithms { get; set; }
    public bool Enabled { get; set; }
    public bool ShowInDiscoveryDocument { get; set; }
    public List<ApiResourceClaimDto> UserClaims { get; set; } = [];
}

public class UpdateApiResourceDto : CreateApiResourceDto
{
    public List<ApiResourceScopeDto> Scopes { get; set; } = [];
    public List<ApiResourceSecretDto> Secrets { get; set; } = [];
    public List<ApiResourcePropertyDto> Properties { get; set; } = [];
}

public class ApiResourceClaimDto
{
    public string Type { get; set; }
}

public class ApiResourceScopeDto
{
    public string Scope { get; set; }
}

public class ApiResourceSecretDto
{
    public string Type { get; set; }
    public string Value { get; set; }
    public string Description { get; set; }
    public DateTime? Expiration { get; set; }
}

public class ApiResourcePropertyDto
{
    public string Key { get; set; }
    public string Value { get; set; }
}

/// <summary>
/// There is no filter here, and ApiResourceAppService keeps the default match, so the list returns
/// every resource, paged.
/// </summary>
public class GetApiResourceListInput : PagedAndSortedResultRequestDto;
