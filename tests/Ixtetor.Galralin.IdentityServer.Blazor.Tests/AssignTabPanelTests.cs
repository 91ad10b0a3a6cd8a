/*
 * Renders AssignTabPanel directly and clicks items back and forth between its two lists. After
 * each click it checks the full lists the panel reports through AssignedItemsChanged and
 * AvailableItemsChanged. The "email" item has an empty display name yet is found by its name,
 * while openid is found by its display name "OpenID".
 */
using Ixtetor.Galralin.IdentityServer.Blazor.Components;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Tests;

public class AssignTabPanelTests : BunitContext
{
    [Fact]
    public void Clicking_an_item_moves_it_between_the_lists_and_reports_both()
    {
        var assigned = new List<AssignTabPanelItem> { new("openid", "OpenID") };
        var available = new List<AssignTabPanelItem> { new("email", "") };
        List<AssignTabPanelItem> reportedAssigned = null, reportedAvailable = null;
        var panel = Render<AssignTabPanel>(p => p
            .Add(x => x.AssignedItems, assigned)
            .Add(x => x.AvailableItems, available)
            .Add(x => x.AssignedItemsChanged, items => reportedAssigned = items)
            .Add(x => x.AvailableItemsChanged, items => reportedAvailable = items));

        // Assigning appends email after openid and leaves the available list empty; the second
        // click then moves openid back.
        panel.FindAll("button").Single(b => b.TextContent.Trim() == "email").Click();

        Assert.Equal(["openid", "email"], reportedAssigned.Select(i => i.Name));
        Assert.Empty(reportedAvailable);

        panel.FindAll("button").Single(b => b.TextContent.Trim() == "OpenID").Click();

        Assert.Equal(["email"], reportedAssigned.Select(i => i.Name));
        Assert.Equal(["openid"], reportedAvailable.Select(i => i.Name));
    }
}
