/*
 * Builds the content of the create-client modal frame by frame with RenderTreeBuilder, and only
 * while IsCreateModalOpened is set. A form holds a header and a footer, drawn by other methods of
 * the page, around a Tabs body. In that body the basic, uris and secrets tabs sit in a row, while
 * identityResources and apiResources sit under a hand-built Resources dropdown. All panels are
 * wrapped in one Validations bound to NewEntity, whose instance is captured into
 * CreateValidationsRef. The secrets panel edits the ClientSecret draft and lists ClientSecrets,
 * the identity panel swaps two item lists, and the API panel splits AllApiResources by
 * AssignedApiResourceScopes.
 */
using Blazorise;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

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
        /// <summary>
        /// Writes nothing when IsCreateModalOpened is false, so the form and its Validations are
        /// absent from the tree then. The first argument of each call is a sequence number that
        /// Blazor's diff uses to match frames between renders. These are fixed literals tied to
        /// their place in the code, and they rise through the method. Inside a loop the same
        /// numbers repeat on every pass: three entries in ClientSecrets give three rows that all
        /// carry 148 to 172. A new frame needs its own unused literal, never a computed value.
        /// </summary>
        private void RenderCreateModal(RenderTreeBuilder builder)
        {
            if (IsCreateModalOpened)
            {
                // The content is a Blazorise ModalContent set to Centered and ModalSize.Large, and
                // it holds a single Form whose whole body is built below.
                builder.OpenComponent<ModalContent>(0);
                builder.AddComponentParameter(1, "Centered", true);
                builder.AddComponentParameter(2, "Size", ModalSize.Large);
                // Each nested RenderFragment lambda gets its own builder (modal, form, body and so
                // on) and must write only to that parameter. Writing to an outer builder from
                // inside would put frames into the wrong tree. Every OpenComponent or OpenElement
                // in a lambda is closed by a matching call in that same lambda.
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(modal =>
                {
                    modal.OpenComponent<Form>(4);
                    modal.AddComponentParameter(5, "Class", "form-with-card");
                    modal.AddComponentParameter(6, "id", "CreateForm");
                    modal.AddAttribute(7, "ChildContent", (RenderFragment)(form =>
                    {
                        form.OpenComponent<ModalHeader>(8);
                        // Header content comes from RenderCreateModalHeader, wrapped as a
                        // RenderFragment delegate; the footer below is handled the same way.
                        form.AddAttribute(9, "ChildContent", new RenderFragment(RenderCreateModalHeader));
                        form.CloseComponent();

                        form.OpenComponent<ModalBody>(10);
                        form.AddAttribute(11, "ChildContent", (RenderFragment)(body =>
                        {
                            body.OpenComponent<Tabs>(12);
                            // The shown tab is read from CreateClientSelectedTab, and each change
                            // goes to OnCreateClientSelectedTabChanged, so that field holds the
                            // name of the tab on screen.
                            body.AddComponentParameter(13, "SelectedTab", CreateClientSelectedTab);
                            body.AddComponentParameter(14, "SelectedTabChanged", EventCallback.Factory.Create<string>(this, OnCreateClientSelectedTabChanged));
                            // In Blazorise's LazyReload mode a panel's content is rendered only
                            // while its tab is selected, so the fields of the other panels are not
                            // in the tree at the same time.
                            body.AddComponentParameter(15, "Mode", TabsMode.LazyReload);
                            body.AddAttribute(16, "Items", (RenderFragment)(items =>
                            {
                                items.OpenComponent<Tab>(17);
                                items.AddComponentParameter(18, "Name", "basic");
                                // Tab captions are the values of L["Basic"], L["Uris"] and
                                // L["Secrets"]; .Value gives a plain string for AddContent.
                                items.AddAttribute(19, "ChildContent", (RenderFragment)(tab => tab.AddContent(20, L["Basic"].Value)));
                                items.CloseComponent();

                                items.OpenComponent<Tab>(21);
                                items.AddComponentParameter(22, "Name", "uris");
                                items.AddAttribute(23, "ChildContent", (RenderFragment)(tab => tab.AddContent(24, L["Uris"].Value)));
                                items.CloseComponent();

                                items.OpenComponent<Tab>(25);
                                items.AddComponentParameter(26, "Name", "secrets");
                                items.AddAttribute(27, "ChildContent", (RenderFragment)(tab => tab.AddContent(28, L["Secrets"].Value)));
                                items.CloseComponent();

                                // The Resources dropdown is made of plain li, span and div
                                // elements rather than a component. A click on the span calls
                                // ChangeCreateResourcesDropDownState. The div's class is
                                // "dropdown-menu " followed by the current text of
                                // CreateResourcesDropDownState, so the menu's look follows that
                                // field on each render.
                                items.OpenElement(29, "li");
                                items.AddAttribute(30, "class", "nav-item dropdown");
                                items.OpenElement(31, "span");
                                items.AddAttribute(32, "class", "nav-link dropdown-toggle");
                                items.AddAttribute(33, "role", "button");
                                items.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeCreateResourcesDropDownState));
                                items.AddContent(35, L["Resources"].Value);
                                items.CloseElement();

                                items.OpenElement(36, "div");
                                items.AddAttribute(37, "class", "dropdown-menu " + CreateResourcesDropDownState);

                                items.OpenComponent<Tab>(38);
                                items.AddComponentParameter(39, "Name", "identityResources");
                                // The same toggle handler is passed to each of the two resource
                                // tabs as a parameter named onclick, so choosing a resource tab
                                // also runs ChangeCreateResourcesDropDownState.
                                items.AddComponentParameter(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeCreateResourcesDropDownState));
                                items.AddAttribute(41, "ChildContent", (RenderFragment)(tab => tab.AddContent(42, L["IdentityResources"].Value)));
                                items.CloseComponent();

                                items.OpenComponent<Tab>(43);
                                items.AddComponentParameter(44, "Name", "apiResources");
                                items.AddComponentParameter(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ChangeCreateResourcesDropDownState));
                                items.AddAttribute(46, "ChildContent", (RenderFragment)(tab => tab.AddContent(47, L["ApiResources"].Value)));
                                items.CloseComponent();

                                // The first CloseElement ends the dropdown div and the second ends
                                // the li. The span was already closed after its text, so this
                                // order keeps the three elements nested correctly.
                                items.CloseElement();
                                items.CloseElement();
                            }));
                            // Items draws the tab headers and Content draws the panels. Tabs pairs
                            // each Tab with the TabPanel of the same Name, not by position. The
                            // five names basic, uris, secrets, identityResources and apiResources
                            // must therefore match in both fragments, and renaming one side alone
                            // breaks that pairing.
                            body.AddAttribute(48, "Content", (RenderFragment)(content =>
                            {
                                content.OpenComponent<Validations>(49);
                                // Validations takes NewEntity as its model, and with
                                // ValidateOnLoad false no validation runs when the form first
                                // appears.
                                content.AddComponentParameter(50, "Model", NewEntity);
                                content.AddComponentParameter(51, "ValidateOnLoad", false);
                                content.AddAttribute(52, "ChildContent", (RenderFragment)(panels =>
                                {
                                    panels.OpenComponent<TabPanel>(53);
                                    panels.AddComponentParameter(54, "Name", "basic");
                                    // The basic panel is drawn by CreateModalFormContent and the
                                    // uris panel by BuildCallbackValidations, two methods of the
                                    // page passed as RenderFragment delegates.
                                    panels.AddAttribute(55, "ChildContent", new RenderFragment(CreateModalFormContent));
                                    panels.CloseComponent();

                                    panels.OpenComponent<TabPanel>(56);
                                    panels.AddComponentParameter(57, "Name", "uris");
                                    panels.AddAttribute(58, "ChildContent", new RenderFragment(BuildCallbackValidations));
                                    panels.CloseComponent();

                                    panels.OpenComponent<TabPanel>(59);
                                    panels.AddComponentParameter(60, "Name", "secrets");
                                    panels.AddAttribute(61, "ChildContent", (RenderFragment)(secrets =>
                                    {
                                        // The card edits a single draft secret held in
                                        // ClientSecret through Type, Value, Description and
                                        // Expiration inputs. The ClientSecrets list is shown in
                                        // the table below, and AddClientSecret is bound to the
                                        // card's AddNew button.
                                        secrets.OpenComponent<Card>(62);
                                        secrets.AddComponentParameter(63, "Class", "bg-light shadow-none mb-3");
                                        secrets.AddAttribute(64, "ChildContent", (RenderFragment)(card =>
                                        {
                                            card.OpenComponent<CardBody>(65);
                                            card.AddAttribute(66, "ChildContent", (RenderFragment)(cardBody =>
                                            {
                                                cardBody.OpenComponent<Row>(67);
                                                cardBody.AddAttribute(68, "ChildContent", (RenderFragment)(row =>
                                                {
                                                    row.OpenComponent<Column>(69);
                                                    row.AddComponentParameter(70, "size", "_6");
                                                    row.AddAttribute(71, "ChildContent", (RenderFragment)(column =>
                                                    {
                                                        column.OpenComponent<Field>(72);
                                                        column.AddAttribute(73, "ChildContent", (RenderFragment)(field =>
                                                        {
                                                            field.OpenComponent<FieldLabel>(74);
                                                            field.AddAttribute(75, "ChildContent", (RenderFragment)(label => label.AddContent(76, L["Type"].Value)));
                                                            field.CloseComponent();

                                                            field.OpenComponent<Select<string>>(77);
                                                            // Each input gets three parameters: the current
                                                            // value from ClientSecret, a Changed callback that
                                                            // writes the new value back, and an Expression
                                                            // lambda pointing at the same member so validation
                                                            // can tie the field to it. All three must name the
                                                            // same member, or the input shows one value while
                                                            // storing into another.
                                                            field.AddComponentParameter(78, "SelectedValue", ClientSecret.Type);
                                                            field.AddComponentParameter(79, "SelectedValueChanged", EventCallback.Factory.Create<string>(this, value => { ClientSecret.Type = value; }));
                                                            field.AddComponentParameter(80, "SelectedValueExpression", (Expression<Func<string>>)(() => ClientSecret.Type));
                                                            field.AddAttribute(81, "ChildContent", (RenderFragment)(select =>
                                                            {
                                                                // One option per entry of SelectSecretTypeItems,
                                                                // storing item.Value and showing item.Name; sequence
                                                                // numbers 82 to 85 repeat on every pass.
                                                                foreach (var item in SelectSecretTypeItems)
                                                                {
                                                                    select.OpenComponent<SelectItem<string>>(82);
                                                                    select.AddComponentParameter(83, "Value", item.Value);
                                                                    select.AddAttribute(84, "ChildContent", (RenderFragment)(option => option.AddContent(85, item.Name)));
                                                                    select.CloseComponent();
                                                                }
                                                            }));
                                                            field.CloseComponent();
                                                        }));
                                                        column.CloseComponent();

                                                        column.OpenComponent<Field>(86);
                                                        column.AddAttribute(87, "ChildContent", (RenderFragment)(field =>
                                                        {
                                                            field.OpenComponent<FieldLabel>(88);
                                                            field.AddAttribute(89, "ChildContent", (RenderFragment)(label => label.AddContent(90, L["Value"].Value)));
                                                            field.CloseComponent();

                                                            // Value, and Description further down, use TextEdit
                                                            // with Text, TextChanged and TextExpression, the
                                                            // same three-part binding as the type select.
                                                            field.OpenComponent<TextEdit>(91);
                                                            field.AddComponentParameter(92, "Text", ClientSecret.Value);
                                                            field.AddComponentParameter(93, "TextChanged", EventCallback.Factory.Create<string>(this, value => { ClientSecret.Value = value; }));
                                                            field.AddComponentParameter(94, "TextExpression", (Expression<Func<string>>)(() => ClientSecret.Value));
                                                            field.CloseComponent();
                                                        }));
                                                        column.CloseComponent();
                                                    }));
                                                    row.CloseComponent();

                                                    row.OpenComponent<Column>(95);
                                                    row.AddComponentParameter(96, "size", "_6");
                                                    row.AddAttribute(97, "ChildContent", (RenderFragment)(column =>
                                                    {
                                                        column.OpenComponent<Field>(98);
                                                        column.AddAttribute(99, "ChildContent", (RenderFragment)(field =>
                                                        {
                                                            field.OpenComponent<FieldLabel>(100);
                                                            field.AddAttribute(101, "ChildContent", (RenderFragment)(label => label.AddContent(102, L["Description"].Value)));
                                                            field.CloseComponent();

                                                            field.OpenComponent<TextEdit>(103);
                                                            field.AddComponentParameter(104, "Text", ClientSecret.Description);
                                                            field.AddComponentParameter(105, "TextChanged", EventCallback.Factory.Create<string>(this, value => { ClientSecret.Description = value; }));
                                                            field.AddComponentParameter(106, "TextExpression", (Expression<Func<string>>)(() => ClientSecret.Description));
                                                            field.CloseComponent();
                                                        }));
                                                        column.CloseComponent();

                                                        column.OpenComponent<Field>(107);
                                                        column.AddAttribute(108, "ChildContent", (RenderFragment)(field =>
                                                        {
                                                            field.OpenComponent<FieldLabel>(109);
                                                            field.AddAttribute(110, "ChildContent", (RenderFragment)(label => label.AddContent(111, L["Expiration"].Value)));
                                                            field.CloseComponent();

                                                            // DateEdit<DateTime?> allows a cleared date, which
                                                            // stores null in ClientSecret.Expiration.
                                                            field.OpenComponent<DateEdit<DateTime?>>(112);
                                                            field.AddComponentParameter(113, "Date", ClientSecret.Expiration);
                                                            field.AddComponentParameter(114, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => { ClientSecret.Expiration = value; }));
                                                            field.AddComponentParameter(115, "DateExpression", (Expression<Func<DateTime?>>)(() => ClientSecret.Expiration));
                                                            field.CloseComponent();
                                                        }));
                                                        column.CloseComponent();
                                                    }));
                                                    row.CloseComponent();
                                                }));
                                                cardBody.CloseComponent();

                                                // The AddNew button follows the Row of fields inside
                                                // the card body. A click only calls AddClientSecret,
                                                // and the float-end class pushes the button to the
                                                // right.
                                                cardBody.OpenComponent<Button>(116);
                                                cardBody.AddComponentParameter(117, "Color", Color.Primary);
                                                cardBody.AddComponentParameter(118, "Size", Size.Small);
                                                cardBody.AddComponentParameter(119, "Class", "float-end");
                                                cardBody.AddComponentParameter(120, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, AddClientSecret));
                                                cardBody.AddAttribute(121, "ChildContent", (RenderFragment)(button =>
                                                {
                                                    button.OpenComponent<Icon>(122);
                                                    button.AddComponentParameter(123, "Class", "fa fa-plus");
                                                    button.CloseComponent();
                                                    button.AddContent(124, L["AddNew"].Value);
                                                }));
                                                cardBody.CloseComponent();
                                            }));
                                            card.CloseComponent();
                                        }));
                                        secrets.CloseComponent();

                                        // The secrets table is built only when ClientSecrets has
                                        // at least one entry; with an empty list the panel shows
                                        // just the editor card.
                                        if (ClientSecrets.Any())
                                        {
                                            secrets.OpenComponent<Table>(125);
                                            secrets.AddComponentParameter(126, "hoverable-rows", "true");
                                            secrets.AddComponentParameter(127, "responsive-sm", "true");
                                            secrets.AddAttribute(128, "ChildContent", (RenderFragment)(table =>
                                            {
                                                table.OpenComponent<TableHeader>(129);
                                                table.AddAttribute(130, "ChildContent", (RenderFragment)(header =>
                                                {
                                                    header.OpenComponent<TableRow>(131);
                                                    header.AddAttribute(132, "ChildContent", (RenderFragment)(headerRow =>
                                                    {
                                                        headerRow.OpenComponent<TableHeaderCell>(133);
                                                        headerRow.AddAttribute(134, "ChildContent", (RenderFragment)(cell => cell.AddContent(135, L["Type"].Value)));
                                                        headerRow.CloseComponent();

                                                        headerRow.OpenComponent<TableHeaderCell>(136);
                                                        headerRow.AddAttribute(137, "ChildContent", (RenderFragment)(cell => cell.AddContent(138, L["Value"].Value)));
                                                        headerRow.CloseComponent();

                                                        headerRow.OpenComponent<TableHeaderCell>(139);
                                                        headerRow.AddAttribute(140, "ChildContent", (RenderFragment)(cell => cell.AddContent(141, L["Description"].Value)));
                                                        headerRow.CloseComponent();

                                                        headerRow.OpenComponent<TableHeaderCell>(142);
                                                        headerRow.AddAttribute(143, "ChildContent", (RenderFragment)(cell => cell.AddContent(144, L["Expiration"].Value)));
                                                        headerRow.CloseComponent();

                                                        // This fifth header cell stays empty and sits above
                                                        // the column that holds each row's delete control.
                                                        headerRow.OpenComponent<TableHeaderCell>(145);
                                                        headerRow.CloseComponent();
                                                    }));
                                                    header.CloseComponent();
                                                }));
                                                table.CloseComponent();

                                                table.OpenComponent<TableBody>(146);
                                                table.AddAttribute(147, "ChildContent", (RenderFragment)(tableBody =>
                                                {
                                                    // One row per entry of ClientSecrets, in list order.
                                                    // The foreach variable clientSecret is fresh on each
                                                    // pass, so every row's lambdas, including the delete
                                                    // handler, capture their own secret rather than the
                                                    // last one.
                                                    foreach (var clientSecret in ClientSecrets)
                                                    {
                                                        tableBody.OpenComponent<TableRow>(148);
                                                        tableBody.AddAttribute(149, "ChildContent", (RenderFragment)(row =>
                                                        {
                                                            row.OpenComponent<TableRowCell>(150);
                                                            row.AddAttribute(151, "ChildContent", (RenderFragment)(cell => cell.AddContent(152, clientSecret.Type)));
                                                            row.CloseComponent();

                                                            row.OpenComponent<TableRowCell>(153);
                                                            row.AddComponentParameter(154, "Class", "text-truncate");
                                                            // The Value and Description cells are capped at 150
                                                            // pixels, and text-truncate cuts them with an
                                                            // ellipsis, so long texts do not widen the table.
                                                            row.AddComponentParameter(155, "Style", "max-width: 150px;");
                                                            row.AddAttribute(156, "ChildContent", (RenderFragment)(cell => cell.AddContent(157, clientSecret.Value)));
                                                            row.CloseComponent();

                                                            row.OpenComponent<TableRowCell>(158);
                                                            row.AddComponentParameter(159, "Class", "text-truncate");
                                                            row.AddComponentParameter(160, "Style", "max-width: 150px;");
                                                            row.AddAttribute(161, "ChildContent", (RenderFragment)(cell => cell.AddContent(162, clientSecret.Description)));
                                                            row.CloseComponent();

                                                            row.OpenComponent<TableRowCell>(163);
                                                            // The cast to object picks the AddContent overload
                                                            // that writes the value's ToString text; a null
                                                            // Expiration gives an empty cell.
                                                            row.AddAttribute(164, "ChildContent", (RenderFragment)(cell => cell.AddContent(165, (object)clientSecret.Expiration)));
                                                            row.CloseComponent();

                                                            // The last cell holds the delete control, a span
                                                            // styled as an outlined danger button with a trash
                                                            // Icon inside.
                                                            row.OpenComponent<TableRowCell>(166);
                                                            row.AddAttribute(167, "ChildContent", (RenderFragment)(cell =>
                                                            {
                                                                cell.OpenElement(168, "span");
                                                                cell.AddAttribute(169, "class", "btn btn-outline-danger float-end");
                                                                // A click calls RemoveClientSecret with the secret
                                                                // captured for this row.
                                                                cell.AddAttribute(170, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { RemoveClientSecret(clientSecret); }));
                                                                cell.OpenComponent<Icon>(171);
                                                                cell.AddComponentParameter(172, "Class", "fa fa-trash");
                                                                cell.CloseComponent();
                                                                cell.CloseElement();
                                                            }));
                                                            row.CloseComponent();
                                                        }));
                                                        tableBody.CloseComponent();
                                                    }
                                                }));
                                                table.CloseComponent();
                                            }));
                                            secrets.CloseComponent();
                                        }
                                    }));
                                    panels.CloseComponent();

                                    // AssignTabPanel receives AssignedIdentityResources as the
                                    // assigned items and AllIdentityResources as the available
                                    // ones. Through the two Changed callbacks the page replaces
                                    // each field with the list the panel sends back, so the next
                                    // render starts from the user's current choice.
                                    panels.OpenComponent<AssignTabPanel>(173);
                                    panels.AddComponentParameter(174, "Name", "identityResources");
                                    panels.AddComponentParameter(175, "Title", L["IdentityResources"].Value);
                                    panels.AddComponentParameter(176, "AssignTitle", L["Assigned"].Value);
                                    panels.AddComponentParameter(177, "AvailableTitle", L["Available"].Value);
                                    panels.AddComponentParameter(178, "AssignedItems", AssignedIdentityResources);
                                    panels.AddComponentParameter(179, "AssignedItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, value => { AssignedIdentityResources = value; }));
                                    panels.AddComponentParameter(180, "AvailableItems", AllIdentityResources);
                                    panels.AddComponentParameter(181, "AvailableItemsChanged", EventCallback.Factory.Create<List<AssignTabPanelItem>>(this, value => { AllIdentityResources = value; }));
                                    panels.CloseComponent();

                                    panels.OpenComponent<TabPanel>(182);
                                    panels.AddComponentParameter(183, "Name", "apiResources");
                                    panels.AddAttribute(184, "ChildContent", (RenderFragment)(apiResources =>
                                    {
                                        // The API resources panel is a heading plus one Row of two
                                        // half-width columns, with Assigned on the left and
                                        // Available on the right.
                                        apiResources.OpenElement(185, "h2");
                                        apiResources.AddContent(186, L["ApiResources"].Value);
                                        apiResources.CloseElement();

                                        apiResources.OpenComponent<Row>(187);
                                        apiResources.AddAttribute(188, "ChildContent", (RenderFragment)(row =>
                                        {
                                            row.OpenComponent<Column>(189);
                                            row.AddComponentParameter(190, "size", "_6");
                                            row.AddAttribute(191, "ChildContent", (RenderFragment)(column =>
                                            {
                                                column.OpenComponent<Card>(192);
                                                column.AddAttribute(193, "ChildContent", (RenderFragment)(card =>
                                                {
                                                    card.OpenComponent<CardHeader>(194);
                                                    card.AddAttribute(195, "ChildContent", (RenderFragment)(header => header.AddContent(196, L["Assigned"].Value)));
                                                    card.CloseComponent();

                                                    card.OpenComponent<CardBody>(197);
                                                    card.AddComponentParameter(198, "Class", "custom-body");
                                                    card.AddAttribute(199, "ChildContent", (RenderFragment)(cardBody =>
                                                    {
                                                        // The Assigned column walks AllApiResources and
                                                        // shows only the resources whose
                                                        // AssignedApiResourceScopes entry holds at least one
                                                        // scope. The Available column uses the negated test
                                                        // on the same entry, so in one render each resource
                                                        // appears in exactly one column. For example, with
                                                        // orders mapped to [read] and billing to an empty
                                                        // list, orders is drawn under Assigned and billing
                                                        // under Available. Both loops look up every Name, so
                                                        // AssignedApiResourceScopes needs an entry for each
                                                        // resource in AllApiResources.
                                                        foreach (var apiResource in AllApiResources)
                                                        {
                                                            if (AssignedApiResourceScopes[apiResource.Name].Any())
                                                            {
                                                                // An assigned resource is drawn as a Dropdown with
                                                                // three parts: a wide Button with the resource
                                                                // label, a DropdownToggle with Split set, and a
                                                                // DropdownMenu holding the scope select.
                                                                cardBody.OpenComponent<Dropdown>(200);
                                                                cardBody.AddAttribute(201, "ChildContent", (RenderFragment)(dropdown =>
                                                                {
                                                                    dropdown.OpenComponent<Button>(202);
                                                                    dropdown.AddComponentParameter(203, "Class", "btn btn-block btn-primary btn-sm mb-2 mt-0 text-truncate text-start");
                                                                    // The main part of the split button calls
                                                                    // OnSelectedApiResourceScopesChangedAsync with the
                                                                    // resource name and null in place of a scope list.
                                                                    dropdown.AddComponentParameter(204, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSelectedApiResourceScopesChangedAsync(apiResource.Name, null)));
                                                                    dropdown.AddAttribute(205, "ChildContent", (RenderFragment)(button =>
                                                                    {
                                                                        button.OpenComponent<Icon>(206);
                                                                        button.AddComponentParameter(207, "Class", "fa-arrow-right");
                                                                        button.CloseComponent();
                                                                        button.AddContent(208, " ");
                                                                        // The label is DisplayName unless that is null or
                                                                        // empty, in which case Name is used; an empty
                                                                        // DisplayName with Name orders shows orders.
                                                                        button.AddContent(209, string.IsNullOrEmpty(apiResource.DisplayName) ? apiResource.Name : apiResource.DisplayName);
                                                                    }));
                                                                    dropdown.CloseComponent();

                                                                    dropdown.OpenComponent<DropdownToggle>(210);
                                                                    dropdown.AddComponentParameter(211, "Class", "btn-primary btn-sm mb-2 mt-0");
                                                                    dropdown.AddComponentParameter(212, "Split", true);
                                                                    dropdown.CloseComponent();

                                                                    dropdown.OpenComponent<DropdownMenu>(213);
                                                                    dropdown.AddAttribute(214, "ChildContent", (RenderFragment)(menu =>
                                                                    {
                                                                        menu.OpenComponent<Select<string>>(215);
                                                                        // The select marks the resource's assigned scopes as
                                                                        // chosen, and the cast requires the stored entry to
                                                                        // implement IReadOnlyList<string>. Every change of
                                                                        // the selection is sent to
                                                                        // OnSelectedApiResourceScopesChangedAsync together
                                                                        // with the resource name.
                                                                        menu.AddComponentParameter(216, "SelectedValues", (IReadOnlyList<string>)AssignedApiResourceScopes[apiResource.Name]);
                                                                        menu.AddComponentParameter(217, "SelectedValuesChanged", EventCallback.Factory.Create<IReadOnlyList<string>>(this, values => OnSelectedApiResourceScopesChangedAsync(apiResource.Name, values)));
                                                                        // With Multiple set, the select works on the whole
                                                                        // set of chosen values, which is why SelectedValues
                                                                        // and SelectedValuesChanged are used rather than the
                                                                        // single-value pair.
                                                                        menu.AddComponentParameter(218, "Multiple", true);
                                                                        menu.AddAttribute(219, "ChildContent", (RenderFragment)(select =>
                                                                        {
                                                                            // The options list every scope of the resource,
                                                                            // using the scope name as both the value and the
                                                                            // text.
                                                                            foreach (var scope in apiResource.Scopes)
                                                                            {
                                                                                select.OpenComponent<SelectItem<string>>(220);
                                                                                select.AddComponentParameter(221, "Value", scope.Scope);
                                                                                select.AddAttribute(222, "ChildContent", (RenderFragment)(option => option.AddContent(223, scope.Scope)));
                                                                                select.CloseComponent();
                                                                            }
                                                                        }));
                                                                        menu.CloseComponent();
                                                                    }));
                                                                    dropdown.CloseComponent();
                                                                }));
                                                                cardBody.CloseComponent();
                                                            }
                                                        }
                                                    }));
                                                    card.CloseComponent();
                                                }));
                                                column.CloseComponent();
                                            }));
                                            row.CloseComponent();

                                            row.OpenComponent<Column>(224);
                                            row.AddComponentParameter(225, "size", "_6");
                                            row.AddAttribute(226, "ChildContent", (RenderFragment)(column =>
                                            {
                                                column.OpenComponent<Card>(227);
                                                column.AddAttribute(228, "ChildContent", (RenderFragment)(card =>
                                                {
                                                    card.OpenComponent<CardHeader>(229);
                                                    card.AddAttribute(230, "ChildContent", (RenderFragment)(header => header.AddContent(231, L["Available"].Value)));
                                                    card.CloseComponent();

                                                    card.OpenComponent<CardBody>(232);
                                                    card.AddComponentParameter(233, "Class", "custom-body");
                                                    card.AddAttribute(234, "ChildContent", (RenderFragment)(cardBody =>
                                                    {
                                                        foreach (var apiResource in AllApiResources)
                                                        {
                                                            if (!AssignedApiResourceScopes[apiResource.Name].Any())
                                                            {
                                                                // An available resource is a single outlined Button
                                                                // with a left-arrow icon and the same
                                                                // DisplayName-or-Name label.
                                                                cardBody.OpenComponent<Button>(235);
                                                                cardBody.AddComponentParameter(236, "Class", "btn btn-block btn-outline-primary btn-sm mb-2 mt-0 text-truncate text-start");
                                                                // A click sends all of the resource's scope names at
                                                                // once; a resource with scopes read and write sends
                                                                // the list [read, write].
                                                                cardBody.AddComponentParameter(237, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSelectedApiResourceScopesChangedAsync(apiResource.Name, apiResource.Scopes.Select(x => x.Scope).ToList())));
                                                                cardBody.AddAttribute(238, "ChildContent", (RenderFragment)(button =>
                                                                {
                                                                    button.OpenComponent<Icon>(239);
                                                                    button.AddComponentParameter(240, "Class", "fa-arrow-left");
                                                                    button.CloseComponent();
                                                                    button.AddContent(241, " ");
                                                                    button.AddContent(242, string.IsNullOrEmpty(apiResource.DisplayName) ? apiResource.Name : apiResource.DisplayName);
                                                                }));
                                                                cardBody.CloseComponent();
                                                            }
                                                        }
                                                    }));
                                                    card.CloseComponent();
                                                }));
                                                column.CloseComponent();
                                            }));
                                            row.CloseComponent();
                                        }));
                                        apiResources.CloseComponent();
                                    }));
                                    panels.CloseComponent();
                                }));
                                // The Validations instance is stored in CreateValidationsRef each
                                // time this fragment renders. The capture must stay after the
                                // Model, ValidateOnLoad and ChildContent attributes, because
                                // RenderTreeBuilder throws when an attribute is added after any
                                // other frame of a component.
                                content.AddComponentReferenceCapture(243, value => { CreateValidationsRef = (Validations)value; });
                                content.CloseComponent();
                            }));
                            body.CloseComponent();
                        }));
                        form.CloseComponent();

                        // The footer comes from RenderCreateModalFooter and is the form's last
                        // child, after the body closes.
                        form.OpenComponent<ModalFooter>(244);
                        form.AddAttribute(245, "ChildContent", new RenderFragment(RenderCreateModalFooter));
                        form.CloseComponent();
                    }));
                    modal.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }
    }
}
