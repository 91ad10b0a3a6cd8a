// Sign-in stand-in: every request is the local administrator, granted the permissions listed in appsettings.json.
using System.Security.Claims;
using System.Text.Encodings.Web;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Options;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Host;

/// <summary>
/// Reads the LocalAdministrator configuration section anew on every authentication and never
/// rejects. It does not inspect the request itself.
/// </summary>
public class LocalAdministratorHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, IConfiguration configuration)
    : AuthenticationHandler<AuthenticationSchemeOptions>(options, logger, encoder)
{
    public const string SchemeName = "LocalAdministrator";
    public const string PermissionClaimType = "Permission";

    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        var section = configuration.GetSection(SchemeName);
        // The name falls back to admin when the section or its Name entry is missing.
        var claims = new List<Claim> { new(System.Security.Claims.ClaimTypes.Name, section["Name"] ?? "admin") };
        // Each configured permission becomes one Permission claim. A missing list gives none, and
        // then every permission policy fails.
        claims.AddRange((section.GetSection("Permissions").Get<string[]>() ?? []).Select(p => new Claim(PermissionClaimType, p)));
        // Giving the identity an authentication type makes it count as authenticated.
        var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, SchemeName));
        return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(principal, SchemeName)));
    }

    /// <summary>A page whose permission isn't granted answers 403 with a short text.</summary>
    protected override async Task HandleForbiddenAsync(AuthenticationProperties properties)
    {
        Response.StatusCode = StatusCodes.Status403Forbidden;
        await Response.WriteAsync("Not authorized: the local administrator is not granted this page's permission.");
    }
}

/// <summary>A policy named after a permission succeeds only when the user holds that permission.</summary>
public class PermissionPolicyProvider(IOptions<AuthorizationOptions> options) : DefaultAuthorizationPolicyProvider(options)
{
    /// <summary>
    /// Names registered as policies win. Any other name becomes a policy requiring a Permission
    /// claim with exactly that value, built anew on each call.
    /// </summary>
    public override async Task<AuthorizationPolicy> GetPolicyAsync(string policyName) =>
        await base.GetPolicyAsync(policyName)
        ?? new AuthorizationPolicyBuilder().RequireClaim(LocalAdministratorHandler.PermissionClaimType, policyName).Build();
}
