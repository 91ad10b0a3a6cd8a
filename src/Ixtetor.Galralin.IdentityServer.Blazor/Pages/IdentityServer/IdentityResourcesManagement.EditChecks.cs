/*
 * Renders four Blazorise checkboxes for the edit form. Each is two-way bound to one boolean on
 * EditingEntity: Enabled, Required, Emphasize or ShowInDiscoveryDocument. Each method opens a
 * Check<bool> component and passes it the current value, a callback that writes the new value back
 * to the same property, and an expression naming that property. It then adds a localized label as
 * child content and closes the component. The methods read EditingEntity when they are called, so
 * it must be non-null by then. They write into the caller's RenderTreeBuilder at its current
 * position.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq.Expressions;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.IdentityResource;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;
using Blazorise;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class IdentityResourcesManagement
    {
        /// <summary>
        /// The integer arguments are sequence numbers the renderer uses to match frames between
        /// renders, so keep them as fixed literals and do not reuse them within the builder.
        /// </summary>
        private void RenderEditEnabledCheck(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Blazorise.Check<bool>>(305);
            builder.AddComponentParameter(306, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.Enabled));
            // Because the callback is created with this as receiver, the component re-renders
            // after the lambda stores the new value. The trailing EditingEntity.Enabled argument
            // only lets the compiler infer the bool type.
            builder.AddComponentParameter(307, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, (Action<bool>)(value => EditingEntity.Enabled = value), EditingEntity.Enabled))));
            // The expression tells Blazorise which property is bound, for validation, so it must
            // name the same member the callback writes.
            builder.AddComponentParameter(308, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.Enabled));
            builder.AddAttribute(309, "ChildContent", (RenderFragment)(childBuilder =>
            {
                // The explicit string cast picks the text overload of AddContent for the localized
                // label.
                childBuilder.AddContent(310, (string)L["Enabled"]);
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Same pattern as the Enabled check, but bound to Required and using its own sequence
        /// numbers.
        /// </summary>
        private void RenderEditRequiredCheck(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Blazorise.Check<bool>>(314);
            builder.AddComponentParameter(315, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.Required));
            builder.AddComponentParameter(316, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, (Action<bool>)(value => EditingEntity.Required = value), EditingEntity.Required))));
            builder.AddComponentParameter(317, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.Required));
            builder.AddAttribute(318, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.AddContent(319, (string)L["Required"]);
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Same pattern again, bound to Emphasize; each of the three parameters must refer to the
        /// same property.
        /// </summary>
        private void RenderEditEmphasizeCheck(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Blazorise.Check<bool>>(323);
            builder.AddComponentParameter(324, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.Emphasize));
            builder.AddComponentParameter(325, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, (Action<bool>)(value => EditingEntity.Emphasize = value), EditingEntity.Emphasize))));
            builder.AddComponentParameter(326, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.Emphasize));
            builder.AddAttribute(327, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.AddContent(328, (string)L["Emphasize"]);
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Last check, bound to ShowInDiscoveryDocument, with the label key matching the property
        /// name.
        /// </summary>
        private void RenderEditShowInDiscoveryDocumentCheck(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Blazorise.Check<bool>>(332);
            builder.AddComponentParameter(333, "Checked", RuntimeHelpers.TypeCheck<bool>(EditingEntity.ShowInDiscoveryDocument));
            builder.AddComponentParameter(334, "CheckedChanged", RuntimeHelpers.TypeCheck<EventCallback<bool>>(EventCallback.Factory.Create<bool>(this, RuntimeHelpers.CreateInferredEventCallback<bool>(this, (Action<bool>)(value => EditingEntity.ShowInDiscoveryDocument = value), EditingEntity.ShowInDiscoveryDocument))));
            builder.AddComponentParameter(335, "CheckedExpression", RuntimeHelpers.TypeCheck<Expression<Func<bool>>>(() => EditingEntity.ShowInDiscoveryDocument));
            builder.AddAttribute(336, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.AddContent(337, (string)L["ShowInDiscoveryDocument"]);
            }));
            builder.CloseComponent();
        }
    }
}
