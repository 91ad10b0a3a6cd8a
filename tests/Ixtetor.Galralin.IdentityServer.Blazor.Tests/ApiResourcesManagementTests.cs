/*
 * Drives the API resource page through bUnit and checks each change against what
 * IApiResourceAppService returns afterwards. Each test seeds data through the service before
 * RenderPage. It then works the page through buttons, tabs and fields found by their captions.
 * Finally it reads back both the stored resource and the Name column of the rendered grid.
 */
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;
using Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Tests;

public class ApiResourcesManagementTests : PageTest<ApiResourcesManagement>
{
    /// <summary>
    /// Resolved on each use from the same service collection the rendered page is built from.
    /// </summary>
    private IApiResourceAppService Resources => Service<IApiResourceAppService>();

    /// <summary>
    /// The display name is the upper-cased name, so "orders" gets "ORDERS".
    /// </summary>
    private async Task<ApiResourceWithDetailsDto> AddResourceAsync(string name) =>
        await Resources.CreateAsync(new CreateApiResourceDto { Name = name, DisplayName = name.ToUpper() });

    private List<string> Names => GridColumn("Name");

    [Fact]
    public async Task Lists_and_pages_the_resources()
    {
        // The :00 format pads the names to api01 … api11, so they sort in creation order; eleven
        // is one more than the ten rows the first page shows.
        for (var i = 1; i <= 11; i++)
        {
            await AddResourceAsync($"api{i:00}");
        }
        RenderPage();

        Assert.Equal(10, Names.Count);
        // The second pagination item leads to the page holding the one leftover resource, api11,
        // and the first item leads back to api01.
        Page.FindAll(".pagination .page-item")[1].Click();
        Assert.Equal(["api11"], Names);
        Page.FindAll(".pagination .page-item")[0].Click();
        Assert.Equal("api01", Names[0]);
    }

    [Fact]
    public async Task Creates_a_resource_with_its_info_and_claims()
    {
        RenderPage();

        Button("New").Click();
        Input("Name *").Change("orders");
        Input("Display name").Change("Orders");
        Page.Find("textarea").Change("Order API");
        Input("Allowed access token signing algorithms").Change("RS256");
        // These two boxes are found among the .mb-3 field groups by exact, untrimmed label text
        // rather than through Check.
        Page.FindAll(".mb-3").Single(f => f.QuerySelector("label")?.TextContent == "Enabled *").QuerySelector("input")!.Change(true);
        Page.FindAll(".mb-3").Single(f => f.QuerySelector("label")?.TextContent == "Show in discovery document").QuerySelector("input")!.Change(true);
        Tab("Claims").Click();
        // Clicking a claim's button assigns it; only email is picked, as the claims assertion
        // below expects.
        Button("email").Click();
        Button("Save").Click();

        var resource = Assert.Single(await Resources.GetAllListAsync());
        Assert.Equal(("orders", "Orders", "Order API", "RS256"), (resource.Name, resource.DisplayName, resource.Description, resource.AllowedAccessTokenSigningAlgorithms));
        Assert.True(resource.Enabled && resource.ShowInDiscoveryDocument);
        Assert.Equal(["email"], resource.UserClaims.Select(c => c.Type));
        Assert.Equal(["orders"], Names);
    }

    [Fact]
    public async Task Edits_a_resources_info_scopes_claims_secrets_and_properties()
    {
        // The scope is created first so that orders.read can be chosen in the multiple select of
        // the edit form.
        await Service<IApiScopeAppService>().CreateAsync(new CreateApiScopeDto { Name = "orders.read", DisplayName = "Read orders" });
        var created = await AddResourceAsync("orders");
        // Seeds one claim, property and secret, so the test can show that the edit keeps the claim
        // and drops the old property and secret.
        await Resources.UpdateAsync(created.Id, new UpdateApiResourceDto
        {
            Name = "orders", UserClaims = [new() { Type = "email" }], Properties = [new() { Key = "old", Value = "1" }],
            Secrets = [new() { Type = "SharedSecret", Value = "old-secret" }]
        });
        RenderPage();

        Button("Edit").Click();
        Input("Display name").Change("Order API");
        Check("Show in discovery document").Change(true);
        // A multiple select takes its selection as a string array in the event's Value.
        Page.Find("select[multiple]").Change(new Microsoft.AspNetCore.Components.ChangeEventArgs { Value = new[] { "orders.read" } });
        Tab("Claims").Click();
        Button("role").Click();
        Tab("Secrets").Click();
        Input("Value").Change("s3cret");
        Input("Description").Change("for the shop");
        Page.Find("input[type=date]").Change("2030-01-31");
        Button("Add new").Click();
        // Removes the seeded secret by clicking the span in the row that shows its value.
        Page.FindAll("tr").Single(r => r.TextContent.Contains("old-secret")).QuerySelector("span")!.Click();
        Tab("Properties").Click();
        Input("Key").Change("tier");
        Input("Value").Change("gold");
        Button("Add new").Click();
        // The seeded property's row is the one whose first cell reads "old".
        Page.FindAll("tr").Single(r => r.FirstElementChild?.TextContent == "old").QuerySelector("span")!.Click();
        Button("Save").Click();

        var resource = await Resources.GetAsync(created.Id);
        Assert.Equal("Order API", resource.DisplayName);
        Assert.True(resource.ShowInDiscoveryDocument);
        Assert.Equal(["orders.read"], resource.Scopes.Select(s => s.Scope));
        // The seeded email stays first and role is appended after it.
        Assert.Equal(["email", "role"], resource.UserClaims.Select(c => c.Type));
        var secret = Assert.Single(resource.Secrets);
        // The type is never entered yet comes back as SharedSecret; the date input's "2030-01-31"
        // is stored as midnight of that day.
        Assert.Equal(("SharedSecret", "s3cret", "for the shop", new DateTime(2030, 1, 31)), (secret.Type, secret.Value, secret.Description, secret.Expiration));
        Assert.Equal([("tier", "gold")], resource.Properties.Select(p => (p.Key, p.Value)));
    }

    [Fact]
    public async Task Deletes_a_resource_after_the_confirmation()
    {
        await AddResourceAsync("orders");
        RenderPage();

        Button("Delete").Click();

        // PageTest stubs confirm to answer true, so the delete goes through after this prompt.
        Assert.Equal("The API resource will be deleted. Do you confirm that?",
            JSInterop.Invocations.Single(i => i.Identifier == "confirm").Arguments[0]);
        Assert.Empty(await Resources.GetAllListAsync());
        Assert.Empty(Names);
    }

    [Fact]
    public async Task A_secret_without_a_value_is_refused_with_a_warning()
    {
        var created = await AddResourceAsync("orders");
        RenderPage();

        Button("Edit").Click();
        Tab("Secrets").Click();
        Button("Add new").Click();
        Button("Save").Click();

        // Adding a secret with no value raises this alert, and the save leaves the stored secrets
        // empty.
        Assert.Equal(["The field Value is required."], Alerts);
        Assert.Empty((await Resources.GetAsync(created.Id)).Secrets);
    }
}
