/*
 * Builds by hand the render tree for the secrets part of the client edit form. It uses the shared
 * EditingClientModelView. A card holds inputs for a secret's type, value, description and
 * expiration, each bound two-way to EditingClientModelView.ClientSecret. Its add button calls
 * AddEditingClientSecret. Below the card, a table lists the staged
 * EditingClientModelView.ClientSecrets with values masked, and each row's delete button calls
 * RemoveEditingClientSecret. Every callback is created with this page as receiver, so each input
 * change or click re-runs the render and the form and table show the updated model. Two small
 * setters at the end store identity resource lists into the page's properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Ixtetor.Galralin.Authorization;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class ClientManagement : GalralinCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid,
            GetClientListInput, CreateClientDto, UpdateClientDto>
    {
        /// <summary>
        /// Called during rendering, so it reads EditingClientModelView fresh every time. The card
        /// is always emitted, and the table only while secrets exist. Each OpenComponent or
        /// OpenElement must be matched by a Close on the same builder before the method returns, or
        /// the render tree is malformed.
        /// </summary>
        private void RenderClientSecrets(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals tied to their position in the code. Blazor's
            // diffing matches frames across renders by these numbers, so they must stay constant
            // per call site rather than be computed. Inside the loops the same number repeats on
            // every iteration, which is expected.
            builder.OpenComponent<Card>(943);
            builder.AddComponentParameter(944, "Class", "bg-light shadow-none mb-3");
            // Child content is passed as a RenderFragment lambda with its own builder parameter.
            // Frames opened inside a lambda must be closed on that lambda's builder, not on the
            // outer one.
            builder.AddAttribute(945, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<CardBody>(946);
                card.AddAttribute(947, "ChildContent", (RenderFragment)(body =>
                {
                    body.OpenComponent<Row>(948);
                    body.AddAttribute(949, "ChildContent", (RenderFragment)(row =>
                    {
                        row.OpenComponent<Column>(950);
                        // Both columns in this row pass the same size value, so the four inputs
                        // split into two equal columns of two fields each.
                        row.AddComponentParameter(951, "size", "_6");
                        row.AddAttribute(952, "ChildContent", (RenderFragment)(column =>
                        {
                            column.OpenComponent<Field>(953);
                            column.AddAttribute(954, "ChildContent", (RenderFragment)(field =>
                            {
                                field.OpenComponent<FieldLabel>(955);
                                field.AddAttribute(956, "ChildContent", (RenderFragment)(label => label.AddContent(957, L["Type"].Value)));
                                field.CloseComponent();
                                // Whitespace-only markup between label and input keeps the spacing
                                // between the rendered elements. It carries no behaviour.
                                field.AddMarkupContent(958, "\r\n                                                            ");
                                field.OpenComponent<Select<string>>(959);
                                // The value, its change callback and the expression form the usual
                                // two-way binding triple. The expression lets the component
                                // identify which model property it is bound to, for example for
                                // validation.
                                field.AddComponentParameter(960, "SelectedValue", EditingClientModelView.ClientSecret.Type);
                                // Writes the chosen type straight into the staged ClientSecret.
                                // Because the receiver is this page, the page re-renders after the
                                // assignment.
                                field.AddComponentParameter(961, "SelectedValueChanged", EventCallback.Factory.Create<string>(this, value => EditingClientModelView.ClientSecret.Type = value));
                                field.AddComponentParameter(962, "SelectedValueExpression", (Expression<Func<string>>)(() => EditingClientModelView.ClientSecret.Type));
                                field.AddAttribute(963, "ChildContent", (RenderFragment)(options =>
                                {
                                    // One option per entry of SelectSecretTypeItems, using its
                                    // Value as the option value and its Name as the shown text. If
                                    // the list is empty the select renders with no options.
                                    foreach (var item in SelectSecretTypeItems)
                                    {
                                        options.OpenComponent<SelectItem<string>>(964);
                                        options.AddComponentParameter(965, "Value", item.Value);
                                        options.AddAttribute(966, "ChildContent", (RenderFragment)(text => text.AddContent(967, item.Name)));
                                        options.CloseComponent();
                                    }
                                }));
                                field.CloseComponent();
                            }));
                            column.CloseComponent();
                            column.AddMarkupContent(968, "\r\n\r\n                                                                    ");
                            column.OpenComponent<Field>(969);
                            column.AddAttribute(970, "ChildContent", (RenderFragment)(field =>
                            {
                                field.OpenComponent<FieldLabel>(971);
                                field.AddAttribute(972, "ChildContent", (RenderFragment)(label => label.AddContent(973, L["Value"].Value)));
                                field.CloseComponent();
                                field.AddMarkupContent(974, "\r\n                                                                        ");
                                field.OpenComponent<TextEdit>(975);
                                field.AddComponentParameter(976, "Text", EditingClientModelView.ClientSecret.Value);
                                // Typing updates ClientSecret.Value on each TextChanged. Nothing
                                // is added to ClientSecrets until the add button runs.
                                field.AddComponentParameter(977, "TextChanged", EventCallback.Factory.Create<string>(this, value => EditingClientModelView.ClientSecret.Value = value));
                                field.AddComponentParameter(978, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.ClientSecret.Value));
                                field.CloseComponent();
                            }));
                            column.CloseComponent();
                        }));
                        row.CloseComponent();
                        row.AddMarkupContent(979, "\r\n                                                                ");
                        row.OpenComponent<Column>(980);
                        row.AddComponentParameter(981, "size", "_6");
                        row.AddAttribute(982, "ChildContent", (RenderFragment)(column =>
                        {
                            column.OpenComponent<Field>(983);
                            column.AddAttribute(984, "ChildContent", (RenderFragment)(field =>
                            {
                                field.OpenComponent<FieldLabel>(985);
                                field.AddAttribute(986, "ChildContent", (RenderFragment)(label => label.AddContent(987, L["Description"].Value)));
                                field.CloseComponent();
                                field.AddMarkupContent(988, "\r\n                                                                        ");
                                field.OpenComponent<TextEdit>(989);
                                field.AddComponentParameter(990, "Text", EditingClientModelView.ClientSecret.Description);
                                // The description follows the same binding pattern as the value
                                // field, writing into ClientSecret.Description.
                                field.AddComponentParameter(991, "TextChanged", EventCallback.Factory.Create<string>(this, value => EditingClientModelView.ClientSecret.Description = value));
                                field.AddComponentParameter(992, "TextExpression", (Expression<Func<string>>)(() => EditingClientModelView.ClientSecret.Description));
                                field.CloseComponent();
                            }));
                            column.CloseComponent();
                            column.AddMarkupContent(993, "\r\n                                                                    ");
                            column.OpenComponent<Field>(994);
                            column.AddAttribute(995, "ChildContent", (RenderFragment)(field =>
                            {
                                field.OpenComponent<FieldLabel>(996);
                                field.AddAttribute(997, "ChildContent", (RenderFragment)(label => label.AddContent(998, L["Expiration"].Value)));
                                field.CloseComponent();
                                field.AddMarkupContent(999, "\r\n                                                                        ");
                                // The nullable DateTime allows the expiration to be left empty. In
                                // that case null flows into ClientSecret.Expiration through
                                // DateChanged.
                                field.OpenComponent<DateEdit<DateTime?>>(1000);
                                field.AddComponentParameter(1001, "Date", EditingClientModelView.ClientSecret.Expiration);
                                field.AddComponentParameter(1002, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => EditingClientModelView.ClientSecret.Expiration = value));
                                field.AddComponentParameter(1003, "DateExpression", (Expression<Func<DateTime?>>)(() => EditingClientModelView.ClientSecret.Expiration));
                                field.CloseComponent();
                            }));
                            column.CloseComponent();
                        }));
                        row.CloseComponent();
                    }));
                    body.CloseComponent();
                    body.AddMarkupContent(1004, "\r\n                                                            ");
                    body.OpenComponent<Button>(1005);
                    body.AddComponentParameter(1006, "Color", Color.Primary);
                    body.AddComponentParameter(1007, "Size", Size.Small);
                    body.AddComponentParameter(1008, "Class", "float-end");
                    // The click hands off to AddEditingClientSecret, which works on the staged
                    // ClientSecret. Because the callback's receiver is this page, the table below
                    // is re-rendered afterwards and picks up any change to ClientSecrets.
                    body.AddComponentParameter(1009, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingClientSecret));
                    body.AddAttribute(1010, "ChildContent", (RenderFragment)(button =>
                    {
                        button.OpenComponent<Icon>(1011);
                        button.AddComponentParameter(1012, "Class", "fa fa-plus");
                        button.CloseComponent();
                        button.AddMarkupContent(1013, "\r\n                                                                ");
                        // The button shows a plus icon followed by the localized AddNew text.
                        button.AddContent(1014, L["AddNew"].Value);
                    }));
                    body.CloseComponent();
                }));
                card.CloseComponent();
            }));
            builder.CloseComponent();
            // The table is skipped entirely when no secrets are staged, so an empty list shows
            // only the input card. ClientSecrets must not be null here, since LINQ's Any throws
            // ArgumentNullException on a null source.
            if (EditingClientModelView.ClientSecrets.Any())
            {
                builder.OpenElement(1015, "div");
                builder.AddAttribute(1016, "class", "table-responsive-sm");
                // The Table component sits inside a plain div carrying the responsive class. Both
                // are closed at the end in reverse order of opening.
                builder.OpenComponent<Table>(1017);
                builder.AddComponentParameter(1018, "hoverable-rows", "true");
                builder.AddComponentParameter(1019, "responsive-sm", "true");
                builder.AddAttribute(1020, "ChildContent", (RenderFragment)(table =>
                {
                    // The header has five cells to line up with the five cells of every body row.
                    table.OpenComponent<TableHeader>(1021);
                    table.AddAttribute(1022, "ChildContent", (RenderFragment)(header =>
                    {
                        header.OpenComponent<TableRow>(1023);
                        header.AddAttribute(1024, "ChildContent", (RenderFragment)(headerRow =>
                        {
                            headerRow.OpenComponent<TableHeaderCell>(1025);
                            headerRow.AddAttribute(1026, "ChildContent", (RenderFragment)(cell => cell.AddContent(1027, L["Type"].Value)));
                            headerRow.CloseComponent();
                            headerRow.AddMarkupContent(1028, "\r\n                                                                        ");
                            headerRow.OpenComponent<TableHeaderCell>(1029);
                            headerRow.AddAttribute(1030, "ChildContent", (RenderFragment)(cell => cell.AddContent(1031, L["Value"].Value)));
                            headerRow.CloseComponent();
                            headerRow.AddMarkupContent(1032, "\r\n                                                                        ");
                            headerRow.OpenComponent<TableHeaderCell>(1033);
                            headerRow.AddAttribute(1034, "ChildContent", (RenderFragment)(cell => cell.AddContent(1035, L["Description"].Value)));
                            headerRow.CloseComponent();
                            headerRow.AddMarkupContent(1036, "\r\n                                                                        ");
                            headerRow.OpenComponent<TableHeaderCell>(1037);
                            headerRow.AddAttribute(1038, "ChildContent", (RenderFragment)(cell => cell.AddContent(1039, L["Expiration"].Value)));
                            headerRow.CloseComponent();
                            headerRow.AddMarkupContent(1040, "\r\n                                                                        ");
                            // The fifth header cell is left empty on purpose; it sits above the
                            // column of delete buttons.
                            headerRow.OpenComponent<TableHeaderCell>(1041);
                            headerRow.CloseComponent();
                        }));
                        header.CloseComponent();
                    }));
                    table.CloseComponent();
                    table.AddMarkupContent(1042, "\r\n                                                                ");
                    table.OpenComponent<TableBody>(1043);
                    table.AddAttribute(1044, "ChildContent", (RenderFragment)(tableBody =>
                    {
                        // Loops over the live ClientSecrets collection. The C# foreach variable is
                        // fresh on each iteration, so each row's lambdas capture their own
                        // clientSecret. With three secrets, clicking the second row's button
                        // passes exactly that second object to RemoveEditingClientSecret.
                        foreach (var clientSecret in EditingClientModelView.ClientSecrets)
                        {
                            tableBody.OpenComponent<TableRow>(1045);
                            tableBody.AddAttribute(1046, "ChildContent", (RenderFragment)(secretRow =>
                            {
                                secretRow.OpenComponent<TableRowCell>(1047);
                                secretRow.AddAttribute(1048, "ChildContent", (RenderFragment)(cell => cell.AddContent(1049, clientSecret.Type)));
                                secretRow.CloseComponent();
                                secretRow.AddMarkupContent(1050, "\r\n                                                                            ");
                                secretRow.OpenComponent<TableRowCell>(1051);
                                secretRow.AddComponentParameter(1052, "Class", "text-truncate");
                                secretRow.AddComponentParameter(1053, "Style", "max-width: 150px;");
                                // The secret value is never written into the table; every row
                                // shows the same fixed mask regardless of the real value or its
                                // length.
                                secretRow.AddAttribute(1054, "ChildContent", (RenderFragment)(cell => cell.AddContent(1055, "******")));
                                secretRow.CloseComponent();
                                secretRow.AddMarkupContent(1056, "\r\n                                                                            ");
                                secretRow.OpenComponent<TableRowCell>(1057);
                                secretRow.AddComponentParameter(1058, "Class", "text-truncate");
                                secretRow.AddComponentParameter(1059, "Style", "max-width: 150px;");
                                // The description cell is truncated with a 150px maximum width, so
                                // long descriptions are cut off with the text-truncate styling.
                                secretRow.AddAttribute(1060, "ChildContent", (RenderFragment)(cell => cell.AddContent(1061, clientSecret.Description)));
                                secretRow.CloseComponent();
                                secretRow.AddMarkupContent(1062, "\r\n                                                                            ");
                                secretRow.OpenComponent<TableRowCell>(1063);
                                // Expiration is added as an object. A null expiration renders an
                                // empty cell, and a set one renders with its default string form.
                                secretRow.AddAttribute(1064, "ChildContent", (RenderFragment)(cell => cell.AddContent(1065, clientSecret.Expiration)));
                                secretRow.CloseComponent();
                                secretRow.AddMarkupContent(1066, "\r\n                                                                            ");
                                secretRow.OpenComponent<TableRowCell>(1067);
                                secretRow.AddAttribute(1068, "ChildContent", (RenderFragment)(cell =>
                                {
                                    cell.OpenElement(1069, "span");
                                    cell.AddAttribute(1070, "class", "btn btn-outline-danger float-end");
                                    // A plain span acts as the delete button, with an
                                    // EventCallback on its onclick. The removal runs on the click
                                    // event, outside the render loop, so changing ClientSecrets
                                    // does not disturb the foreach above. The following re-render
                                    // drops the row, and removes the whole table when the last
                                    // secret goes.
                                    cell.AddAttribute(1071, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { RemoveEditingClientSecret(clientSecret); }));
                                    cell.OpenComponent<Icon>(1072);
                                    cell.AddComponentParameter(1073, "Class", "fa fa-trash");
                                    cell.CloseComponent();
                                    cell.CloseElement();
                                }));
                                secretRow.CloseComponent();
                            }));
                            tableBody.CloseComponent();
                        }
                    }));
                    table.CloseComponent();
                }));
                // Closes the Table component first and then the surrounding div, mirroring the
                // order in which they were opened.
                builder.CloseComponent();
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Stores the given list reference as is, without copying. Later changes the caller makes
        /// to the same list are seen through AssignedIdentityResources, and a null argument is
        /// stored unchanged.
        /// </summary>
        private void SetAssignedIdentityResources(List<AssignTabPanelItem> value)
        {
            AssignedIdentityResources = value;
        }

        /// <summary>
        /// Same pattern as SetAssignedIdentityResources, but it fills AllIdentityResources. The
        /// list reference is shared with the caller, not copied.
        /// </summary>
        private void SetAllIdentityResources(List<AssignTabPanelItem> value)
        {
            AllIdentityResources = value;
        }
    }
}
