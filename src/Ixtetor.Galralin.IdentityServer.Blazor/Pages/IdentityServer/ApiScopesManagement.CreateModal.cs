/*
 * Builds the create dialog for API scopes by hand through RenderTreeBuilder calls: a large,
 * centered modal that holds a form with a header, a tabbed body and a footer. The "info" tab edits
 * the name, display name and description of NewEntity inside validation wrappers, followed by four
 * checkbox fields. The "claims" tab lets the user move claim types between
 * OwnedApiScopesClaimTypes and AllApiScopesClaimTypes. Edits flow back through setter methods and
 * event callbacks into page state, so each re-render reads the current values again. Nothing is
 * emitted while IsCreateModalOpened is false.
 */
using Blazorise;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq.Expressions;
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;
using Ixtetor.Galralin.BlazoriseUI;
using System.Collections.Generic;
using Ixtetor.Galralin.AspNetCore.Components.Web;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.Localization;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    [Authorize("IdentityServer.ApiScope")]
    public partial class ApiScopesManagement : GalralinCrudPageBase<IApiScopeAppService, ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
    {
        /// <summary>
        /// Nests each component's content as a RenderFragment lambda with its own builder, so the
        /// tree is modal content, then form, then header, body and footer. Every OpenComponent is
        /// paired with a CloseComponent on the same builder before that builder's next sibling.
        /// Removing a close would misnest everything after it.
        /// </summary>
        private void RenderCreateModalContent(RenderTreeBuilder builder)
        {
            // When the flag is false the method adds no frames at all, so the form, tabs and
            // validation components leave the render tree instead of merely being hidden.
            if (IsCreateModalOpened)
            {
                // Sequence numbers are literal constants tied to each call site, which lets
                // Blazor's diff match frames between renders; they must not be computed or reused
                // for a different call.
                builder.OpenComponent<ModalContent>(50);
                builder.AddComponentParameter(51, "Centered", true);
                builder.AddComponentParameter(52, "Size", ModalSize.Large);
                builder.AddAttribute(53, "ChildContent", (RenderFragment)(modalBuilder =>
                {
                    modalBuilder.OpenComponent<Form>(54);
                    modalBuilder.AddComponentParameter(55, "Class", "form-with-card");
                    modalBuilder.AddComponentParameter(56, "id", "CreateForm");
                    modalBuilder.AddAttribute(57, "ChildContent", (RenderFragment)(formBuilder =>
                    {
                        formBuilder.OpenComponent<ModalHeader>(58);
                        formBuilder.AddAttribute(59, "ChildContent", new RenderFragment(RenderCreateModalHeader));
                        formBuilder.CloseComponent();
                        // Whitespace markup between siblings only reproduces the layout spacing;
                        // it carries no content.
                        formBuilder.AddMarkupContent(66, "\r\n                    ");
                        formBuilder.OpenComponent<ModalBody>(67);
                        formBuilder.AddAttribute(68, "ChildContent", (RenderFragment)(bodyBuilder =>
                        {
                            bodyBuilder.OpenComponent<Tabs>(69);
                            // SelectedTab goes in and OnSelectedTabChanged receives the user's
                            // choice. The tabs component therefore shows whatever SelectedTab
                            // holds on the next render, which keeps page state and tab state in
                            // step.
                            bodyBuilder.AddComponentParameter(70, "SelectedTab", SelectedTab);
                            bodyBuilder.AddComponentParameter(71, "SelectedTabChanged", EventCallback.Factory.Create<string>(this, OnSelectedTabChanged));
                            // In lazy reload mode a panel's content can be built only when its tab
                            // is shown. Field values are kept on NewEntity and the claim lists on
                            // the page rather than inside the panels, so they survive tab
                            // switches.
                            bodyBuilder.AddComponentParameter(72, "Mode", TabsMode.LazyReload);
                            bodyBuilder.AddAttribute(73, "Items", (RenderFragment)(itemsBuilder =>
                            {
                                itemsBuilder.OpenComponent<Tab>(74);
                                // Each Tab Name must equal the Name of a TabPanel ("info" and
                                // "claims" below); that string is what pairs a header with its
                                // panel.
                                itemsBuilder.AddComponentParameter(75, "Name", "info");
                                itemsBuilder.AddAttribute(76, "ChildContent", (RenderFragment)(tabBuilder =>
                                {
                                    tabBuilder.AddContent(77, L["Info"].Value);
                                }));
                                itemsBuilder.CloseComponent();
                                itemsBuilder.AddMarkupContent(78, "\r\n                                ");
                                itemsBuilder.OpenComponent<Tab>(79);
                                itemsBuilder.AddComponentParameter(80, "Name", "claims");
                                itemsBuilder.AddAttribute(81, "ChildContent", (RenderFragment)(tabBuilder =>
                                {
                                    tabBuilder.AddContent(82, L["Claims"].Value);
                                }));
                                itemsBuilder.CloseComponent();
                            }));
                            bodyBuilder.AddAttribute(83, "Content", (RenderFragment)(contentBuilder =>
                            {
                                contentBuilder.OpenComponent<Validations>(84);
                                // All validators inside validate against NewEntity. ValidateOnLoad
                                // false keeps a freshly opened, still empty form from showing
                                // errors before the user types.
                                contentBuilder.AddComponentParameter(85, "Model", NewEntity);
                                contentBuilder.AddComponentParameter(86, "ValidateOnLoad", false);
                                contentBuilder.AddAttribute(87, "ChildContent", (RenderFragment)(panelsBuilder =>
                                {
                                    panelsBuilder.OpenComponent<TabPanel>(88);
                                    panelsBuilder.AddComponentParameter(89, "Name", "info");
                                    panelsBuilder.AddAttribute(90, "ChildContent", new RenderFragment(RenderInfoTabPanel));
                                    panelsBuilder.CloseComponent();
                                    panelsBuilder.AddMarkupContent(176, "\r\n                                    ");
                                    panelsBuilder.OpenComponent<AssignTabPanel>(177);
                                    panelsBuilder.AddComponentParameter(178, "Name", "claims");
                                    // LocalizedString converts to its string value here, because
                                    // the panel takes plain strings.
                                    panelsBuilder.AddComponentParameter(179, "AssignTitle", (string)L["OwnedClaims"]);
                                    panelsBuilder.AddComponentParameter(180, "AvailableTitle", (string)L["NotOwnedClaims"]);
                                    panelsBuilder.AddComponentParameter(181, "AssignedItems", OwnedApiScopesClaimTypes);
                                    // The assign panel reports both lists, since moving one item
                                    // changes both of them. Each callback replaces the page's
                                    // list, and the next render passes the new lists back in.
                                    panelsBuilder.AddComponentParameter(182, "AssignedItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, value => OwnedApiScopesClaimTypes = value));
                                    panelsBuilder.AddComponentParameter(183, "AvailableItems", AllApiScopesClaimTypes);
                                    panelsBuilder.AddComponentParameter(184, "AvailableItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, value => AllApiScopesClaimTypes = value));
                                    panelsBuilder.CloseComponent();
                                }));
                                // The captured Validations instance is stored on every render,
                                // which gives page code a handle to run validation of the create
                                // form.
                                contentBuilder.AddComponentReferenceCapture(185, value => CreateValidationsRef = (Validations)value);
                                contentBuilder.CloseComponent();
                            }));
                            bodyBuilder.CloseComponent();
                        }));
                        formBuilder.CloseComponent();
                        formBuilder.AddMarkupContent(186, "\r\n                    ");
                        formBuilder.OpenComponent<ModalFooter>(187);
                        formBuilder.AddAttribute(188, "ChildContent", new RenderFragment(RenderCreateModalFooter));
                        formBuilder.CloseComponent();
                    }));
                    modalBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Writes the localized "Create" text as plain content.
        /// </summary>
        private void RenderCreateTitle(RenderTreeBuilder builder)
        {
            builder.AddContent(62, L["Create"].Value);
        }

        /// <summary>
        /// Lays out the info tab. The three text fields are each wrapped in Validation, which can
        /// show an error message. The four checkboxes are wrapped only in Field, so they get layout
        /// but no validation feedback.
        /// </summary>
        private void RenderInfoTabPanel(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Validation>(91);
            // LH.Localize receives each validation message and its arguments and returns the text
            // to display, so errors appear in the user's language.
            builder.AddComponentParameter(92, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
            builder.AddAttribute(93, "ChildContent", new RenderFragment(RenderNameValidation));
            builder.CloseComponent();
            builder.AddMarkupContent(108, "\r\n                                        ");
            builder.OpenComponent<Validation>(109);
            builder.AddComponentParameter(110, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
            builder.AddAttribute(111, "ChildContent", new RenderFragment(RenderDisplayNameValidation));
            builder.CloseComponent();
            builder.AddMarkupContent(124, "\r\n                                        ");
            builder.OpenComponent<Validation>(125);
            builder.AddComponentParameter(126, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
            builder.AddAttribute(127, "ChildContent", new RenderFragment(RenderDescriptionValidation));
            builder.CloseComponent();
            builder.AddMarkupContent(140, "\r\n                                        ");
            builder.OpenComponent<Field>(141);
            builder.AddAttribute(142, "ChildContent", new RenderFragment(RenderRequiredCheck));
            builder.CloseComponent();
            builder.AddMarkupContent(149, "\r\n                                        ");
            builder.OpenComponent<Field>(150);
            builder.AddAttribute(151, "ChildContent", new RenderFragment(RenderEnabledCheck));
            builder.CloseComponent();
            builder.AddMarkupContent(158, "\r\n                                        ");
            builder.OpenComponent<Field>(159);
            builder.AddAttribute(160, "ChildContent", new RenderFragment(RenderShowInDiscoveryDocumentCheck));
            builder.CloseComponent();
            builder.AddMarkupContent(167, "\r\n                                        ");
            builder.OpenComponent<Field>(168);
            builder.AddAttribute(169, "ChildContent", new RenderFragment(RenderEmphasizeCheck));
            builder.CloseComponent();
        }

        private void RenderNameValidation(RenderTreeBuilder builder)
        {
            // Field supplies the layout wrapper; the label and the editor come from
            // RenderNameField.
            builder.OpenComponent<Field>(94);
            builder.AddAttribute(95, "ChildContent", new RenderFragment(RenderNameField));
            builder.CloseComponent();
        }

        private void RenderNameField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(96);
            builder.AddAttribute(97, "ChildContent", new RenderFragment(RenderNameLabel));
            builder.CloseComponent();
            builder.AddMarkupContent(100, "\r\n                                                ");
            // Autofocus puts the cursor in the name box when the modal opens, because name is the
            // first field of the form.
            builder.OpenComponent<TextEdit>(101);
            builder.AddComponentParameter(102, "Autofocus", true);
            builder.AddComponentParameter(103, "Text", NewEntity.Name);
            // Using this as the callback receiver makes Blazor re-render the page after
            // SetNewEntityName runs, so the new Name flows back into the Text parameter.
            builder.AddComponentParameter(104, "TextChanged", EventCallback.Factory.Create<string>(this, new Action<string>(SetNewEntityName)));
            // TextExpression tells the validation system which model property this editor
            // represents, so rules for NewEntity.Name are checked and reported against this box.
            builder.AddComponentParameter(105, "TextExpression", (Expression<Func<string>>)(() => NewEntity.Name));
            // Feedback is where the validation error text for this editor is rendered.
            builder.AddAttribute(106, "Feedback", new RenderFragment(RenderValidationErrorFeedback));
            builder.CloseComponent();
        }

        private void RenderNameLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(98, (string)L["Name"]);
            // The asterisk only marks the field as required to the user; it enforces nothing.
            builder.AddContent(99, " *");
        }

        private void SetNewEntityName(string value)
        {
            // Writes straight into the model that Validations checks, so no separate copy needs
            // syncing before submit.
            NewEntity.Name = value;
        }

        private void RenderDisplayNameValidation(RenderTreeBuilder builder)
        {
            // Same pattern as the name field, but without autofocus, and the label carries no
            // required marker.
            builder.OpenComponent<Field>(112);
            builder.AddAttribute(113, "ChildContent", new RenderFragment(RenderDisplayNameField));
            builder.CloseComponent();
        }

        private void RenderDisplayNameField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(114);
            builder.AddAttribute(115, "ChildContent", new RenderFragment(RenderDisplayNameLabel));
            builder.CloseComponent();
            builder.AddMarkupContent(117, "\r\n                                                ");
            builder.OpenComponent<TextEdit>(118);
            builder.AddComponentParameter(119, "Text", NewEntity.DisplayName);
            // Like the name editor, the receiver triggers a re-render after
            // SetNewEntityDisplayName, so the box shows the stored value.
            builder.AddComponentParameter(120, "TextChanged", EventCallback.Factory.Create<string>(this, new Action<string>(SetNewEntityDisplayName)));
            // Points validation at NewEntity.DisplayName, so its rules and messages attach to this
            // editor.
            builder.AddComponentParameter(121, "TextExpression", (Expression<Func<string>>)(() => NewEntity.DisplayName));
            builder.AddAttribute(122, "Feedback", new RenderFragment(RenderValidationErrorFeedback));
            builder.CloseComponent();
        }

        private void RenderDisplayNameLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(116, (string)L["DisplayName"]);
        }

        private void SetNewEntityDisplayName(string value)
        {
            // Stored as typed, with no trimming or empty-string handling at this point.
            NewEntity.DisplayName = value;
        }

        private void RenderDescriptionValidation(RenderTreeBuilder builder)
        {
            // Wraps the description editor in a Field so it lines up with the fields above it
            // inside the info panel.
            builder.OpenComponent<Field>(128);
            builder.AddAttribute(129, "ChildContent", new RenderFragment(RenderDescriptionField));
            builder.CloseComponent();
        }
    }
}
