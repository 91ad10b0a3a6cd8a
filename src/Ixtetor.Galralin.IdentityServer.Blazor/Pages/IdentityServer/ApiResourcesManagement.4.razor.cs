using Blazorise;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System;
using System.Linq;
using System.Threading.Tasks;
using Ixtetor.Galralin.Authorization.Permissions;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.BlazoriseUI.Components;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.ClaimType;
using Ixtetor.Galralin.IdentityServer.ClaimType.Dtos;
using Ixtetor.Galralin.Localization;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    [Authorize("IdentityServer.ApiResource")]
    [Route("/identityserver/api-resources")]
    public partial class ApiResourcesManagement : GalralinCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
    {
        protected override async Task OpenEditModalAsync(object data)
        {
            await base.OpenEditModalAsync(data.As<ApiResourceWithDetailsDto>()).ConfigureAwait(false);
        }
        protected virtual async Task OpenCreateModalAsync()
        {
            IsCreateModalOpened = true;
            OnSelectedTabChanged("info");
            OwnedApiResourceClaimTypes.Clear();
            await GetAllIdentityClaimTypes().ConfigureAwait(false);
            await GetAllApiScopes().ConfigureAwait(false);
        }
        protected virtual async Task CloseCreateModalAsync()
        {
            await ClearNewEntityValidationsAsync().ConfigureAwait(false);
            IsCreateModalOpened = false;
        }
        protected virtual async Task CloseEditModalAsync()
        {
            await ClearEditingEntityValidationsAsync().ConfigureAwait(false);
            IsEditModalOpened = false;
        }
        protected virtual async Task GetAllIdentityClaimTypes()
        {
            IdentityClaimTypeItems = (await ClaimTypeAppService.GetAllListAsync().ConfigureAwait(false)).Select(x => new IdentityClaimTypeDto
            {
                Name = x.Name
            }).ToList();
        }
        protected virtual async Task GetAllApiScopes()
        {
            await PrepareLookupsAsync().ConfigureAwait(false);
            await GetAllIdentityClaimTypes().ConfigureAwait(false);
            SelectScopeItems = (await ApiScopeAppService.GetAllListAsync().ConfigureAwait(false))
            .Select(x => new NameValue(x.DisplayName, x.Name))
            .ToList();
        }
    }
}
