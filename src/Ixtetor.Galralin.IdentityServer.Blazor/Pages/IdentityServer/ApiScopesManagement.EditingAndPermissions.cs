/*
 * Fills the API scope edit dialog and works out the page's permissions. Editing reloads the scope
 * by id, splits claim types into owned and still-available lists, then re-renders and shows the
 * modal. Permissions add a change-history grant to the base checks.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Ixtetor.Galralin.Application.Dtos;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Routing;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.BlazoriseUI.Components;
using Ixtetor.Galralin.DependencyInjection;
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.PermissionManagement.Blazor.Components;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.ApiScope")]
public partial class ApiScopesManagement : GalralinCrudPageBase<IApiScopeAppService, ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
{
    protected override async Task SetEditingEntityAsync(ApiScopeWithDetailsDto entity)
    {
        IsEditModalOpened = true;
        OnSelectedTabChanged("info");

        // The full claim-type list must be loaded before the scope's owned types can be removed
        // from it further down.
        await GetAllApiScopesClaimTypes();

        EditingApiScopeProperty = new ApiScopePropertyDto();

        EditValidationsRef?.ClearAll();
        await CheckUpdatePolicyAsync();

        // The scope is fetched again by id instead of using the passed grid row, so the form gets
        // the service's copy with details.
        var entityDto = await AppService.GetAsync(entity.Id);
        EditingEntityId = entity.Id;

        EditingEntity = MapToEditingEntity(entityDto);

        OwnedApiScopesClaimTypes = EditingEntity.UserClaims.Select(x => new AssignTabPanelItem(x.Type, x.Type)).ToList();

        // Drops available items whose Name matches an owned item. For example, available {email,
        // role} with owned {role} leaves {email}.
        AllApiScopesClaimTypes.RemoveAll(x => OwnedApiScopesClaimTypes.Any(claim => claim.Name == x.Name));

        // Re-renders with the new data before the modal opens.
        await InvokeAsync(StateHasChanged);
        await EditModal.Show();
    }

    protected override async Task SetPermissionsAsync()
    {
        await base.SetPermissionsAsync();

        HasViewChangeHistoryPermission = await AuthorizationService.IsGrantedAsync(
            "AuditLogging.ViewChangeHistory:Ixtetor.Galralin.IdentityServer.ApiScopes.ApiScope"
        );
    }
}
