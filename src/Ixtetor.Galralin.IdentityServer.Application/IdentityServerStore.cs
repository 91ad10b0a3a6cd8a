using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;

namespace Ixtetor.Galralin.IdentityServer;

/// <summary>The in-memory store of the module's configuration: what the app services save stays until the program stops.</summary>
public class IdentityServerStore
{
    public List<ApiScopeWithDetailsDto> ApiScopes { get; } = [];
    public List<IdentityResourceWithDetailsDto> IdentityResources { get; } = [];
    public List<ApiResourceWithDetailsDto> ApiResources { get; } = [];
    public List<ClientWithDetailsDto> Clients { get; } = [];
}
