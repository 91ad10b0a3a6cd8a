/*
 * Builds part of the client edit form by hand with a RenderTreeBuilder: a text box for the user
 * code type, a number picker for the device code lifetime, and checkboxes for RequirePkce,
 * RequireClientSecret and AllowAccessTokensViaBrowser. Each control reads its value from
 * EditingEntity and writes changes back to it through an EventCallback. Each also passes an
 * expression naming the same property so Blazorise validation can tie messages to it. Label text
 * comes from the localizer L by key. RenderDeviceCodeLifetimeField wraps its content method in a
 * Field component.
 */
using System;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    [Authorize("IdentityServer.Client")]
    public partial class ClientManagement : GalralinCrudPageBase<
        IClientAppService,
        ClientWithDetailsDto,
        Guid,
        GetClientListInput,
        CreateClientDto,
        UpdateClientDto>
    {
        private void RenderUserCodeTypeFieldContent(RenderTreeBuilder builder)
        {
            // The sequence numbers are fixed literals so Blazor's diff can match frames between
            // renders. Each one must stay unique within the builder that uses it.
            builder.OpenComponent<FieldLabel>(1253);
            builder.AddAttribute(1254, "ChildContent", (RenderFragment)(labelBuilder =>
                labelBuilder.AddContent(1255, (string)L["UserCodeType"])));
            builder.CloseComponent();
            // A whitespace markup node sits between the label and the input.
            builder.AddMarkupContent(1256, "\r\n                                                ");
            builder.OpenComponent<TextEdit>(1257);
            builder.AddComponentParameter(1258, "Text", EditingEntity.UserCodeType);
            // The callback is created with this page as receiver, so the page re-renders after the
            // assignment. Together with Text, this forms a two-way binding to
            // EditingEntity.UserCodeType.
            builder.AddComponentParameter(1259, "TextChanged",
                EventCallback.Factory.Create<string>(this, value => EditingEntity.UserCodeType = value));
            // Validation uses this expression, not the value, to find which model property the
            // field's messages belong to.
            builder.AddComponentParameter(1260, "TextExpression",
                (Expression<Func<string>>)(() => EditingEntity.UserCodeType));
            // The same validation feedback fragment is reused here and by the lifetime picker. The
            // checkboxes below set no Feedback.
            builder.AddAttribute(1261, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
            builder.CloseComponent();
        }

        private void RenderDeviceCodeLifetimeField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Field>(1267);
            // A method group cast to RenderFragment, so the label and picker are built only when
            // Field renders its child content.
            builder.AddAttribute(1268, "ChildContent", (RenderFragment)RenderDeviceCodeLifetimeFieldContent);
            builder.CloseComponent();
        }

        private void RenderDeviceCodeLifetimeFieldContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(1269);
            builder.AddAttribute(1270, "ChildContent", (RenderFragment)(labelBuilder =>
                labelBuilder.AddContent(1271, (string)L["DeviceCodeLifetime"])));
            builder.CloseComponent();
            builder.AddMarkupContent(1272, "\r\n                                                ");
            // The int type argument, the Create<int> callback and the Expression<Func<int>> must
            // all agree with the property's type.
            builder.OpenComponent<NumericPicker<int>>(1273);
            builder.AddComponentParameter(1274, "Value", EditingEntity.DeviceCodeLifetime);
            builder.AddComponentParameter(1275, "ValueChanged",
                EventCallback.Factory.Create<int>(this, value => EditingEntity.DeviceCodeLifetime = value));
            builder.AddComponentParameter(1276, "ValueExpression",
                (Expression<Func<int>>)(() => EditingEntity.DeviceCodeLifetime));
            builder.AddAttribute(1277, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
            builder.CloseComponent();
        }

        private void RenderRequirePkceCheck(RenderTreeBuilder builder)
        {
            // Unlike the fields above, the checkbox carries its own label as ChildContent instead
            // of a separate FieldLabel.
            builder.OpenComponent<Check<bool>>(1282);
            builder.AddComponentParameter(1283, "Checked", EditingEntity.RequirePkce);
            builder.AddComponentParameter(1284, "CheckedChanged",
                EventCallback.Factory.Create<bool>(this, value => EditingEntity.RequirePkce = value));
            builder.AddComponentParameter(1285, "CheckedExpression",
                (Expression<Func<bool>>)(() => EditingEntity.RequirePkce));
            builder.AddAttribute(1286, "ChildContent", (RenderFragment)(labelBuilder =>
                labelBuilder.AddContent(1287, (string)L["RequirePkce"])));
            builder.CloseComponent();
        }

        private void RenderRequireClientSecretCheck(RenderTreeBuilder builder)
        {
            // Same checkbox pattern as RenderRequirePkceCheck, bound to RequireClientSecret with
            // its own sequence range.
            builder.OpenComponent<Check<bool>>(1291);
            builder.AddComponentParameter(1292, "Checked", EditingEntity.RequireClientSecret);
            builder.AddComponentParameter(1293, "CheckedChanged",
                EventCallback.Factory.Create<bool>(this, value => EditingEntity.RequireClientSecret = value));
            builder.AddComponentParameter(1294, "CheckedExpression",
                (Expression<Func<bool>>)(() => EditingEntity.RequireClientSecret));
            builder.AddAttribute(1295, "ChildContent", (RenderFragment)(labelBuilder =>
                labelBuilder.AddContent(1296, (string)L["RequireClientSecret"])));
            builder.CloseComponent();
        }

        private void RenderAllowAccessTokensViaBrowserCheck(RenderTreeBuilder builder)
        {
            // Same checkbox pattern again, bound to AllowAccessTokensViaBrowser.
            builder.OpenComponent<Check<bool>>(1300);
            builder.AddComponentParameter(1301, "Checked", EditingEntity.AllowAccessTokensViaBrowser);
            builder.AddComponentParameter(1302, "CheckedChanged",
                EventCallback.Factory.Create<bool>(this, value => EditingEntity.AllowAccessTokensViaBrowser = value));
            builder.AddComponentParameter(1303, "CheckedExpression",
                (Expression<Func<bool>>)(() => EditingEntity.AllowAccessTokensViaBrowser));
            builder.AddAttribute(1304, "ChildContent", (RenderFragment)(labelBuilder =>
                labelBuilder.AddContent(1305, (string)L["AllowAccessTokensViaBrowser"])));
            builder.CloseComponent();
        }
    }
}
