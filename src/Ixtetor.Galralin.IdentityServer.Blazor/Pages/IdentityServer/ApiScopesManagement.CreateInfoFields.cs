/*
 * Builds the create form's API scope fields in hand-written render-tree code: a localized
 * description text box and three check boxes for the required, enabled and discovery-document
 * flags. Each field is rendered from the current NewEntity value, and its change handler writes
 * the edited value straight back to that property, giving two-way binding. The lambda expressions
 * passed alongside point at the same properties so Blazorise can tie validation to each field.
 * Labels are looked up through L on every render.
 */
using System;
using System.Linq.Expressions;
using Blazorise;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.ApiScope")]
public partial class ApiScopesManagement : GalralinCrudPageBase<IApiScopeAppService, ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
{
    /// <summary>
    /// Sequence numbers are constant literals because Blazor's diff matches frames by sequence
    /// between renders. Each field keeps its own range (here 130–138, with 132 used inside the
    /// label fragment), so they must not be reused or reordered.
    /// </summary>
    private void RenderDescriptionField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(130);
        builder.AddAttribute(131, "ChildContent", (RenderFragment)RenderDescriptionLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(133, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(134);
        builder.AddComponentParameter(135, "Text", NewEntity.Description);
        // The callback is created with this component as receiver, so the change is dispatched
        // through it rather than through TextEdit.
        builder.AddComponentParameter(136, "TextChanged", EventCallback.Factory.Create<string>(this, OnDescriptionChanged));
        builder.AddComponentParameter(137, "TextExpression", (Expression<Func<string>>)(() => NewEntity.Description));
        // The Feedback fragment places a ValidationError inside the text edit so messages for
        // Description appear with it.
        builder.AddAttribute(138, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
        builder.CloseComponent();
    }

    private void RenderValidationErrorFeedback(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ValidationError>(139);
        builder.CloseComponent();
    }

    private void RenderDescriptionLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(132, (string)L["Description"]);
    }

    private void OnDescriptionChanged(string value)
    {
        // No trimming or null check; whatever TextEdit reports, including an empty string, is
        // stored as is.
        NewEntity.Description = value;
    }

    private void RenderRequiredCheck(RenderTreeBuilder builder)
    {
        // Same binding pattern as the description, numbered 143–148, but the label is passed as
        // the check's child content instead of a separate FieldLabel.
        builder.OpenComponent<Check<bool>>(143);
        builder.AddComponentParameter(144, "Checked", NewEntity.Required);
        builder.AddComponentParameter(145, "CheckedChanged", EventCallback.Factory.Create<bool>(this, OnRequiredChanged));
        builder.AddComponentParameter(146, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.Required));
        builder.AddAttribute(147, "ChildContent", (RenderFragment)RenderRequiredLabel);
        builder.CloseComponent();
    }

    private void OnRequiredChanged(bool value)
    {
        NewEntity.Required = value;
    }

    private void RenderRequiredLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(148, (string)L["Required"]);
    }

    private void RenderEnabledCheck(RenderTreeBuilder builder)
    {
        // Mirrors RenderRequiredCheck with range 152–157, bound to Enabled.
        builder.OpenComponent<Check<bool>>(152);
        builder.AddComponentParameter(153, "Checked", NewEntity.Enabled);
        builder.AddComponentParameter(154, "CheckedChanged", EventCallback.Factory.Create<bool>(this, OnEnabledChanged));
        builder.AddComponentParameter(155, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.Enabled));
        builder.AddAttribute(156, "ChildContent", (RenderFragment)RenderEnabledLabel);
        builder.CloseComponent();
    }

    private void OnEnabledChanged(bool value)
    {
        NewEntity.Enabled = value;
    }

    private void RenderEnabledLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(157, (string)L["Enabled"]);
    }

    private void RenderShowInDiscoveryDocumentCheck(RenderTreeBuilder builder)
    {
        // Mirrors the other checks with range 161–166, bound to ShowInDiscoveryDocument.
        builder.OpenComponent<Check<bool>>(161);
        builder.AddComponentParameter(162, "Checked", NewEntity.ShowInDiscoveryDocument);
        builder.AddComponentParameter(163, "CheckedChanged", EventCallback.Factory.Create<bool>(this, OnShowInDiscoveryDocumentChanged));
        builder.AddComponentParameter(164, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.ShowInDiscoveryDocument));
        builder.AddAttribute(165, "ChildContent", (RenderFragment)RenderShowInDiscoveryDocumentLabel);
        builder.CloseComponent();
    }

    private void OnShowInDiscoveryDocumentChanged(bool value)
    {
        NewEntity.ShowInDiscoveryDocument = value;
    }

    private void RenderShowInDiscoveryDocumentLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(166, (string)L["ShowInDiscoveryDocument"]);
    }
}
