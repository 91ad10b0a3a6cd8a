/*
 * Drives the client page through bUnit, covering listing, search, paging, creation and every edit
 * tab, deletion, permission granting and validation. Clients are seeded through IClientAppService.
 * AddResourcesAsync supplies the standard identity resources and an orders API resource, whose
 * names and scopes the resource tabs offer. AddSecret fills and submits the secret form on
 * whichever tab is open. Results are read back from the service and from the ClientId column.
 */
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Ixtetor.Galralin.IdentityServer.IdentityResource;
using Microsoft.AspNetCore.Components;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Tests;

public class ClientManagementTests : PageTest<ClientManagement>
{
    private IClientAppService Clients => Service<IClientAppService>();

    /// <summary>
    /// The client name is the upper-cased client id, so "shop" gets "SHOP", which the validation
    /// test later expects to stay unchanged.
    /// </summary>
    private async Task<ClientWithDetailsDto> AddClientAsync(string clientId, string description = null) =>
        await Clients.CreateAsync(new CreateClientDto { ClientId = clientId, ClientName = clientId.ToUpper(), Description = description });

    private List<string> ClientIds => GridColumn("ClientId");

    /// <summary>
    /// Creates the standard identity resources plus an "orders" API resource, which is then updated
    /// to carry the scopes orders.read and orders.write.
    /// </summary>
    private async Task AddResourcesAsync()
    {
        await Service<IIdentityResourceAppService>().CreateStandardResourcesAsync();
        var orders = await Service<IApiResourceAppService>().CreateAsync(new CreateApiResourceDto { Name = "orders" });
        await Service<IApiResourceAppService>().UpdateAsync(orders.Id, new UpdateApiResourceDto
        {
            Name = "orders", Scopes = [new() { Scope = "orders.read" }, new() { Scope = "orders.write" }]
        });
    }

    /// <summary>
    /// The Secrets tab must already be open, because the fields are found by caption on the current
    /// page.
    /// </summary>
    private void AddSecret(string value, string description, string expiration)
    {
        Input("Value").Change(value);
        Input("Description").Change(description);
        Page.Find("input[type=date]").Change(expiration);
        Button("Add new").Click();
    }

    [Fact]
    public async Task Lists_searches_and_pages_the_clients()
    {
        for (var i = 1; i <= 11; i++)
        {
            // Only app05 gets a description, so searching "shop" matches that client alone.
            await AddClientAsync($"app{i:00}", i == 5 ? "the shop" : null);
        }
        RenderPage();

        Assert.Equal(10, ClientIds.Count);
        // With eleven clients, the second pagination item shows only app11.
        Page.FindAll(".pagination .page-item")[1].Click();
        Assert.Equal(["app11"], ClientIds);
        Page.FindAll(".pagination .page-item")[0].Click();

        Page.Find("input[placeholder=Search]").Change("shop");
        Button("Search").Click();
        Assert.Equal(["app05"], ClientIds);
    }

    [Fact]
    public async Task Creates_a_client_with_its_uris_secrets_and_resources()
    {
        await AddResourcesAsync();
        RenderPage();

        Page.FindAll("button").Single(b => b.TextContent.Trim() == "New client").Click();
        Input("Client ID *").Change("shop");
        Input("Client name *").Change("Shop");
        Page.Find("textarea").Change("The shop");
        Input("Client URI").Change("https://shop.example");
        Check("Require consent").Change(true);
        Tab("URIs").Click();
        Input("Callback URL").Change("https://shop.example/signin");
        Input("Logout URL").Change("https://shop.example/signout");
        Tab("Secrets").Click();
        // Adds two secrets and then removes the one described "second", so only s3cret is saved.
        AddSecret("s3cret", "first", "2030-01-31");
        AddSecret("other", "second", "2031-01-31");
        Page.FindAll("tr").Single(r => r.TextContent.Contains("second")).QuerySelector("span")!.Click();
        Tab("Identity resources").Click();
        // Assigning openid adds that identity resource's name to the client's scopes.
        Button("openid").Click();
        Tab("API resources").Click();
        Button("orders").Click();
        // After orders is assigned, the dropdown narrows its scopes to orders.read alone, which
        // gives the scopes ["openid", "orders.read"].
        Page.Find(".dropdown-toggle.btn").Click();
        Page.Find("select[multiple]").Change(new ChangeEventArgs { Value = new[] { "orders.read" } });
        Button("Save").Click();

        var client = Assert.Single((await Clients.GetListAsync(new GetClientListInput())).Items);
        Assert.Equal(("shop", "Shop", "The shop", "https://shop.example"), (client.ClientId, client.ClientName, client.Description, client.ClientUri));
        Assert.True(client.RequireConsent);
        // The Callback URL and Logout URL fields become the redirect and post-logout redirect
        // lists.
        Assert.Equal(["https://shop.example/signin"], client.RedirectUris);
        Assert.Equal(["https://shop.example/signout"], client.PostLogoutRedirectUris);
        var secret = Assert.Single(client.ClientSecrets);
        Assert.Equal(("SharedSecret", "s3cret", "first", new DateTime(2030, 1, 31)), (secret.Type, secret.Value, secret.Description, secret.Expiration));
        Assert.Equal(["openid", "orders.read"], client.Scopes);
        Assert.Equal(["shop"], ClientIds);
    }

