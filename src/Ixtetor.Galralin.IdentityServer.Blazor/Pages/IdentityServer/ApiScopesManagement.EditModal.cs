/*
 * Builds part of the API scope management page by hand with RenderTreeBuilder calls. It renders an
 * Emphasize check box bound to NewEntity, the cancel text, the create-modal reference setter, and
 * the edit modal with its info, claims and properties tabs. The edit modal nests ModalContent,
 * Form, header, a body holding Tabs and a Validations block, and a footer, with each level passed
 * down as a RenderFragment lambda or method group. Edit inputs write straight back to
 * EditingEntity through EventCallback setters, and the Validations instance is captured into
 * EditValidationsRef. Each builder call carries a fixed sequence number that Blazor uses to diff
 * render frames, so these numbers must stay constant per call site.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;
using System.Threading.Tasks;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Ixtetor.Galralin.AspNetCore.Components.Web;
using Ixtetor.Galralin.Ddd.Application.Dtos;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.Localization;
using Ixtetor.Galralin.PermissionManagement.Blazor.Components;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.ApiScope")]
public partial class ApiScopesManagement :
    GalralinCrudPageBase<
        IApiScopeAppService,
        ApiScopeWithDetailsDto,
        Guid,
        GetApiScopeListInput,
        CreateApiScopeDto,
        UpdateApiScopeDto>
{
    /// <summary>
    /// Renders a Check&lt;bool&gt; bound two-way to NewEntity.Emphasize. Checked supplies the
    /// current value, CheckedChanged sends changes to SetNewEntityEmphasize, and CheckedExpression
    /// names the bound member. The label text comes from RenderEmphasizeLabel as child content.
    /// </summary>
    private void RenderEmphasizeCheck(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(170);
        builder.AddComponentParameter(171, "Checked", NewEntity.Emphasize);
        builder.AddComponentParameter(172, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetNewEntityEmphasize));
        // Validation uses this expression tree to identify NewEntity.Emphasize as the bound field;
        // it is not called to read the value.
        builder.AddComponentParameter(173, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.Emphasize));
        builder.AddAttribute(174, "ChildContent", (RenderFragment)RenderEmphasizeLabel);
        builder.CloseComponent();
    }

    /// <summary>
    /// Callback target for the check box; it changes NewEntity in place, so later reads of
    /// NewEntity see the new flag.
    /// </summary>
    private void SetNewEntityEmphasize(bool value)
    {
        NewEntity.Emphasize = value;
    }

    private void RenderEmphasizeLabel(RenderTreeBuilder builder)
    {
        // The localized entry is cast to string so it is added as plain text content.
        builder.AddContent(175, (string)L["Emphasize"]);
    }

    private void RenderCancelText(RenderTreeBuilder builder)
    {
        builder.AddContent(193, (string)L["Cancel"]);
    }

    /// <summary>
    /// Reference-capture target: the renderer passes the component as object, and the cast assumes
    /// it is a Modal; any other type throws InvalidCastException.
    /// </summary>
    private void SetCreateModalRef(object value)
    {
        CreateModal = (Modal)value;
    }

    private void RenderEditModalContent(RenderTreeBuilder builder)
    {
        // Nothing is emitted while the modal is closed. The form, tabs and validations exist in
        // the render tree only while IsEditModalOpened is true and are dropped when it becomes
        // false.
        if (!IsEditModalOpened)
        {
            return;
        }

        builder.OpenComponent<ModalContent>(202);
        builder.AddComponentParameter(203, "Centered", true);
        builder.AddComponentParameter(204, "Size", ModalSize.Large);
        builder.AddAttribute(205, "ChildContent", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenComponent<Form>(206);
            contentBuilder.AddComponentParameter(207, "Class", "form-with-card");
            contentBuilder.AddComponentParameter(208, "id", "EditForm");
            contentBuilder.AddAttribute(209, "ChildContent", (RenderFragment)(formBuilder =>
            {
                formBuilder.OpenComponent<ModalHeader>(210);
                formBuilder.AddAttribute(211, "ChildContent", (RenderFragment)RenderEditModalHeader);
                formBuilder.CloseComponent();
                // Whitespace markup between sibling components only mirrors template layout and
                // has no effect on behaviour.
                formBuilder.AddMarkupContent(218, "\r\n                    ");
                formBuilder.OpenComponent<ModalBody>(219);
                formBuilder.AddAttribute(220, "ChildContent", (RenderFragment)(bodyBuilder =>
                {
                    bodyBuilder.OpenComponent<Tabs>(221);
                    // The current SelectedTab is passed in and OnSelectedTabChanged receives the
                    // new tab name, so the chosen tab is kept on the page across re-renders.
                    bodyBuilder.AddComponentParameter(222, "SelectedTab", SelectedTab);
                    bodyBuilder.AddComponentParameter(223, "SelectedTabChanged", EventCallback.Factory.Create<string>(this, OnSelectedTabChanged));
                    // LazyReload renders only the active tab's panel content and builds it again
                    // when that tab is selected again.
                    bodyBuilder.AddComponentParameter(224, "Mode", TabsMode.LazyReload);
                    bodyBuilder.AddAttribute(225, "Items", (RenderFragment)(itemsBuilder =>
                    {
                        itemsBuilder.OpenComponent<Tab>(226);
                        // The tab names "info", "claims" and "properties" must match the TabPanel
                        // names below, because Tabs pairs each header with its panel by name.
                        itemsBuilder.AddComponentParameter(227, "Name", "info");
                        itemsBuilder.AddAttribute(228, "ChildContent", (RenderFragment)(tabBuilder => tabBuilder.AddContent(229, L["Info"].Value)));
                        itemsBuilder.CloseComponent();
                        itemsBuilder.AddMarkupContent(230, "\r\n                                ");
                        itemsBuilder.OpenComponent<Tab>(231);
                        itemsBuilder.AddComponentParameter(232, "Name", "claims");
                        itemsBuilder.AddAttribute(233, "ChildContent", (RenderFragment)(tabBuilder => tabBuilder.AddContent(234, L["Claims"].Value)));
                        itemsBuilder.CloseComponent();
                        itemsBuilder.AddMarkupContent(235, "\r\n                                ");
                        itemsBuilder.OpenComponent<Tab>(236);
                        itemsBuilder.AddComponentParameter(237, "Name", "properties");
                        itemsBuilder.AddAttribute(238, "ChildContent", (RenderFragment)(tabBuilder => tabBuilder.AddContent(239, L["Properties"].Value)));
                        itemsBuilder.CloseComponent();
                    }));
                    bodyBuilder.AddAttribute(240, "Content", (RenderFragment)(tabsContentBuilder =>
                    {
                        tabsContentBuilder.OpenComponent<Validations>(241);
                        // Validations works over EditingEntity. ValidateOnLoad false keeps errors
                        // hidden until validation is triggered, so a newly opened modal shows no
                        // error messages.
                        tabsContentBuilder.AddComponentParameter(242, "Model", EditingEntity);
                        tabsContentBuilder.AddComponentParameter(243, "ValidateOnLoad", false);
                        tabsContentBuilder.AddAttribute(244, "ChildContent", (RenderFragment)(panelsBuilder =>
                        {
                            panelsBuilder.OpenComponent<TabPanel>(245);
                            panelsBuilder.AddComponentParameter(246, "Name", "info");
                            panelsBuilder.AddAttribute(247, "ChildContent", (RenderFragment)RenderEditInfoTabPanel);
                            panelsBuilder.CloseComponent();
                            panelsBuilder.AddMarkupContent(316, "\r\n                                    ");
                            // The claims tab is an AssignTabPanel with an owned list and an
                            // available list. Each Changed callback replaces the matching page
                            // field with the list the panel hands back, so
                            // OwnedApiScopesClaimTypes and AllApiScopesClaimTypes follow items
                            // moved between the lists.
                            panelsBuilder.OpenComponent<AssignTabPanel>(317);
                            panelsBuilder.AddComponentParameter(318, "Name", "claims");
                            panelsBuilder.AddComponentParameter(319, "AssignTitle", (string)L["OwnedClaims"]);
                            panelsBuilder.AddComponentParameter(320, "AvailableTitle", (string)L["NotOwnedClaims"]);
                            panelsBuilder.AddComponentParameter(321, "AssignedItems", OwnedApiScopesClaimTypes);
                            panelsBuilder.AddComponentParameter(322, "AssignedItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, value => OwnedApiScopesClaimTypes = value));
                            panelsBuilder.AddComponentParameter(323, "AvailableItems", AllApiScopesClaimTypes);
                            panelsBuilder.AddComponentParameter(324, "AvailableItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, value => AllApiScopesClaimTypes = value));
                            panelsBuilder.CloseComponent();
                            panelsBuilder.AddMarkupContent(325, "\r\n                                    ");
                            panelsBuilder.OpenComponent<TabPanel>(326);
                            panelsBuilder.AddComponentParameter(327, "Name", "properties");
                            panelsBuilder.AddAttribute(328, "ChildContent", (RenderFragment)BuildPropertiesSection);
                            panelsBuilder.CloseComponent();
                        }));
                        // Stores the rendered Validations instance in EditValidationsRef so the
                        // page can reach the edit form's validations later. The field is assigned
                        // only while the modal content is being rendered.
                        tabsContentBuilder.AddComponentReferenceCapture(410, value => EditValidationsRef = (Validations)value);
                        tabsContentBuilder.CloseComponent();
                    }));
                    bodyBuilder.CloseComponent();
                }));
                formBuilder.CloseComponent();
                formBuilder.AddMarkupContent(411, "\r\n                    ");
                formBuilder.OpenComponent<ModalFooter>(412);
                formBuilder.AddAttribute(413, "ChildContent", (RenderFragment)RenderEditModalFooter);
                formBuilder.CloseComponent();
            }));
            contentBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderEditTitle(RenderTreeBuilder builder)
    {
        // Uses .Value on the localized string where other methods cast it; both produce the same
        // text.
        builder.AddContent(214, L["Edit"].Value);
    }

    /// <summary>
    /// Builds the info tab. The display name and description are each wrapped in a Validation whose
    /// messages pass through LH.Localize. Four Field wrappers follow, holding the required,
    /// enabled, show-in-discovery-document and emphasize check boxes from the Build*Check methods.
    /// </summary>
    private void RenderEditInfoTabPanel(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Validation>(248);
        // The method group is cast to the delegate type that the MessageLocalizer parameter
        // expects.
        builder.AddComponentParameter(249, "MessageLocalizer", (Func<string, IEnumerable<string>, string>)LH.Localize);
        builder.AddAttribute(250, "ChildContent", (RenderFragment)RenderEditDisplayNameValidation);
        builder.CloseComponent();
        builder.AddMarkupContent(264, "\r\n                                        ");
        builder.OpenComponent<Validation>(265);
        builder.AddComponentParameter(266, "MessageLocalizer", (Func<string, IEnumerable<string>, string>)LH.Localize);
        builder.AddAttribute(267, "ChildContent", (RenderFragment)RenderEditDescriptionValidation);
        builder.CloseComponent();
        builder.AddMarkupContent(280, "\r\n                                        ");
        builder.OpenComponent<Field>(281);
        builder.AddAttribute(282, "ChildContent", (RenderFragment)BuildRequiredCheck);
        builder.CloseComponent();
        builder.AddMarkupContent(289, "\r\n                                        ");
        builder.OpenComponent<Field>(290);
        builder.AddAttribute(291, "ChildContent", (RenderFragment)BuildEnabledCheck);
        builder.CloseComponent();
        builder.AddMarkupContent(298, "\r\n                                        ");
        builder.OpenComponent<Field>(299);
        builder.AddAttribute(300, "ChildContent", (RenderFragment)BuildShowInDiscoveryDocumentCheck);
        builder.CloseComponent();
        builder.AddMarkupContent(307, "\r\n                                        ");
        builder.OpenComponent<Field>(308);
        builder.AddAttribute(309, "ChildContent", (RenderFragment)BuildEmphasizeCheck);
        builder.CloseComponent();
    }

    /// <summary>
    /// Puts the display name label and input inside a Field, so the enclosing Validation can attach
    /// its state to them.
    /// </summary>
    private void RenderEditDisplayNameValidation(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(251);
        builder.AddAttribute(252, "ChildContent", (RenderFragment)RenderEditDisplayNameField);
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders a label and a TextEdit bound two-way to EditingEntity.DisplayName, focused
    /// automatically when shown. Validation errors appear through RenderValidationErrorFeedback in
    /// the Feedback slot.
    /// </summary>
    private void RenderEditDisplayNameField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(253);
        builder.AddAttribute(254, "ChildContent", (RenderFragment)RenderDisplayNameLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(256, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(257);
        builder.AddComponentParameter(258, "Autofocus", true);
        builder.AddComponentParameter(259, "Text", EditingEntity.DisplayName);
        builder.AddComponentParameter(260, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditingEntityDisplayName));
        // TextExpression lets the enclosing Validation find the DisplayName member on
        // EditingEntity.
        builder.AddComponentParameter(261, "TextExpression", (Expression<Func<string>>)(() => EditingEntity.DisplayName));
        builder.AddAttribute(262, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
        builder.CloseComponent();
    }

    /// <summary>
    /// Writes to EditingEntity, the entity under edit, unlike SetNewEntityEmphasize, which writes
    /// to NewEntity.
    /// </summary>
    private void SetEditingEntityDisplayName(string value)
    {
        EditingEntity.DisplayName = value;
    }

    /// <summary>
    /// Wraps the description input built by BuildDescriptionField in a Field inside the second
    /// Validation of the info tab.
    /// </summary>
    private void RenderEditDescriptionValidation(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(268);
        builder.AddAttribute(269, "ChildContent", (RenderFragment)BuildDescriptionField);
        builder.CloseComponent();
    }
}
