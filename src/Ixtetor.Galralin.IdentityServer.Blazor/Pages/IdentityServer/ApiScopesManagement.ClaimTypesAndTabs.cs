/*
 * Handles part of the API scope management page: preparing the create modal, loading claim-type
 * lists for the assign tab panel, switching tabs, and rendering the scope's properties table.
 * PrepareCreateModalAsync opens the modal on the "info" tab, clears the owned claim types, loads
 * both claim lists, then refreshes permissions through the base class.
 * BuildApiScopePropertiesTable draws a header row and one row per entry in
 * EditingEntity.Properties. Each row has a delete button that calls RemoveEditingApiScopeProperty.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;


namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class ApiScopesManagement : GalralinCrudPageBase<IApiScopeAppService, ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
    {
        /// <summary>
        /// The owned list is cleared first and then replaced by GetAllApiScopesClaimTypes, which
        /// rebuilds it from NewEntity.UserClaims.
        /// </summary>
        private async Task PrepareCreateModalAsync()
        {
            IsCreateModalOpened = true;
            OnSelectedTabChanged("info");
            OwnedApiScopesClaimTypes.Clear();
            await GetAllApiScopesClaimTypes();
            await base.SetPermissionsAsync();
        }

        /// <summary>
        /// The available list is the full result of ClaimTypeAppService and is not filtered against
        /// owned claims. Each item uses the claim name, or the claim Type for owned ones, as both
        /// of its constructor values. Both properties are replaced with new lists rather than
        /// merged.
        /// </summary>
        private async Task GetAllApiScopesClaimTypes()
        {
            var claimList = await ClaimTypeAppService.GetListAsync();

            var unOwnedClaims = claimList.Select(x => new AssignTabPanelItem(x.Name, x.Name)).ToList();
            var ownedClaims = NewEntity.UserClaims.Select(x => new AssignTabPanelItem(x.Type, x.Type))
                .ToList();

            AllApiScopesClaimTypes = unOwnedClaims;
            OwnedApiScopesClaimTypes = ownedClaims;
        }

        /// <summary>
        /// StateHasChanged forces a re-render so the tab change shows at once.
        /// </summary>
        private void OnSelectedCreateTabChanged(string name)
        {
            SelectedTab = name;
            StateHasChanged();
        }

        private void OnSelectedEditTabChanged(string name)
        {
            SelectedTab = name;
            StateHasChanged();
        }

        /// <summary>
        /// Sequence numbers restart at 0 inside each nested RenderFragment because every fragment
        /// has its own builder. The third header cell is empty so the header lines up with the
        /// delete-button column.
        /// </summary>
        private void BuildApiScopePropertiesTable(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TableHeader>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(headerBuilder =>
            {
                headerBuilder.OpenComponent<TableRow>(0);
                headerBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(rowBuilder =>
                {
                    rowBuilder.OpenComponent<TableHeaderCell>(0);
                    rowBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, L["Key"])));
                    rowBuilder.CloseComponent();
                    rowBuilder.OpenComponent<TableHeaderCell>(2);
                    rowBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, L["Value"])));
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
                // If Properties is empty, only the header is rendered.
                foreach (var apiScopeProperty in EditingEntity.Properties)
                {
                    bodyBuilder.OpenComponent<TableRow>(0);
                    bodyBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(rowBuilder =>
                    {
                        rowBuilder.OpenComponent<TableRowCell>(0);
                        rowBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, apiScopeProperty.Key)));
                        rowBuilder.CloseComponent();
                        rowBuilder.OpenComponent<TableRowCell>(2);
                        rowBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, apiScopeProperty.Value)));
                        rowBuilder.CloseComponent();
                        rowBuilder.OpenComponent<TableRowCell>(4);
                        rowBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(cellBuilder =>
                        {
                            cellBuilder.OpenElement(0, "span");
                            cellBuilder.AddAttribute(1, "class", "btn btn-danger btn-sm float-end");
                            // The lambda captures the current foreach variable, and C# gives each
                            // iteration a fresh variable, so each button removes its own property.
                            // Passing this as the receiver makes the component re-render after the
                            // handler runs.
                            cellBuilder.AddAttribute(2, "onclick",
                                EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveEditingApiScopeProperty(apiScopeProperty)));
                            cellBuilder.OpenComponent<Icon>(3);
                            cellBuilder.AddAttribute(4, "Class", "fa fa-trash");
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

        /// <summary>
        /// Supplies the localized "Cancel" text as button content.
        /// </summary>
        private void BuildCancelButtonContent(RenderTreeBuilder builder)
        {
            builder.AddContent(0, L["Cancel"]);
        }
    }
}