    [Fact]
    public async Task Edits_every_tab_of_a_client()
    {
        await AddResourcesAsync();
        var created = await AddClientAsync("shop");
        RenderPage();

        Button("Edit").Click();
        // The edit form labels the field "Client name", without the asterisk used on the create
        // form.
        Input("Client name").Change("Shop");
        Check("Allow offline access").Change(true);
        Tab("Tokens").Click();
        // The lifetime is typed as text and saved as the number 600.
        Input("Access token lifetime").Change("600");
        Check("Require PKCE").Change(true);
        Tab("Callback").Click();
        Input("URI").Change("https://shop.example/signin");
        Button("Add new").Click();
        Tab("Sign-out").Click();
        Input("URI").Change("https://shop.example/signout");
        Button("Add new").Click();
        Tab("CORS").Click();
        Input("URI").Change("https://shop.example");
        Button("Add new").Click();
        Tab("Secrets").Click();
        AddSecret("s3cret", "first", "2030-01-31");
        Tab("Claims").Click();
        Input("Type").Change("tier");
        Input("Value").Change("gold");
        Button("Add new").Click();
        Tab("Properties").Click();
        Input("Key").Change("color");
        Input("Value").Change("blue");
        Button("Add new").Click();
        Tab("Grant types").Click();
        // The first Add new stores the select's initial choice, which the assertion shows is
        // implicit; client_credentials is then chosen and added second.
        Button("Add new").Click();
        Page.Find("select").Change("client_credentials");
        Button("Add new").Click();
        Tab("Identity provider restrictions").Click();
        Input("Restrictions").Change("Google");
        Button("Add new").Click();
        Tab("Identity resources").Click();
        Button("profile").Click();
        Tab("API resources").Click();
        // Assigned without narrowing, orders brings in both of its scopes, giving profile,
        // orders.read and orders.write.
        Button("orders").Click();
        Button("Save").Click();

        var client = await Clients.GetAsync(created.Id);
        Assert.Equal("Shop", client.ClientName);
        Assert.True(client.AllowOfflineAccess && client.RequirePkce);
        Assert.Equal(600, client.AccessTokenLifetime);
        Assert.Equal(["https://shop.example/signin"], client.RedirectUris);
        Assert.Equal(["https://shop.example/signout"], client.PostLogoutRedirectUris);
        Assert.Equal(["https://shop.example"], client.AllowedCorsOrigins);
        Assert.Equal(["s3cret"], client.ClientSecrets.Select(s => s.Value));
        Assert.Equal([("tier", "gold")], client.Claims.Select(c => (c.Type, c.Value)));
        Assert.Equal([("color", "blue")], client.Properties.Select(p => (p.Key, p.Value)));
        Assert.Equal(["implicit", "client_credentials"], client.AllowedGrantTypes);
        Assert.Equal(["Google"], client.IdentityProviderRestrictions);
        Assert.Equal(["profile", "orders.read", "orders.write"], client.Scopes);
        // No tabs remain, which shows that the edit modal closed after saving.
        Assert.Empty(Page.FindAll("li.nav-link"));
    }

    [Fact]
    public async Task Deletes_a_client_after_the_confirmation()
    {
        await AddClientAsync("shop");
        RenderPage();

        // Confirm is stubbed to true, so the delete completes and both the service and the grid
        // are empty.
        Button("Delete").Click();

        Assert.Empty((await Clients.GetListAsync(new GetClientListInput())).Items);
        Assert.Empty(ClientIds);
    }

    [Fact]
    public async Task Grants_a_client_a_permission()
    {
        await AddClientAsync("shop");
        RenderPage();

        Button("Permissions").Click();
        // Ticks the IdentityServer.ApiScope box inside the permission dialog, then saves with the
        // dialog's own Save button; the dialog closes.
        Page.FindAll(".permission-management label").Single(l => l.TextContent == "IdentityServer.ApiScope").QuerySelector("input")!.Change(true);
        Page.Find(".permission-management").QuerySelectorAll("button").Single(b => b.TextContent == "Save").Click();
        Assert.Empty(Page.FindAll(".permission-management"));

        Button("Permissions").Click();
        // Reopening the dialog shows only the saved permission as checked.
        var granted = Page.FindAll(".permission-management input[checked]").Select(i => i.ParentElement!.TextContent);
        Assert.Equal(["IdentityServer.ApiScope"], granted);
    }

    [Fact]
    public async Task A_secret_without_a_value_or_a_client_without_a_name_is_refused()
    {
        var created = await AddClientAsync("shop");
        RenderPage();

        Page.FindAll("button").Single(b => b.TextContent.Trim() == "New client").Click();
        Tab("Secrets").Click();
        Input("Description").Change("first");
        // A secret with a description but no value raises the alert and adds no row.
        Button("Add new").Click();

        Assert.Equal(["The field Value is required."], Alerts);
        Assert.DoesNotContain(Page.FindAll("tr"), r => r.TextContent.Contains("first"));

        Button("Cancel").Click();
        Button("Edit").Click();
        // Clearing the client name and saving keeps the stored name "SHOP" and shows the
        // required-field message under the field.
        Input("Client name").Change("");
        Button("Save").Click();

        Assert.Equal("SHOP", (await Clients.GetAsync(created.Id)).ClientName);
        Assert.Contains("The ClientName field is required.", Page.FindAll(".invalid-feedback").Select(e => e.TextContent));
    }
}
