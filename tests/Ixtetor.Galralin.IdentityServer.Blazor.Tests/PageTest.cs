/*
 * PageTest wires bUnit to the host's registrations, and it supplies the user's claims from the
 * mutable Permissions set. A test can change that set before calling RenderPage. The page is
 * rendered into Page, and the helpers all search that page. Button and Tab require exactly one
 * match, Input takes the last group with the caption, and GridColumn maps a header caption to a
 * cell index in each row. The confirm and alert calls are stubbed in the constructor and read back
 * from the JSInterop records.
 */
using System.Security.Claims;
using AngleSharp.Dom;
using Ixtetor.Galralin.IdentityServer.Blazor.Host;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Tests;

/// <summary>Renders pages with the Host's services, as the local administrator with the given permissions;
/// the browser's confirm is answered yes and its alerts are recorded.</summary>
public abstract class PageTest<TPage> : BunitContext where TPage : IComponent
{
    protected PageTest()
    {
        // Registers the host's services, so that page tests resolve the same application services
        // the pages inject.
        Services.AddSecurityModule();
        // Registered as a singleton that refers back to this test, so later changes to Permissions
        // show in the principal it builds.
        Services.AddSingleton<AuthenticationStateProvider>(new GrantedPermissions(this));
        // Any confirm call returns true, whatever its arguments.
        JSInterop.Setup<bool>("confirm", _ => true).SetResult(true);
        JSInterop.SetupVoid("alert", _ => true);
    }

    /// <summary>
    /// Starts with every create, update and delete permission for the four resource kinds, plus
    /// client permission management; tests remove entries to render with less.
    /// </summary>
    protected HashSet<string> Permissions { get; } =
    [
        "IdentityServer.ApiScope", "IdentityServer.ApiScope.Create", "IdentityServer.ApiScope.Update", "IdentityServer.ApiScope.Delete",
        "IdentityServer.IdentityResource", "IdentityServer.IdentityResource.Create", "IdentityServer.IdentityResource.Update", "IdentityServer.IdentityResource.Delete",
        "IdentityServer.ApiResource", "IdentityServer.ApiResource.Create", "IdentityServer.ApiResource.Update", "IdentityServer.ApiResource.Delete",
        "IdentityServer.Client", "IdentityServer.Client.Create", "IdentityServer.Client.Update", "IdentityServer.Client.Delete",
        "IdentityServer.Client.ManagePermissions",
    ];

    protected IRenderedComponent<TPage> Page { get; private set; }

    /// <summary>
    /// Keeps the rendered page so that the helpers below query it.
    /// </summary>
    protected IRenderedComponent<TPage> RenderPage() => Page = Render<TPage>();

    protected T Service<T>() where T : notnull => Services.GetRequiredService<T>();

    /// <summary>
    /// Reads the first argument of each recorded alert call, in call order.
    /// </summary>
    protected IEnumerable<string> Alerts =>
        JSInterop.Invocations.Where(i => i.Identifier == "alert").Select(i => (string)i.Arguments[0]!);

    protected IElement Button(string text) =>
        Page.FindAll("button").Single(b => b.TextContent.Trim() == text);

    /// <summary>
    /// Takes the last field group whose trimmed label matches, so when a caption appears more than
    /// once the field later in the markup is chosen.
    /// </summary>
    protected IElement Input(string label) =>
        Page.FindAll(".mb-3").Last(f => f.QuerySelector("label")?.TextContent.Trim() == label).QuerySelector("input")!;

    /// <summary>
    /// Fails unless exactly one check-box label has this trimmed text.
    /// </summary>
    protected IElement Check(string label) =>
        Page.FindAll("label.form-check").Single(l => l.TextContent.Trim() == label).QuerySelector("input")!;

    protected IElement Tab(string text) =>
        Page.FindAll("li.nav-link").Single(t => t.TextContent.Trim() == text);

    /// <summary>The texts of the list's column with that caption, row by row.</summary>
    protected List<string> GridColumn(string caption)
    {
        var table = Page.Find("table");
        // The header's position picks the cell in every body row; a table with no body rows gives
        // an empty list.
        var column = table.QuerySelectorAll("thead th").Select(th => th.TextContent.Trim()).ToList().IndexOf(caption);
        return table.QuerySelectorAll("tbody > tr").Select(r => r.Children[column].TextContent.Trim()).ToList();
    }

    private sealed class GrantedPermissions(PageTest<TPage> test) : AuthenticationStateProvider
    {
        /// <summary>
        /// Each permission becomes a claim of LocalAdministratorHandler.PermissionClaimType. The
        /// identity is given the authentication type "Test", so it counts as authenticated.
        /// </summary>
        public override Task<AuthenticationState> GetAuthenticationStateAsync() =>
            Task.FromResult(new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(
                test.Permissions.Select(p => new Claim(LocalAdministratorHandler.PermissionClaimType, p)), "Test"))));
    }
}
