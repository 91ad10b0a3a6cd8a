/*
 * These are the shapes of a client. The create input is a short form with single callback and
 * logout URLs and key-value claims. The update input carries the full settings with their
 * defaults. The stored form adds the ID, client ID and protocol type. A view model holds what the
 * edit tabs bind. The create input is not a base of the others, so its fields reach a stored
 * client only by matching names or by the service's own mapping.
 */
using System.ComponentModel.DataAnnotations;
using Ixtetor.Galralin.Application.Dtos;

namespace Ixtetor.Galralin.IdentityServer.Client.Dtos;

/// <summary>A client with everything its edit tabs show.</summary>
public class ClientWithDetailsDto : UpdateClientDto, IEntityDto<Guid>
{
    public Guid Id { get; set; }
    /// <summary>
    /// This is set at creation by matching name. UpdateClientDto lacks it, so updates never change
    /// it.
    /// </summary>
    public string ClientId { get; set; }
    /// <summary>
    /// No input type carries a protocol type, so through these services every client keeps oidc.
    /// </summary>
    public string ProtocolType { get; set; } = "oidc";
}

public class CreateClientDto
{
    [Required]
    public string ClientId { get; set; }
    [Required]
    public string ClientName { get; set; }
    public string Description { get; set; }
    public string ClientUri { get; set; }
    public string LogoUri { get; set; }
    public string CallbackUrl { get; set; }
    public string LogoutUrl { get; set; }
    public bool RequireConsent { get; set; }
    public List<string> IdentityClaims { get; set; } = [];
    public List<KeyValueItem> Properties { get; set; } = [];
    public List<KeyValueItem> Claims { get; set; } = [];
    public string[] Scopes { get; set; } = [];
    public ClientSecretDto[] Secrets { get; set; } = [];
}

public class UpdateClientDto
{
    [Required]
    public string ClientName { get; set; }
    public string Description { get; set; }
    public string ClientUri { get; set; }
    public string LogoUri { get; set; }
    public string FrontChannelLogoutUri { get; set; }
    public string BackChannelLogoutUri { get; set; }
    public string AllowedIdentityTokenSigningAlgorithms { get; set; }
    public string PairWiseSubjectSalt { get; set; }
    public string UserCodeType { get; set; }
    /// <summary>
    /// For a client made from a create input, these initial values stay for each field that input
    /// lacks, such as Enabled, AllowRememberConsent and RequireClientSecret. RequireConsent, which
    /// the input has, is taken from it.
    /// </summary>
    public bool Enabled { get; set; } = true;
    public bool RequireConsent { get; set; }
    public bool RequireRequestObject { get; set; }
    public bool AllowRememberConsent { get; set; } = true;
    public bool AllowOfflineAccess { get; set; }
    public bool FrontChannelLogoutSessionRequired { get; set; } = true;
    public bool BackChannelLogoutSessionRequired { get; set; } = true;
    public bool EnableLocalLogin { get; set; } = true;
    public bool IncludeJwtId { get; set; }
    public bool RequirePkce { get; set; }
    public bool RequireClientSecret { get; set; } = true;
    public bool AllowAccessTokensViaBrowser { get; set; }
    public bool AlwaysSendClientClaims { get; set; }
    public int AccessTokenLifetime { get; set; } = 3600;
    public int AccessTokenType { get; set; }
    public int DeviceCodeLifetime { get; set; } = 300;
    public int? ConsentLifetime { get; set; }
    public int? UserSsoLifetime { get; set; }
    public string[] Scopes { get; set; } = [];
    public List<string> RedirectUris { get; set; } = [];
    public List<string> PostLogoutRedirectUris { get; set; } = [];
    public List<string> AllowedCorsOrigins { get; set; } = [];
    public List<string> AllowedGrantTypes { get; set; } = [];
    public List<string> IdentityProviderRestrictions { get; set; } = [];
    /// <summary>
    /// A client created from the form gets its Secrets array here through the service's explicit
    /// copy.
    /// </summary>
    public List<ClientSecretDto> ClientSecrets { get; set; } = [];
    public List<ClientClaimDto> Claims { get; set; } = [];
    public List<KeyValueItem> Properties { get; set; } = [];
}

/// <summary>What the edit tabs bind: the client's lists, and the inputs of the item each list adds next.</summary>
public class UpdateClientModelView
{
    /// <summary>
    /// Each new secret input starts as a SharedSecret, and its other fields wait for the user.
    /// </summary>
    public ClientSecretDto ClientSecret { get; set; } = new() { Type = "SharedSecret" };
    public ClientClaimDto Claim { get; set; } = new();
    public KeyValueItem Property { get; set; } = new();
    public string CallbackUri { get; set; }
    public string PostLogoutRedirectUri { get; set; }
    public string CorsOrigin { get; set; }
    public string GrantType { get; set; }
    public string CustomGrantType { get; set; }
    public string Restriction { get; set; }
    public string[] Scopes { get; set; } = [];
    public string[] ApiResources { get; set; } = [];
    public List<string> RedirectUris { get; set; } = [];
    public List<string> PostLogoutRedirectUris { get; set; } = [];
    public List<string> AllowedCorsOrigins { get; set; } = [];
    public List<string> AllowedGrantTypes { get; set; } = [];
    public List<string> IdentityProviderRestrictions { get; set; } = [];
    public List<ClientSecretDto> ClientSecrets { get; set; } = [];
    public List<ClientClaimDto> Claims { get; set; } = [];
    public List<KeyValueItem> Properties { get; set; } = [];
}

public class ClientSecretDto
{
    public string Type { get; set; }
    public string Value { get; set; }
    public string Description { get; set; }
    public DateTime? Expiration { get; set; }
}

public class ClientClaimDto
{
    public string Type { get; set; }
    public string Value { get; set; }
}

/// <summary>
/// This type serves both for client properties and for the create form's claims, which the service
/// turns into ClientClaimDto.
/// </summary>
public class KeyValueItem
{
    public string Key { get; set; }
    public string Value { get; set; }
}

/// <summary>
/// A blank Filter lets every client through.
/// </summary>
public class GetClientListInput : PagedAndSortedResultRequestDto
{
    public string Filter { get; set; }
}
