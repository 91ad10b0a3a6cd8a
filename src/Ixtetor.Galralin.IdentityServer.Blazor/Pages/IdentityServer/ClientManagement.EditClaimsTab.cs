/*
 * Builds the Claims tab of the client edit form by writing the Blazor render tree by hand instead
 * of through markup. BuildClaimsSection is the entry point. It emits a heading, a type/value entry
 * row bound to EditingClientModelView.Claim, an add button that calls AddEditingClientClaim, and a
 * checkbox bound to EditingEntity.AlwaysSendClientClaims. When EditingClientModelView.Claims has
 * entries, it also emits a table with a remove button per claim. The helpers are passed as
 * RenderFragment delegates, so they run when the child component renders and read the shared
 * editing state at that moment.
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
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement
    : GalralinCrudPageBase<
        IClientAppService,
        ClientWithDetailsDto,
        Guid,
        GetClientListInput,
        CreateClientDto,
        UpdateClientDto>
{
    /// <summary>
    /// Sequence numbers 1310 to 1404 are hard-coded literals that Blazor's diffing uses to match
    /// each position between renders; keep each one fixed and unique within this section rather
    /// than computing them.
    /// </summary>
    private void BuildClaimsSection(RenderTreeBuilder builder)
    {
        builder.OpenElement(1310, "h3");
        builder.AddContent(1311, L["Claims"].Value);
        builder.CloseElement();
        // These markup strings only add whitespace text nodes between elements and carry no
        // content.
        builder.AddMarkupContent(1312, "\r\n                                        ");
        builder.OpenElement(1313, "div");
        builder.AddAttribute(1314, "class", "pt-3 pb-5 clearfix");
        builder.OpenComponent<Row>(1315);
        // The Row invokes BuildNewClaimRow during its own render, so the entry fields reflect
        // EditingClientModelView.Claim as it stands then.
        builder.AddAttribute(1316, "ChildContent", new RenderFragment(BuildNewClaimRow));
        builder.CloseComponent();
        builder.AddMarkupContent(1349, "\r\n                                            ");
        builder.OpenComponent<Button>(1350);
        builder.AddComponentParameter(1351, "Color", Color.Primary);
        builder.AddComponentParameter(1352, "Size", Size.Small);
        builder.AddComponentParameter(1353, "Class", "float-end");
        // Creating the callback with this as receiver makes the page re-render after
        // AddEditingClientClaim runs, so the table picks up the new claim.
        builder.AddComponentParameter(1354, "Clicked",
            EventCallback.Factory.Create<MouseEventArgs>(this, AddEditingClientClaim));
        builder.AddAttribute(1355, "ChildContent", new RenderFragment(BuildAddClaimButtonContent));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(1360, "\r\n                                        ");
        builder.OpenComponent<Field>(1361);
        builder.AddAttribute(1362, "ChildContent", new RenderFragment(BuildAlwaysSendClientClaimsField));
        builder.CloseComponent();

        // Any is called directly on Claims, so the list must be non-null here; with zero claims no
        // table or header is rendered at all.
        if (EditingClientModelView.Claims.Any())
        {
            builder.OpenComponent<Table>(1369);
            builder.AddComponentParameter(1370, "responsive-sm", "true");
            builder.AddAttribute(1371, "ChildContent", new RenderFragment(BuildClaimsTable));
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Lays out two Columns of size _6 each, putting the claim type on the left and the value on
    /// the right.
    /// </summary>
    private void BuildNewClaimRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Column>(1317);
        builder.AddComponentParameter(1318, "size", "_6");
        builder.AddAttribute(1319, "ChildContent", (RenderFragment)(column =>
        {
            column.OpenComponent<Field>(1320);
            column.AddAttribute(1321, "ChildContent", (RenderFragment)(field =>
            {
                field.OpenComponent<FieldLabel>(1322);
                field.AddAttribute(1323, "ChildContent", (RenderFragment)(label =>
                {
                    label.AddContent(1324, L["Type"].Value);
                }));
                field.CloseComponent();
                field.AddMarkupContent(1325, "\r\n                                                        ");
                field.OpenComponent<TextEdit>(1326);
                // Text, TextChanged and TextExpression together make a manual two-way binding: the
                // first supplies the current value, the second writes edits back, and the third
                // identifies the bound member for validation.
                field.AddComponentParameter(1327, "Text", EditingClientModelView.Claim.Type);
                field.AddComponentParameter(1328, "TextChanged",
                    EventCallback.Factory.Create<string>(this, value => { EditingClientModelView.Claim.Type = value; }));
                field.AddComponentParameter(1329, "TextExpression",
                    (Expression<Func<string>>)(() => EditingClientModelView.Claim.Type));
                field.CloseComponent();
            }));
            column.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(1330, "\r\n                                                ");
        builder.OpenComponent<Column>(1331);
        builder.AddComponentParameter(1332, "size", "_6");
        builder.AddAttribute(1333, "ChildContent", new RenderFragment(BuildNewClaimValueColumn));
        builder.CloseComponent();
    }

    /// <summary>
    /// Only the value column is wrapped in Validation, with LH.Localize translating messages, so
    /// only the value field can show a ValidationError; the type field has no such wrapper.
    /// </summary>
    private void BuildNewClaimValueColumn(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Validation>(1334);
        builder.AddComponentParameter(1335, "MessageLocalizer",
            new Func<string, System.Collections.Generic.IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(1336, "ChildContent", (RenderFragment)(validation =>
        {
            validation.OpenComponent<Field>(1337);
            validation.AddAttribute(1338, "ChildContent", (RenderFragment)(field =>
            {
                field.OpenComponent<FieldLabel>(1339);
                field.AddAttribute(1340, "ChildContent", (RenderFragment)(label =>
                {
                    label.AddContent(1341, L["Value"].Value);
                }));
                field.CloseComponent();
                field.AddMarkupContent(1342, "\r\n                                                            ");
                field.OpenComponent<TextEdit>(1343);
                field.AddComponentParameter(1344, "Text", EditingClientModelView.Claim.Value);
                field.AddComponentParameter(1345, "TextChanged",
                    EventCallback.Factory.Create<string>(this, value => { EditingClientModelView.Claim.Value = value; }));
                field.AddComponentParameter(1346, "TextExpression",
                    (Expression<Func<string>>)(() => EditingClientModelView.Claim.Value));
                // The Feedback fragment places the ValidationError inside the field so the message
                // appears under the value input.
                field.AddAttribute(1347, "Feedback", (RenderFragment)(feedback =>
                {
                    feedback.OpenComponent<ValidationError>(1348);
                    feedback.CloseComponent();
                }));
                field.CloseComponent();
            }));
            validation.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders a plus icon, a literal space and the localized AddNew text as the add button's
    /// label.
    /// </summary>
    private void BuildAddClaimButtonContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Icon>(1356);
        builder.AddComponentParameter(1357, "Class", "fa fa-plus");
        builder.CloseComponent();
        builder.AddContent(1358, " ");
        builder.AddContent(1359, L["AddNew"].Value);
    }

    /// <summary>
    /// This checkbox binds to EditingEntity, the DTO being saved, not to EditingClientModelView, so
    /// its change goes straight onto the entity.
    /// </summary>
    private void BuildAlwaysSendClientClaimsField(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(1363);
        builder.AddComponentParameter(1364, "Checked", EditingEntity.AlwaysSendClientClaims);
        // CheckedChanged goes through SetAlwaysSendClientClaims, and the this receiver triggers a
        // re-render after the flag changes.
        builder.AddComponentParameter(1365, "CheckedChanged",
            EventCallback.Factory.Create<bool>(this, new Action<bool>(SetAlwaysSendClientClaims)));
        builder.AddComponentParameter(1366, "CheckedExpression",
            (Expression<Func<bool>>)(() => EditingEntity.AlwaysSendClientClaims));
        builder.AddAttribute(1367, "ChildContent", new RenderFragment(BuildAlwaysSendClientClaimsLabel));
        builder.CloseComponent();
    }

    private void SetAlwaysSendClientClaims(bool value)
    {
        EditingEntity.AlwaysSendClientClaims = value;
    }

    private void BuildAlwaysSendClientClaimsLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(1368, L["AlwaysSendClientClaims"].Value);
    }

    /// <summary>
    /// The header has three cells; the third is empty and sits above the column that holds each
    /// row's remove button.
    /// </summary>
    private void BuildClaimsTable(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableHeader>(1372);
        builder.AddAttribute(1373, "ChildContent", (RenderFragment)(header =>
        {
            header.OpenComponent<TableRow>(1374);
            header.AddAttribute(1375, "ChildContent", (RenderFragment)(row =>
            {
                row.OpenComponent<TableHeaderCell>(1376);
                row.AddAttribute(1377, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.AddContent(1378, L["Type"].Value);
                }));
                row.CloseComponent();
                row.AddMarkupContent(1379, "\r\n                                                        ");
                row.OpenComponent<TableHeaderCell>(1380);
                row.AddAttribute(1381, "ChildContent", (RenderFragment)(cell =>
                {
                    cell.AddContent(1382, L["Value"].Value);
                }));
                row.CloseComponent();
                row.AddMarkupContent(1383, "\r\n                                                        ");
                row.OpenComponent<TableHeaderCell>(1384);
                row.CloseComponent();
            }));
            header.CloseComponent();
        }));
        builder.CloseComponent();
        builder.AddMarkupContent(1385, "\r\n                                                ");
        builder.OpenComponent<TableBody>(1386);
        builder.AddAttribute(1387, "ChildContent", (RenderFragment)(body =>
        {
            // Each iteration reuses sequence numbers 1388 to 1404, and no key is set, so Blazor
            // matches rows by position when a claim is removed.
            foreach (var claim in EditingClientModelView.Claims)
            {
                body.OpenComponent<TableRow>(1388);
                body.AddAttribute(1389, "ChildContent", (RenderFragment)(row =>
                {
                    row.OpenComponent<TableRowCell>(1390);
                    row.AddAttribute(1391, "ChildContent", (RenderFragment)(cell =>
                    {
                        // The foreach variable is fresh on each iteration, so every row's lambdas,
                        // including the remove click, capture that row's own claim.
                        cell.AddContent(1392, claim.Type);
                    }));
                    row.CloseComponent();
                    row.AddMarkupContent(1393, "\r\n                                                            ");
                    row.OpenComponent<TableRowCell>(1394);
                    row.AddAttribute(1395, "ChildContent", (RenderFragment)(cell =>
                    {
                        cell.AddContent(1396, claim.Value);
                    }));
                    row.CloseComponent();
                    row.AddMarkupContent(1397, "\r\n                                                            ");
                    row.OpenComponent<TableRowCell>(1398);
                    row.AddAttribute(1399, "ChildContent", (RenderFragment)(cell =>
                    {
                        // A span with button classes serves as the remove control instead of a
                        // Button component, so the click is attached as a plain onclick attribute.
                        cell.OpenElement(1400, "span");
                        cell.AddAttribute(1401, "class", "btn btn-danger btn-sm float-end");
                        // The specific claim instance is passed to RemoveEditingClientClaim, and
                        // the this receiver re-renders the page afterwards; when the last claim
                        // goes, the Any check hides the table.
                        cell.AddAttribute(1402, "onclick",
                            EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingClientClaim(claim)));
                        cell.OpenComponent<Icon>(1403);
                        cell.AddComponentParameter(1404, "Class", "fa fa-trash");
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
}
