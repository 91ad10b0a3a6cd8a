/*
 * Builds the edit form's inputs for several token-lifetime and subject settings of the client
 * being edited, by writing Blazor render-tree instructions by hand instead of markup. Most
 * settings follow one pattern: a Blazorise Field wraps a localized FieldLabel and an editor that
 * is two-way bound to a property of EditingEntity, with a shared validation feedback fragment.
 * Each editor's change callback goes to a small setter that writes the new value straight onto
 * EditingEntity. The literal sequence numbers are how Blazor matches nodes between renders, so
 * they must stay constant and keep their order inside each method.
 */
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class ClientManagement : GalralinCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
    {
        /// <summary>
        /// The content is passed as a delegate, so RenderConsentLifetimeFieldContent runs only when
        /// Field renders its child content, not during this call.
        /// </summary>
        private void RenderConsentLifetimeField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Field>(1194);
            builder.AddAttribute(1195, "ChildContent", (RenderFragment)RenderConsentLifetimeFieldContent);
            builder.CloseComponent();
        }

        private void RenderConsentLifetimeFieldContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(1196);
            builder.AddAttribute(1197, "ChildContent", (RenderFragment)RenderConsentLifetimeLabel);
            builder.CloseComponent();
            // Only whitespace between the label and the picker; it changes layout spacing, not
            // behaviour.
            builder.AddMarkupContent(1199, "\r\n                                                ");
            builder.OpenComponent<NumericPicker<int?>>(1200);
            // Value, ValueChanged and ValueExpression must all refer to ConsentLifetime: the
            // expression tells validation which property this input belongs to, so messages for
            // that property appear in this field's Feedback.
            builder.AddComponentParameter(1201, "Value", EditingEntity.ConsentLifetime);
            // Because the callback is created with this as receiver, the page re-renders after
            // SetConsentLifetime runs, so the picker shows the stored value.
            builder.AddComponentParameter(1202, "ValueChanged", EventCallback.Factory.Create<int?>(this, SetConsentLifetime));
            builder.AddComponentParameter(1203, "ValueExpression", (System.Linq.Expressions.Expression<Func<int?>>)(() => EditingEntity.ConsentLifetime));
            // The same feedback fragment is shared by every field here; which errors it shows
            // depends on the ValueExpression given to the editor.
            builder.AddAttribute(1204, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
            builder.CloseComponent();
        }

        private void RenderConsentLifetimeLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(1198, L["ConsentLifetime"]);
        }

        /// <summary>
        /// The picker is typed int?, so clearing it stores null rather than zero.
        /// </summary>
        private void SetConsentLifetime(int? value)
        {
            EditingEntity.ConsentLifetime = value;
        }

        private void RenderPairWiseSubjectSaltField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Field>(1210);
            builder.AddAttribute(1211, "ChildContent", (RenderFragment)RenderPairWiseSubjectSaltFieldContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Same layout as the consent lifetime field, but with a TextEdit, so the binding
        /// parameters are named Text, TextChanged and TextExpression.
        /// </summary>
        private void RenderPairWiseSubjectSaltFieldContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(1212);
            builder.AddAttribute(1213, "ChildContent", (RenderFragment)RenderPairWiseSubjectSaltLabel);
            builder.CloseComponent();
            builder.AddMarkupContent(1215, "\r\n                                                ");
            builder.OpenComponent<TextEdit>(1216);
            builder.AddComponentParameter(1217, "Text", EditingEntity.PairWiseSubjectSalt);
            builder.AddComponentParameter(1218, "TextChanged", EventCallback.Factory.Create<string>(this, SetPairWiseSubjectSalt));
            builder.AddComponentParameter(1219, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingEntity.PairWiseSubjectSalt));
            builder.AddAttribute(1220, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
            builder.CloseComponent();
        }

        private void RenderPairWiseSubjectSaltLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(1214, L["PairWiseSubjectSalt"]);
        }

        /// <summary>
        /// An empty or cleared text box passes its string unchanged; no trimming or null conversion
        /// happens here.
        /// </summary>
        private void SetPairWiseSubjectSalt(string value)
        {
            EditingEntity.PairWiseSubjectSalt = value;
        }

        /// <summary>
        /// Unlike the other settings, this checkbox is not wrapped in a Field, has no separate
        /// FieldLabel and gets no Feedback; its localized text is rendered as the Check's own child
        /// content.
        /// </summary>
        private void RenderIncludeJwtIdCheck(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Check<bool>>(1225);
            builder.AddComponentParameter(1226, "Checked", EditingEntity.IncludeJwtId);
            builder.AddComponentParameter(1227, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetIncludeJwtId));
            builder.AddComponentParameter(1228, "CheckedExpression", (System.Linq.Expressions.Expression<Func<bool>>)(() => EditingEntity.IncludeJwtId));
            builder.AddAttribute(1229, "ChildContent", (RenderFragment)RenderIncludeJwtIdLabel);
            builder.CloseComponent();
        }

        /// <summary>
        /// A bool, so there is no empty state: the value is always true or false.
        /// </summary>
        private void SetIncludeJwtId(bool value)
        {
            EditingEntity.IncludeJwtId = value;
        }

        private void RenderIncludeJwtIdLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(1230, L["IncludeJwtId"]);
        }

        private void RenderUserSsoLifetimeField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Field>(1235);
            builder.AddAttribute(1236, "ChildContent", (RenderFragment)RenderUserSsoLifetimeFieldContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Mirrors the consent lifetime layout with its own sequence range, bound to
        /// UserSsoLifetime.
        /// </summary>
        private void RenderUserSsoLifetimeFieldContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(1237);
            builder.AddAttribute(1238, "ChildContent", (RenderFragment)RenderUserSsoLifetimeLabel);
            builder.CloseComponent();
            builder.AddMarkupContent(1240, "\r\n                                                ");
            builder.OpenComponent<NumericPicker<int?>>(1241);
            builder.AddComponentParameter(1242, "Value", EditingEntity.UserSsoLifetime);
            builder.AddComponentParameter(1243, "ValueChanged", EventCallback.Factory.Create<int?>(this, SetUserSsoLifetime));
            builder.AddComponentParameter(1244, "ValueExpression", (System.Linq.Expressions.Expression<Func<int?>>)(() => EditingEntity.UserSsoLifetime));
            builder.AddAttribute(1245, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
            builder.CloseComponent();
        }

        private void RenderUserSsoLifetimeLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(1239, L["UserSsoLifetime"]);
        }

        /// <summary>
        /// As with consent lifetime, a cleared picker stores null.
        /// </summary>
        private void SetUserSsoLifetime(int? value)
        {
            EditingEntity.UserSsoLifetime = value;
        }

        /// <summary>
        /// Only the outer Field is opened here; its label and editor come from
        /// RenderUserCodeTypeFieldContent when Field renders its child content.
        /// </summary>
        private void RenderUserCodeTypeField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Field>(1251);
            builder.AddAttribute(1252, "ChildContent", (RenderFragment)RenderUserCodeTypeFieldContent);
            builder.CloseComponent();
        }
    }
}
