/*
 * Builds part of the client management page's markup by hand with RenderTreeBuilder instead of
 * Razor. It covers the create form's logout URL field, the create modal's cancel text and Modal
 * reference, and the whole edit modal. The edit modal appears only while IsEditModalOpened is set,
 * as a form with header, body and footer. Its body is a Tabs component: the tab strip mixes plain
 * tabs with three dropdown menus, and the tab content sits inside a Validations bound to
 * EditingEntity. Sequence numbers are fixed per call site so the renderer can match frames between
 * renders.
 */
using System;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;


namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : GalralinCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    /// <summary>
    /// Renders a label plus a TextEdit bound to NewEntity.LogoutUrl, with validation errors shown
    /// through the Feedback fragment.
    /// </summary>
    private void BuildLogoutUrlField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(239);
        builder.AddAttribute(240, "ChildContent", (RenderFragment)BuildLogoutUrlLabel);
        builder.CloseComponent();
        builder.OpenComponent<TextEdit>(243);
        builder.AddComponentParameter(244, "Text", NewEntity.LogoutUrl);
        // Two-way binding written out: Text supplies the value and TextChanged writes edits back
        // through SetNewEntityLogoutUrl.
        builder.AddComponentParameter(245, "TextChanged", EventCallback.Factory.Create<string>(this, SetNewEntityLogoutUrl));
        // TextExpression tells the validation system which model property this input belongs to,
        // so field-level errors can be matched to it.
        builder.AddComponentParameter(246, "TextExpression", (Expression<Func<string>>)(() => NewEntity.LogoutUrl));
        builder.AddAttribute(247, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
        builder.CloseComponent();
    }

    private void BuildLogoutUrlLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(241, (string)L["LogoutUrl"]);
    }

    private void SetNewEntityLogoutUrl(string value)
    {
        NewEntity.LogoutUrl = value;
    }

    private void BuildCreateModalCancelText(RenderTreeBuilder builder)
    {
        builder.AddContent(468, (string)L["Cancel"]);
    }

    /// <summary>
    /// Reference capture callback that stores the rendered Modal in CreateModal; the cast throws if
    /// the captured component is not a Modal.
    /// </summary>
    private void CaptureCreateModal(object value)
    {
        CreateModal = (Modal)value;
    }

    private void BuildEditModalContent(RenderTreeBuilder builder)
    {
        // While the modal is closed nothing is emitted, so the form, tabs and validations are
        // created fresh each time it opens.
        if (IsEditModalOpened)
        {
            builder.OpenComponent<ModalContent>(477);
            builder.AddComponentParameter(478, "Centered", true);
            builder.AddComponentParameter(479, "Size", ModalSize.Large);
            builder.AddAttribute(480, "ChildContent", (RenderFragment)BuildEditForm);
            builder.CloseComponent();
        }
    }

    private void BuildEditForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Form>(481);
        builder.AddComponentParameter(482, "Class", "form-with-card");
        builder.AddComponentParameter(483, "id", "EditForm");
        builder.AddAttribute(484, "ChildContent", (RenderFragment)BuildEditFormContent);
        builder.CloseComponent();
    }

    private void BuildEditFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ModalHeader>(485);
        builder.AddAttribute(486, "ChildContent", (RenderFragment)BuildEditModalHeader);
        builder.CloseComponent();
        builder.OpenComponent<ModalBody>(494);
        builder.AddAttribute(495, "ChildContent", (RenderFragment)BuildEditModalBody);
        builder.CloseComponent();
        builder.OpenComponent<ModalFooter>(1615);
        builder.AddAttribute(1616, "ChildContent", (RenderFragment)BuildEditModalFooter);
        builder.CloseComponent();
    }

    private void BuildEditModalTitle(RenderTreeBuilder builder)
    {
        builder.AddContent(489, L["Edit"].Value);
    }

    private void BuildEditModalBody(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Tabs>(496);
        builder.AddComponentParameter(497, "SelectedTab", EditClientSelectedTab);
        // The selected tab name lives in EditClientSelectedTab and is updated through
        // OnEditClientSelectedTabChanged.
        builder.AddComponentParameter(498, "SelectedTabChanged", EventCallback.Factory.Create<string>(this, new Action<string>(OnEditClientSelectedTabChanged)));
        builder.AddComponentParameter(499, "Mode", TabsMode.LazyReload);
        builder.AddAttribute(500, "Items", (RenderFragment)BuildEditTabItems);
        builder.AddAttribute(600, "Content", (RenderFragment)BuildEditTabContent);
        builder.CloseComponent();
    }

    private void BuildEditTabItems(RenderTreeBuilder builder)
    {
        BuildEditTab(builder, 501, "details", "Details", null);
        // Tabs grouped under a dropdown get the dropdown's toggle action as their click handler as
        // well.
        BuildEditDropDown(builder, 506, "ApplicationUrls", EditApplicationUrlsDropDownState, ChangeEditApplicationUrlsDropDownState,
            ("callback", "Callback"),
            ("signout", "Signout"),
            ("cors", "CORS"));
        BuildEditTab(builder, 534, "secrets", "Secrets", null);
        BuildEditDropDown(builder, 539, "Resources", EditResourcesDropDownState, ChangeEditResourcesDropDownState,
            ("identityResources", "IdentityResources"),
            ("apiResources", "ApiResources"));
        BuildEditDropDown(builder, 561, "Advanced", EditAdvancedDropDownState, ChangeEditAdvancedDropDownState,
            ("tokens", "Tokens"),
            ("claims", "Claims"),
            ("grantTypes", "GrantTypes"),
            ("identityProviderRestrictions", "IdentityProviderRestrictions"),
            ("properties", "Properties"));
    }

    /// <summary>
    /// Emits one dropdown list item: a clickable span that runs toggle, followed by a menu div that
    /// holds a Tab for each (Name, TextKey) pair.
    /// </summary>
    private void BuildEditDropDown(RenderTreeBuilder builder, int sequence, string textKey, string state, Action toggle, params (string Name, string TextKey)[] tabs)
    {
        // The region gives this helper its own sequence scope, so the small constant numbers
        // inside cannot collide with the caller's numbers.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "li");
        builder.AddAttribute(1, "class", "nav-item dropdown");
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "nav-link dropdown-toggle");
        builder.AddAttribute(4, "role", "button");
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, toggle));
        builder.AddContent(6, (string)L[textKey]);
        builder.CloseElement();
        builder.OpenElement(7, "div");
        // The state string is appended as an extra CSS class, so its value alone decides how the
        // menu div is styled.
        builder.AddAttribute(8, "class", "dropdown-menu " + state);
        foreach (var tab in tabs)
        {
            // Every tab in the loop uses sequence 9. Each call opens its own region, so the
            // repeated number marks a loop rather than a clash.
            BuildEditTab(builder, 9, tab.Name, tab.TextKey, toggle);
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    private void BuildEditTab(RenderTreeBuilder builder, int sequence, string name, string textKey, Action onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<Tab>(0);
        builder.AddComponentParameter(1, "Name", name);
        // Top-level tabs pass null and get no click handler. Tabs inside a dropdown run the same
        // toggle as the dropdown's button.
        if (onClick != null)
        {
            builder.AddComponentParameter(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        }
        // The label text is looked up from the localizer on every render.
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, L[textKey].Value)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void BuildEditTabContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Validations>(601);
        builder.AddComponentParameter(602, "Model", EditingEntity);
        // With ValidateOnLoad off, no errors are shown when the modal first opens.
        builder.AddComponentParameter(603, "ValidateOnLoad", false);
        builder.AddAttribute(604, "ChildContent", (RenderFragment)BuildEditTabPanels);
        // Stores the Validations instance through CaptureEditValidationsRef so other code can
        // reach it.
        builder.AddComponentReferenceCapture(1613, CaptureEditValidationsRef);
        builder.CloseComponent();
    }
}
