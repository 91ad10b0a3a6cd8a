using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazorise;
using Blazorise.DataGrid;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;
using Ixtetor.Galralin.UI.Navigation.Urls;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.TableColumns;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Localization;
using Ixtetor.Galralin.PermissionManagement.Blazor.Components;
using NameValue = Ixtetor.Galralin.IdentityServer.Client.Dtos.NameValue;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    [Authorize("IdentityServer.Client")]
    [Route("/identityserver/clients")]
    public partial class ClientManagement : GalralinCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
    {
        protected override List<TableColumn> GetExtensionTableColumns()
        {
            return new List<TableColumn>
            {

            };
        }

        protected override async ValueTask<List<TableColumn>> GetExtensionTableColumnsAsync()
        {
            return new List<TableColumn>
            {

            };
        }

        protected async override Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            await GetAllResources();
        }

        protected override async Task GetPermissionListAsync()
        {
            await base.GetPermissionListAsync();
            HasManagePermissionsPermission = await AuthorizationService.IsGrantedAsync("IdentityServer.Client.ManagePermissions");
        }

        protected Client.Dtos.ClientSecretDto ClientSecret = new Client.Dtos.ClientSecretDto(){ Type = SelectSecretTypeItems.First().Value };

        public override async Task OpenCreateModalAsync()
        {
            await GetAllResources();
            AllApiResources.ForEach(x => AssignedApiResourceScopes[x.Name] = new List<string>());
            IsCreateModalOpened = true;
            OnCreateClientSelectedTabChanged("basic");
            AssignedIdentityResources.Clear();
            ClientSecret = new Client.Dtos.ClientSecretDto(){ Type = SelectSecretTypeItems.First().Value };
            ClientSecrets.Clear();
            await base.OpenCreateModalAsync();
        }

        public async Task OpenEditModalAsync(ClientWithDetailsDto entity)
        {
            IsEditModalOpened = true;
            OnEditClientSelectedTabChanged("details");

            if(EditValidationsRef != null)
                EditValidationsRef.ClearAll();
            await GetAllResources();

            await CheckUpdatePolicyAsync();

            var getOutputDto = await AppService.GetAsync(entity.Id);
            EditingEntityId = entity.Id;
            EditingEntity = MapToEditingEntity(getOutputDto);
            EditingClientModelView = ObjectMapper.Map<UpdateClientDto, UpdateClientModelView>(EditingEntity);

            AssignedIdentityResources = AllIdentityResources.Where(x => EditingEntity.Scopes.Contains(x.Name)).ToList();
            foreach (var item in AllApiResources)
            {
                AssignedApiResourceScopes[item.Name] = item.Scopes.Select(x => x.Scope).Intersect(EditingEntity.Scopes).ToList();
            }
            AllIdentityResources.RemoveAll(AssignedIdentityResources);

            await InvokeAsync(StateHasChanged);
            await EditModal.Show();
        }

        public override async Task CloseEditModalAsync()
        {
            await base.CloseEditModalAsync();
            IsEditModalOpened = false;
        }

        protected async Task GetAllResources()
        {
            AllIdentityResources.Clear();
            AllApiResources.Clear();
            ClaimTypes.Clear();

            AllIdentityResources.AddRange(
                (await IdentityResourceAppService.GetAllListAsync()).Items
                    .Select(x => new AssignTabPanelItem(x.Name, x.DisplayName, x.Description))
                );

            AllApiResources.AddRange((await ApiResourceAppService.GetAllListAsync()).Items);

            ClaimTypes.AddRange(ClaimTypesDefaults.ClaimTypes.Select(x=> new Types() { DisplayName = x.DisplayName, Type = x.Type }));
            ClaimTypes.AddRange(await IdentityClaimTypeAppService.GetAllClaimTypeAsync());
        }

        public virtual async Task CreateEntityAsync()
        {
            await FillResourceNames();
            await CreateValidationsRef.ValidateAll();
            await InvokeAsync(StateHasChanged);

            // Validate the data entered
            if (!await CreateValidationsRef.ValidateAll())
            {
                // If the data entered is invalid, return and prompt the user to fix it if it is invalid
                await InvokeAsync(StateHasChanged);
                return;
            }

            await AppService.CreateAsync(NewEntity);
            await InvokeAsync(StateHasChanged);
            await CreateModal.Hide();
        }

        public virtual async Task UpdateEntityAsync()
        {
            await FillResourceNames();
            await EditValidationsRef.ValidateAll();
            await InvokeAsync(StateHasChanged);

            // Validate the data entered
            if (!await EditValidationsRef.ValidateAll())
            {
                // If the data entered is invalid, return and prompt the user to fix it if it is invalid
                return;
            }

            await AppService.UpdateAsync(EditingEntityId, EditingEntity!);
            await InvokeAsync(StateHasChanged);
            await EditModal.Hide();
        }

        /// <summary>
        /// Summarize the identity and api resources into the respective fields
        /// </summary>
        protected virtual async Task FillResourceNames()
        {
            if (EditingClientModelView!.ApiResources != null && EditingClientModelView.ApiResources.Length != 0)
            {
                EditingClientModelView.Scopes = EditingClientModelView.Scopes.Where(scope =>
                    !AssignedApiResourceScopes.Any(a => a.Value.Contains(scope))).ToArray();
                EditingClientModelView.Scopes = EditingClientModelView.Scopes.Concat(AssignedApiResourceScopes
                    .Where(x => x.Value.Count > 0)
                    .Select(x => x.Value).Aggregate((x, y) => x.Concat(y).ToList())).Distinct().ToArray();
            }
        }

        protected virtual void OnSecretTypeSelected(string? value)
        {
            ClientSecret.Type = value;
        }
    }
}
