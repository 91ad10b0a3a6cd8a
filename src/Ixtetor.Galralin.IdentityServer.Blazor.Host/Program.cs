/*
 * Starts the Blazor Server host with interactive server components, authentication that signs
 * every request in as the local administrator, permission-based authorization and the module's
 * services, then sets up the middleware and the Razor component routes.
 */
using Ixtetor.Galralin.IdentityServer.Blazor.Host;
using Ixtetor.Galralin.IdentityServer.Blazor.Host.Components;
using Microsoft.AspNetCore.Authentication;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();

builder.Services.AddRazorComponents()
    .AddInteractiveServerComponents();
builder.Services.AddAuthentication(LocalAdministratorHandler.SchemeName)
    .AddScheme<AuthenticationSchemeOptions, LocalAdministratorHandler>(LocalAdministratorHandler.SchemeName, null);
builder.Services.AddAuthorization();
builder.Services.AddSecurityModule();
builder.Services.AddCascadingAuthenticationState();

var app = builder.Build();

// Error responses without a body re-run the pipeline at /not-found. The handler's 403 text has a
// body, so it stays.
app.UseStatusCodePagesWithReExecute("/not-found", createScopeForStatusCodePages: true);
app.UseAuthentication();
app.UseAuthorization();
app.UseAntiforgery();

app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(Ixtetor.Galralin.IdentityServer.Blazor.Components.AssignTabPanel).Assembly);

app.Run();
