/*
 * Builds parts of the form for creating an API resource: the description and signing-algorithm
 * text fields, the discovery-document checkbox and the cancel caption. It also keeps a reference
 * to the modal. Each render method writes Blazorise components into a RenderTreeBuilder. Each
 * input reads its value from a property of NewEntity and sends edits back through a matching
 * setter, so the inputs and NewEntity stay two-way bound. The field renderers pass their inner
 * content as a separate method used as a RenderFragment. CaptureCreateModal stores the Modal
 * instance in CreateModal so other page code can reach it.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Ixtetor.Galralin.BlazoriseUI;
using Blazorise;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using IApiResourceAppService = Ixtetor.Galralin.IdentityServer.ApiResource.IApiResourceAppService;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class ApiResourcesManagement : GalralinCrudPageBase<
        IApiResourceAppService,
        ApiResourceWithDetailsDto,
        Guid,
        GetApiResourceListInput,
        CreateApiResourceDto,
        UpdateApiResourceDto>
    {
        /// <summary>
        /// Stores the typed value on NewEntity as given, with no trimming or checks, so an empty or
        /// null string is kept unchanged.
        /// </summary>
        private void SetNewEntityDisplayName(string __value)
        {
            this.NewEntity.DisplayName = __value;
        }
        /// <summary>
        /// Wraps the description label and editor in a Field. Blazor calls
        /// RenderCreateDescriptionFieldContent with its own builder when the Field renders its
        /// child content.
        /// </summary>
        private void RenderCreateDescriptionField(RenderTreeBuilder __builder9)
        {
            // Each builder call takes an integer sequence number, which Blazor's diffing uses to
            // match frames between renders. These numbers must stay fixed literals, distinct
            // within the method, and must not be computed at run time.
            __builder9.OpenComponent<global::Blazorise.Field>(128);
            __builder9.AddAttribute(129, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)RenderCreateDescriptionFieldContent);
            __builder9.CloseComponent();
        }

        private void RenderCreateDescriptionFieldContent(RenderTreeBuilder __builder10)
        {
            __builder10.OpenComponent<global::Blazorise.FieldLabel>(130);
            __builder10.AddAttribute(131, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder11 => {
                // The label text comes from the localizer L by key, so it follows the current UI
                // culture.
                __builder11.AddContent(132, L["Description"]);
            }));
            __builder10.CloseComponent();
            // This only adds whitespace between the label and the editor; it does not change
            // behaviour.
            __builder10.AddMarkupContent(133, "\r\n                                                ");
            __builder10.OpenComponent<global::Blazorise.TextEdit>(134);
            // Text is read from NewEntity on every render, so a value set elsewhere shows up on
            // the next render.
            __builder10.AddComponentParameter(135, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(this.NewEntity.Description));
            // Creating the callback with this as receiver makes the page re-render after
            // SetNewEntityDescription runs. The trailing NewEntity.Description argument is there
            // only so the callback type can be inferred; it is not passed to the setter.
            __builder10.AddComponentParameter(136, "TextChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::System.String>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<global::System.String>(this, new global::System.Action<global::System.String>(SetNewEntityDescription), this.NewEntity.Description))));
            // The expression tells the component which property it edits, so validation messages
            // can be tied to NewEntity.Description.
            __builder10.AddComponentParameter(137, "TextExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<global::System.String>>>(() => NewEntity.Description));
            // The Feedback fragment holds only whitespace, so this field shows no custom
            // validation text of its own.
            __builder10.AddAttribute(138, "Feedback", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder11) => {
                __builder11.AddMarkupContent(183, "\r\n                                                    ");
            }));
            __builder10.CloseComponent();
        }
        private void SetNewEntityDescription(string __value)
        {
            this.NewEntity.Description = __value;
        }
        private void SetNewEntityAllowedAccessTokenSigningAlgorithms(string __value)
        {
            this.NewEntity.AllowedAccessTokenSigningAlgorithms = __value;
        }
        /// <summary>
        /// Follows the same Field pattern as the description field, but with its own sequence
        /// range. The algorithms are edited as one free-text string, not as a list.
        /// </summary>
        private void RenderCreateAllowedAccessTokenSigningAlgorithmsField(RenderTreeBuilder __builder9)
        {
            __builder9.OpenComponent<global::Blazorise.Field>(144);
            __builder9.AddAttribute(145, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)RenderCreateAllowedAccessTokenSigningAlgorithmsFieldContent);
            __builder9.CloseComponent();
        }

        private void RenderCreateAllowedAccessTokenSigningAlgorithmsFieldContent(RenderTreeBuilder __builder10)
        {
            __builder10.OpenComponent<global::Blazorise.FieldLabel>(146);
            __builder10.AddAttribute(147, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder11 => {
                __builder11.AddContent(148, L["AllowedAccessTokenSigningAlgorithms"]);
            }));
            __builder10.CloseComponent();
            __builder10.AddMarkupContent(149, "\r\n                                                ");
            __builder10.OpenComponent<global::Blazorise.TextEdit>(150);
            __builder10.AddComponentParameter(151, "Text", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.String>(this.NewEntity.AllowedAccessTokenSigningAlgorithms));
            // Each keystroke-driven change goes through
            // SetNewEntityAllowedAccessTokenSigningAlgorithms and then triggers a re-render of the
            // page.
            __builder10.AddComponentParameter(152, "TextChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::System.String>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<global::System.String>(this, new global::System.Action<global::System.String>(SetNewEntityAllowedAccessTokenSigningAlgorithms), this.NewEntity.AllowedAccessTokenSigningAlgorithms))));
            __builder10.AddComponentParameter(153, "TextExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<global::System.String>>>(() => NewEntity.AllowedAccessTokenSigningAlgorithms));
            __builder10.AddAttribute(154, "Feedback", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder11) => {
                __builder11.AddMarkupContent(180, "\r\n                                                    ");
            }));
            __builder10.CloseComponent();
        }
        private void SetNewEntityShowInDiscoveryDocument(bool __value)
        {
            this.NewEntity.ShowInDiscoveryDocument = __value;
        }
        /// <summary>
        /// The checkbox is rendered without a Field wrapper, and its ChildContent serves as its
        /// visible label.
        /// </summary>
        private void RenderCreateShowInDiscoveryDocumentCheck(RenderTreeBuilder __builder9)
        {
            __builder9.OpenComponent<global::Blazorise.Check<global::System.Boolean>>(159);
            __builder9.AddComponentParameter(160, "Checked", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Boolean>(this.NewEntity.ShowInDiscoveryDocument));
            // For example, when the user ticks the box, the setter is called with true and
            // NewEntity.ShowInDiscoveryDocument becomes true. On the following re-render, Checked
            // is passed as true, so the box stays ticked.
            __builder9.AddComponentParameter(161, "CheckedChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<global::System.Boolean>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Boolean>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback<global::System.Boolean>(this, new global::System.Action<global::System.Boolean>(SetNewEntityShowInDiscoveryDocument), this.NewEntity.ShowInDiscoveryDocument))));
            __builder9.AddComponentParameter(162, "CheckedExpression", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<global::System.Boolean>>>(() => NewEntity.ShowInDiscoveryDocument));
            __builder9.AddAttribute(163, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder10 => {
                __builder10.AddContent(164, L["ShowInDiscoveryDocument"]);
            }));
            __builder9.CloseComponent();
        }
        /// <summary>
        /// Renders only the localized caption for the modal's cancel button. It holds no click
        /// handling.
        /// </summary>
        private void RenderCreateModalCancelText(RenderTreeBuilder __builder6)
        {
            __builder6.AddContent(187, L["Cancel"]);
        }
        /// <summary>
        /// Receives the component reference as an object and casts it to Modal. A reference of any
        /// other type would throw InvalidCastException.
        /// </summary>
        private void CaptureCreateModal(object __value)
        {
            this.CreateModal = (global::Blazorise.Modal) __value;
        }
    }
}
