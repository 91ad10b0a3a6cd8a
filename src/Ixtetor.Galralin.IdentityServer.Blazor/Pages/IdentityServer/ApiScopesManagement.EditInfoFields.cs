/*
 * Builds the edit-form fields for an API scope's description and its Required, Enabled and
 * ShowInDiscoveryDocument flags as hand-written Blazor render-tree code. Each Build method opens a
 * Blazorise component and feeds it the current value from EditingEntity. It also hands the
 * component a change callback whose Set method writes the new value back, giving two-way binding.
 * The expression parameter names the same property so validation can be tied to it. Label text
 * comes from the localizer L through small child-content builders.
 */
using System;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;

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
    /// Sequence numbers such as 270 to 278 are fixed constants that Blazor's diffing uses to match
    /// frames between renders, so they must stay the same on every render and not repeat within one
    /// builder.
    /// </summary>
    private void BuildDescriptionField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(270);
        builder.AddAttribute(271, "ChildContent", (RenderFragment)BuildDescriptionLabel);
        builder.CloseComponent();
        // Literal whitespace between the label and the text box; it only affects the rendered
        // markup spacing.
        builder.AddMarkupContent(273, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(274);
        builder.AddComponentParameter(275, "Text", EditingEntity.Description);
        // Creating the callback with this as receiver means that, after SetDescription stores the
        // typed text, the page re-renders with the new value.
        builder.AddComponentParameter(276, "TextChanged", EventCallback.Factory.Create<string>(this, SetDescription));
        builder.AddComponentParameter(277, "TextExpression", (Expression<Func<string>>)(() => EditingEntity.Description));
        // Validation errors for Description are rendered under the text box by
        // RenderValidationErrorFeedback.
        builder.AddAttribute(278, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
        builder.CloseComponent();
    }

    private void BuildDescriptionLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(272, (string)L["Description"]);
    }

    private void SetDescription(string value)
    {
        EditingEntity.Description = value;
    }

    /// <summary>
    /// Follows the same binding pattern as the description field, with the localized label passed
    /// as the checkbox's child content.
    /// </summary>
    private void BuildRequiredCheck(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(283);
        builder.AddComponentParameter(284, "Checked", EditingEntity.Required);
        builder.AddComponentParameter(285, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetRequired));
        builder.AddComponentParameter(286, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.Required));
        builder.AddAttribute(287, "ChildContent", (RenderFragment)BuildRequiredLabel);
        builder.CloseComponent();
    }

    private void SetRequired(bool value)
    {
        EditingEntity.Required = value;
    }

    private void BuildRequiredLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(288, (string)L["Required"]);
    }

    private void BuildEnabledCheck(RenderTreeBuilder builder)
    {
        // The numbers 292 to 297 are kept apart from those of the other checks so each field's
        // frames stay distinct.
        builder.OpenComponent<Check<bool>>(292);
        builder.AddComponentParameter(293, "Checked", EditingEntity.Enabled);
        builder.AddComponentParameter(294, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetEnabled));
        builder.AddComponentParameter(295, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.Enabled));
        builder.AddAttribute(296, "ChildContent", (RenderFragment)BuildEnabledLabel);
        builder.CloseComponent();
    }

    private void SetEnabled(bool value)
    {
        EditingEntity.Enabled = value;
    }

    private void BuildEnabledLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(297, (string)L["Enabled"]);
    }

    private void BuildShowInDiscoveryDocumentCheck(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(301);
        builder.AddComponentParameter(302, "Checked", EditingEntity.ShowInDiscoveryDocument);
        builder.AddComponentParameter(303, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetShowInDiscoveryDocument));
        builder.AddComponentParameter(304, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.ShowInDiscoveryDocument));
        builder.AddAttribute(305, "ChildContent", (RenderFragment)BuildShowInDiscoveryDocumentLabel);
        builder.CloseComponent();
    }

    private void SetShowInDiscoveryDocument(bool value)
    {
        EditingEntity.ShowInDiscoveryDocument = value;
    }

    private void BuildShowInDiscoveryDocumentLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(306, (string)L["ShowInDiscoveryDocument"]);
    }
}
