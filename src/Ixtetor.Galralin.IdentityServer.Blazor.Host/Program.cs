using Ixtetor.Galralin.IdentityServer.Blazor.Host;
using Ixtetor.Galralin.IdentityServer.Blazor.Host.Components;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddRazorComponents()
    .AddInteractiveServerComponents();
builder.Services.AddAuthentication(LocalAdministratorHandler.SchemeName)
    .AddScheme<AuthenticationSchemeOptions, LocalAdministratorHandler>(LocalAdministratorHandler.SchemeName, null);
builder.Services.AddAuthorization();
builder.Services.AddSingleton<IAuthorizationPolicyProvider, PermissionPolicyProvider>();
builder.Services.AddCascadingAuthenticationState();

var app = builder.Build();

app.UseStatusCodePagesWithReExecute("/not-found", createScopeForStatusCodePages: true);
app.UseAuthentication();
app.UseAuthorization();
app.UseAntiforgery();

app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode();

app.Run();
