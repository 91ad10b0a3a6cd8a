/*
 * Opens the API resource edit modal. It marks the modal open and resets the per-edit drafts. It
 * then reloads the resource through AppService.GetAsync and fills the owned claim types and scopes
 * from that fresh copy. Owned claims are dropped from the available list before the page
 * re-renders and the modal is shown. Each await finishes before the next step starts, so every
 * list is filled before EditModal.Show runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Ixtetor.Galralin.Application.Dtos;
using Ixtetor.Galralin.ObjectExtending;
using Ixtetor.Galralin.UI.Navigation;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.TableColumns;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Blazorise.DataGrid;
using Blazorise;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiResourcesManagement : GalralinCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto,
    Guid, GetApiResourceListInput,
    CreateApiResourceDto, UpdateApiResourceDto>
{
    protected override async Task OpenEditModalAsync(ApiResourceWithDetailsDto entity)
    {
        IsEditModalOpened = true;

        // Switch to the info tab and load the available claim types first
        OnSelectedTabChanged("info");
        await GetAllIdentityClaimTypes();

        // Reset the editing Entity
        EditingApiResourceProperty = new ApiResourcePropertyDto();
        // First() throws InvalidOperationException when SelectSecretTypeItems is empty, so that
        // list needs at least one item; the new secret draft starts on the first type.
        EditingApiResourceSecret = new ApiResourceSecretDto { Type = SelectSecretTypeItems.First().Value };

        // Name and ShowInDiscoveryDocument come from the grid row passed in, not from the copy
        // fetched below.
        EditingApiResourceName = entity.Name;
        EditingApiResourceShowInDiscoveryDocument = entity.ShowInDiscoveryDocument;

        // Reset the validations
        EditValidationsRef?.ClearAll();

        await CheckUpdatePolicyAsync();

        var result = await AppService.GetAsync(entity.Id);

        EditingEntityId = entity.Id;
        EditingEntity = MapToEditingEntity(result);

        // Load ApiResourceClaimTypes
        OwnedApiResourceClaimTypes = EditingEntity
            .UserClaims.Select(x => new AssignTabPanelItem(x.Type, x.Type)).ToList();

        await GetAllApiScopes();
        // This runs after OwnedApiResourceClaimTypes is rebuilt and removes each available item
        // whose Name is already owned; with owned [email] and available [email, role], only role
        // stays.
        AllApiResourceClaimTypes.RemoveAll(x => OwnedApiResourceClaimTypes.Any(claim => claim.Name == x.Name));

        // Load ApiResourceScopes
        EditingScopes = EditingEntity
            .Scopes.Select(x => x.Scope).ToList();

        await InvokeAsync(StateHasChanged);

        await EditModal.Show();
    }
}
