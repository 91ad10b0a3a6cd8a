/*
 * Builds the Properties tab of the API resource editor by hand with RenderTreeBuilder calls. It
 * shows a heading, Key and Value text boxes bound two-way to EditingApiResourceProperty, and an
 * add button that passes clicks to AddEditingApiResourceProperty. When the edited entity has
 * properties, it also shows a table with one row per property, each with a delete button that
 * calls RemoveEditingApiResourceProperty for that row. Each nested section is its own method or
 * lambda, passed as a RenderFragment into a Blazorise component's ChildContent. The class also
 * provides the Cancel button's text and SetEditModal, which stores the editor's Modal.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class ApiResourcesManagement
        : GalralinCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
    {
        /// <summary>
        /// The numeric first argument of each builder call is a sequence number that Blazor's
        /// diffing uses to match frames between renders. Each call site keeps its own fixed
        /// literal, so new calls need fresh numbers rather than reused or reordered ones.
        /// </summary>
        private void RenderApiResourceProperties(RenderTreeBuilder builder)
        {
            builder.OpenElement(490, "h3");
            builder.AddContent(491, L["Properties"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(492, "\r\n                                        ");
            builder.OpenElement(493, "div");
            builder.AddAttribute(494, "class", "pt-3 pb-5 clearfix");
            builder.OpenComponent<Row>(495);
            // Casting the method group to RenderFragment defers the input row until Row renders
            // its child content.
            builder.AddAttribute(496, "ChildContent", (RenderFragment)RenderApiResourcePropertyInputs);
            builder.CloseComponent();
            builder.AddMarkupContent(524, "\r\n                                            ");
            builder.OpenComponent<Button>(525);
            builder.AddComponentParameter(526, "Color", Color.Primary);
            builder.AddComponentParameter(527, "Size", Size.Small);
            builder.AddComponentParameter(528, "Class", "float-end mb-2");
            // Passing this as the receiver makes Blazor re-render this page after the handler
            // runs, so an added property appears in the table.
            builder.AddComponentParameter(529, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingApiResourceProperty));
            builder.AddAttribute(530, "ChildContent", (RenderFragment)RenderAddApiResourcePropertyButtonContent);
            builder.CloseComponent();
            builder.CloseElement();

            // The null-conditional chain yields null when EditingEntity or Properties is null, and
            // null == true is false. The table is therefore skipped for a missing list as well as
            // an empty one, which lets RenderApiResourcePropertyTable enumerate Properties without
            // its own null check.
            if (EditingEntity?.Properties?.Any() == true)
            {
                builder.OpenComponent<Table>(535);
                builder.AddComponentParameter(536, "responsive-sm", "true");
                builder.AddAttribute(537, "ChildContent", (RenderFragment)RenderApiResourcePropertyTable);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Two half-width columns, Key and Value, each built as Column, then Field, then FieldLabel
        /// plus TextEdit, with nesting done through ChildContent lambdas.
        /// </summary>
        private void RenderApiResourcePropertyInputs(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Column>(497);
            builder.AddComponentParameter(498, "size", "_6");
            builder.AddAttribute(499, "ChildContent", (RenderFragment)(column =>
            {
                column.OpenComponent<Field>(500);
                column.AddAttribute(501, "ChildContent", (RenderFragment)(field =>
                {
                    field.OpenComponent<FieldLabel>(502);
                    field.AddAttribute(503, "ChildContent", (RenderFragment)(label => label.AddContent(504, L["Key"].Value)));
                    field.CloseComponent();
                    field.AddMarkupContent(505, "\r\n                                                        ");
                    field.OpenComponent<TextEdit>(506);
                    // Text, TextChanged and TextExpression together form a two-way binding. Text
                    // supplies the current value, TextChanged writes each edit back to
                    // EditingApiResourceProperty.Key, and the expression tells the component which
                    // member it is bound to.
                    field.AddComponentParameter(507, "Text", EditingApiResourceProperty.Key);
                    field.AddComponentParameter(508, "TextChanged", EventCallback.Factory.Create<string>(this, value => EditingApiResourceProperty.Key = value));
                    field.AddComponentParameter(509, "TextExpression", (Expression<Func<string>>)(() => EditingApiResourceProperty.Key));
                    field.CloseComponent();
                }));
                column.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(510, "\r\n                                                ");
            builder.OpenComponent<Column>(511);
            builder.AddComponentParameter(512, "size", "_6");
            builder.AddAttribute(513, "ChildContent", (RenderFragment)(column =>
            {
                column.OpenComponent<Field>(514);
                column.AddAttribute(515, "ChildContent", (RenderFragment)(field =>
                {
                    field.OpenComponent<FieldLabel>(516);
                    field.AddAttribute(517, "ChildContent", (RenderFragment)(label => label.AddContent(518, L["Value"].Value)));
                    field.CloseComponent();
                    field.AddMarkupContent(519, "\r\n                                                        ");
                    field.OpenComponent<TextEdit>(520);
                    // Same binding pattern as the Key box, pointed at
                    // EditingApiResourceProperty.Value.
                    field.AddComponentParameter(521, "Text", EditingApiResourceProperty.Value);
                    field.AddComponentParameter(522, "TextChanged", EventCallback.Factory.Create<string>(this, value => EditingApiResourceProperty.Value = value));
                    field.AddComponentParameter(523, "TextExpression", (Expression<Func<string>>)(() => EditingApiResourceProperty.Value));
                    field.CloseComponent();
                }));
                column.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderAddApiResourcePropertyButtonContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Icon>(531);
            builder.AddComponentParameter(532, "Class", "fa fa-plus");
            builder.CloseComponent();
            // Puts a space between the plus icon and the localized label so they don't run
            // together.
            builder.AddContent(533, " ");
            builder.AddContent(534, L["AddNew"].Value);
        }

        /// <summary>
        /// Called only through the fragment created under the Properties.Any() check, so Properties
        /// is non-null and has at least one item whenever this runs.
        /// </summary>
        private void RenderApiResourcePropertyTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TableHeader>(538);
            builder.AddAttribute(539, "ChildContent", (RenderFragment)(header =>
            {
                header.OpenComponent<TableRow>(540);
                header.AddAttribute(541, "ChildContent", (RenderFragment)(row =>
                {
                    row.OpenComponent<TableHeaderCell>(542);
                    row.AddAttribute(543, "ChildContent", (RenderFragment)(cell => cell.AddContent(544, L["Key"].Value)));
                    row.CloseComponent();
                    row.AddMarkupContent(545, "\r\n                                                        ");
                    row.OpenComponent<TableHeaderCell>(546);
                    row.AddAttribute(547, "ChildContent", (RenderFragment)(cell => cell.AddContent(548, L["Value"].Value)));
                    row.CloseComponent();
                    row.AddMarkupContent(549, "\r\n                                                        ");
                    // An empty header cell keeps the header aligned with the third body column,
                    // which holds the delete button.
                    row.OpenComponent<TableHeaderCell>(550);
                    row.CloseComponent();
                }));
                header.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(551, "\r\n                                                ");
            builder.OpenComponent<TableBody>(552);
            builder.AddAttribute(553, "ChildContent", (RenderFragment)(body =>
            {
                // Every iteration emits the same sequence numbers 554 to 570, which is expected
                // inside a loop. Rows are not keyed, so Blazor matches them by position when the
                // list changes.
                foreach (var apiResourceProperty in EditingEntity.Properties)
                {
                    body.OpenComponent<TableRow>(554);
                    body.AddAttribute(555, "ChildContent", (RenderFragment)(row =>
                    {
                        row.OpenComponent<TableRowCell>(556);
                        row.AddAttribute(557, "ChildContent", (RenderFragment)(cell => cell.AddContent(558, apiResourceProperty.Key)));
                        row.CloseComponent();
                        row.AddMarkupContent(559, "\r\n                                                            ");
                        row.OpenComponent<TableRowCell>(560);
                        row.AddAttribute(561, "ChildContent", (RenderFragment)(cell => cell.AddContent(562, apiResourceProperty.Value)));
                        row.CloseComponent();
                        row.AddMarkupContent(563, "\r\n                                                            ");
                        row.OpenComponent<TableRowCell>(564);
                        row.AddAttribute(565, "ChildContent", (RenderFragment)(cell =>
                        {
                            cell.OpenElement(566, "span");
                            cell.AddAttribute(567, "class", "btn btn-danger btn-sm float-end");
                            // The lambda captures this iteration's apiResourceProperty, and C#
                            // gives each foreach iteration a fresh variable, so each button
                            // removes its own row's item. The handler is attached to a plain span
                            // styled as a button, not to a Blazorise Button.
                            cell.AddAttribute(568, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { RemoveEditingApiResourceProperty(apiResourceProperty); }));
                            cell.OpenComponent<Icon>(569);
                            cell.AddComponentParameter(570, "Class", "fa fa-trash");
                            cell.CloseComponent();
                            cell.CloseElement();
                        }));
                        row.CloseComponent();
                    }));
                    body.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        private void RenderCancelButtonContent(RenderTreeBuilder builder)
        {
            builder.AddContent(579, L["Cancel"].Value);
        }

        /// <summary>
        /// Takes the value as object and casts it to Modal. A null value is stored as null, and any
        /// other non-Modal value throws InvalidCastException.
        /// </summary>
        private void SetEditModal(object value)
        {
            EditModal = (Modal)value;
        }
    }
}
