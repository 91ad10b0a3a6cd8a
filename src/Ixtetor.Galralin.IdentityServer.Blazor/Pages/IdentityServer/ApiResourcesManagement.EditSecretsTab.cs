/*
 * Builds, in code, the secrets tab of the API resource editor. It has two parts: an entry card
 * whose fields bind two-way to EditingApiResourceSecret, and a table of the secrets already on
 * EditingEntity. The card's Add button calls AddEditingSecret. Each table row has a trash button
 * that passes that row's secret to RemoveEditingSecret. The fields write straight into
 * EditingApiResourceSecret through their change callbacks, so the add handler reads whatever the
 * user last entered. Every EventCallback is created with this component as receiver, so the page
 * re-renders after each edit, add or removal and the table shows the current list.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiResourcesManagement : GalralinCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
{
    /// <summary>
    /// Emits the whole tab into the caller's builder through nested RenderFragment lambdas, one per
    /// child content. Sequence numbers are fixed literals, unique across the method, so Blazor's
    /// diff can match frames between renders; they must not be computed at run time. Inside loops
    /// the same number repeats per item, which the diff accepts because each iteration produces the
    /// same frame shape.
    /// </summary>
    private void RenderApiResourceSecrets(RenderTreeBuilder builder)
    {
        // The entry card always renders, even when the entity has no secrets yet, so a first
        // secret can be added.
        builder.OpenComponent<Card>(0);
        builder.AddComponentParameter(1, "Class", "bg-light shadow-none mb-3");
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(card =>
        {
            card.OpenComponent<CardBody>(3);
            card.AddComponentParameter(4, "ChildContent", (RenderFragment)(cardBody =>
            {
                cardBody.OpenComponent<Row>(5);
                cardBody.AddComponentParameter(6, "ChildContent", (RenderFragment)(row =>
                {
                    // Left column holds Type and Value and the right column holds Description and
                    // Expiration, giving a two-by-two grid of inputs.
                    row.OpenComponent<Column>(7);
                    row.AddComponentParameter(8, "size", "_6");
                    row.AddComponentParameter(9, "ChildContent", (RenderFragment)(leftColumn =>
                    {
                        leftColumn.OpenComponent<Field>(10);
                        leftColumn.AddComponentParameter(11, "ChildContent", (RenderFragment)(typeField =>
                        {
                            typeField.OpenComponent<FieldLabel>(12);
                            typeField.AddComponentParameter(13, "ChildContent", (RenderFragment)(label => label.AddContent(14, (string)L["Type"])));
                            typeField.CloseComponent();
                            // Plain whitespace between sibling components, matching what Razor
                            // markup would emit; it has no effect on behavior.
                            typeField.AddMarkupContent(15, "\r\n");
                            typeField.OpenComponent<Select<string>>(16);
                            // SelectedValue feeds the current type in, SelectedValueChanged writes
                            // the user's choice back, and SelectedValueExpression names the bound
                            // property so Blazorise validation can associate messages with it. All
                            // three must point at the same property or binding and validation
                            // diverge.
                            typeField.AddComponentParameter(17, "SelectedValue", EditingApiResourceSecret.Type);
                            typeField.AddComponentParameter(18, "SelectedValueChanged", EventCallback.Factory.Create<string>(this, value => EditingApiResourceSecret.Type = value));
                            typeField.AddComponentParameter(19, "SelectedValueExpression", (Expression<Func<string>>)(() => EditingApiResourceSecret.Type));
                            typeField.AddComponentParameter(20, "ChildContent", (RenderFragment)(select =>
                            {
                                // One option per entry in SelectSecretTypeItems, using each
                                // entry's Value as the stored string and its Name as the visible
                                // text; an empty list yields a select with no options.
                                foreach (var item in SelectSecretTypeItems)
                                {
                                    select.OpenComponent<SelectItem<string>>(21);
                                    select.AddComponentParameter(22, "Value", item.Value);
                                    select.AddComponentParameter(23, "ChildContent", (RenderFragment)(option => option.AddContent(24, item.Name)));
                                    select.CloseComponent();
                                }
                            }));
                            typeField.CloseComponent();
                        }));
                        leftColumn.CloseComponent();
                        leftColumn.AddMarkupContent(25, "\r\n");
                        leftColumn.OpenComponent<Field>(26);
                        leftColumn.AddComponentParameter(27, "ChildContent", (RenderFragment)(valueField =>
                        {
                            valueField.OpenComponent<FieldLabel>(28);
                            valueField.AddComponentParameter(29, "ChildContent", (RenderFragment)(label => label.AddContent(30, (string)L["Value"])));
                            valueField.CloseComponent();
                            valueField.AddMarkupContent(31, "\r\n");
                            valueField.OpenComponent<TextEdit>(32);
                            // Same Text, TextChanged and TextExpression triple as the select,
                            // binding the secret's Value string two-way.
                            valueField.AddComponentParameter(33, "Text", EditingApiResourceSecret.Value);
                            valueField.AddComponentParameter(34, "TextChanged", EventCallback.Factory.Create<string>(this, value => EditingApiResourceSecret.Value = value));
                            valueField.AddComponentParameter(35, "TextExpression", (Expression<Func<string>>)(() => EditingApiResourceSecret.Value));
                            valueField.CloseComponent();
                        }));
                        leftColumn.CloseComponent();
                    }));
                    row.CloseComponent();
                    row.AddMarkupContent(36, "\r\n");
                    row.OpenComponent<Column>(37);
                    row.AddComponentParameter(38, "size", "_6");
                    row.AddComponentParameter(39, "ChildContent", (RenderFragment)(rightColumn =>
                    {
                        rightColumn.OpenComponent<Field>(40);
                        rightColumn.AddComponentParameter(41, "ChildContent", (RenderFragment)(descriptionField =>
                        {
                            descriptionField.OpenComponent<FieldLabel>(42);
                            descriptionField.AddComponentParameter(43, "ChildContent", (RenderFragment)(label => label.AddContent(44, (string)L["Description"])));
                            descriptionField.CloseComponent();
                            descriptionField.AddMarkupContent(45, "\r\n");
                            descriptionField.OpenComponent<TextEdit>(46);
                            // Description binds the same way as Value, into the right column.
                            descriptionField.AddComponentParameter(47, "Text", EditingApiResourceSecret.Description);
                            descriptionField.AddComponentParameter(48, "TextChanged", EventCallback.Factory.Create<string>(this, value => EditingApiResourceSecret.Description = value));
                            descriptionField.AddComponentParameter(49, "TextExpression", (Expression<Func<string>>)(() => EditingApiResourceSecret.Description));
                            descriptionField.CloseComponent();
                        }));
                        rightColumn.CloseComponent();
                        rightColumn.AddMarkupContent(50, "\r\n");
                        rightColumn.OpenComponent<Field>(51);
                        rightColumn.AddComponentParameter(52, "ChildContent", (RenderFragment)(expirationField =>
                        {
                            expirationField.OpenComponent<FieldLabel>(53);
                            expirationField.AddComponentParameter(54, "ChildContent", (RenderFragment)(label => label.AddContent(55, (string)L["Expiration"])));
                            expirationField.CloseComponent();
                            expirationField.AddMarkupContent(56, "\r\n");
                            // DateEdit is typed DateTime? so an empty date field maps to a null
                            // Expiration instead of a default date.
                            expirationField.OpenComponent<DateEdit<DateTime?>>(57);
                            expirationField.AddComponentParameter(58, "Date", EditingApiResourceSecret.Expiration);
                            expirationField.AddComponentParameter(59, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => EditingApiResourceSecret.Expiration = value));
                            expirationField.AddComponentParameter(60, "DateExpression", (Expression<Func<DateTime?>>)(() => EditingApiResourceSecret.Expiration));
                            expirationField.CloseComponent();
                        }));
                        rightColumn.CloseComponent();
                    }));
                    row.CloseComponent();
                }));
                cardBody.CloseComponent();
                cardBody.AddMarkupContent(61, "\r\n");
                cardBody.OpenComponent<Button>(62);
                cardBody.AddComponentParameter(63, "Color", Color.Primary);
                cardBody.AddComponentParameter(64, "Size", Size.Small);
                cardBody.AddComponentParameter(65, "Class", "float-end");
                // The Add button hands off to AddEditingSecret, which takes whatever the four
                // bound inputs currently hold; this method does not clear or validate the inputs
                // itself.
                cardBody.AddComponentParameter(66, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingSecret));
                cardBody.AddComponentParameter(67, "ChildContent", (RenderFragment)(button =>
                {
                    button.OpenComponent<Icon>(68);
                    // Font Awesome plus glyph shown before the localized AddNew label.
                    button.AddComponentParameter(69, "Class", "fa fa-plus");
                    button.CloseComponent();
                    button.AddMarkupContent(70, "\r\n");
                    button.AddContent(71, (string)L["AddNew"]);
                }));
                cardBody.CloseComponent();
            }));
            card.CloseComponent();
        }));
        builder.CloseComponent();

        // The `== true` comparison turns the null-propagated bool? into a plain test. The table is
        // skipped when EditingEntity is null, when Secrets is null, or when Secrets is empty, so
        // no bare header row appears.
        if (EditingEntity?.Secrets?.Any() == true)
        {
            builder.OpenComponent<Table>(72);
            builder.AddComponentParameter(73, "hoverable-rows", "true");
            builder.AddComponentParameter(74, "responsive-sm", "true");
            builder.AddComponentParameter(75, "ChildContent", (RenderFragment)(table =>
            {
                table.OpenComponent<TableHeader>(76);
                table.AddComponentParameter(77, "ChildContent", (RenderFragment)(header =>
                {
                    header.OpenComponent<TableRow>(78);
                    header.AddComponentParameter(79, "ChildContent", (RenderFragment)(headerRow =>
                    {
                        headerRow.OpenComponent<TableHeaderCell>(80);
                        headerRow.AddComponentParameter(81, "ChildContent", (RenderFragment)(cell => cell.AddContent(82, (string)L["Type"])));
                        headerRow.CloseComponent();
                        headerRow.AddMarkupContent(83, "\r\n");
                        headerRow.OpenComponent<TableHeaderCell>(84);
                        headerRow.AddComponentParameter(85, "ChildContent", (RenderFragment)(cell => cell.AddContent(86, (string)L["Value"])));
                        headerRow.CloseComponent();
                        headerRow.AddMarkupContent(87, "\r\n");
                        headerRow.OpenComponent<TableHeaderCell>(88);
                        headerRow.AddComponentParameter(89, "ChildContent", (RenderFragment)(cell => cell.AddContent(90, (string)L["Description"])));
                        headerRow.CloseComponent();
                        headerRow.AddMarkupContent(91, "\r\n");
                        headerRow.OpenComponent<TableHeaderCell>(92);
                        headerRow.AddComponentParameter(93, "ChildContent", (RenderFragment)(cell => cell.AddContent(94, (string)L["Expiration"])));
                        headerRow.CloseComponent();
                        headerRow.AddMarkupContent(95, "\r\n");
                        // An empty fifth header cell keeps the header aligned with the body rows,
                        // whose last cell holds the delete button.
                        headerRow.OpenComponent<TableHeaderCell>(96);
                        headerRow.CloseComponent();
                    }));
                    header.CloseComponent();
                }));
                table.CloseComponent();
                table.AddMarkupContent(97, "\r\n");
                table.OpenComponent<TableBody>(98);
                table.AddComponentParameter(99, "ChildContent", (RenderFragment)(body =>
                {
                    // Secrets is read when the TableBody fragment runs, not at the earlier check.
                    // Rows appear in the collection's enumeration order.
                    foreach (var secret in EditingEntity.Secrets)
                    {
                        // Each secret gets a row with five cells: type, value, description,
                        // expiration and a delete control.
                        body.OpenComponent<TableRow>(100);
                        body.AddComponentParameter(101, "ChildContent", (RenderFragment)(secretRow =>
                        {
                            secretRow.OpenComponent<TableRowCell>(102);
                            // Type is written as plain text; the text content goes through
                            // Blazor's encoding, not markup.
                            secretRow.AddComponentParameter(103, "ChildContent", (RenderFragment)(cell => cell.AddContent(104, secret.Type)));
                            secretRow.CloseComponent();
                            secretRow.AddMarkupContent(105, "\r\n");
                            secretRow.OpenComponent<TableRowCell>(106);
                            // text-truncate with a 150px max-width clips long secret values to one
                            // line with an ellipsis, keeping the table within its column widths.
                            secretRow.AddComponentParameter(107, "Class", "text-truncate");
                            secretRow.AddComponentParameter(108, "Style", "max-width: 150px;");
                            secretRow.AddComponentParameter(109, "ChildContent", (RenderFragment)(cell => cell.AddContent(110, secret.Value)));
                            secretRow.CloseComponent();
                            secretRow.AddMarkupContent(111, "\r\n");
                            secretRow.OpenComponent<TableRowCell>(112);
                            secretRow.AddComponentParameter(113, "Class", "text-truncate");
                            secretRow.AddComponentParameter(114, "Style", "max-width: 150px;");
                            secretRow.AddComponentParameter(115, "ChildContent", (RenderFragment)(cell => cell.AddContent(116, secret.Description)));
                            secretRow.CloseComponent();
                            secretRow.AddMarkupContent(117, "\r\n");
                            secretRow.OpenComponent<TableRowCell>(118);
                            // The cast to object selects the object overload of AddContent, which
                            // renders the value's string form. A null Expiration boxes to null and
                            // the cell shows no text.
                            secretRow.AddComponentParameter(119, "ChildContent", (RenderFragment)(cell => cell.AddContent(120, (object)secret.Expiration)));
                            secretRow.CloseComponent();
                            secretRow.AddMarkupContent(121, "\r\n");
                            secretRow.OpenComponent<TableRowCell>(122);
                            secretRow.AddComponentParameter(123, "ChildContent", (RenderFragment)(cell =>
                            {
                                // A raw span styled as an outlined danger button carries the click
                                // instead of a Button component; the deleteSecretButton class is
                                // only a CSS hook here.
                                cell.OpenElement(124, "span");
                                cell.AddAttribute(125, "class", "btn btn-outline-danger float-end deleteSecretButton");
                                // Because C# gives each foreach iteration its own `secret`
                                // variable, every row's lambda captures its own item, so clicking
                                // removes that row's secret and not the last one in the loop. The
                                // callback's receiver is this component, so the table re-renders
                                // without the removed row.
                                cell.AddAttribute<MouseEventArgs>(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingSecret(secret)));
                                cell.OpenComponent<Icon>(127);
                                // Trash glyph is the button's only content, so the control has no
                                // visible text.
                                cell.AddComponentParameter(128, "Class", "fa fa-trash");
                                cell.CloseComponent();
                                cell.CloseElement();
                            }));
                            secretRow.CloseComponent();
                        }));
                        body.CloseComponent();
                    }
                }));
                table.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
