/*
 * Builds the client edit form's Properties tab with RenderTreeBuilder calls rather than Razor
 * markup. RenderPropertiesTab draws a heading, two text inputs bound to the Key and Value of the
 * draft EditingClientModelView.Property, and an add button wired to AddEditingClientProperty. When
 * EditingClientModelView.Properties has entries, it also draws a table built by
 * RenderPropertiesTable, whose rows each carry a delete button calling
 * RemoveEditingClientProperty. The small methods at the end render the cancel button's text and
 * store component instances handed to them into EditValidationsRef, EditModal and
 * PermissionManagementModal.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Blazorise;
using Blazorise.DataGrid;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement :
    GalralinCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    /// <summary>
    /// Sequence numbers are scoped to each builder, so every nested ChildContent lambda starts
    /// again at 0; within one builder they must stay fixed and distinct so render diffing can match
    /// frames.
    /// </summary>
    private void RenderPropertiesTab(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h3");
        builder.AddContent(1, L["Properties"].Value);
        builder.CloseElement();

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "pt-3 pb-5 clearfix");

        builder.OpenComponent<Row>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(rowBuilder =>
        {
            // Both column calls go through the same helper, which always emits sequence numbers
            // from 0. Wrapping each call in its own region keeps the two sets of frames apart;
            // without regions the siblings would share sequence numbers and diffing could misalign
            // them.
            rowBuilder.OpenRegion(0);
            // The getter supplies the shown text, the setter handles TextChanged, and the
            // expression is passed as TextExpression so validation can tell which model member the
            // input edits.
            RenderPropertyTextColumn(rowBuilder, L["Key"].Value,
                () => EditingClientModelView.Property.Key,
                value => EditingClientModelView.Property.Key = value,
                () => EditingClientModelView.Property.Key);
            rowBuilder.CloseRegion();

            rowBuilder.OpenRegion(1);
            RenderPropertyTextColumn(rowBuilder, L["Value"].Value,
                () => EditingClientModelView.Property.Value,
                value => EditingClientModelView.Property.Value = value,
                () => EditingClientModelView.Property.Value);
            rowBuilder.CloseRegion();
        }));
        builder.CloseComponent();

        builder.OpenComponent<Button>(6);
        builder.AddComponentParameter(7, "Color", Color.Primary);
        builder.AddComponentParameter(8, "Size", Size.Small);
        builder.AddComponentParameter(9, "Class", "float-end mb-2");
        // Creating the callback with this as receiver re-renders the page after
        // AddEditingClientProperty runs, so the table reflects the change.
        builder.AddComponentParameter(10, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingClientProperty));
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(buttonBuilder =>
        {
            buttonBuilder.OpenComponent<Icon>(0);
            buttonBuilder.AddComponentParameter(1, "Class", "fa fa-plus");
            buttonBuilder.CloseComponent();
            buttonBuilder.AddContent(2, " ");
            buttonBuilder.AddContent(3, L["AddNew"].Value);
        }));
        builder.CloseComponent();

        builder.CloseElement();

        // With no properties the table is left out entirely, not rendered empty.
        if (EditingClientModelView.Properties.Any())
        {
            builder.OpenComponent<Table>(12);
            builder.AddComponentParameter(13, "responsive-sm", "true");
            builder.AddAttribute(14, "ChildContent", (RenderFragment)RenderPropertiesTable);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Renders one half-width column holding a labelled TextEdit. Text plus TextChanged make a
    /// two-way binding: getValue is read on each render, and each edit goes back through setValue.
    /// </summary>
    private void RenderPropertyTextColumn(
        RenderTreeBuilder builder,
        string label,
        Func<string> getValue,
        Action<string> setValue,
        Expression<Func<string>> valueExpression)
    {
        builder.OpenComponent<Column>(0);
        builder.AddComponentParameter(1, "size", "_6");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(columnBuilder =>
        {
            columnBuilder.OpenComponent<Field>(0);
            columnBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(fieldBuilder =>
            {
                fieldBuilder.OpenComponent<FieldLabel>(0);
                fieldBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(labelBuilder => labelBuilder.AddContent(0, label)));
                fieldBuilder.CloseComponent();

                fieldBuilder.OpenComponent<TextEdit>(2);
                // getValue runs when this fragment renders, so the input shows the draft's value
                // as of that render.
                fieldBuilder.AddComponentParameter(3, "Text", getValue());
                fieldBuilder.AddComponentParameter(4, "TextChanged", EventCallback.Factory.Create<string>(this, setValue));
                fieldBuilder.AddComponentParameter(5, "TextExpression", valueExpression);
                fieldBuilder.CloseComponent();
            }));
            columnBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders the header and one row per entry in EditingClientModelView.Properties. The third
    /// header cell is empty so the header lines up with the delete-button column.
    /// </summary>
    private void RenderPropertiesTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableHeader>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(headerBuilder =>
        {
            headerBuilder.OpenComponent<TableRow>(0);
            headerBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(rowBuilder =>
            {
                rowBuilder.OpenComponent<TableHeaderCell>(0);
                rowBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, L["Key"].Value)));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<TableHeaderCell>(2);
                rowBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, L["Value"].Value)));
                rowBuilder.CloseComponent();

                rowBuilder.OpenComponent<TableHeaderCell>(4);
                rowBuilder.CloseComponent();
            }));
            headerBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<TableBody>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(bodyBuilder =>
        {
            // Every iteration reuses the same sequence numbers and sets no key, so rows are
            // matched by position when the list changes. Each lambda captures its own
            // clientProperty, because a foreach variable is fresh per iteration. As a result, each
            // delete button targets its own row.
            foreach (var clientProperty in EditingClientModelView.Properties)
            {
                bodyBuilder.OpenComponent<TableRow>(0);
                bodyBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(rowBuilder =>
                {
                    rowBuilder.OpenComponent<TableRowCell>(0);
                    rowBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, clientProperty.Key)));
                    rowBuilder.CloseComponent();

                    rowBuilder.OpenComponent<TableRowCell>(2);
                    rowBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, clientProperty.Value)));
                    rowBuilder.CloseComponent();

                    rowBuilder.OpenComponent<TableRowCell>(4);
                    rowBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(cellBuilder =>
                    {
                        cellBuilder.OpenElement(0, "span");
                        cellBuilder.AddAttribute(1, "class", "btn btn-danger btn-sm float-end");
                        // A plain span gets the click handler. Since it is an EventCallback with
                        // this as receiver, the page re-renders after the removal.
                        cellBuilder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingClientProperty(clientProperty)));
                        cellBuilder.OpenComponent<Icon>(3);
                        cellBuilder.AddComponentParameter(4, "Class", "fa fa-trash");
                        cellBuilder.CloseComponent();
                        cellBuilder.CloseElement();
                    }));
                    rowBuilder.CloseComponent();
                }));
                bodyBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    private void RenderCancelButtonContent(RenderTreeBuilder builder)
    {
        builder.AddContent(0, L["Cancel"].Value);
    }

    /// <summary>
    /// The cast throws InvalidCastException if the captured instance is not a Validations. The same
    /// holds for the two capture methods below with their own types.
    /// </summary>
    private void CaptureEditValidationsRef(object value)
    {
        EditValidationsRef = (Validations)value;
    }

    private void CaptureEditModalRef(object value)
    {
        EditModal = (Modal)value;
    }

    private void CapturePermissionManagementModalRef(object value)
    {
        // The fully qualified name picks the permission-management modal type; a bare
        // PermissionManagementModal could resolve to the field of that name.
        PermissionManagementModal = (Ixtetor.Galralin.PermissionManagement.Blazor.Components.PermissionManagementModal)value;
    }
}
