/*
 * Renders the client edit form's enabled, offline-access and logout controls as render-tree
 * fragments, each bound two ways to a property of EditingEntity. Boolean settings use a
 * Check<bool> whose CheckedChanged callback goes to a small setter that writes the new value back.
 * The two logout URIs are each wrapped in a Field that holds a FieldLabel and a TextEdit, with
 * error feedback from RenderValidationErrorFeedback. Label text is built in separate fragments
 * that pass a key to L. The control builders read EditingEntity when they run, so it must be set
 * before these fragments render.
 */
using System;
using System.Linq.Expressions;
using Blazorise;
using Blazorise.DataGrid;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Authorization;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class ClientManagement : GalralinCrudPageBase<
        IClientAppService,
        ClientWithDetailsDto,
        System.Guid,
        GetClientListInput,
        CreateClientDto,
        UpdateClientDto
        >
    {
        /// <summary>
        /// Builds the Enabled checkbox. The integer arguments are render-tree sequence numbers.
        /// They stay fixed and rise through the method so the renderer can match frames between
        /// renders, and reusing or reordering them would break that matching.
        /// </summary>
        private void BuildEnabledCheck(RenderTreeBuilder __builder9)
        {
            __builder9.OpenComponent<Check<bool>>(702);
            // Passes the current value down. The callback on the next line writes changes back,
            // which completes the two-way binding.
            __builder9.AddComponentParameter(703, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.Enabled));
            // The current value is given here only so the callback's parameter type can be
            // inferred. Using this as the receiver makes the component handle the event and
            // re-render after SetEnabled runs.
            __builder9.AddComponentParameter(704, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(
                EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, SetEnabled, EditingEntity.Enabled))));
            // The expression names the bound property, so validation can attach its messages to
            // this field.
            __builder9.AddComponentParameter(705, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.Enabled));
            // The label fragment becomes the checkbox's child content and is drawn beside the box.
            __builder9.AddAttribute(706, "ChildContent", (RenderFragment)BuildEnabledLabel);
            __builder9.CloseComponent();
        }

        /// <summary>
        /// Target of the Enabled callback. It assigns the value with no checks.
        /// </summary>
        private void SetEnabled(bool __value)
        {
            EditingEntity.Enabled = __value;
        }

        private void BuildEnabledLabel(RenderTreeBuilder __builder10)
        {
            // The cast turns the result of L's indexer into plain text for the label.
            __builder10.AddContent(707, (string)L["Enabled"]);
        }

        /// <summary>
        /// Same pattern as the Enabled checkbox, using sequence numbers 711 to 716 and the
        /// AllowOfflineAccess property.
        /// </summary>
        private void BuildAllowOfflineAccessCheck(RenderTreeBuilder __builder9)
        {
            __builder9.OpenComponent<Check<bool>>(711);
            __builder9.AddComponentParameter(712, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.AllowOfflineAccess));
            __builder9.AddComponentParameter(713, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(
                EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, SetAllowOfflineAccess, EditingEntity.AllowOfflineAccess))));
            __builder9.AddComponentParameter(714, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.AllowOfflineAccess));
            __builder9.AddAttribute(715, "ChildContent", (RenderFragment)BuildAllowOfflineAccessLabel);
            __builder9.CloseComponent();
        }

        private void SetAllowOfflineAccess(bool __value)
        {
            EditingEntity.AllowOfflineAccess = __value;
        }

        private void BuildAllowOfflineAccessLabel(RenderTreeBuilder __builder10)
        {
            __builder10.AddContent(716, (string)L["AllowOfflineAccess"]);
        }

        /// <summary>
        /// Wraps the front-channel logout URI editor in a Field, so the label and the input form
        /// one group. The group's content comes from a separate fragment.
        /// </summary>
        private void BuildFrontChannelLogoutUriField(RenderTreeBuilder __builder9)
        {
            __builder9.OpenComponent<Field>(721);
            __builder9.AddAttribute(722, "ChildContent", (RenderFragment)BuildFrontChannelLogoutUriFieldContent);
            __builder9.CloseComponent();
        }

        private void BuildFrontChannelLogoutUriFieldContent(RenderTreeBuilder __builder10)
        {
            __builder10.OpenComponent<FieldLabel>(723);
            __builder10.AddAttribute(724, "ChildContent", (RenderFragment)BuildFrontChannelLogoutUriLabel);
            __builder10.CloseComponent();
            // Literal whitespace between the label and the input, which keeps the form's spacing.
            __builder10.AddMarkupContent(726, "\r\n                                                ");
            __builder10.OpenComponent<TextEdit>(727);
            // The bound text is passed as it is, so a null or empty URI shows as an empty box.
            __builder10.AddComponentParameter(728, "Text", RuntimeHelpers.TypeCheck<string>(EditingEntity.FrontChannelLogoutUri));
            __builder10.AddComponentParameter(729, "TextChanged", RuntimeHelpers.TypeCheck<EventCallback<string>>(
                EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, SetFrontChannelLogoutUri, EditingEntity.FrontChannelLogoutUri))));
            __builder10.AddComponentParameter(730, "TextExpression", RuntimeHelpers.TypeCheck<Expression<Func<string>>>(() => EditingEntity.FrontChannelLogoutUri));
            // The Feedback slot shows validation errors under the input. The match to this field
            // comes from TextExpression.
            __builder10.AddAttribute(731, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
            __builder10.CloseComponent();
        }

        private void BuildFrontChannelLogoutUriLabel(RenderTreeBuilder __builder11)
        {
            __builder11.AddContent(725, (string)L["FrontChannelLogoutUri"]);
        }

        /// <summary>
        /// Stores any text the user types, including an empty string, with no parsing or checks.
        /// </summary>
        private void SetFrontChannelLogoutUri(string __value)
        {
            EditingEntity.FrontChannelLogoutUri = __value;
        }

        /// <summary>
        /// Front-channel session-required checkbox, built the same way as the other
        /// Check&lt;bool&gt; controls.
        /// </summary>
        private void BuildFrontChannelLogoutSessionRequiredCheck(RenderTreeBuilder __builder9)
        {
            __builder9.OpenComponent<Check<bool>>(736);
            __builder9.AddComponentParameter(737, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.FrontChannelLogoutSessionRequired));
            __builder9.AddComponentParameter(738, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(
                EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, SetFrontChannelLogoutSessionRequired, EditingEntity.FrontChannelLogoutSessionRequired))));
            __builder9.AddComponentParameter(739, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.FrontChannelLogoutSessionRequired));
            __builder9.AddAttribute(740, "ChildContent", (RenderFragment)BuildFrontChannelLogoutSessionRequiredLabel);
            __builder9.CloseComponent();
        }

        private void SetFrontChannelLogoutSessionRequired(bool __value)
        {
            EditingEntity.FrontChannelLogoutSessionRequired = __value;
        }

        private void BuildFrontChannelLogoutSessionRequiredLabel(RenderTreeBuilder __builder10)
        {
            __builder10.AddContent(741, (string)L["FrontChannelLogoutSessionRequired"]);
        }

        /// <summary>
        /// Back-channel logout URI field, with the same Field, FieldLabel and TextEdit structure as
        /// the front-channel one.
        /// </summary>
        private void BuildBackChannelLogoutUriField(RenderTreeBuilder __builder9)
        {
            __builder9.OpenComponent<Field>(746);
            __builder9.AddAttribute(747, "ChildContent", (RenderFragment)BuildBackChannelLogoutUriFieldContent);
            __builder9.CloseComponent();
        }

        private void BuildBackChannelLogoutUriFieldContent(RenderTreeBuilder __builder10)
        {
            __builder10.OpenComponent<FieldLabel>(748);
            __builder10.AddAttribute(749, "ChildContent", (RenderFragment)BuildBackChannelLogoutUriLabel);
            __builder10.CloseComponent();
            __builder10.AddMarkupContent(751, "\r\n                                                ");
            __builder10.OpenComponent<TextEdit>(752);
            __builder10.AddComponentParameter(753, "Text", RuntimeHelpers.TypeCheck<string>(EditingEntity.BackChannelLogoutUri));
            // Unlike the other controls, edits go to OnBackChannelLogoutUriChanged and not to a
            // one-line setter.
            __builder10.AddComponentParameter(754, "TextChanged", RuntimeHelpers.TypeCheck<EventCallback<string>>(
                EventCallback.Factory.Create<string>(this, RuntimeHelpers.CreateInferredEventCallback<string>(this, OnBackChannelLogoutUriChanged, EditingEntity.BackChannelLogoutUri))));
            __builder10.AddComponentParameter(755, "TextExpression", RuntimeHelpers.TypeCheck<Expression<Func<string>>>(() => EditingEntity.BackChannelLogoutUri));
            __builder10.AddAttribute(756, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
            __builder10.CloseComponent();
        }

        /// <summary>
        /// Label content for the back-channel field. Its sequence number 750 sits between the
        /// numbers used by its parent fragment.
        /// </summary>
        private void BuildBackChannelLogoutUriLabel(RenderTreeBuilder __builder11)
        {
            __builder11.AddContent(750, (string)L["BackChannelLogoutUri"]);
        }
    }
}
