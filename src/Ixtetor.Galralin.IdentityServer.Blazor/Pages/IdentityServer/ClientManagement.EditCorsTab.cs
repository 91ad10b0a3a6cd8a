/*
 * Builds part of the client edit form directly with RenderTreeBuilder instead of Razor markup. It
 * renders a checkbox bound to EditingEntity.EnableLocalLogin, and a CORS origins section with a
 * Uri text field, an add button and a table of current origins, each row with a remove button. The
 * checkbox writes straight into EditingEntity. The Uri field only fills
 * EditingClientModelView.CorsOrigin, and the origin list changes only through AddEditingCorsOrigin
 * and RemoveEditingCorsOrigin. The integer arguments are render-tree sequence numbers, which
 * Blazor uses to match frames between renders, so each call site keeps its own fixed number.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Ixtetor.Galralin.ObjectExtending;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    [Authorize("IdentityServer.Client")]
    public partial class ClientManagement : GalralinCrudPageBase<
            IClientAppService,
            ClientWithDetailsDto,
            Guid,
            GetClientListInput,
            CreateClientDto,
            UpdateClientDto
            >
    {
        /// <summary>
        /// Emits a Blazorise Check&lt;bool&gt;. Passing Checked, CheckedChanged and
        /// CheckedExpression together is the hand-written form of two-way binding, and the
        /// expression tells the component which property it is bound to.
        /// </summary>
        private void BuildEnableLocalLoginCheck(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Check<bool>>(885);
            builder.AddComponentParameter(886, "Checked", EditingEntity.EnableLocalLogin);
            builder.AddComponentParameter(887, "CheckedChanged", EventCallback.Factory.Create<bool>(this, OnEnableLocalLoginChanged));
            builder.AddComponentParameter(888, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.EnableLocalLogin));
            // The label is passed as a method-group RenderFragment, so its localized text is read
            // again on every render.
            builder.AddAttribute(889, "ChildContent", new RenderFragment(BuildEnableLocalLoginLabel));
            builder.CloseComponent();
        }

        /// <summary>
        /// Target of CheckedChanged. Without this write-back, the box would toggle on screen while
        /// EnableLocalLogin kept its old value.
        /// </summary>
        private void OnEnableLocalLoginChanged(bool value)
        {
            EditingEntity.EnableLocalLogin = value;
        }

        private void BuildEnableLocalLoginLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(890, (string)L["EnableLocalLogin"]);
        }

        /// <summary>
        /// Renders a heading, then a div holding the Uri field and the add button, and finally the
        /// origins table, which appears only if the list is non-empty.
        /// </summary>
        private void BuildAllowedCorsOrigins(RenderTreeBuilder builder)
        {
            builder.OpenElement(895, "h3");
            builder.AddContent(896, (string)L["AllowedCorsOrigins"]);
            builder.CloseElement();
            // These whitespace frames only reproduce markup spacing, but they still take sequence
            // numbers like any other frame.
            builder.AddMarkupContent(897, "\r\n                                        ");
            builder.OpenElement(898, "div");
            builder.AddAttribute(899, "class", "pt-3 pb-5 clearfix");
            builder.OpenComponent<Field>(900);
            builder.AddAttribute(901, "ChildContent", new RenderFragment(fieldBuilder =>
            {
                fieldBuilder.OpenComponent<FieldLabel>(902);
                fieldBuilder.AddAttribute(903, "ChildContent", new RenderFragment(labelBuilder =>
                {
                    labelBuilder.AddContent(904, L["Uri"].Value);
                }));
                fieldBuilder.CloseComponent();
                fieldBuilder.AddMarkupContent(905, "\r\n                                                ");
                fieldBuilder.OpenComponent<TextEdit>(906);
                // The field edits only the pending CorsOrigin text. AllowedCorsOrigins is left
                // untouched until the add button runs AddEditingCorsOrigin.
                fieldBuilder.AddComponentParameter(907, "Text", EditingClientModelView.CorsOrigin);
                fieldBuilder.AddComponentParameter(908, "TextChanged", EventCallback.Factory.Create<string>(this, value =>
                {
                    EditingClientModelView.CorsOrigin = value;
                }));
                fieldBuilder.AddComponentParameter(909, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.CorsOrigin));
                fieldBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(910, "\r\n                                            ");
            builder.OpenComponent<Button>(911);
            builder.AddComponentParameter(912, "Color", Color.Primary);
            builder.AddComponentParameter(913, "Size", Size.Small);
            // float-end floats the button right, and the clearfix class on the enclosing div keeps
            // the floated button inside that div's height.
            builder.AddComponentParameter(914, "Class", "float-end mb-2");
            builder.AddComponentParameter(915, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingCorsOrigin));
            builder.AddAttribute(916, "ChildContent", new RenderFragment(buttonBuilder =>
            {
                buttonBuilder.OpenComponent<Icon>(917);
                buttonBuilder.AddComponentParameter(918, "Class", "fa fa-plus");
                buttonBuilder.CloseComponent();
                buttonBuilder.AddContent(919, " ");
                buttonBuilder.AddContent(920, (string)L["AddNew"]);
            }));
            builder.CloseComponent();
            builder.CloseElement();

            // For an empty origin list, no Table component is emitted at all, so the section ends
            // after the add button.
            if (EditingClientModelView.AllowedCorsOrigins.Any())
            {
                builder.OpenComponent<Table>(921);
                builder.AddComponentParameter(922, "responsive-sm", "true");
                builder.AddAttribute(923, "ChildContent", new RenderFragment(tableBuilder =>
                {
                    tableBuilder.OpenComponent<TableBody>(924);
                    tableBuilder.AddAttribute(925, "ChildContent", new RenderFragment(bodyBuilder =>
                    {
                        // Every row reuses sequence numbers 926 to 938 and no key is set, so
                        // Blazor pairs rows with the previous render by position. After a removal,
                        // the rows that follow are updated in place.
                        foreach (var corsOrigin in EditingClientModelView.AllowedCorsOrigins)
                        {
                            bodyBuilder.OpenComponent<TableRow>(926);
                            bodyBuilder.AddAttribute(927, "ChildContent", new RenderFragment(rowBuilder =>
                            {
                                rowBuilder.OpenComponent<TableRowCell>(928);
                                rowBuilder.AddAttribute(929, "ChildContent", new RenderFragment(cellBuilder =>
                                {
                                    cellBuilder.AddContent(930, corsOrigin);
                                }));
                                rowBuilder.CloseComponent();
                                rowBuilder.AddMarkupContent(931, "\r\n                                                        ");
                                rowBuilder.OpenComponent<TableRowCell>(932);
                                rowBuilder.AddAttribute(933, "ChildContent", new RenderFragment(cellBuilder =>
                                {
                                    // A styled span, not a Blazorise Button, carries the delete
                                    // click. Its onclick handler is bound through an EventCallback
                                    // so the component re-renders after the removal.
                                    cellBuilder.OpenElement(934, "span");
                                    cellBuilder.AddAttribute(935, "class", "btn btn-danger btn-sm float-end");
                                    // The lambda captures corsOrigin. A C# foreach variable is
                                    // fresh on each iteration, so each row's button removes that
                                    // row's own origin string.
                                    cellBuilder.AddAttribute<MouseEventArgs>(936, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                                    {
                                        RemoveEditingCorsOrigin(corsOrigin);
                                    }));
                                    cellBuilder.OpenComponent<Icon>(937);
                                    cellBuilder.AddComponentParameter(938, "Class", "fa fa-trash");
                                    cellBuilder.CloseComponent();
                                    cellBuilder.CloseElement();
                                }));
                                rowBuilder.CloseComponent();
                            }));
                            bodyBuilder.CloseComponent();
                        }
                    }));
                    tableBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }
    }
}
