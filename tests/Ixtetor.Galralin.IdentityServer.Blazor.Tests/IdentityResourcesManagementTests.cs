/*
 * Drives the identity resource page through bUnit, covering filtering, paging, create,
 * standard-resource creation, edit, delete and property validation. Resources are seeded through
 * IIdentityResourceAppService, and the page is worked by caption. StoredAsync then reads back up
 * to 100 resources, so the test can compare what was saved with the Name column of the grid.
 */
using Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;
using Ixtetor.Galralin.IdentityServer.IdentityResource;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Tests;

public class IdentityResourcesManagementTests : PageTest<IdentityResourcesManagement>
{
    private IIdentityResourceAppService Resources => Service<IIdentityResourceAppService>();

    /// <summary>
    /// Passing a display name overrides the upper-cased default; "res04" gets "Special" so a filter
    /// can find it.
    /// </summary>
    private async Task<IdentityResourceWithDetailsDto> AddResourceAsync(string name, string displayName = null) =>
        await Resources.CreateAsync(new CreateIdentityResourceDto { Name = name, DisplayName = displayName ?? name.ToUpper() });

    private async Task<List<IdentityResourceWithDetailsDto>> StoredAsync() =>
        (await Resources.GetListAsync(new GetIdentityResourceListInput { MaxResultCount = 100 })).Items.ToList();

    private List<string> Names => GridColumn("Name");

    [Fact]
    public async Task Lists_filters_and_pages_the_resources()
    {
        for (var i = 1; i <= 11; i++)
        {
            // Eleven resources, res01 … res11, fill one ten-row page and leave one for the second
            // page.
            await AddResourceAsync($"res{i:00}", i == 4 ? "Special" : null);
        }
        RenderPage();

        Assert.Equal(10, Names.Count);
        Page.FindAll(".pagination .page-item")[1].Click();
        Assert.Equal(["res11"], Names);
        Page.FindAll(".pagination .page-item")[0].Click();

        // "spec" matches only res04's "Special", while every other display name is RESnn, so this
        // filter ignores letter case.
        Input("Display name").Change("spec");
        Button("Search").Click();
        Assert.Equal(["res04"], Names);
        // The display name filter is still "spec" when the name filter is set to res05; no
        // resource meets both, so the filters combine and the grid is empty.
        Input("Name").Change("res05");
        Button("Search").Click();
        Assert.Empty(Names);
    }

    [Fact]
    public async Task Creates_a_resource_with_its_info_and_claims()
    {
        RenderPage();

        Button("New").Click();
        Input("Name *").Change("employee");
        Input("Display name").Change("Employee");
        Input("Description").Change("Employee data");
        // The order is typed as "3" and stored as the number 3.
        Input("Order *").Change("3");
        Check("Required").Change(true);
        Check("Emphasize").Change(true);
        Tab("Claims").Click();
        Button("role").Click();
        Button("Save").Click();

        var resource = Assert.Single(await StoredAsync());
        Assert.Equal(("employee", "Employee", "Employee data", 3), (resource.Name, resource.DisplayName, resource.Description, resource.Order));
        // Enabled and show in discovery are never ticked here, yet both come out true.
        Assert.True(resource.Required && resource.Emphasize && resource.Enabled && resource.ShowInDiscoveryDocument);
        Assert.Equal(["role"], resource.UserClaims.Select(c => c.Type));
        Assert.Equal(["employee"], Names);
    }

    [Fact]
    public async Task Creates_the_standard_resources_once()
    {
        // A resource named email exists before the standard set is created.
        await AddResourceAsync("email");
        RenderPage();

        Button("Create standard identity resources").Click();
        Button("Create standard identity resources").Click();

        var stored = await StoredAsync();
        // Two clicks still give one email first and then the five other standard names once each,
        // six in all.
        Assert.Equal(["email", "openid", "profile", "address", "phone", "role"], stored.Select(r => r.Name));
        // The standard phone resource carries the phone_number and phone_number_verified claims.
        Assert.Equal(["phone_number", "phone_number_verified"], stored.Single(r => r.Name == "phone").UserClaims.Select(c => c.Type));
        Assert.Equal(6, Names.Count);
    }

    [Fact]
    public async Task Edits_a_resources_info_claims_and_properties()
    {
        var created = await AddResourceAsync("employee");
        await Resources.UpdateAsync(created.Id, new UpdateIdentityResourceDto
        {
            Name = "employee", UserClaims = [new() { Type = "email" }], Properties = [new() { Key = "old", Value = "1" }]
        });
        RenderPage();

        Button("Edit").Click();
        Input("Display name").Change("Staff");
        Check("Enabled").Change(true);
        Tab("Claims").Click();
        // The seeded email is already assigned, so clicking it removes it; role is then added,
        // which leaves only role.
        Button("email").Click();
        Button("role").Click();
        Tab("Properties").Click();
        Input("Key").Change("tier");
        Input("Value").Change("gold");
        Button("Add new").Click();
        // Picks the Delete button in the row that contains "old", the seeded property.
        Page.FindAll("tr button").First(b => b.TextContent == "Delete" && b.Closest("tr")!.TextContent.Contains("old")).Click();
        Button("Save").Click();

        var resource = await Resources.GetAsync(created.Id);
        Assert.Equal("Staff", resource.DisplayName);
        Assert.True(resource.Enabled);
        Assert.Equal(["role"], resource.UserClaims.Select(c => c.Type));
        Assert.Equal([("tier", "gold")], resource.Properties.Select(p => (p.Key, p.Value)));
        // No tabs remain, so the edit modal closed after saving.
        Assert.Empty(Page.FindAll("li.nav-link"));
    }

    [Fact]
    public async Task Deletes_a_resource_after_the_confirmation()
    {
        await AddResourceAsync("employee");
        RenderPage();

        Button("Delete").Click();

        Assert.Equal("The identity resource will be deleted. Do you confirm that?",
            JSInterop.Invocations.Single(i => i.Identifier == "confirm").Arguments[0]);
        Assert.Empty(await StoredAsync());
        Assert.Empty(Names);
    }

    [Fact]
    public async Task A_property_without_a_value_is_refused_with_a_warning()
    {
        var created = await AddResourceAsync("employee");
        RenderPage();

        Button("Edit").Click();
        Tab("Properties").Click();
        Input("Key").Change("tier");
        Button("Add new").Click();
        Button("Save").Click();

        // A property with a key but no value raises this alert, and nothing is saved.
        Assert.Equal(["The field Value is required."], Alerts);
        Assert.Empty((await Resources.GetAsync(created.Id)).Properties);
    }
}
