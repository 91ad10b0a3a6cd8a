/*
 * A Blazor create/edit/delete page for API scopes, built on GalralinCrudPageBase, that adds
 * claim-type assignment and key/value property editing. On init it checks permissions and loads
 * every claim type. Opening the edit modal reloads that list, fetches the scope with details, and
 * moves its owned claims out of the available list. Just before create or update, the owned claim
 * list is copied into the DTO's UserClaims. The IsCreateModalOpened and IsEditModalOpened flags
 * are set before a modal is shown and cleared when it is closed or saves successfully.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Ixtetor.Galralin;
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.ClaimType;
using Ixtetor.Galralin.IdentityServer.Localization;
using Ixtetor.Galralin.AspNetCore.Components.Messages;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.TableColumns;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.PageToolbars;
using Ixtetor.Galralin.BlazoriseUI;
using Blazorise;
using BreadcrumbItem = Ixtetor.Galralin.BlazoriseUI.BreadcrumbItem;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.ApiScope")]
public partial class ApiScopesManagement : GalralinCrudPageBase<IApiScopeAppService, ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
{
    protected const string EntityTypeFullName = "Ixtetor.Galralin.IdentityServer.ApiScopes.ApiScope";

    /// <summary>
    /// Claim types offered for assignment. Opening the edit modal removes the ones the scope
    /// already owns, so the two lists share no names.
    /// </summary>
    protected List<AssignTabPanelItem> AllApiScopesClaimTypes;
    protected List<AssignTabPanelItem> OwnedApiScopesClaimTypes;

    /// <summary>
    /// Holds the key/value the user is typing for a new property. It is replaced with a fresh
    /// instance after each add and whenever the edit modal opens.
    /// </summary>
    protected ApiScopePropertyDto EditingApiScopeProperty;

    [Inject]
    protected IIdentityServerClaimTypeAppService ClaimTypeAppService { get; set; } = default!;

    [Inject]
    protected IUiMessageService UiMessageService { get; set; } = default!;

    protected bool HasViewChangeHistoryPermission { get; set; }

    protected PageToolbar Toolbar { get; } = new();

    protected List<TableColumn> ApiScopesManagementTableColumns => TableColumns.Get<ApiScopesManagement>();

    protected bool IsCreateModalOpened { get; set; }
    protected bool IsEditModalOpened { get; set; }

    public ApiScopesManagement()
    {
        // The default tab, which OpenEditModalAsync also restores.
        SelectedTab = "info";

        LocalizationResource = typeof(GalralinIdentityServerResource);
        ObjectMapperContext = typeof(GalralinIdentityServerBlazorModule);

        CreatePolicyName = "IdentityServer.ApiScope.Create";
        UpdatePolicyName = "IdentityServer.ApiScope.Update";
        DeletePolicyName = "IdentityServer.ApiScope.Delete";

        AllApiScopesClaimTypes = [];
        OwnedApiScopesClaimTypes = [];

        EditingApiScopeProperty = new();
    }

    protected string SelectedTab;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        await SetPermissionsAsync();
        await GetAllApiScopesClaimTypes();
    }

    protected override async Task OpenCreateModalAsync()
    {
        // A null policy name skips the permission check entirely.
        if (CreatePolicyName != null && !await AuthorizationService.IsGrantedAsync(CreatePolicyName))
        {
            await Message.Warn(L["YouDontHavePermissionToOpenCreateModal"]);
            return;
        }

        // The null-coalescing fallback keeps the await from failing when the validations reference
        // is not set yet.
        await (CreateValidationsRef?.ClearAll() ?? Task.CompletedTask);

        if (!Error.IsNullOrWhiteSpace())
        {
            await Message.Warn(Error!);
            return;
        }
        
        NewEntity = await MapToNewEntityAsync(new ApiScopeWithDetailsDto());
        await PrepareCreateModalAsync();
        
        // This fills NewEntity's claims from the owned list and may set Error, which is checked
        // before the modal is shown.
        await OnCreatingEntityAsync();

        if (!Error.IsNullOrWhiteSpace())
        {
            await Message.Warn(Error!);
        }
        else
        {
            IsCreateModalOpened = true;
            await CreateModal.Show();
        }
    }

    protected override async Task OnCreatedEntityAsync()
    {
        IsCreateModalOpened = false;
        await base.OnCreatedEntityAsync();
    }

    protected override Task CloseCreateModalAsync()
    {
        IsCreateModalOpened = false;
        return base.CloseCreateModalAsync();
    }

    protected override Task OnCreatingEntityAsync()
    {
        // Each assigned item's Name becomes a claim Type. Properties is reset to an empty list, so
        // a new scope starts with none.
        NewEntity.UserClaims = OwnedApiScopesClaimTypes.Select(x => new ApiScopeClaimDto { Type = x.Name }).ToList();
        NewEntity.Properties = [];
        return base.OnCreatingEntityAsync();
    }

    protected override async Task OpenEditModalAsync(ApiScopeWithDetailsDto entity)
    {
        IsEditModalOpened = true;

        OnSelectedTabChanged("info");

        // The list is reloaded first because an earlier edit may have removed entries from it.
        await GetAllApiScopesClaimTypes();
        EditingApiScopeProperty = new();

        EditValidationsRef?.ClearAll();
        await CheckUpdatePolicyAsync();

        // The scope is fetched again by Id, so the modal edits server data with details rather
        // than the table row.
        var entityWithDetails = await AppService.GetAsync(entity.Id);

        EditingEntityId = entity.Id;
        EditingEntity = MapToEditingEntity(entityWithDetails);
        OwnedApiScopesClaimTypes = EditingEntity.UserClaims.Select(x => new AssignTabPanelItem(x.Type, x.Type)).ToList();

        // For example, if all = [email, role, name] and owned = [role], all becomes [email, name].
        AllApiScopesClaimTypes.RemoveAll(x => OwnedApiScopesClaimTypes.Any(claim => claim.Name == x.Name));

        // Re-renders with the new lists before the modal is shown.
        await InvokeAsync(StateHasChanged);

        await EditModal.Show();
    }

    protected override async Task OnUpdatedEntityAsync()
    {
        IsEditModalOpened = false;
        await base.OnUpdatedEntityAsync();
        // Refreshes the page after the base update handling.
        await InvokeAsync(StateHasChanged);
    }

    protected override Task CloseEditModalAsync()
    {
        IsEditModalOpened = false;
        return base.CloseEditModalAsync();
    }

    protected virtual async Task AddEditingApiScopeProperty()
    {
        // Both key and value are required. A missing one produces a localized warning that names
        // the field.
        if (EditingApiScopeProperty.Key.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Key"].Value]);
            return;
        }

        if (EditingApiScopeProperty.Value.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Value"].Value]);
            return;
        }

        // A match needs both key and value to be equal, so the same key with a different value
        // does not count as a duplicate. The factory maps a copy of the input and then resets the
        // input, so the added item is not the instance bound to the form.
        EditingEntity.Properties.AddIfNotContains(property => EditingApiScopeProperty.Key == property.Key && EditingApiScopeProperty.Value == property.Value,
            () =>
                {
                    var item = ObjectMapper.Map<ApiScopePropertyDto, ApiScopePropertyDto>(EditingApiScopeProperty);
                    EditingApiScopeProperty = new ApiScopePropertyDto();
                    return item;
                }
        );
    }

    protected virtual void RemoveEditingApiScopeProperty(ApiScopePropertyDto apiScopeProperty)
    {
        EditingEntity.Properties.Remove(apiScopeProperty);
    }

    protected override Task OnUpdatingEntityAsync()
    {
        // Replaces the scope's claims entirely with the current owned list, so claims that were
        // unassigned in the UI are dropped.
        EditingEntity.UserClaims = OwnedApiScopesClaimTypes.Select(x => new ApiScopeClaimDto { Type = x.Name }).ToList();
        return base.OnUpdatingEntityAsync();
    }

    protected virtual void OnSelectedTabChanged(string name)
    {
        SelectedTab = name;
    }

    protected override ValueTask SetBreadcrumbItemsAsync()
    {
        // Items are added before the base call.
        BreadcrumbItems.Add(new BreadcrumbItem(L["Menu:IdentityServer"]));
        BreadcrumbItems.Add(new BreadcrumbItem(L["ApiScopes"]));
        return base.SetBreadcrumbItemsAsync();
    }

    protected override string GetDeleteConfirmationMessage(ApiScopeWithDetailsDto entity)
    {
        // The same warning is shown whatever the entity is.
        return L["ApiScopesDeletionWarningMessage"];
    }
}
