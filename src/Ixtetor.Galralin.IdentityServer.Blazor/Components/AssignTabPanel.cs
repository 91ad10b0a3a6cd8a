/*
 * Renders a tab panel with two side-by-side cards, one listing assigned items and one listing
 * available items, where clicking an item's button moves it to the other list. The two lists come
 * in as parameters and are changed in place. After each move, both change callbacks fire so a
 * parent that binds the lists sees the new contents. Each click goes through MoveItem, and the
 * re-render then redraws both cards from the current lists.
 */
using Blazorise;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Components;
public class AssignTabPanel : ComponentBase
{
    [Parameter]
    public string Name { get; set; }
    [Parameter]
    public string Title { get; set; }
    [Parameter]
    public string AssignTitle { get; set; }
    [Parameter]
    public string AvailableTitle { get; set; }
    [Parameter]
    public List<AssignTabPanelItem> AssignedItems { get; set; }
    [Parameter]
    public List<AssignTabPanelItem> AvailableItems { get; set; }
    [Parameter]
    public EventCallback<List<AssignTabPanelItem>> AssignedItemsChanged { get; set; }
    [Parameter]
    public EventCallback<List<AssignTabPanelItem>> AvailableItemsChanged { get; set; }

    /// <summary>
    /// Appends the item to the target list and removes it from the source list. With toAssigned
    /// true and an item in AvailableItems, for example, the item goes to the end of AssignedItems
    /// and leaves AvailableItems. Add does not check for an existing entry, so a list can end up
    /// holding an item twice. Remove takes out only the first match, and does nothing if the item
    /// is not there.
    /// </summary>
    protected virtual void MoveItem(bool toAssigned,AssignTabPanelItem item)
    {
        if (toAssigned)
        {
            AssignedItems.Add(item);
            AvailableItems.Remove(item);
        }
        else
        {
            AvailableItems.Add(item);
            AssignedItems.Remove(item);
        }

        // Both callbacks receive the same list objects that were just changed, not copies. A
        // parent therefore gets back the instances it passed in.
        AssignedItemsChanged.InvokeAsync(AssignedItems);
        AvailableItemsChanged.InvokeAsync(AvailableItems);
    }

    /// <summary>
    /// Each integer passed to Open/Add is a fixed sequence number that Blazor uses to diff
    /// successive renders. These numbers must stay constant per source position, and a loop reuses
    /// the same numbers for each iteration.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<TabPanel>(0);
        __builder.AddComponentParameter(1, "Name", Name);
        __builder.AddAttribute(2, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenElement(3, "h2");
            __builder2.AddContent(4, Title);
            __builder2.CloseElement();
            __builder2.AddMarkupContent(5, "\r\n    ");
            __builder2.OpenComponent<Row>(6);
            __builder2.AddAttribute(7, "ChildContent", (RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<Column>(8);
                __builder3.AddComponentParameter(9, "size", "_6");
                __builder3.AddAttribute(10, "ChildContent", (RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<Card>(11);
                    __builder4.AddAttribute(12, "ChildContent", (RenderFragment)((__builder5) =>
                    {
                        __builder5.OpenComponent<CardHeader>(13);
                        __builder5.AddAttribute(14, "ChildContent", (RenderFragment)((__builder6) =>
                        {
                            __builder6.AddContent(15, AssignTitle);
                        }));
                        __builder5.CloseComponent();
                        __builder5.AddMarkupContent(16, "\r\n                ");
                        __builder5.OpenComponent<CardBody>(17);
                        __builder5.AddComponentParameter(18, "Class", "custom-body");
                        __builder5.AddAttribute(19, "ChildContent", (RenderFragment)((__builder6) =>
                        {
                            // Draws one button per assigned item, in list order. Each lambda
                            // captures that iteration's own item, so a click moves exactly the
                            // item whose button was pressed, here out of AssignedItems.
                            foreach (var item in AssignedItems)
                            {
                                __builder6.OpenComponent<Button>(20);
                                __builder6.AddComponentParameter(21, "Class", "btn btn-block btn-primary btn-sm mb-2 mt-0 text-truncate text-start");
                                // Creating the callback with this as receiver makes Blazor
                                // re-render this component after the handler runs. That is how the
                                // moved item shows up in the other card.
                                __builder6.AddComponentParameter(22, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => MoveItem(false, item)));
                                __builder6.AddAttribute(23, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.OpenComponent<Icon>(24);
                                    __builder7.AddComponentParameter(25, "Class", "fa-arrow-right");
                                    __builder7.CloseComponent();
                                    __builder7.AddContent(26, " ");
                                    // The label shows DisplayName unless its IsNullOrEmpty check
                                    // is true, in which case Name is shown instead.
                                    __builder7.AddContent(27, item.DisplayName.IsNullOrEmpty() ? item.Name : item.DisplayName);
                                }));
                                __builder6.CloseComponent();
                            }
                        }));
                        __builder5.CloseComponent();
                    }));
                    __builder4.CloseComponent();
                }));
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(28, "\r\n        ");
                __builder3.OpenComponent<Column>(29);
                __builder3.AddComponentParameter(30, "size", "_6");
                __builder3.AddAttribute(31, "ChildContent", (RenderFragment)((__builder4) =>
                {
                    __builder4.OpenComponent<Card>(32);
                    __builder4.AddAttribute(33, "ChildContent", (RenderFragment)((__builder5) =>
                    {
                        __builder5.OpenComponent<CardHeader>(34);
                        __builder5.AddAttribute(35, "ChildContent", (RenderFragment)((__builder6) =>
                        {
                            __builder6.AddContent(36, AvailableTitle);
                        }));
                        __builder5.CloseComponent();
                        __builder5.AddMarkupContent(37, "\r\n                ");
                        __builder5.OpenComponent<CardBody>(38);
                        __builder5.AddComponentParameter(39, "Class", "custom-body");
                        __builder5.AddAttribute(40, "ChildContent", (RenderFragment)((__builder6) =>
                        {
                            // Mirrors the assigned card: one button per available item, and
                            // clicking moves that item into AssignedItems.
                            foreach (var item in AvailableItems)
                            {
                                __builder6.OpenComponent<Button>(41);
                                __builder6.AddComponentParameter(42, "Class", "btn btn-block btn-outline-primary btn-sm mb-2 mt-0 text-truncate text-start");
                                __builder6.AddComponentParameter(43, "onclick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => MoveItem(true, item)));
                                __builder6.AddAttribute(44, "ChildContent", (RenderFragment)((__builder7) =>
                                {
                                    __builder7.OpenComponent<Icon>(45);
                                    __builder7.AddComponentParameter(46, "Class", "fa-arrow-left");
                                    __builder7.CloseComponent();
                                    __builder7.AddContent(47, " ");
                                    __builder7.AddContent(48, item.DisplayName.IsNullOrEmpty() ? item.Name : item.DisplayName);
                                }));
                                __builder6.CloseComponent();
                            }
                        }));
                        __builder5.CloseComponent();
                    }));
                    __builder4.CloseComponent();
                }));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();
    }
}

/// <summary>
/// Equals is not overridden, so List.Remove matches by reference. Two instances with identical Name
/// and DisplayName count as different entries.
/// </summary>
public class AssignTabPanelItem
{
    /// <summary>
    /// Stores both values as given, with no validation, so either may be null.
    /// </summary>
    public AssignTabPanelItem(string name, string displayName)
    {
        Name = name;
        DisplayName = displayName;
    }

    public string Name { get; set; }
    public string DisplayName { get; set; }
}
