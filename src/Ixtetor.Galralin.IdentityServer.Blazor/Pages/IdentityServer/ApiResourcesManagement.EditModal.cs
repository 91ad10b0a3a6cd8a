/*
 * Builds the edit dialog of the API resource management page as hand-written render-tree code
 * instead of Razor markup. BuildEditModalContent lays out a large, centred modal holding a form
 * with id EditForm, a tab strip, and four tab panels wrapped in one Validations component. The
 * panels, footer and info fields are delegated to smaller builder methods, each passed as a
 * RenderFragment. Edits flow back into page state through EventCallbacks: EditingEntity,
 * EditingApiResourceName, EditingScopes and the two claim-type lists. The footer's submit button
 * is tied to the form by its id, and it hands saving to UpdateEntityAsync.
 */
using System;
using System.Collections.Generic;
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Ixtetor.Galralin;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.BlazoriseUI.Components.ObjectExtending;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.Localization;
using Ixtetor.Galralin.ObjectExtending;
using Ixtetor.Galralin.UI.Navigation;
using Ixtetor.Galralin.AspNetCore.Components.Web;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiResourcesManagement : GalralinCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
{
    /// <summary>
    /// Emits the whole modal body, but only while IsEditModalOpened is true; when it is false
    /// nothing is rendered, so the nested panels and their bindings do not exist. Every sequence
    /// number is a fixed literal, as Blazor's diffing requires. Renumbering or reusing one within
    /// the same builder can make the renderer mismatch frames between renders.
    /// </summary>
    private void BuildEditModalContent(RenderTreeBuilder builder)
    {
        if (IsEditModalOpened)
        {
            builder.OpenComponent<ModalContent>(196);
            builder.AddComponentParameter(197, "Centered", true);
            builder.AddComponentParameter(198, "Size", ModalSize.Large);
            builder.AddAttribute(199, "ChildContent", (RenderFragment)(modalBuilder =>
            {
                // The id EditForm must stay equal to the Form parameter given to the SubmitButton
                // in BuildEditModalFooter. That button finds the form to submit through this
                // string.
                modalBuilder.OpenComponent<Form>(200);
                modalBuilder.AddComponentParameter(201, "Class", "form-with-card");
                modalBuilder.AddComponentParameter(202, "id", "EditForm");
                modalBuilder.AddAttribute(203, "ChildContent", (RenderFragment)(formBuilder =>
                {
                    formBuilder.OpenComponent<ModalHeader>(204);
                    formBuilder.AddAttribute(205, "ChildContent", new RenderFragment(BuildEditModalHeader));
                    formBuilder.CloseComponent();

                    formBuilder.OpenComponent<ModalBody>(213);
                    formBuilder.AddAttribute(214, "ChildContent", (RenderFragment)(bodyBuilder =>
                    {
                        // The tab strip and the panels below are linked only by name: info,
                        // claims, secrets and properties. A tab whose Name has no TabPanel with
                        // the same Name shows an empty body.
                        bodyBuilder.OpenComponent<Tabs>(215);
                        bodyBuilder.AddComponentParameter(216, "SelectedTab", SelectedTab);
                        // SelectedTab is passed in and changes are routed to OnSelectedTabChanged.
                        // The page state, not the Tabs component, decides which tab is active on
                        // the next render.
                        bodyBuilder.AddComponentParameter(217, "SelectedTabChanged", EventCallback.Factory.Create<string>(this, OnSelectedTabChanged));
                        // LazyReload mode renders only the selected panel's content, so panels
                        // hidden in other tabs are not kept in the render tree.
                        bodyBuilder.AddComponentParameter(218, "Mode", TabsMode.LazyReload);
                        bodyBuilder.AddAttribute(219, "Items", (RenderFragment)(tabsBuilder =>
                        {
                            tabsBuilder.OpenComponent<Tab>(220);
                            tabsBuilder.AddComponentParameter(221, "Name", "info");
                            tabsBuilder.AddAttribute(222, "ChildContent", (RenderFragment)(tabBuilder =>
                            {
                                tabBuilder.AddContent(223, L["Info"].Value);
                            }));
                            tabsBuilder.CloseComponent();

                            tabsBuilder.OpenComponent<Tab>(225);
                            tabsBuilder.AddComponentParameter(226, "Name", "claims");
                            tabsBuilder.AddAttribute(227, "ChildContent", (RenderFragment)(tabBuilder =>
                            {
                                tabBuilder.AddContent(228, L["Claims"].Value);
                            }));
                            tabsBuilder.CloseComponent();

                            tabsBuilder.OpenComponent<Tab>(230);
                            tabsBuilder.AddComponentParameter(231, "Name", "secrets");
                            tabsBuilder.AddAttribute(232, "ChildContent", (RenderFragment)(tabBuilder =>
                            {
                                tabBuilder.AddContent(233, L["Secrets"].Value);
                            }));
                            tabsBuilder.CloseComponent();

                            tabsBuilder.OpenComponent<Tab>(235);
                            tabsBuilder.AddComponentParameter(236, "Name", "properties");
                            tabsBuilder.AddAttribute(237, "ChildContent", (RenderFragment)(tabBuilder =>
                            {
                                tabBuilder.AddContent(238, L["Properties"].Value);
                            }));
                            tabsBuilder.CloseComponent();
                        }));
                        bodyBuilder.AddAttribute(239, "Content", (RenderFragment)(contentBuilder =>
                        {
                            contentBuilder.OpenComponent<Validations>(240);
                            // EditingEntity is the same object the info fields write into, so
                            // validation runs against the values being edited. ValidateOnLoad
                            // false keeps errors hidden until the user acts.
                            contentBuilder.AddComponentParameter(241, "Model", EditingEntity);
                            contentBuilder.AddComponentParameter(242, "ValidateOnLoad", false);
                            contentBuilder.AddAttribute(243, "ChildContent", (RenderFragment)(panelBuilder =>
                            {
                                panelBuilder.OpenComponent<TabPanel>(244);
                                panelBuilder.AddComponentParameter(245, "Name", "info");
                                panelBuilder.AddAttribute(246, "ChildContent", new RenderFragment(BuildInfoTabPanel));
                                panelBuilder.CloseComponent();

                                // The claims panel shows two lists, owned and not-owned claim
                                // types. Each list's change callback stores the new list back into
                                // its page field, so moving an item updates both
                                // OwnedApiResourceClaimTypes and AllApiResourceClaimTypes.
                                panelBuilder.OpenComponent<AssignTabPanel>(345);
                                panelBuilder.AddComponentParameter(346, "Name", "claims");
                                panelBuilder.AddComponentParameter(347, "AssignTitle", (string)L["OwnedClaims"]);
                                panelBuilder.AddComponentParameter(348, "AvailableTitle", (string)L["NotOwnedClaims"]);
                                panelBuilder.AddComponentParameter(349, "AssignedItems", OwnedApiResourceClaimTypes);
                                panelBuilder.AddComponentParameter(350, "AssignedItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, value => OwnedApiResourceClaimTypes = value));
                                panelBuilder.AddComponentParameter(351, "AvailableItems", AllApiResourceClaimTypes);
                                panelBuilder.AddComponentParameter(352, "AvailableItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, value => AllApiResourceClaimTypes = value));
                                panelBuilder.CloseComponent();

                                panelBuilder.OpenComponent<TabPanel>(354);
                                panelBuilder.AddComponentParameter(355, "Name", "secrets");
                                panelBuilder.AddAttribute(356, "ChildContent", new RenderFragment(RenderApiResourceSecrets));
                                panelBuilder.CloseComponent();

                                panelBuilder.OpenComponent<TabPanel>(487);
                                panelBuilder.AddComponentParameter(488, "Name", "properties");
                                panelBuilder.AddAttribute(489, "ChildContent", new RenderFragment(RenderApiResourceProperties));
                                panelBuilder.CloseComponent();
                            }));
                            // Stores the Validations instance in EditValidationsRef once it is
                            // created, so page code can trigger or clear validation on this form.
                            // The reference is set only while the modal is rendered.
                            contentBuilder.AddComponentReferenceCapture(571, value => EditValidationsRef = (Validations)value);
                            contentBuilder.CloseComponent();
                        }));
                        bodyBuilder.CloseComponent();
                    }));
                    formBuilder.CloseComponent();

                    formBuilder.OpenComponent<ModalFooter>(573);
                    formBuilder.AddAttribute(574, "ChildContent", new RenderFragment(BuildEditModalFooter));
                    formBuilder.CloseComponent();
                }));
                modalBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Renders the dialog's two buttons. Cancel runs CloseEditModalAsync, and the submit button
    /// runs UpdateEntityAsync.
    /// </summary>
    private void BuildEditModalFooter(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Button>(575);
        builder.AddComponentParameter(576, "Color", Color.Secondary);
        builder.AddComponentParameter(577, "Clicked", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, CloseEditModalAsync));
        builder.AddAttribute(578, "ChildContent", new RenderFragment(RenderCancelButtonContent));
        builder.CloseComponent();
        // This submit button sits in the footer fragment, which is a sibling of the body. The Form
        // parameter names the form it submits.
        builder.OpenComponent<Ixtetor.Galralin.BlazoriseUI.Components.SubmitButton>(580);
        builder.AddComponentParameter(581, "Form", "EditForm");
        builder.AddComponentParameter(582, "Clicked", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, UpdateEntityAsync));
        builder.CloseComponent();
    }

    /// <summary>
    /// Writes the localized Edit text, with no surrounding component, into whatever builder calls
    /// it.
    /// </summary>
    private void BuildEditModalTitle(RenderTreeBuilder builder)
    {
        builder.AddContent(208, L["Edit"].Value);
    }

    /// <summary>
    /// Lays out the info tab top to bottom: name, display name, description, allowed signing
    /// algorithms, the Enabled and ShowInDiscoveryDocument checks, a scope multi-select, and
    /// extension properties. Only the display name, description and algorithms blocks are wrapped
    /// in a Validation.
    /// </summary>
    private void BuildInfoTabPanel(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(247);
        builder.AddAttribute(248, "ChildContent", new RenderFragment(BuildNameField));
        builder.CloseComponent();

        builder.OpenComponent<Validation>(260);
        // LH.Localize is the message localizer for this Validation. The three wrapped fields share
        // it, so their messages go through the same localizer.
        builder.AddComponentParameter(261, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(262, "ChildContent", new RenderFragment(BuildDisplayNameValidation));
        builder.CloseComponent();

        builder.OpenComponent<Validation>(277);
        builder.AddComponentParameter(278, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(279, "ChildContent", new RenderFragment(BuildDescriptionValidation));
        builder.CloseComponent();

        builder.OpenComponent<Validation>(293);
        builder.AddComponentParameter(294, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(295, "ChildContent", new RenderFragment(RenderAllowedAccessTokenSigningAlgorithmsField));
        builder.CloseComponent();

        builder.OpenComponent<Field>(309);
        builder.AddAttribute(310, "ChildContent", new RenderFragment(RenderEnabledCheck));
        builder.CloseComponent();

        builder.OpenComponent<Field>(318);
        builder.AddAttribute(319, "ChildContent", new RenderFragment(RenderShowInDiscoveryDocumentCheck));
        builder.CloseComponent();

        // The Scopes caption is written as bare text, not inside a FieldLabel, directly ahead of
        // the select it describes.
        builder.AddContent(327, (string)L["Scopes"]);

        builder.OpenComponent<Select<string>>(329);
        // Multiple true makes the select bind a list through SelectedValues rather than a single
        // value. Each change hands the whole selected list to OnEditingScopesChanged.
        builder.AddComponentParameter(330, "Multiple", true);
        builder.AddComponentParameter(331, "SelectedValues", EditingScopes);
        builder.AddComponentParameter(332, "SelectedValuesChanged", EventCallback.Factory.Create<IReadOnlyList<string>>(this, OnEditingScopesChanged));
        // The expression names EditingScopes as the bound member. Blazorise uses it to identify
        // this field, for example for validation.
        builder.AddComponentParameter(333, "SelectedValuesExpression", (System.Linq.Expressions.Expression<Func<IReadOnlyList<string>>>)(() => EditingScopes));
        builder.AddAttribute(334, "ChildContent", new RenderFragment(RenderScopeSelectItems));
        builder.CloseComponent();

        // Renders extra properties of UpdateApiResourceDto on the same EditingEntity instance. The
        // EditModal type selects the edit-modal rendering variant for this dialog.
        builder.OpenComponent<ExtensionProperties<UpdateApiResourceDto, GalralinIdentityServerResource>>(340);
        builder.AddComponentParameter(341, "Entity", EditingEntity);
        builder.AddComponentParameter(342, "LH", LH);
        builder.AddComponentParameter(343, "ModalType", (ExtensionPropertyModalType?)ExtensionPropertyModalType.EditModal);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the required-looking name field as read-only. The label gets a trailing asterisk,
    /// and the text box is disabled, so the name cannot be changed here.
    /// </summary>
    private void BuildNameField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(249);
        builder.AddAttribute(250, "ChildContent", (RenderFragment)(labelBuilder =>
        {
            labelBuilder.AddContent(251, (string)L["Name"]);
            labelBuilder.AddContent(252, " *");
        }));
        builder.CloseComponent();

        builder.OpenComponent<TextEdit>(254);
        builder.AddComponentParameter(255, "Disabled", true);
        // The name is read from EditingApiResourceName, a page field separate from EditingEntity.
        // Because the box is disabled, the TextChanged callback only completes the binding and is
        // not reached by typing.
        builder.AddComponentParameter(256, "Text", EditingApiResourceName);
        builder.AddComponentParameter(257, "TextChanged", EventCallback.Factory.Create<string>(this, value => EditingApiResourceName = value));
        builder.AddComponentParameter(258, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingApiResourceName));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps the display-name field in a Field so that the enclosing Validation applies to it.
    /// </summary>
    private void BuildDisplayNameValidation(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(263);
        builder.AddAttribute(264, "ChildContent", new RenderFragment(BuildDisplayNameField));
        builder.CloseComponent();
    }

    private void BuildDisplayNameField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(265);
        builder.AddAttribute(266, "ChildContent", new RenderFragment(BuildDisplayNameLabel));
        builder.CloseComponent();

        // Autofocus places the cursor in this box when the modal opens. Because Name is disabled,
        // this is the first editable input.
        builder.OpenComponent<TextEdit>(269);
        builder.AddComponentParameter(270, "Autofocus", true);
        builder.AddComponentParameter(271, "Text", EditingEntity.DisplayName);
        builder.AddComponentParameter(272, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingDisplayName));
        // The expression points at EditingEntity.DisplayName so the validator knows which model
        // property this input represents. The Feedback fragment then shows that property's error
        // text.
        builder.AddComponentParameter(273, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingEntity.DisplayName));
        builder.AddAttribute(274, "Feedback", new RenderFragment(ValidationErrorFeedback));
        builder.CloseComponent();
    }

    private void BuildDisplayNameLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(267, (string)L["DisplayName"]);
    }

    /// <summary>
    /// Writes the typed display name straight into EditingEntity. That object is the Validations
    /// model, so the change is visible to validation and to UpdateEntityAsync without a copy step.
    /// </summary>
    private void SetEditingDisplayName(string value)
    {
        EditingEntity.DisplayName = value;
    }

    /// <summary>
    /// Wraps the description content in a Field for the Validation opened in BuildInfoTabPanel. The
    /// actual label and input come from RenderDescriptionFieldContent.
    /// </summary>
    private void BuildDescriptionValidation(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(280);
        builder.AddAttribute(281, "ChildContent", new RenderFragment(RenderDescriptionFieldContent));
        builder.CloseComponent();
    }
}
