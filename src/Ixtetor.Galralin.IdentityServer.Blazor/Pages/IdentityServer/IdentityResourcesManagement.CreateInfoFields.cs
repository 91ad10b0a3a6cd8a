/*
 * Builds the create-form inputs for an identity resource's display name, description, enabled flag
 * and required flag, each bound to the matching property of NewEntity. Each input reads its
 * current value from NewEntity when it renders, writes edits back through a small setter wrapped
 * in an EventCallback, and passes an expression that names the bound property. Labels are
 * localized text from L, supplied to child components as RenderFragment delegates, so they run
 * when those components render their content.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Authorization;
using Blazorise;
using System;
using System.Linq.Expressions;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.IdentityResource;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.IdentityResource")]
public partial class IdentityResourcesManagement : GalralinCrudPageBase<IIdentityResourceAppService, IdentityResourceWithDetailsDto, Guid, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
{
    private void RenderDisplayNameFieldContent(RenderTreeBuilder builder)
    {
        // The label and text box are emitted as siblings, so the caller supplies the surrounding
        // Field. The literal sequence numbers identify each frame's position for render diffing
        // and should stay fixed and distinct.
        builder.OpenComponent<FieldLabel>(114);
        builder.AddAttribute(115, "ChildContent", (RenderFragment)RenderDisplayNameLabel);
        builder.CloseComponent();
        // Emits the literal line break and indentation between label and input, so the rendered
        // spacing matches the surrounding markup.
        builder.AddMarkupContent(117, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(118);
        builder.AddComponentParameter(119, "Text", NewEntity.DisplayName);
        // Passing this as the receiver makes the page re-render after SetDisplayName runs, so the
        // new value flows back into Text.
        builder.AddComponentParameter(120, "TextChanged", EventCallback.Factory.Create<string>(this, SetDisplayName));
        // The expression points validation at NewEntity.DisplayName so its messages attach to this
        // input.
        builder.AddComponentParameter(121, "TextExpression", (Expression<Func<string>>)(() => NewEntity.DisplayName));
        builder.AddAttribute(122, "Feedback", (RenderFragment)RenderDisplayNameFeedback);
        builder.CloseComponent();
    }

    private void RenderDisplayNameLabel(RenderTreeBuilder builder)
    {
        // The string cast takes the localized text out of L's result.
        builder.AddContent(116, (string)L["DisplayName"]);
    }

    private void SetDisplayName(string value)
    {
        // Stores the value as received, with no trimming or null check.
        NewEntity.DisplayName = value;
    }

    private void RenderDescriptionField(RenderTreeBuilder builder)
    {
        // Unlike the display name content, the description content is wrapped in its own Field
        // here.
        builder.OpenComponent<Field>(128);
        builder.AddAttribute(129, "ChildContent", (RenderFragment)RenderDescriptionFieldContent);
        builder.CloseComponent();
    }

    private void RenderDescriptionFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(130);
        builder.AddAttribute(131, "ChildContent", (RenderFragment)RenderDescriptionLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(133, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(134);
        builder.AddComponentParameter(135, "Text", NewEntity.Description);
        builder.AddComponentParameter(136, "TextChanged", EventCallback.Factory.Create<string>(this, SetDescription));
        builder.AddComponentParameter(137, "TextExpression", (Expression<Func<string>>)(() => NewEntity.Description));
        builder.AddAttribute(138, "Feedback", (RenderFragment)RenderDescriptionFeedback);
        builder.CloseComponent();
    }

    private void RenderDescriptionLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(132, (string)L["Description"]);
    }

    private void SetDescription(string value)
    {
        NewEntity.Description = value;
    }

    private void RenderEnabledCheck(RenderTreeBuilder builder)
    {
        // Two-way binding works the same as for the text inputs, using Checked, CheckedChanged and
        // CheckedExpression, with the localized label as the check's child content.
        builder.OpenComponent<Check<bool>>(143);
        builder.AddComponentParameter(144, "Checked", NewEntity.Enabled);
        builder.AddComponentParameter(145, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetEnabled));
        builder.AddComponentParameter(146, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.Enabled));
        builder.AddAttribute(147, "ChildContent", (RenderFragment)RenderEnabledLabel);
        builder.CloseComponent();
    }

    private void SetEnabled(bool value)
    {
        // Runs through the EventCallback, so the page re-renders with the new flag.
        NewEntity.Enabled = value;
    }

    private void RenderEnabledLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(148, (string)L["Enabled"]);
    }

    private void RenderRequiredCheck(RenderTreeBuilder builder)
    {
        // Mirrors the enabled check, bound to Required instead.
        builder.OpenComponent<Check<bool>>(152);
        builder.AddComponentParameter(153, "Checked", NewEntity.Required);
        builder.AddComponentParameter(154, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetRequired));
        builder.AddComponentParameter(155, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.Required));
        builder.AddAttribute(156, "ChildContent", (RenderFragment)RenderRequiredLabel);
        builder.CloseComponent();
    }

    private void SetRequired(bool value)
    {
        // Stores the flag directly; rendering picks it up on the next pass.
        NewEntity.Required = value;
    }

    private void RenderRequiredLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(157, (string)L["Required"]);
    }
}
