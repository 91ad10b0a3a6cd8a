using Microsoft.AspNetCore.Authorization;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Host;

public static class SecurityModule
{
    /// <summary>The services the pages need: the stand-ins, the app services and the permission policies.</summary>
    public static IServiceCollection AddSecurityModule(this IServiceCollection services)
    {
        services.AddGalralin();
        services.AddIdentityServerApplication();
        services.AddSingleton<IAuthorizationPolicyProvider, PermissionPolicyProvider>();
        return services;
    }
}
