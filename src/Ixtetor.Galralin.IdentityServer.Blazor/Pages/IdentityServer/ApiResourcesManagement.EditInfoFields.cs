/*
 * Builds, by hand with RenderTreeBuilder, the edit-form inputs of the API resource management
 * page: two text boxes, two checkboxes and the option items of a scope select. Each input reads
 * its current value from EditingEntity or a page field. Its change callback writes the new value
 * back, so edits flow straight into the object being edited. Labels come localized through L. The
 * numeric sequence argument of each builder call must stay constant for that call site, because
 * Blazor's diffing uses it to match frames between renders.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.ApiResource")]
public partial class ApiResourcesManagement : GalralinCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
{
    /// <summary>
    /// Shared fragment that fills the Feedback slot of both text boxes. It renders one
    /// ValidationError component with no parameters, which shows the messages for the input it sits
    /// in.
    /// </summary>
    private readonly RenderFragment ValidationErrorFeedback = builder =>
    {
        builder.OpenComponent<ValidationError>(0);
        builder.CloseComponent();
    };

    /// <summary>
    /// Emits a label, then a TextEdit with a two-way binding to EditingEntity.Description: Text
    /// supplies the value and TextChanged routes edits to OnDescriptionChanged.
    /// </summary>
    private void RenderDescriptionFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(282);
        builder.AddAttribute(283, "ChildContent", (RenderFragment)RenderDescriptionLabel);
        builder.CloseComponent();
        // Whitespace text between the label and the edit box, keeping the spacing a markup
        // template would produce.
        builder.AddMarkupContent(285, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(286);
        builder.AddComponentParameter(287, "Text", EditingEntity.Description);
        builder.AddComponentParameter(288, "TextChanged", EventCallback.Factory.Create<string>(this, OnDescriptionChanged));
        // The expression names the bound property so validation can attach its errors to this
        // input.
        builder.AddComponentParameter(289, "TextExpression", (Expression<Func<string>>)(() => EditingEntity.Description));
        builder.AddAttribute(290, "Feedback", ValidationErrorFeedback);
        builder.CloseComponent();
    }

    private void RenderDescriptionLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(284, L["Description"]);
    }

    private void OnDescriptionChanged(string value)
    {
        EditingEntity.Description = value;
    }

    /// <summary>
    /// Wraps the algorithms label and edit box in a Field component, whose content is built by the
    /// method below.
    /// </summary>
    private void RenderAllowedAccessTokenSigningAlgorithmsField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(296);
        builder.AddAttribute(297, "ChildContent", (RenderFragment)RenderAllowedAccessTokenSigningAlgorithmsFieldContent);
        builder.CloseComponent();
    }

    private void RenderAllowedAccessTokenSigningAlgorithmsFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(298);
        builder.AddAttribute(299, "ChildContent", (RenderFragment)RenderAllowedAccessTokenSigningAlgorithmsLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(301, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(302);
        builder.AddComponentParameter(303, "Text", EditingEntity.AllowedAccessTokenSigningAlgorithms);
        builder.AddComponentParameter(304, "TextChanged", EventCallback.Factory.Create<string>(this, OnAllowedAccessTokenSigningAlgorithmsChanged));
        builder.AddComponentParameter(305, "TextExpression", (Expression<Func<string>>)(() => EditingEntity.AllowedAccessTokenSigningAlgorithms));
        builder.AddAttribute(306, "Feedback", ValidationErrorFeedback);
        builder.CloseComponent();
    }

    private void RenderAllowedAccessTokenSigningAlgorithmsLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(300, L["AllowedAccessTokenSigningAlgorithms"]);
    }

    private void OnAllowedAccessTokenSigningAlgorithmsChanged(string value)
    {
        EditingEntity.AllowedAccessTokenSigningAlgorithms = value;
    }

    private void RenderEnabledCheck(RenderTreeBuilder builder)
    {
        // Checkbox bound to EditingEntity.Enabled; its label is rendered as the checkbox's child
        // content.
        builder.OpenComponent<Check<bool>>(311);
        builder.AddComponentParameter(312, "Checked", EditingEntity.Enabled);
        builder.AddComponentParameter(313, "CheckedChanged", EventCallback.Factory.Create<bool>(this, OnEnabledChanged));
        builder.AddComponentParameter(314, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.Enabled));
        builder.AddAttribute(315, "ChildContent", (RenderFragment)RenderEnabledLabel);
        builder.CloseComponent();
    }

    private void OnEnabledChanged(bool value)
    {
        EditingEntity.Enabled = value;
    }

    private void RenderEnabledLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(316, L["Enabled"]);
    }

    private void RenderShowInDiscoveryDocumentCheck(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(320);
        builder.AddComponentParameter(321, "Checked", EditingApiResourceShowInDiscoveryDocument);
        // The inline lambda assigns straight to the page field, so no separate change handler
        // exists for this checkbox.
        builder.AddComponentParameter(322, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => EditingApiResourceShowInDiscoveryDocument = value));
        builder.AddComponentParameter(323, "CheckedExpression", (Expression<Func<bool>>)(() => EditingApiResourceShowInDiscoveryDocument));
        builder.AddAttribute(324, "ChildContent", (RenderFragment)(labelBuilder =>
        {
            labelBuilder.AddContent(325, L["ShowInDiscoveryDocument"]);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Replaces the whole list reference instead of changing the existing list.
    /// </summary>
    private void OnEditingScopesChanged(IReadOnlyList<string> value)
    {
        EditingScopes = value;
    }

    private void RenderScopeSelectItems(RenderTreeBuilder builder)
    {
        // Every item reuses sequence numbers 335 to 338, which Blazor allows inside a loop. No key
        // is set, so items are matched by position between renders.
        foreach (var item in SelectScopeItems)
        {
            builder.OpenComponent<SelectItem<string>>(335);
            builder.AddComponentParameter(336, "Value", item.Value);
            builder.AddAttribute(337, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                // item is a new variable on each pass of the foreach, so each option shows its own
                // Name rather than the last one.
                itemBuilder.AddContent(338, item.Name);
            }));
            builder.CloseComponent();
        }
    }
}
