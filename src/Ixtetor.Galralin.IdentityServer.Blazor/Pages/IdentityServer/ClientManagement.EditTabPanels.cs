/*
 * Builds the client edit dialog's tab content by hand with RenderTreeBuilder calls instead of
 * Razor markup. BuildEditTabPanels emits each section as a panel and hands its content to another
 * builder method as a RenderFragment delegate. The details tab nests three levels: a Validation or
 * a bare Field, then a Field, then a label plus an editor. Editors bind both ways to EditingEntity
 * through Text, TextChanged and TextExpression, so user input is written directly into the entity
 * being edited. Every frame uses a fixed sequence number, which Blazor's diff relies on to pair
 * frames between renders.
 */
using System;
using Ixtetor.Galralin.BlazoriseUI;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.Linq.Expressions;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Ixtetor.Galralin.IdentityServer.Localization;
using Blazorise;
using Ixtetor.Galralin.AspNetCore.Components.Web;
using Ixtetor.Galralin.BlazoriseUI.Components;
using Ixtetor.Galralin.BlazoriseUI.Components.ObjectExtending;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : GalralinCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    /// <summary>
    /// Emits the panels in a fixed order, each keyed by its Name string. Apart from the assign
    /// panel, each panel's body is a method group wrapped in RenderFragment, so that method runs
    /// whenever the panel renders its ChildContent rather than here.
    /// </summary>
    private void BuildEditTabPanels(RenderTreeBuilder builder)
    {
        // Sequence numbers are hard-coded and have gaps. Each call site must keep its own
        // constant, because the renderer pairs old and new frames by these numbers. Renumbering or
        // reusing a number at the same level can make the diff mismatch components and lose their
        // state.
        builder.OpenComponent<TabPanel>(605);
        builder.AddComponentParameter(606, "Name", "details");
        builder.AddAttribute(607, "ChildContent", new RenderFragment(BuildDetailsTab));
        builder.CloseComponent();

        builder.OpenComponent<TabPanel>(789);
        builder.AddComponentParameter(790, "Name", "callback");
        builder.AddAttribute(791, "ChildContent", new RenderFragment(RenderCallbackUrls));
        builder.CloseComponent();

        builder.OpenComponent<TabPanel>(836);
        builder.AddComponentParameter(837, "Name", "signout");
        builder.AddAttribute(838, "ChildContent", new RenderFragment(RenderSignOutUrls));
        builder.CloseComponent();

        builder.OpenComponent<TabPanel>(892);
        builder.AddComponentParameter(893, "Name", "cors");
        builder.AddAttribute(894, "ChildContent", new RenderFragment(BuildAllowedCorsOrigins));
        builder.CloseComponent();

        builder.OpenComponent<TabPanel>(940);
        builder.AddComponentParameter(941, "Name", "secrets");
        builder.AddAttribute(942, "ChildContent", new RenderFragment(RenderClientSecrets));
        builder.CloseComponent();

        // Unlike the other panels, this one receives data instead of a content delegate. It gets
        // two-way bindings to two lists, so moving an item between assigned and available can be
        // written back to both page fields.
        builder.OpenComponent<AssignTabPanel>(1075);
        builder.AddComponentParameter(1076, "Name", "identityResources");
        // Localized titles are looked up on every render, so they follow the culture in effect at
        // that render.
        builder.AddComponentParameter(1077, "Title", L["IdentityResources"].Value);
        builder.AddComponentParameter(1078, "AssignTitle", L["Assigned"].Value);
        builder.AddComponentParameter(1079, "AvailableTitle", L["Available"].Value);
        builder.AddComponentParameter(1080, "AssignedItems", AssignedIdentityResources);
        // The callback replaces AssignedIdentityResources with the list the component reports.
        // Because the factory receives this, the page is the event receiver and re-renders after
        // the assignment.
        builder.AddComponentParameter(1081, "AssignedItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, items => AssignedIdentityResources = items));
        builder.AddComponentParameter(1082, "AvailableItems", AllIdentityResources);
        // Mirrors the assigned-list callback for AllIdentityResources; the two callbacks are
        // independent, and each overwrites its own field.
        builder.AddComponentParameter(1083, "AvailableItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, items => AllIdentityResources = items));
        builder.CloseComponent();

        builder.OpenComponent<TabPanel>(1085);
        builder.AddComponentParameter(1086, "Name", "apiResources");
        builder.AddAttribute(1087, "ChildContent", new RenderFragment(RenderApiResources));
        builder.CloseComponent();

        builder.OpenComponent<TabPanel>(1153);
        builder.AddComponentParameter(1154, "Name", "tokens");
        builder.AddAttribute(1155, "ChildContent", new RenderFragment(RenderTokens));
        builder.CloseComponent();

        builder.OpenComponent<TabPanel>(1307);
        builder.AddComponentParameter(1308, "Name", "claims");
        builder.AddAttribute(1309, "ChildContent", new RenderFragment(BuildClaimsSection));
        builder.CloseComponent();

        builder.OpenComponent<TabPanel>(1406);
        builder.AddComponentParameter(1407, "Name", "grantTypes");
        builder.AddAttribute(1408, "ChildContent", new RenderFragment(BuildGrantTypesTab));
        builder.CloseComponent();

        builder.OpenComponent<TabPanel>(1473);
        builder.AddComponentParameter(1474, "Name", "identityProviderRestrictions");
        builder.AddAttribute(1475, "ChildContent", new RenderFragment(BuildIdentityProviderRestrictionsTab));
        builder.CloseComponent();

        builder.OpenComponent<TabPanel>(1529);
        builder.AddComponentParameter(1530, "Name", "properties");
        builder.AddAttribute(1531, "ChildContent", new RenderFragment(RenderPropertiesTab));
        builder.CloseComponent();
    }

    /// <summary>
    /// Text-like inputs are wrapped in Validation with LH.Localize as the message localizer. The
    /// boolean checks sit in a bare Field, so they get no Validation wrapper and no localized
    /// message.
    /// </summary>
    private void BuildDetailsTab(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Validation>(608);
        // The delegate takes a message and its arguments and returns display text. A new delegate
        // instance is created on every render.
        builder.AddComponentParameter(609, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(610, "ChildContent", new RenderFragment(BuildClientNameValidation));
        builder.CloseComponent();

        builder.OpenComponent<Validation>(625);
        builder.AddComponentParameter(626, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(627, "ChildContent", new RenderFragment(BuildDescriptionValidation));
        builder.CloseComponent();

        builder.OpenComponent<Validation>(641);
        builder.AddComponentParameter(642, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(643, "ChildContent", new RenderFragment(BuildClientIdValidation));
        builder.CloseComponent();

        builder.OpenComponent<Validation>(657);
        builder.AddComponentParameter(658, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(659, "ChildContent", new RenderFragment(RenderLogoUriField));
        builder.CloseComponent();

        builder.OpenComponent<Field>(673);
        builder.AddAttribute(674, "ChildContent", new RenderFragment(RenderRequireConsentCheck));
        builder.CloseComponent();

        builder.OpenComponent<Field>(682);
        builder.AddAttribute(683, "ChildContent", new RenderFragment(RenderRequireRequestObjectCheck));
        builder.CloseComponent();

        builder.OpenComponent<Field>(691);
        builder.AddAttribute(692, "ChildContent", new RenderFragment(RenderAllowRememberConsentCheck));
        builder.CloseComponent();

        builder.OpenComponent<Field>(700);
        builder.AddAttribute(701, "ChildContent", new RenderFragment(BuildEnabledCheck));
        builder.CloseComponent();

        builder.OpenComponent<Field>(709);
        builder.AddAttribute(710, "ChildContent", new RenderFragment(BuildAllowOfflineAccessCheck));
        builder.CloseComponent();

        builder.OpenComponent<Validation>(718);
        builder.AddComponentParameter(719, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(720, "ChildContent", new RenderFragment(BuildFrontChannelLogoutUriField));
        builder.CloseComponent();

        builder.OpenComponent<Field>(734);
        builder.AddAttribute(735, "ChildContent", new RenderFragment(BuildFrontChannelLogoutSessionRequiredCheck));
        builder.CloseComponent();

        builder.OpenComponent<Validation>(743);
        builder.AddComponentParameter(744, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(745, "ChildContent", new RenderFragment(BuildBackChannelLogoutUriField));
        builder.CloseComponent();

        builder.OpenComponent<Field>(759);
        builder.AddAttribute(760, "ChildContent", new RenderFragment(RenderBackChannelLogoutSessionRequiredCheck));
        builder.CloseComponent();

        builder.OpenComponent<Validation>(768);
        builder.AddComponentParameter(769, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(770, "ChildContent", new RenderFragment(RenderAllowedIdentityTokenSigningAlgorithmsField));
        builder.CloseComponent();

        // Extension properties are rendered against the same EditingEntity in edit-modal mode, so
        // any extra fields the user edits land on the same object as the standard fields above.
        builder.OpenComponent<ExtensionProperties<UpdateClientDto, GalralinIdentityServerResource>>(784);
        builder.AddComponentParameter(785, "Entity", EditingEntity);
        builder.AddComponentParameter(786, "LH", LH);
        // The mode is passed as a nullable ExtensionPropertyModalType value.
        builder.AddComponentParameter(787, "ModalType", (ExtensionPropertyModalType?)ExtensionPropertyModalType.EditModal);
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps one Field in the enclosing Validation. The editor's TextExpression inside tells
    /// Validation which EditingEntity member it is checking.
    /// </summary>
    private void BuildClientNameValidation(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(611);
        builder.AddAttribute(612, "ChildContent", new RenderFragment(BuildClientNameField));
        builder.CloseComponent();
    }

    private void BuildClientNameField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(613);
        builder.AddAttribute(614, "ChildContent", (RenderFragment)(label => label.AddContent(615, L["ClientName"].Value)));
        builder.CloseComponent();

        // Autofocus is set only on the client name editor in this document, so this is the field
        // that requests focus.
        builder.OpenComponent<TextEdit>(617);
        builder.AddComponentParameter(618, "Autofocus", true);
        // Text pushes the current value down to the editor. TextChanged writes the edit back:
        // typing "web" sets EditingEntity.ClientName to "web", and the next render passes "web"
        // back as Text.
        builder.AddComponentParameter(619, "Text", EditingEntity.ClientName);
        builder.AddComponentParameter(620, "TextChanged", EventCallback.Factory.Create<string>(this, value => EditingEntity.ClientName = value));
        // The expression identifies the bound member for validation rather than reading the value
        // itself. It must point at the same property that TextChanged assigns.
        builder.AddComponentParameter(621, "TextExpression", (Expression<Func<string>>)(() => EditingEntity.ClientName));
        // The Feedback slot holds a ValidationError, which shows the messages produced by the
        // enclosing Validation under the editor.
        builder.AddAttribute(622, "Feedback", (RenderFragment)(feedback =>
        {
            feedback.OpenComponent<ValidationError>(623);
            feedback.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void BuildDescriptionValidation(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(628);
        builder.AddAttribute(629, "ChildContent", new RenderFragment(BuildDescriptionField));
        builder.CloseComponent();
    }

    private void BuildDescriptionField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(630);
        builder.AddAttribute(631, "ChildContent", (RenderFragment)(label => label.AddContent(632, L["Description"].Value)));
        builder.CloseComponent();

        // A multi-line editor that uses the same three-part binding as the client name field but
        // without Autofocus.
        builder.OpenComponent<MemoEdit>(634);
        builder.AddComponentParameter(635, "Text", EditingEntity.Description);
        builder.AddComponentParameter(636, "TextChanged", EventCallback.Factory.Create<string>(this, value => EditingEntity.Description = value));
        // As with ClientName, this expression must name the same member that TextChanged writes.
        // Otherwise validation messages would attach to a different property.
        builder.AddComponentParameter(637, "TextExpression", (Expression<Func<string>>)(() => EditingEntity.Description));
        builder.AddAttribute(638, "Feedback", (RenderFragment)(feedback =>
        {
            feedback.OpenComponent<ValidationError>(639);
            feedback.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Provides the content for the third Validation in the details tab. The inner Field's body
    /// comes from RenderClientUriFieldContent.
    /// </summary>
    private void BuildClientIdValidation(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(644);
        builder.AddAttribute(645, "ChildContent", new RenderFragment(RenderClientUriFieldContent));
        builder.CloseComponent();
    }
}
