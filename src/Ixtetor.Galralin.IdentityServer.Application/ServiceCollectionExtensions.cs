/*
 * Registers the store, the permission provider and the five app services; as the store is a single
 * instance, every app service receives the same one, and their locks on it coordinate them.
 */
using Ixtetor.Galralin.IdentityServer;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Ixtetor.Galralin.IdentityServer.ClaimType;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.IdentityResource;

namespace Microsoft.Extensions.DependencyInjection;

public static class IdentityServerApplicationServiceCollectionExtensions
{
    /// <summary>The module's app services, singletons over one in-memory store.</summary>
    public static IServiceCollection AddIdentityServerApplication(this IServiceCollection services)
    {
        services.AddSingleton<IdentityServerStore>();
        // This contributes the module's permission names through
        // IdentityServerPermissionDefinitionProvider.
        services.AddSingleton<Ixtetor.Galralin.PermissionManagement.IPermissionDefinitionProvider, IdentityServerPermissionDefinitionProvider>();
        services.AddSingleton<IApiScopeAppService, ApiScopeAppService>();
        services.AddSingleton<IApiResourceAppService, ApiResourceAppService>();
        services.AddSingleton<IClientAppService, ClientAppService>();
        services.AddSingleton<IIdentityResourceAppService, IdentityResourceAppService>();
        services.AddSingleton<IIdentityServerClaimTypeAppService, IdentityServerClaimTypeAppService>();
        return services;
    }
}
