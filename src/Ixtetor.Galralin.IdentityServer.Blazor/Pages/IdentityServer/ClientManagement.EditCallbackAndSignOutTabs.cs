/*
 * Builds, by hand, the Blazor render tree for part of the client edit form. It covers the
 * back-channel logout session check, the allowed identity token signing algorithms field, the
 * callback URL list and the sign-out URL list. Single-value inputs read a property of
 * EditingEntity and write it back through a change handler, so each edit goes straight into the
 * entity. The two list sections pair a text input, bound to a staging property on
 * EditingClientModelView, with an add button and a table of entries. Each table row has a delete
 * button that passes that row's own string to the matching remove method.
 */
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Linq;
using System.Linq.Expressions;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : GalralinCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    /// <summary>
    /// Copies the edited text straight onto EditingEntity without trimming or checks, so an empty
    /// string is stored as it is.
    /// </summary>
    private void OnBackChannelLogoutUriChanged(string value)
    {
        EditingEntity.BackChannelLogoutUri = value;
    }

    /// <summary>
    /// Builds a two-way bound Check. Checked supplies the current value, CheckedChanged writes the
    /// new value back, and the label is passed in as ChildContent.
    /// </summary>
    private void RenderBackChannelLogoutSessionRequiredCheck(RenderTreeBuilder builder)
    {
        // The sequence numbers are fixed literals on purpose. Blazor's diffing matches frames by
        // these numbers, so they must stay constant and rise in source order; computing them at
        // runtime would break incremental updates.
        builder.OpenComponent<Check<bool>>(761);
        builder.AddComponentParameter(762, "Checked", EditingEntity.BackChannelLogoutSessionRequired);
        builder.AddComponentParameter(763, "CheckedChanged", EventCallback.Factory.Create<bool>(this, OnBackChannelLogoutSessionRequiredChanged));
        // The expression is not evaluated for its value here. It gives Blazorise the field
        // identity, so validation and change tracking attach to BackChannelLogoutSessionRequired.
        builder.AddComponentParameter(764, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.BackChannelLogoutSessionRequired));
        builder.AddAttribute(765, "ChildContent", new RenderFragment(RenderBackChannelLogoutSessionRequiredLabel));
        builder.CloseComponent();
    }

    /// <summary>
    /// Runs when the check toggles and overwrites the flag on EditingEntity with the new state.
    /// </summary>
    private void OnBackChannelLogoutSessionRequiredChanged(bool value)
    {
        EditingEntity.BackChannelLogoutSessionRequired = value;
    }

    private void RenderBackChannelLogoutSessionRequiredLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(766, (string)L["BackChannelLogoutSessionRequired"]);
    }

    /// <summary>
    /// Wraps the label and the text edit in a Field so they render as one form group.
    /// </summary>
    private void RenderAllowedIdentityTokenSigningAlgorithmsField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(771);
        builder.AddAttribute(772, "ChildContent", new RenderFragment(RenderAllowedIdentityTokenSigningAlgorithmsFieldContent));
        builder.CloseComponent();
    }

    private void RenderAllowedIdentityTokenSigningAlgorithmsFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(773);
        builder.AddAttribute(774, "ChildContent", new RenderFragment(RenderAllowedIdentityTokenSigningAlgorithmsLabel));
        builder.CloseComponent();
        // A whitespace text node between the label and the input keeps the same spacing as the
        // surrounding markup layout.
        builder.AddMarkupContent(776, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(777);
        builder.AddComponentParameter(778, "Text", EditingEntity.AllowedIdentityTokenSigningAlgorithms);
        builder.AddComponentParameter(779, "TextChanged", EventCallback.Factory.Create<string>(this, OnAllowedIdentityTokenSigningAlgorithmsChanged));
        builder.AddComponentParameter(780, "TextExpression", (Expression<Func<string>>)(() => EditingEntity.AllowedIdentityTokenSigningAlgorithms));
        // Validation messages for this input come from the shared RenderValidationErrorFeedback
        // fragment, which is rendered into the TextEdit's Feedback slot.
        builder.AddAttribute(781, "Feedback", new RenderFragment(RenderValidationErrorFeedback));
        builder.CloseComponent();
    }

    private void RenderAllowedIdentityTokenSigningAlgorithmsLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(775, (string)L["AllowedIdentityTokenSigningAlgorithms"]);
    }

    /// <summary>
    /// Stores the typed value as a single string. Any splitting into separate algorithms is left to
    /// whatever reads EditingEntity.
    /// </summary>
    private void OnAllowedIdentityTokenSigningAlgorithmsChanged(string value)
    {
        EditingEntity.AllowedIdentityTokenSigningAlgorithms = value;
    }

    /// <summary>
    /// Renders the callback section: a heading, a URI input with an add button, then a table of
    /// existing redirect URIs. The table appears only when there is at least one entry.
    /// </summary>
    private void RenderCallbackUrls(RenderTreeBuilder builder)
    {
        builder.OpenElement(792, "h2");
        builder.AddContent(793, (string)L["CallbackUrl"]);
        builder.CloseElement();
        builder.AddMarkupContent(794, "\r\n                                        ");
        builder.OpenElement(795, "div");
        builder.AddAttribute(796, "class", "pt-3 pb-5 clearfix");
        builder.OpenComponent<Field>(797);
        builder.AddAttribute(798, "ChildContent", new RenderFragment(fieldBuilder =>
        {
            fieldBuilder.OpenComponent<FieldLabel>(799);
            fieldBuilder.AddAttribute(800, "ChildContent", new RenderFragment(labelBuilder =>
            {
                labelBuilder.AddContent(801, (string)L["Uri"]);
            }));
            fieldBuilder.CloseComponent();
            fieldBuilder.AddMarkupContent(802, "\r\n                                                ");
            fieldBuilder.OpenComponent<TextEdit>(803);
            // CallbackUri holds only the text being typed. The listed entries come from
            // RedirectUris, so typing alone changes nothing in the table until the add button is
            // clicked.
            fieldBuilder.AddComponentParameter(804, "Text", EditingClientModelView.CallbackUri);
            fieldBuilder.AddComponentParameter(805, "TextChanged", EventCallback.Factory.Create<string>(this, (string value) =>
            {
                EditingClientModelView.CallbackUri = value;
            }));
            fieldBuilder.AddComponentParameter(806, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.CallbackUri));
            fieldBuilder.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(807, "\r\n                                            ");
        builder.OpenComponent<Button>(808);
        builder.AddComponentParameter(809, "Color", Color.Success);
        builder.AddComponentParameter(810, "Class", "float-end mb-2");
        // A click runs AddEditingRedirectUri, which is expected to act on the CallbackUri value
        // typed above.
        builder.AddComponentParameter(811, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingRedirectUri));
        builder.AddAttribute(812, "ChildContent", new RenderFragment(buttonBuilder =>
        {
            buttonBuilder.OpenComponent<Icon>(813);
            buttonBuilder.AddComponentParameter(814, "Class", "fa fa-plus");
            buttonBuilder.CloseComponent();
            buttonBuilder.AddContent(815, (string)L["AddNew"]);
        }));
        builder.CloseComponent();
        builder.CloseElement();
        // When RedirectUris is empty no Table component is rendered at all, leaving only the input
        // and the button.
        if (EditingClientModelView.RedirectUris.Any())
        {
            builder.OpenComponent<Table>(816);
            // The value goes through as a component parameter named responsive-sm with the string
            // "true", not as a bool.
            builder.AddComponentParameter(817, "responsive-sm", "true");
            builder.AddAttribute(818, "ChildContent", new RenderFragment(tableBuilder =>
            {
                tableBuilder.OpenComponent<TableBody>(819);
                tableBuilder.AddAttribute(820, "ChildContent", new RenderFragment(bodyBuilder =>
                {
                    // The loop runs each time the body fragment renders, so the rows always
                    // reflect the current RedirectUris. No key is set, so the diff matches rows by
                    // position when entries are added or removed.
                    foreach (var redirectUri in EditingClientModelView.RedirectUris)
                    {
                        bodyBuilder.OpenComponent<TableRow>(821);
                        bodyBuilder.AddAttribute(822, "ChildContent", new RenderFragment(rowBuilder =>
                        {
                            rowBuilder.OpenComponent<TableRowCell>(823);
                            rowBuilder.AddAttribute(824, "ChildContent", new RenderFragment(cellBuilder =>
                            {
                                // Each row shows the URI string unchanged in its first cell.
                                cellBuilder.AddContent(825, redirectUri);
                            }));
                            rowBuilder.CloseComponent();
                            rowBuilder.AddMarkupContent(826, "\r\n                                                            ");
                            rowBuilder.OpenComponent<TableRowCell>(827);
                            rowBuilder.AddAttribute(828, "ChildContent", new RenderFragment(cellBuilder =>
                            {
                                cellBuilder.OpenComponent<Button>(829);
                                cellBuilder.AddComponentParameter(830, "Class", "btn btn-danger btn-sm float-end");
                                // The lambda captures this iteration's redirectUri, since a C#
                                // foreach variable is fresh on each pass. For example, with
                                // RedirectUris ["a", "b"], the second row's button calls
                                // RemoveEditingRedirectUri("b").
                                cellBuilder.AddComponentParameter(831, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingRedirectUri(redirectUri)));
                                cellBuilder.AddAttribute(832, "ChildContent", new RenderFragment(iconBuilder =>
                                {
                                    iconBuilder.OpenComponent<Icon>(833);
                                    iconBuilder.AddComponentParameter(834, "Class", "fa fa-trash");
                                    iconBuilder.CloseComponent();
                                }));
                                cellBuilder.CloseComponent();
                            }));
                            rowBuilder.CloseComponent();
                        }));
                        bodyBuilder.CloseComponent();
                    }
                }));
                tableBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Uses the same layout as the callback section, driven by PostLogoutRedirectUri and
    /// PostLogoutRedirectUris. It then always appends the local login check, whether or not any
    /// sign-out URLs exist.
    /// </summary>
    private void RenderSignOutUrls(RenderTreeBuilder builder)
    {
        builder.OpenElement(839, "h3");
        builder.AddContent(840, (string)L["SignoutUrl"]);
        builder.CloseElement();
        builder.AddMarkupContent(841, "\r\n                                        ");
        builder.OpenElement(842, "div");
        builder.AddAttribute(843, "class", "pt-3 pb-5 clearfix");
        builder.OpenComponent<Field>(844);
        builder.AddAttribute(845, "ChildContent", new RenderFragment(RenderSignOutUrlField));
        builder.CloseComponent();
        builder.AddMarkupContent(854, "\r\n                                            ");
        builder.OpenComponent<Button>(855);
        builder.AddComponentParameter(856, "Color", Color.Primary);
        // Unlike the callback add button, this one is primary-coloured and small.
        builder.AddComponentParameter(857, "Size", Size.Small);
        builder.AddComponentParameter(858, "Class", "float-end mb-2");
        builder.AddComponentParameter(859, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingSignOutUrl));
        builder.AddAttribute(860, "ChildContent", new RenderFragment(RenderAddSignOutUrlButtonContent));
        builder.CloseComponent();
        builder.CloseElement();
        // The table is skipped when there are no post-logout redirect URIs.
        if (EditingClientModelView.PostLogoutRedirectUris.Any())
        {
            builder.OpenComponent<Table>(865);
            builder.AddComponentParameter(866, "responsive-sm", "true");
            builder.AddAttribute(867, "ChildContent", new RenderFragment(RenderSignOutUrlsTableBody));
            builder.CloseComponent();
        }
        // This sits outside the if block, so the field rendered by BuildEnableLocalLoginCheck
        // shows even when the sign-out list is empty.
        builder.OpenComponent<Field>(883);
        builder.AddAttribute(884, "ChildContent", new RenderFragment(BuildEnableLocalLoginCheck));
        builder.CloseComponent();
    }

    /// <summary>
    /// Fills the sign-out Field with a localized label and a TextEdit. Both read and write the
    /// staging PostLogoutRedirectUri on EditingClientModelView.
    /// </summary>
    private void RenderSignOutUrlField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(846);
        builder.AddAttribute(847, "ChildContent", new RenderFragment(labelBuilder =>
        {
            labelBuilder.AddContent(848, L["Uri"].Value);
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(849, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(850);
        builder.AddComponentParameter(851, "Text", EditingClientModelView.PostLogoutRedirectUri);
        // Each edit replaces the staging value. The list itself changes only through
        // AddEditingSignOutUrl.
        builder.AddComponentParameter(852, "TextChanged", EventCallback.Factory.Create<string>(this, (string value) =>
        {
            EditingClientModelView.PostLogoutRedirectUri = value;
        }));
        builder.AddComponentParameter(853, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.PostLogoutRedirectUri));
        builder.CloseComponent();
    }

    private void RenderAddSignOutUrlButtonContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Icon>(861);
        builder.AddComponentParameter(862, "Class", "fa fa-plus");
        builder.CloseComponent();
        // A literal space separates the icon from the localized label text.
        builder.AddContent(863, " ");
        builder.AddContent(864, (string)L["AddNew"]);
    }

    /// <summary>
    /// Renders one table row per post-logout redirect URI, with the URI in one cell and a delete
    /// control in the other.
    /// </summary>
    private void RenderSignOutUrlsTableBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableBody>(868);
        builder.AddAttribute(869, "ChildContent", new RenderFragment(bodyBuilder =>
        {
            foreach (var signOutUrl in EditingClientModelView.PostLogoutRedirectUris)
            {
                bodyBuilder.OpenComponent<TableRow>(870);
                bodyBuilder.AddAttribute(871, "ChildContent", new RenderFragment(rowBuilder =>
                {
                    rowBuilder.OpenComponent<TableRowCell>(872);
                    rowBuilder.AddAttribute(873, "ChildContent", new RenderFragment(cellBuilder =>
                    {
                        cellBuilder.AddContent(874, signOutUrl);
                    }));
                    rowBuilder.CloseComponent();
                    rowBuilder.AddMarkupContent(875, "\r\n                                                        ");
                    rowBuilder.OpenComponent<TableRowCell>(876);
                    rowBuilder.AddAttribute(877, "ChildContent", new RenderFragment(cellBuilder =>
                    {
                        // The delete control is a plain span styled as a button, not a Blazorise
                        // Button. Its click is wired through an onclick attribute holding an
                        // EventCallback.
                        cellBuilder.OpenElement(878, "span");
                        cellBuilder.AddAttribute(879, "class", "btn btn-danger btn-sm float-end");
                        // The URL string itself, not an index, is passed to
                        // RemoveEditingSignOutUrl. Each row's handler captures its own loop
                        // variable.
                        cellBuilder.AddAttribute(880, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingSignOutUrl(signOutUrl)));
                        cellBuilder.OpenComponent<Icon>(881);
                        cellBuilder.AddComponentParameter(882, "Class", "fa fa-trash");
                        cellBuilder.CloseComponent();
                        cellBuilder.CloseElement();
                    }));
                    rowBuilder.CloseComponent();
                }));
                bodyBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }
}
