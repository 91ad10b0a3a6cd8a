/*
 * These are the shapes of an identity resource. The update input holds the required name, texts,
 * flags, user claims and properties. The create input adds an order, and the stored form adds the
 * ID.
 */
using System.ComponentModel.DataAnnotations;
using Ixtetor.Galralin.Application.Dtos;

namespace Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;

public class IdentityResourceWithDetailsDto : CreateIdentityResourceDto, IEntityDto<Guid>
{
    public Guid Id { get; set; }
}

public class CreateIdentityResourceDto : UpdateIdentityResourceDto
{
    /// <summary>
    /// The update input lacks Order, so an update keeps the value set at creation.
    /// </summary>
    public int Order { get; set; }
}

public class UpdateIdentityResourceDto
{
    [Required]
    public string Name { get; set; }
    public string DisplayName { get; set; }
    public string Description { get; set; }
    public bool Required { get; set; }
    public bool Enabled { get; set; }
    public bool ShowInDiscoveryDocument { get; set; }
    public bool Emphasize { get; set; }
    public List<IdentityResourceClaimDto> UserClaims { get; set; } = [];
    public List<IdentityResourcePropertyDto> Properties { get; set; } = [];
}

public class IdentityResourceClaimDto
{
    public string Type { get; set; }
}

public class IdentityResourcePropertyDto
{
    public string Key { get; set; }
    public string Value { get; set; }
}

/// <summary>
/// Name and DisplayName filter separately, and both must match. A blank one matches everything.
/// </summary>
public class GetIdentityResourceListInput : PagedAndSortedResultRequestDto
{
    public string Name { get; set; }
    public string DisplayName { get; set; }
}
