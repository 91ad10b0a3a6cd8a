/*
 * Drives an admin page for identity resources: a grid of resources, create and edit modals, and a
 * one-click action that creates standard resources. Opening the edit modal loads every claim type
 * and the chosen resource, then splits the claim types into the resource's own claims and the
 * remaining available ones. On create or update, the claims held in OwnedIdentityClaimTypes are
 * copied into the DTO's UserClaims just before saving. Properties are typed into
 * EditingIdentityResourceProperty and then moved into EditingEntity.Properties one key/value pair
 * at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixtetor.Galralin.Application.Services;
using Ixtetor.Galralin.AspNetCore.Components.Web;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.PageToolbars;
using Ixtetor.Galralin.ClaimTypes;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.ClaimType;
using Ixtetor.Galralin.IdentityServer.ClaimType.Dtos;
using Ixtetor.Galralin.IdentityServer.IdentityResource;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;
using Ixtetor.Galralin.IdentityServer.Localization;
using Blazorise;
using Blazorise.Components;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.TableColumns;
using Ixtetor.Galralin.AspNetCore.Components.Messages;
using Ixtetor.Galralin.Localization;
using Ixtetor.Galralin.PermissionManagement.Blazor.Components;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.IdentityResource")]
[Route("/identityserver/identity-resources")]
public partial class IdentityResourcesManagement
{
    protected List<AssignTabPanelItem> AllIdentityClaimTypes;
    protected List<AssignTabPanelItem> OwnedIdentityClaimTypes;
    protected IdentityResourcePropertyDto EditingIdentityResourceProperty;
    [Inject] protected IIdentityServerClaimTypeAppService ClaimTypeAppService { get; set; }
    [Inject] protected IUiMessageService UiMessageService { get; set; }
    protected PageToolbar Toolbar { get; } = new PageToolbar();
    
    /// <summary>
    /// Column definitions are looked up using this page type as the key.
    /// </summary>
    protected List<TableColumn> IdentityResourceManagementTableColumns => TableColumns.Get<IdentityResourcesManagement>();

    /// <summary>The type whose properties the grid lists as columns; it shows those it can render as text.</summary>
    protected Type GridEntityType => typeof(IdentityResourceWithDetailsDto);

    /// <summary>
    /// Reads a property's value by reflection, so the grid can show any column of GridEntityType
    /// without code specific to that column.
    /// </summary>
    protected object GetPropertyValue(object entity, System.Reflection.PropertyInfo property) => property.GetValue(entity);

    /// <summary>
    /// A new toolbar is built on every read; the Save item carries UpdatePolicyName as its
    /// Requirement.
    /// </summary>
    protected PageToolbar EditModalToolbar => new()
    {
        Items =
        [
            new() { Text = L["Cancel"], Color = Color.Secondary, OnClick = (sender, args) => CloseEditModalAsync() },
            new() { Text = L["Save"], Requirement = UpdatePolicyName, OnClick = (sender, args) => UpdateEntityAsync() }
        ]
    };

    protected bool IsCreateModalOpened { get; set; }
    protected bool IsEditModalOpened { get; set; }

    protected string SelectedTab;

    public IdentityResourcesManagement()
    {
        // Names the first tab; OpenEditModalAsync resets to this same name so each edit starts on
        // it.
        SelectedTab = "info";

        LocalizationResource = typeof(GalralinIdentityServerResource);
        ObjectMapperContext = typeof(GalralinIdentityServerBlazorModule);

        // These names cover the create, update and delete actions; the Authorize attribute on the
        // class covers only opening the page.
        CreatePolicyName = "IdentityServer.IdentityResource.Create";
        UpdatePolicyName = "IdentityServer.IdentityResource.Update";
        DeletePolicyName = "IdentityServer.IdentityResource.Delete";
        
        AllIdentityClaimTypes = new List<AssignTabPanelItem>();
        OwnedIdentityClaimTypes = new List<AssignTabPanelItem>();
        EditingIdentityResourceProperty = new IdentityResourcePropertyDto();
    }

    protected virtual async Task GetAllIdentityClaimTypes()
    {
        var list = await ClaimTypeAppService
            .GetListAsync().ConfigureAwait(false);

        // Each item is keyed by the claim type name, which also serves as its display text.
        AllIdentityClaimTypes = list.Select(x => new AssignTabPanelItem(x.Name, x.Name)).ToList();
    }

    protected override async Task CloseCreateModalAsync()
    {
        IsCreateModalOpened = false;
        await base.CloseCreateModalAsync();
    }

    protected override async Task OnCreatedEntityAsync()
    {
        await base.OnCreatedEntityAsync().ConfigureAwait(false);
    }

    protected override Task OnCreatingEntityAsync()
    {
        // Each owned item's Name becomes a claim Type, and Properties starts empty, so a new
        // resource is saved with no properties.
        NewEntity.UserClaims = OwnedIdentityClaimTypes.Select(x => new IdentityResourceClaimDto
        {
            Type = x.Name
        }).ToList();
        NewEntity.Properties = new List<IdentityResourcePropertyDto>();
        return base.OnCreatingEntityAsync();
    }

    protected virtual void OnSelectedTabChanged(string name)
    {
        SelectedTab = name;
    }

    protected virtual async Task CreateStandardResources()
    {
        // Nothing is created unless the user confirms; afterwards the grid is reloaded so the new
        // resources show before the success notice.
        if (await base.Message.Confirm(L["CreateStandardIdentityResourcesWarningMessage"]).ConfigureAwait(false))
        {
            await AppService.CreateStandardResourcesAsync().ConfigureAwait(false);
            await base.GetEntitiesAsync().ConfigureAwait(false);
            await base.Notify.Success(L["CreatedStandardIdentityResourcesSuccessfully"]).ConfigureAwait(false);
        }
    }

    protected virtual async Task AddEditingIdentityResourceProperty()
    {
        // Key and Value are both required; when either is empty the user is warned and the list is
        // left untouched.
        if (EditingIdentityResourceProperty.Key.IsNullOrEmpty())
        {
            await UiMessageService
                .Warn(L["MissingRequiredField", L["Key"].Value])
                .ConfigureAwait(false);

            return;
        }

        if (EditingIdentityResourceProperty.Value.IsNullOrEmpty())
        {
            await UiMessageService
                .Warn(L["MissingRequiredField", L["Value"].Value])
                .ConfigureAwait(false);

            return;
        }

        // A property counts as already present only when both Key and Value match, so key "a" with
        // value "1" and key "a" with value "2" are treated as different properties.
        EditingEntity.Properties.AddIfNotContains(
            predicate: property =>
                EditingIdentityResourceProperty.Key == property.Key &&
                EditingIdentityResourceProperty.Value == property.Value,
            itemFactory: () =>
            {
                //map here to get really new instance
                var property = ObjectMapper.Map<IdentityResourcePropertyDto, IdentityResourcePropertyDto>(EditingIdentityResourceProperty);
                // Resetting the editor clears the inputs and detaches them from the copy that was
                // just added.
                EditingIdentityResourceProperty = new IdentityResourcePropertyDto();
                return property;
            });
    }
    protected virtual void RemoveEditingIdentityResourceProperty(IdentityResourcePropertyDto identityResourceProperty)
    {
        // Removes the instance passed in from the resource being edited; nothing is saved until
        // Update runs.
        EditingEntity.Properties.Remove(identityResourceProperty);
    }
    protected override async Task OpenEditModalAsync(IdentityResourceWithDetailsDto entity)
    {
        IsEditModalOpened = true;
        
        OnSelectedTabChanged("info");
        // This must run before the RemoveAll below, because it replaces AllIdentityClaimTypes with
        // the full list.
        await GetAllIdentityClaimTypes().ConfigureAwait(false);
        EditingIdentityResourceProperty =  new IdentityResourcePropertyDto();
        EditValidationsRef?.ClearAll();
        await CheckUpdatePolicyAsync().ConfigureAwait(false);
        // The resource is fetched again by id instead of using the grid row, so the modal has its
        // full claims and properties.
        var entityDto = await AppService.GetAsync(entity.Id).ConfigureAwait(false);
        EditingEntityId = entity.Id;
        EditingEntity = MapToEditingEntity(entityDto);

        OwnedIdentityClaimTypes = EditingEntity.UserClaims.Select(x =>
            new AssignTabPanelItem(x.Type, x.Type)).ToList();
        
        // Removes owned claims from the available list so each claim type appears on one side
        // only; for example, all [openid, email] with owned [email] leaves available [openid].
        AllIdentityClaimTypes.RemoveAll(x =>
            OwnedIdentityClaimTypes.Any(claim => claim.Name == x.Name));
        
        // Re-renders before the modal is shown, so it opens with the loaded values.
        await InvokeAsync(StateHasChanged).ConfigureAwait(false);
        await EditModal.Show().ConfigureAwait(false);
    }
    
    
    protected override async Task OnUpdatedEntityAsync()
    {
        await base.OnUpdatedEntityAsync();
    }

    protected override async Task CloseEditModalAsync()
    {
        IsEditModalOpened = false;
        await base.CloseEditModalAsync();
    }

    protected override Task OnUpdatingEntityAsync()
    {
        // Replaces the claims mapped from the fetched resource with the current owned list, so
        // claims added or removed in the modal are what get saved.
        EditingEntity.UserClaims = OwnedIdentityClaimTypes.Select(x => new IdentityResourceClaimDto
        {
            Type = x.Name
        }).ToList();
        return base.OnUpdatingEntityAsync();
    }
}
