/*
 * Builds the render-tree pieces of the create form for the ClientUri and LogoUri text fields, the
 * RequireConsent checkbox and the callback and logout URL validation blocks. Each field is built
 * by nesting: an outer method opens a Blazorise component and hands it a RenderFragment delegate
 * that builds its children, down to a label method that reads a localized string from L. Every
 * input binds to NewEntity through three parts: the current value, a change callback that writes
 * back through a small setter, and an expression naming the same property. That way edits land in
 * NewEntity and validation can find the field.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Ixtetor.Galralin.BlazoriseUI;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : GalralinCrudPageBase<
        IClientAppService,
        ClientWithDetailsDto,
        Guid,
        GetClientListInput,
        CreateClientDto,
        UpdateClientDto>
{
    /// <summary>
    /// Label plus text box for ClientUri. The literal sequence numbers let Blazor's diff match
    /// frames between renders, so they must stay constant and unique within the component.
    /// </summary>
    private void BuildClientUriFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(174);
        builder.AddAttribute(175, "ChildContent", new RenderFragment(BuildClientUriLabel));
        builder.CloseComponent();
        // A whitespace-only text node between label and input; it only affects spacing in the
        // output markup.
        builder.AddMarkupContent(177, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(178);
        // Text, TextChanged and TextExpression together act as a two-way binding, and all three
        // must refer to NewEntity.ClientUri or validation messages attach to the wrong property.
        builder.AddComponentParameter(179, "Text", NewEntity.ClientUri);
        builder.AddComponentParameter(180, "TextChanged", EventCallback.Factory.Create<string>(this, SetNewClientUri));
        builder.AddComponentParameter(181, "TextExpression", (Expression<Func<string>>)(() => NewEntity.ClientUri));
        // Validation errors for this input are rendered by the shared feedback fragment.
        builder.AddAttribute(182, "Feedback", new RenderFragment(RenderValidationErrorFeedback));
        builder.CloseComponent();
    }

    private void BuildClientUriLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(176, (string)L["ClientUri"]);
    }

    /// <summary>
    /// Because the callback is created with this as its receiver, Blazor re-renders the page after
    /// the assignment, so the TextEdit receives the stored value back.
    /// </summary>
    private void SetNewClientUri(string value)
    {
        NewEntity.ClientUri = value;
    }

    /// <summary>
    /// Field supplies the form-group wrapper; the label and input are built by
    /// BuildLogoUriFieldContent.
    /// </summary>
    private void BuildLogoUriField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(188);
        builder.AddAttribute(189, "ChildContent", new RenderFragment(BuildLogoUriFieldContent));
        builder.CloseComponent();
    }

    private void BuildLogoUriFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(190);
        builder.AddAttribute(191, "ChildContent", new RenderFragment(BuildLogoUriLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(193, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(194);
        // Same binding pattern as ClientUri, pointed at NewEntity.LogoUri.
        builder.AddComponentParameter(195, "Text", NewEntity.LogoUri);
        builder.AddComponentParameter(196, "TextChanged", EventCallback.Factory.Create<string>(this, SetNewLogoUri));
        builder.AddComponentParameter(197, "TextExpression", (Expression<Func<string>>)(() => NewEntity.LogoUri));
        builder.AddAttribute(198, "Feedback", new RenderFragment(RenderValidationErrorFeedback));
        builder.CloseComponent();
    }

    private void BuildLogoUriLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(192, (string)L["LogoUri"]);
    }

    private void SetNewLogoUri(string value)
    {
        NewEntity.LogoUri = value;
    }

    /// <summary>
    /// Checkbox bound to RequireConsent; its ChildContent supplies the localized caption instead of
    /// a separate FieldLabel.
    /// </summary>
    private void BuildRequireConsentCheck(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(203);
        builder.AddComponentParameter(204, "Checked", NewEntity.RequireConsent);
        builder.AddComponentParameter(205, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetNewRequireConsent));
        builder.AddComponentParameter(206, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.RequireConsent));
        builder.AddAttribute(207, "ChildContent", new RenderFragment(BuildRequireConsentLabel));
        builder.CloseComponent();
    }

    private void SetNewRequireConsent(bool value)
    {
        NewEntity.RequireConsent = value;
    }

    private void BuildRequireConsentLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(208, (string)L["RequireConsent"]);
    }

    /// <summary>
    /// Two separate Validation components, so an error on the callback URL does not mark the logout
    /// URL and the reverse. Both translate their messages through LH.Localize.
    /// </summary>
    private void BuildCallbackValidations(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Validation>(218);
        builder.AddComponentParameter(219, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(220, "ChildContent", new RenderFragment(BuildCallbackUrlField));
        builder.CloseComponent();
        // Whitespace text node that separates the two validation blocks in the output.
        builder.AddMarkupContent(233, "\r\n                                        ");
        builder.OpenComponent<Validation>(234);
        builder.AddComponentParameter(235, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(236, "ChildContent", new RenderFragment(BuildLogoutUrlValidationContent));
        builder.CloseComponent();
    }

    private void BuildCallbackUrlField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(221);
        builder.AddAttribute(222, "ChildContent", new RenderFragment(BuildCallbackUrlFieldContent));
        builder.CloseComponent();
    }

    private void BuildCallbackUrlFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(223);
        builder.AddAttribute(224, "ChildContent", new RenderFragment(BuildCallbackUrlLabel));
        builder.CloseComponent();
        builder.AddMarkupContent(226, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(227);
        // Binds NewEntity.CallbackUrl the same way as the other text inputs.
        builder.AddComponentParameter(228, "Text", NewEntity.CallbackUrl);
        builder.AddComponentParameter(229, "TextChanged", EventCallback.Factory.Create<string>(this, SetNewCallbackUrl));
        builder.AddComponentParameter(230, "TextExpression", (Expression<Func<string>>)(() => NewEntity.CallbackUrl));
        builder.AddAttribute(231, "Feedback", new RenderFragment(RenderValidationErrorFeedback));
        builder.CloseComponent();
    }

    private void BuildCallbackUrlLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(225, (string)L["CallbackUrl"]);
    }

    private void SetNewCallbackUrl(string value)
    {
        NewEntity.CallbackUrl = value;
    }

    /// <summary>
    /// Content of the second Validation: a Field whose children are built by BuildLogoutUrlField.
    /// </summary>
    private void BuildLogoutUrlValidationContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(237);
        builder.AddAttribute(238, "ChildContent", new RenderFragment(BuildLogoutUrlField));
        builder.CloseComponent();
    }
}
