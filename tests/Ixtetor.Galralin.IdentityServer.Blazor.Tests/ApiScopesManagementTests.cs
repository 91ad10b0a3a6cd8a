/*
 * Drives the API scope page through bUnit, covering listing, search, paging, create, edit, delete,
 * the permission checks and form validation. Scopes are seeded through IApiScopeAppService before
 * RenderPage. After the page is worked through its captions, StoredAsync reads everything back so
 * that the database state and the grid can both be asserted.
 */
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;
using Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Tests;

public class ApiScopesManagementTests : PageTest<ApiScopesManagement>
{
    private IApiScopeAppService Scopes => Service<IApiScopeAppService>();

    /// <summary>
    /// The description is optional and left null unless a test passes one in.
    /// </summary>
    private async Task<ApiScopeWithDetailsDto> AddScopeAsync(string name, string description = null) =>
        await Scopes.CreateAsync(new CreateApiScopeDto { Name = name, DisplayName = name.ToUpper(), Description = description });

    /// <summary>
    /// Asks for up to 100 items, so all the scopes a test adds come back in one page of results.
    /// </summary>
    private async Task<List<ApiScopeWithDetailsDto>> StoredAsync() =>
        (await Scopes.GetListAsync(new GetApiScopeListInput { MaxResultCount = 100 })).Items.ToList();

    [Fact]
    public async Task Lists_searches_and_pages_the_scopes()
    {
        for (var i = 1; i <= 11; i++)
        {
            // Only scope07 gets a description, which lets the search below single it out.
            await AddScopeAsync($"scope{i:00}", i == 7 ? "the special one" : null);
        }
        RenderPage();

        Assert.Equal(10, GridColumn("Name").Count);
        Assert.Equal("SCOPE01", GridColumn("Display name")[0]);

        // The page items are selected without the .pagination prefix the other page tests use;
        // index 1 reaches the second page and index 0 returns to the first.
        Page.FindAll(".page-item")[1].Click();
        Assert.Equal(["scope11"], GridColumn("Name"));
        Page.FindAll(".page-item")[0].Click();
        Assert.Equal(10, GridColumn("Name").Count);

        // "special" occurs only in scope07's description, so the single hit shows that the search
        // looks at descriptions as well as names.
        Page.Find("input[placeholder=Search]").Change("special");
        Button("Search").Click();
        Assert.Equal(["scope07"], GridColumn("Name"));
    }

    [Fact]
    public async Task Creates_a_scope_with_its_info_and_claims()
    {
        RenderPage();

        Button("New").Click();
        Input("Name *").Change("orders");
        Input("Display name").Change("Orders");
        Input("Description").Change("Order API");
        Check("Required").Change(true);
        Check("Emphasize").Change(true);
        Tab("Claims").Click();
        Button("email").Click();
        Button("Save").Click();

        var scope = Assert.Single(await StoredAsync());
        Assert.Equal(("orders", "Orders", "Order API"), (scope.Name, scope.DisplayName, scope.Description));
        Assert.True(scope.Required && scope.Emphasize);
        Assert.Equal(["email"], scope.UserClaims.Select(c => c.Type));
        Assert.Equal(["orders"], GridColumn("Name"));
    }

    [Fact]
    public async Task Edits_a_scopes_info_claims_and_properties()
    {
        var created = await AddScopeAsync("orders");
        // Seeds an email claim and an "old" property for the edit to keep and to remove.
        await Scopes.UpdateAsync(created.Id, new UpdateApiScopeDto
        {
            DisplayName = "Orders", UserClaims = [new() { Type = "email" }], Properties = [new() { Key = "old", Value = "1" }]
        });
        RenderPage();

        Button("Edit").Click();
        Input("Display name").Change("Order API");
        Check("Enabled").Change(true);
        Tab("Claims").Click();
        // The seeded claim is shown on the Claims tab before role is added.
        Assert.Contains("email", Page.Find(".card-body.custom-body").TextContent);
        Button("role").Click();
        Tab("Properties").Click();
        Input("Key").Change("tier");
        Input("Value").Change("gold");
        Button("Add new").Click();
        // Index 0 is the seeded "old" property's delete button; the final assertion leaves only
        // tier.
        Page.FindAll("tbody span.btn-danger")[0].Click();
        Button("Save").Click();

        var scope = await Scopes.GetAsync(created.Id);
        Assert.Equal("Order API", scope.DisplayName);
        Assert.True(scope.Enabled);
        Assert.Equal(["email", "role"], scope.UserClaims.Select(c => c.Type));
        Assert.Equal([("tier", "gold")], scope.Properties.Select(p => (p.Key, p.Value)));
    }

    [Fact]
    public async Task Deletes_a_scope_after_the_confirmation()
    {
        await AddScopeAsync("orders");
        RenderPage();

        Button("Delete").Click();

        Assert.Equal("The API scope will be deleted. Do you confirm that?",
            JSInterop.Invocations.Single(i => i.Identifier == "confirm").Arguments[0]);
        Assert.Empty(await StoredAsync());
        Assert.Empty(GridColumn("Name"));
    }

    [Fact]
    public async Task Without_their_permissions_a_scope_cannot_be_created_edited_or_deleted()
    {
        await AddScopeAsync("orders");
        // GrantedPermissions reads Permissions whenever the authentication state is asked for, so
        // removing these before RenderPage makes the page render without them.
        Permissions.ExceptWith(["IdentityServer.ApiScope.Create", "IdentityServer.ApiScope.Update", "IdentityServer.ApiScope.Delete"]);
        RenderPage();

        // Without Update and Delete, no Edit or Delete buttons are rendered.
        Assert.DoesNotContain(Page.FindAll("button"), b => b.TextContent is "Edit" or "Delete");
        // New stays on the page, but clicking it raises an alert instead of opening the modal.
        Button("New").Click();

        Assert.Equal(["You don't have permission to create one."], Alerts);
        Assert.Empty(Page.FindAll(".modal-content"));
    }

    [Fact]
    public async Task A_scope_without_its_required_name_is_not_created()
    {
        RenderPage();

        Button("New").Click();
        Input("Display name").Change("Orders");
        Button("Save").Click();

        Assert.Empty(await StoredAsync());
        // The missing name is reported inside the still-open modal, and nothing is stored.
        Assert.Contains("The Name field is required.", Page.Find(".modal-content").TextContent);
    }

    [Fact]
    public async Task A_property_without_a_key_is_refused_with_a_warning()
    {
        var created = await AddScopeAsync("orders");
        RenderPage();

        Button("Edit").Click();
        Tab("Properties").Click();
        Input("Value").Change("gold");
        Button("Add new").Click();
        Button("Save").Click();

        // A property with a value but no key is turned away with this alert, and the stored
        // properties stay empty.
        Assert.Equal(["The field Key is required."], Alerts);
        Assert.Empty((await Scopes.GetAsync(created.Id)).Properties);
    }
}
