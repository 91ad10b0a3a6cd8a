/*
 * Builds, with hand-written Blazor render trees, the parts of the API scope edit form for the
 * Emphasize checkbox and the custom key/value properties. The properties section shows two text
 * fields bound to EditingApiScopeProperty and an add button wired to AddEditingApiScopeProperty.
 * When the edited entity has properties, it also shows a table with a remove button on each row
 * that calls RemoveEditingApiScopeProperty. The builder methods are passed as RenderFragments, so
 * Blazorise components call them when they render their child content. State lives in
 * EditingEntity and EditingApiScopeProperty, and each callback is created with this as receiver so
 * the page re-renders after it changes that state.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Blazorise;
using Ixtetor.Galralin.BlazoriseUI;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    [Authorize("IdentityServer.ApiScope")]
    public partial class ApiScopesManagement : GalralinCrudPageBase<IApiScopeAppService, ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
    {
        /// <summary>
        /// Binds a Check&lt;bool&gt; two ways to EditingEntity.Emphasize: Checked supplies the
        /// current value, and CheckedChanged writes the new value back through OnEmphasizeChanged.
        /// </summary>
        private void BuildEmphasizeCheck(RenderTreeBuilder builder)
        {
            // The integer arguments throughout are render-tree sequence numbers. Blazor's diff
            // pairs frames across renders by them, so each call site must keep its own fixed
            // literal and never compute it or share it with another call site.
            builder.OpenComponent<Check<bool>>(310);
            builder.AddComponentParameter(311, "Checked", EditingEntity.Emphasize);
            builder.AddComponentParameter(312, "CheckedChanged", EventCallback.Factory.Create<bool>(this, OnEmphasizeChanged));
            // The expression is not read for its value. Like Blazor's ValueExpression, it names
            // the bound member, which gives the component a field identifier for validation.
            builder.AddComponentParameter(313, "CheckedExpression", (Expression<Func<bool>>)(() => EditingEntity.Emphasize));
            builder.AddAttribute(314, "ChildContent", (RenderFragment)BuildEmphasizeLabel);
            builder.CloseComponent();
        }

        /// <summary>
        /// Runs as an EventCallback whose receiver is the page, so the page re-renders after this
        /// assignment and the checkbox shows the stored value.
        /// </summary>
        private void OnEmphasizeChanged(bool value)
        {
            EditingEntity.Emphasize = value;
        }

        private void BuildEmphasizeLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(315, L["Emphasize"].Value);
        }

        /// <summary>
        /// Emits, in order, a heading, a padded clearfix div holding the editor row and the add
        /// button, and then the table. The table sits after the div, so the floated add button
        /// stays contained above it.
        /// </summary>
        private void BuildPropertiesSection(RenderTreeBuilder builder)
        {
            builder.OpenElement(329, "h3");
            builder.AddContent(330, L["Properties"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(331, "\r\n                                        ");
            builder.OpenElement(332, "div");
            builder.AddAttribute(333, "class", "pt-3 pb-5 clearfix");

            builder.OpenComponent<Row>(334);
            builder.AddAttribute(335, "ChildContent", (RenderFragment)BuildPropertyEditorColumns);
            builder.CloseComponent();
            builder.AddMarkupContent(363, "\r\n                                            ");

            builder.OpenComponent<Button>(364);
            builder.AddComponentParameter(365, "Color", Color.Primary);
            builder.AddComponentParameter(366, "Size", Size.Small);
            builder.AddComponentParameter(367, "Class", "float-end mb-2");
            // The handler receives the click's MouseEventArgs; because the page is the receiver, a
            // re-render follows whatever the handler changes.
            builder.AddComponentParameter(368, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingApiScopeProperty));
            builder.AddAttribute(369, "ChildContent", (RenderFragment)BuildAddPropertyButtonContent);
            builder.CloseComponent();

            builder.CloseElement();

            // The null-conditional chain treats both a null EditingEntity and a null Properties
            // collection as false. The comparison with true is needed because ?.Any() yields
            // bool?. With nothing to list, no table is emitted at all, not even an empty header.
            if (EditingEntity?.Properties?.Any() == true)
            {
                builder.OpenComponent<Table>(374);
                builder.AddComponentParameter(375, "responsive-sm", "true");
                // Each nested lambda runs later, when its parent component renders its child
                // content, so it writes into the builder it is given and not into the outer
                // builder.
                builder.AddAttribute(376, "ChildContent", (RenderFragment)(tableBuilder =>
                {
                    tableBuilder.OpenComponent<TableHeader>(377);
                    tableBuilder.AddAttribute(378, "ChildContent", (RenderFragment)(headerBuilder =>
                    {
                        headerBuilder.OpenComponent<TableRow>(379);
                        headerBuilder.AddAttribute(380, "ChildContent", (RenderFragment)(rowBuilder =>
                        {
                            rowBuilder.OpenComponent<TableHeaderCell>(381);
                            rowBuilder.AddAttribute(382, "ChildContent", (RenderFragment)(cellBuilder =>
                            {
                                cellBuilder.AddContent(383, L["Key"].Value);
                            }));
                            rowBuilder.CloseComponent();
                            rowBuilder.AddMarkupContent(384, "\r\n                                                        ");
                            rowBuilder.OpenComponent<TableHeaderCell>(385);
                            rowBuilder.AddAttribute(386, "ChildContent", (RenderFragment)(cellBuilder =>
                            {
                                cellBuilder.AddContent(387, L["Value"].Value);
                            }));
                            rowBuilder.CloseComponent();
                            rowBuilder.AddMarkupContent(388, "\r\n                                                        ");
                            // This header cell is left empty so the header has three columns,
                            // matching the body rows whose third cell holds the delete button.
                            rowBuilder.OpenComponent<TableHeaderCell>(389);
                            rowBuilder.CloseComponent();
                        }));
                        headerBuilder.CloseComponent();
                    }));
                    tableBuilder.CloseComponent();
                    tableBuilder.AddMarkupContent(390, "\r\n                                                ");

                    tableBuilder.OpenComponent<TableBody>(391);
                    tableBuilder.AddAttribute(392, "ChildContent", (RenderFragment)(bodyBuilder =>
                    {
                        // Each foreach iteration gets a fresh apiScopeProperty variable, so every
                        // row's lambdas capture their own item. With properties A and B, clicking
                        // the second row's button passes B. No key is set on the rows, so Blazor
                        // matches rows by position when the list changes.
                        foreach (var apiScopeProperty in EditingEntity.Properties)
                        {
                            bodyBuilder.OpenComponent<TableRow>(393);
                            bodyBuilder.AddAttribute(394, "ChildContent", (RenderFragment)(rowBuilder =>
                            {
                                rowBuilder.OpenComponent<TableRowCell>(395);
                                rowBuilder.AddAttribute(396, "ChildContent", (RenderFragment)(cellBuilder =>
                                {
                                    cellBuilder.AddContent(397, apiScopeProperty.Key);
                                }));
                                rowBuilder.CloseComponent();
                                rowBuilder.AddMarkupContent(398, "\r\n                                                            ");
                                rowBuilder.OpenComponent<TableRowCell>(399);
                                rowBuilder.AddAttribute(400, "ChildContent", (RenderFragment)(cellBuilder =>
                                {
                                    cellBuilder.AddContent(401, apiScopeProperty.Value);
                                }));
                                rowBuilder.CloseComponent();
                                rowBuilder.AddMarkupContent(402, "\r\n                                                            ");
                                rowBuilder.OpenComponent<TableRowCell>(403);
                                rowBuilder.AddAttribute(404, "ChildContent", (RenderFragment)(cellBuilder =>
                                {
                                    cellBuilder.OpenElement(405, "span");
                                    cellBuilder.AddAttribute(406, "class", "btn btn-danger btn-sm float-end");
                                    // A plain span with an onclick EventCallback replaces a Button
                                    // component here; the page is the receiver, so the table
                                    // re-renders after the removal and the row disappears.
                                    cellBuilder.AddAttribute<MouseEventArgs>(407, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                                    {
                                        RemoveEditingApiScopeProperty(apiScopeProperty);
                                    }));
                                    cellBuilder.OpenComponent<Icon>(408);
                                    cellBuilder.AddComponentParameter(409, "Class", "fa fa-trash");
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

        /// <summary>
        /// Emits two equal columns, each holding a labelled TextEdit bound to either the Key or the
        /// Value of EditingApiScopeProperty. Typing writes straight into that object through the
        /// TextChanged callbacks.
        /// </summary>
        private void BuildPropertyEditorColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Column>(336);
            builder.AddComponentParameter(337, "size", "_6");
            builder.AddAttribute(338, "ChildContent", (RenderFragment)(columnBuilder =>
            {
                columnBuilder.OpenComponent<Field>(339);
                columnBuilder.AddAttribute(340, "ChildContent", (RenderFragment)(fieldBuilder =>
                {
                    fieldBuilder.OpenComponent<FieldLabel>(341);
                    fieldBuilder.AddAttribute(342, "ChildContent", (RenderFragment)(labelBuilder =>
                    {
                        labelBuilder.AddContent(343, L["Key"].Value);
                    }));
                    fieldBuilder.CloseComponent();
                    fieldBuilder.AddMarkupContent(344, "\r\n                                                        ");
                    fieldBuilder.OpenComponent<TextEdit>(345);
                    // EditingApiScopeProperty is dereferenced with no null check, so it must be
                    // non-null whenever this section renders.
                    fieldBuilder.AddComponentParameter(346, "Text", EditingApiScopeProperty.Key);
                    // Assigns the key on every change the TextEdit reports. The page receiver then
                    // re-renders, so Text passes the stored value back on the next render.
                    fieldBuilder.AddComponentParameter(347, "TextChanged", EventCallback.Factory.Create<string>(this, value =>
                    {
                        EditingApiScopeProperty.Key = value;
                    }));
                    fieldBuilder.AddComponentParameter(348, "TextExpression", (Expression<Func<string>>)(() => EditingApiScopeProperty.Key));
                    fieldBuilder.CloseComponent();
                }));
                columnBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(349, "\r\n                                                ");
            builder.OpenComponent<Column>(350);
            builder.AddComponentParameter(351, "size", "_6");
            builder.AddAttribute(352, "ChildContent", (RenderFragment)(columnBuilder =>
            {
                columnBuilder.OpenComponent<Field>(353);
                columnBuilder.AddAttribute(354, "ChildContent", (RenderFragment)(fieldBuilder =>
                {
                    fieldBuilder.OpenComponent<FieldLabel>(355);
                    fieldBuilder.AddAttribute(356, "ChildContent", (RenderFragment)(labelBuilder =>
                    {
                        labelBuilder.AddContent(357, L["Value"].Value);
                    }));
                    fieldBuilder.CloseComponent();
                    fieldBuilder.AddMarkupContent(358, "\r\n                                                        ");
                    fieldBuilder.OpenComponent<TextEdit>(359);
                    // Same contract as the key field: EditingApiScopeProperty must be non-null,
                    // and each reported change is written back before the re-render.
                    fieldBuilder.AddComponentParameter(360, "Text", EditingApiScopeProperty.Value);
                    fieldBuilder.AddComponentParameter(361, "TextChanged", EventCallback.Factory.Create<string>(this, value =>
                    {
                        EditingApiScopeProperty.Value = value;
                    }));
                    fieldBuilder.AddComponentParameter(362, "TextExpression", (Expression<Func<string>>)(() => EditingApiScopeProperty.Value));
                    fieldBuilder.CloseComponent();
                }));
                columnBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the add button's content: a plus icon, a separate single-space text frame, and
        /// the localized "AddNew" label, so the icon and text do not run together.
        /// </summary>
        private void BuildAddPropertyButtonContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Icon>(370);
            builder.AddComponentParameter(371, "Class", "fa fa-plus");
            builder.CloseComponent();
            builder.AddContent(372, " ");
            builder.AddContent(373, L["AddNew"].Value);
        }
    }
}
