/*
 * Builds part of the client edit form: text inputs for the client URI and logo URI, and checkboxes
 * for RequireConsent, RequireRequestObject and AllowRememberConsent. Each input method opens a
 * Blazorise component and passes three things: the current value read from EditingEntity, a change
 * callback that writes the new value back into the same property, and an expression pointing at
 * that property. Label text comes from the localizer L and lives in small separate methods that
 * are handed over as ChildContent fragments. Because all inputs read and write EditingEntity
 * directly, whatever entity the page holds when it renders is the one being edited.
 */
using System;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.Client")]
public partial class ClientManagement : GalralinCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    /// <summary>
    /// Emits the ClientUri label and then a TextEdit bound in both directions to
    /// EditingEntity.ClientUri, with the localized "ClientUri" text as its Feedback content.
    /// </summary>
    private void RenderClientUriFieldContent(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        // Every builder call carries a fixed sequence number that the renderer uses to match
        // frames between renders. These numbers must stay constant per call and unique within one
        // builder, so renumbering or reusing them can make updates patch the wrong frames.
        builder.OpenComponent<global::Blazorise.FieldLabel>(646);
        builder.AddAttribute(647, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)RenderClientUriLabel);
        builder.CloseComponent();
        // Writes whitespace-only markup between the label and the input so the rendered spacing is
        // kept.
        builder.AddMarkupContent(649, "\r\n                                                ");
        builder.OpenComponent<global::Blazorise.TextEdit>(650);
        // TypeCheck only fixes the static type to string, and the current ClientUri value is
        // passed unchanged.
        builder.AddComponentParameter(651, "Text", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
            EditingEntity.ClientUri
        ));
        // The callback assigns each typed value back into EditingEntity.ClientUri. Because the
        // receiver is this, the page re-renders after the assignment, and the new value then flows
        // back in through Text.
        builder.AddComponentParameter(652, "TextChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
            value => EditingEntity.ClientUri = value
        , EditingEntity.ClientUri))));
        // The expression names the bound property so validation can tie its messages to
        // EditingEntity.ClientUri. If it pointed at a different property, feedback would show up
        // on the wrong field.
        builder.AddComponentParameter(653, "TextExpression", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(
            () => EditingEntity.ClientUri
        ));
        // Feedback is its own fragment with its own builder, so sequence 655 belongs to that
        // fragment's tree and not to the outer one.
        builder.AddAttribute(654, "Feedback", (Microsoft.AspNetCore.Components.RenderFragment)(feedback => {
            feedback.AddContent(655, (string)L["ClientUri"]);
        }
        ));
        builder.CloseComponent();
    }

    /// <summary>
    /// Label fragment for the ClientUri field. It uses 648, which fits between the outer numbers
    /// 647 and 649 and keeps the sequence ascending.
    /// </summary>
    private void RenderClientUriLabel(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.AddContent(648, (string)L["ClientUri"]);
    }

    /// <summary>
    /// Wraps the LogoUri label and input inside a Blazorise Field, passing the content method as
    /// its ChildContent.
    /// </summary>
    private void RenderLogoUriField(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<global::Blazorise.Field>(660);
        builder.AddAttribute(661, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)RenderLogoUriFieldContent);
        builder.CloseComponent();
    }

    /// <summary>
    /// Follows the same label, TextEdit and Feedback pattern as the ClientUri field, bound to
    /// EditingEntity.LogoUri and using sequence numbers 662 to 671.
    /// </summary>
    private void RenderLogoUriFieldContent(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<global::Blazorise.FieldLabel>(662);
        builder.AddAttribute(663, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)RenderLogoUriLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(665, "\r\n                                                ");
        builder.OpenComponent<global::Blazorise.TextEdit>(666);
        builder.AddComponentParameter(667, "Text", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(
            EditingEntity.LogoUri
        ));
        // Writes edits back to LogoUri. An empty box yields whatever string the TextEdit reports,
        // and no check is done here.
        builder.AddComponentParameter(668, "TextChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
            value => EditingEntity.LogoUri = value
        , EditingEntity.LogoUri))));
        builder.AddComponentParameter(669, "TextExpression", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.String>>>(
            () => EditingEntity.LogoUri
        ));
        builder.AddAttribute(670, "Feedback", (Microsoft.AspNetCore.Components.RenderFragment)(feedback => {
            feedback.AddContent(671, (string)L["LogoUri"]);
        }
        ));
        builder.CloseComponent();
    }

    private void RenderLogoUriLabel(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.AddContent(664, (string)L["LogoUri"]);
    }

    /// <summary>
    /// Check&lt;bool&gt; bound to EditingEntity.RequireConsent. The localized label is passed as
    /// ChildContent, so it renders inside the checkbox component rather than as a separate
    /// FieldLabel.
    /// </summary>
    private void RenderRequireConsentCheck(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<global::Blazorise.Check<bool>>(675);
        builder.AddComponentParameter(676, "Checked", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
            EditingEntity.RequireConsent
        ));
        // Toggling the box stores the new bool in RequireConsent and re-renders the page, so
        // Checked reflects the stored value afterwards.
        builder.AddComponentParameter(677, "CheckedChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Boolean>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
            value => EditingEntity.RequireConsent = value
        , EditingEntity.RequireConsent))));
        // CheckedExpression plays the same role as TextExpression on the text fields, pointing
        // validation at RequireConsent.
        builder.AddComponentParameter(678, "CheckedExpression", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Boolean>>>(
            () => EditingEntity.RequireConsent
        ));
        builder.AddAttribute(679, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)RenderRequireConsentLabel);
        builder.CloseComponent();
    }

    /// <summary>
    /// Localized label for the RequireConsent checkbox, with sequence 680 placed just after its
    /// parent's ChildContent attribute, 679.
    /// </summary>
    private void RenderRequireConsentLabel(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.AddContent(680, (string)L["RequireConsent"]);
    }

    /// <summary>
    /// Same checkbox pattern, bound to RequireRequestObject, with numbers 684 to 689.
    /// </summary>
    private void RenderRequireRequestObjectCheck(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<global::Blazorise.Check<bool>>(684);
        builder.AddComponentParameter(685, "Checked", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
            EditingEntity.RequireRequestObject
        ));
        // Writes the toggled value into RequireRequestObject, and the page re-renders.
        builder.AddComponentParameter(686, "CheckedChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Boolean>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
            value => EditingEntity.RequireRequestObject = value
        , EditingEntity.RequireRequestObject))));
        builder.AddComponentParameter(687, "CheckedExpression", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Boolean>>>(
            () => EditingEntity.RequireRequestObject
        ));
        builder.AddAttribute(688, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)RenderRequireRequestObjectLabel);
        builder.CloseComponent();
    }

    /// <summary>
    /// Localized label for the RequireRequestObject checkbox.
    /// </summary>
    private void RenderRequireRequestObjectLabel(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.AddContent(689, (string)L["RequireRequestObject"]);
    }

    /// <summary>
    /// Same checkbox pattern, bound to AllowRememberConsent, with numbers 693 to 698.
    /// </summary>
    private void RenderAllowRememberConsentCheck(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.OpenComponent<global::Blazorise.Check<bool>>(693);
        builder.AddComponentParameter(694, "Checked", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(
            EditingEntity.AllowRememberConsent
        ));
        // Stores the toggled value in AllowRememberConsent. This does not depend on
        // RequireConsent, so both values can be set freely.
        builder.AddComponentParameter(695, "CheckedChanged", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Boolean>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, 
            value => EditingEntity.AllowRememberConsent = value
        , EditingEntity.AllowRememberConsent))));
        builder.AddComponentParameter(696, "CheckedExpression", (object)Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<System.Boolean>>>(
            () => EditingEntity.AllowRememberConsent
        ));
        builder.AddAttribute(697, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)RenderAllowRememberConsentLabel);
        builder.CloseComponent();
    }

    /// <summary>
    /// Localized label for the AllowRememberConsent checkbox, rendered as the check's ChildContent.
    /// </summary>
    private void RenderAllowRememberConsentLabel(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
    {
        builder.AddContent(698, (string)L["AllowRememberConsent"]);
    }
}
