/*
 * Adds a button to the identity resources CRUD page that creates the standard identity resources,
 * and sets defaults for the create form. On initialization the base page is set up first, then
 * identity claim types are loaded, then the items from ConfigureToolbarItems are appended to the
 * toolbar. The button asks for confirmation, calls the app service, reloads the entity list and
 * shows a success notice. Opening the create modal resets the tab and owned claim types before the
 * base call, then enables the new entity and shows it in the discovery document.
 */
using Blazorise;
using System;
using System.Threading.Tasks;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.ClaimType;
using Ixtetor.Galralin.IdentityServer.IdentityResource;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;
using Ixtetor.Galralin.UI.Navigation;
using Ixtetor.Galralin.AspNetCore.Components;
using Ixtetor.Galralin.IdentityServer.Localization;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Components.Web;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.AspNetCore.Components.Forms;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Toolbars;
using Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    [Authorize(IdentityServerPermissions.IdentityResources.Default)]
    public partial class IdentityResourcesManagement : GalralinCrudPageBase<IIdentityResourceAppService, IdentityResourceWithDetailsDto, Guid, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
    {
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await GetAllIdentityClaimTypes();
            Toolbar.Items.AddRange(ConfigureToolbarItems());
        }

        protected override ToolbarItemList ConfigureToolbarItems()
        {
            var list = base.ConfigureToolbarItems();

            // The button takes the row number the base list currently ends on, and Insert at index
            // 0 puts it ahead of the base items in the list.
            var toolbarComponent = new ToolbarButtonItem
            {
                RowNumber = list.GetCurrentLastRowNumber(),
                ButtonType = ToolbarButtonType.Create,
                Requirement = CreatePolicyName,
                Text = L["CreateStandardGloablIdentityResources"],
                Color = Color.Warning,
                OnClick = async (sender, args) => await OpenCreateStandardIdentityResourcesAlertAsync(sender, args),
            };

            list.Insert(0, toolbarComponent);
            return list;
        }

        private async Task OpenCreateStandardIdentityResourcesAlertAsync(object sender, EventArgs args)
        {
            // If the user declines, nothing is created and the list is not reloaded.
            if (await Message.Confirm(L["CreateStandardIdentityResourcesWarningMessage"]))
            {
                await AppService.CreateStandardResourcesAsync();
                // Reloads the entities so the grid shows the newly created resources before the
                // success notice appears.
                await GetEntitiesAsync();
                await Notify.Success(L["CreatedStandardIdentityResourcesSuccessfully"]);
            }
        }

        #region Modals and Tabs

        protected override async Task OpenCreateModalAsync()
        {
            IsCreateModalOpened = true;
            OnSelectedTabChanged("info");

            // Clears claim types left over from an earlier edit, so a new resource starts with
            // none owned.
            OwnedIdentityClaimTypes.Clear();
            await GetAllIdentityClaimTypes();
            await base.OpenCreateModalAsync();

            // Set after the base call, so the create form starts with these values rather than any
            // assigned during that call.
            NewEntity.Enabled = true;
            NewEntity.ShowInDiscoveryDocument = true;
        }

        #endregion Modals and Tabs
    }
}
