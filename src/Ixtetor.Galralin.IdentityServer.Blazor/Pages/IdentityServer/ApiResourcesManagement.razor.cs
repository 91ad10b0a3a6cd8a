/*
 * Blazor page for managing API resources, built on a generic CRUD page base whose hooks it
 * overrides. The constructor sets the localization resource, mapping context and per-action policy
 * names, and seeds the editing buffers. Before an entity is created, its user claims are rebuilt
 * from the owned claim-type list. Secrets and properties are typed into one buffer each, checked
 * for empty fields, and appended to the edited entity only when no equal entry exists; after an
 * add the buffer is reset. The create and edit modal flags are set in the created and updated
 * hooks and cleared in the close overrides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Ixtetor.Galralin.Application.Dtos;
using Ixtetor.Galralin.AspNetCore.Components.Messages;
using Ixtetor.Galralin.AspNetCore.Components.Web;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.TableColumns;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.PageToolbars;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.BlazoriseUI.Components;
using Ixtetor.Galralin.Collections;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.ClaimType;
using Ixtetor.Galralin.IdentityServer.Localization;
using Ixtetor.Galralin.PermissionManagement.Blazor.Components;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.ApiResource")]
[Route("/identityserver/api-resources")]
public partial class ApiResourcesManagement : GalralinCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
{
    [Inject] 
    protected IIdentityServerClaimTypeAppService ClaimTypeAppService { get; set; }

    [Inject] 
    protected IApiScopeAppService ApiScopeAppService { get; set; }

    [Inject] 
    protected IUiMessageService UiMessageService { get; set; }
    
    /// <summary>
    /// Filled by GetAllIdentityClaimTypes; each item carries the claim type's name.
    /// </summary>
    protected List<AssignTabPanelItem> AllApiResourceClaimTypes;
    /// <summary>
    /// Only the Name of each item is read, when the new entity's user claims are built.
    /// </summary>
    protected List<AssignTabPanelItem> OwnedApiResourceClaimTypes;
    /// <summary>
    /// Single input buffers that AddEditingApiResourceProperty and AddEditingSecret read and
    /// replace after a successful add.
    /// </summary>
    protected ApiResourcePropertyDto EditingApiResourceProperty;
    protected ApiResourceSecretDto EditingApiResourceSecret;
    protected List<NameValue> SelectSecretTypeItems;
    protected string SelectedTab;
    protected List<NameValue> SelectScopeItems = [];
    protected IReadOnlyList<string> EditingScopes;
    protected string EditingApiResourceName;
    protected bool EditingApiResourceShowInDiscoveryDocument;

    protected PageToolbar Toolbar { get; } = new PageToolbar();

    protected List<TableColumn> ApiResourcesManagementTableColumns => TableColumns.Get<ApiResourcesManagement>();
    
    protected bool IsCreateModalOpened { get; set; }
    protected bool IsEditModalOpened { get; set; }

    public ApiResourcesManagement()
    {
        SelectedTab = "info";
            LocalizationResource = typeof(GalralinIdentityServerResource);
            ObjectMapperContext = typeof(GalralinIdentityServerBlazorModule);

            CreatePolicyName = "IdentityServer.ApiResource.Create";
            UpdatePolicyName = "IdentityServer.ApiResource.Update";
            DeletePolicyName = "IdentityServer.ApiResource.Delete";

            // The first entry's value is the default secret type, used here and on every buffer
            // reset.
            SelectSecretTypeItems =
            [
                new("Shared Secret", "SharedSecret"),
                new("X509 Thumbprint", "X509Thumbprint")
            ];

            AllApiResourceClaimTypes = [];
            OwnedApiResourceClaimTypes = [];

            EditingApiResourceProperty = new ApiResourcePropertyDto();
            // Starting with a type set means the Type check in AddEditingSecret passes unless the
            // user clears it.
            EditingApiResourceSecret = new ApiResourceSecretDto
            {
                Type = SelectSecretTypeItems.First().Value,
            };
            EditingScopes = new List<string>();
    }

    protected override async Task OnInitializedAsync()
    {
        // The base initialization runs before permissions are set.
        await base.OnInitializedAsync();

        await SetPermissionsAsync();
    }

    protected virtual async Task GetAllIdentityClaimTypes()
    {
        var identityClaimTypes = await ClaimTypeAppService.GetListAsync().ConfigureAwait(false);

        // The claim name is passed as both arguments of each panel item.
        AllApiResourceClaimTypes = identityClaimTypes
            .Select(x => new AssignTabPanelItem(x.Name, x.Name))
            .ToList();
    }

    protected override Task OnCreatedEntityAsync()
    {
        IsCreateModalOpened = true;
        return base.OnCreatedEntityAsync();
    }

    protected override async Task CloseCreateModalAsync()
    {
        // Validation state is cleared before the flag drops and the base close runs.
        await ClearNewEntityValidationsAsync().ConfigureAwait(false);
        IsCreateModalOpened = false;
        await base.CloseCreateModalAsync();
    }

    protected override Task OnCreatingEntityAsync()
    {
        // Replaces any existing UserClaims with one claim per owned item, so an empty owned list
        // yields an empty claim list.
        NewEntity.UserClaims = OwnedApiResourceClaimTypes
            .Select(x => new ApiResourceClaimDto
            {
                Type = x.Name
            })
            .ToList();

        return base.OnCreatingEntityAsync();
    }

    protected override Task OnUpdatedEntityAsync()
    {
        IsEditModalOpened = true;
        return base.OnUpdatedEntityAsync();
    }

    protected override async Task CloseEditModalAsync()
    {
        await ClearEditingEntityValidationsAsync().ConfigureAwait(false);
        IsEditModalOpened = false;
        await base.CloseEditModalAsync();
    }

    protected virtual async Task AddEditingSecret()
    {
        // Type is checked before Value; the first empty field raises a warning and the method
        // returns without touching the entity.
        if (EditingApiResourceSecret.Type.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Type"].Value]).ConfigureAwait(false);
            return;
        }

        if (EditingApiResourceSecret.Value.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Value"].Value]).ConfigureAwait(false);
            return;
        }

        // The factory runs only when no secret has the same Type and Value. It adds the mapped
        // result and resets the buffer to the default type. For example, adding SharedSecret "abc"
        // twice makes the second call find a match, so nothing is added and the buffer keeps its
        // input.
        EditingEntity.Secrets.AddIfNotContains(x =>
                x.Type == EditingApiResourceSecret.Type &&
                x.Value == EditingApiResourceSecret.Value,
            () =>
            {
                var secret = ObjectMapper.Map<ApiResourceSecretDto, ApiResourceSecretDto>(EditingApiResourceSecret);

                EditingApiResourceSecret = new ApiResourceSecretDto
                {
                    Type = SelectSecretTypeItems.First().Value,
                };

                return secret;
            });
    }

    protected virtual void RemoveEditingSecret(ApiResourceSecretDto secret)
    {
        // Removes the given entry from the edited entity's secrets.
        EditingEntity.Secrets.Remove(secret);
    }

    protected virtual async Task AddEditingApiResourceProperty()
    {
        if (EditingApiResourceProperty.Key.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Key"].Value]).ConfigureAwait(false);
            return;
        }

        if (EditingApiResourceProperty.Value.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Value"].Value]).ConfigureAwait(false);
            return;
        }

        // A duplicate needs both Key and Value to match, so the same key with a different value is
        // added as a new property.
        EditingEntity.Properties.AddIfNotContains(
            property => EditingApiResourceProperty.Key == property.Key && EditingApiResourceProperty.Value == property.Value,
            () =>
            {
                var property = ObjectMapper.Map<ApiResourcePropertyDto, ApiResourcePropertyDto>(EditingApiResourceProperty);
                // Resetting only happens inside the factory, so on a duplicate the typed key and
                // value stay in the form.
                EditingApiResourceProperty = new ApiResourcePropertyDto();

                return property;
            });
    }

    protected virtual void RemoveEditingApiResourceProperty(ApiResourcePropertyDto apiResourceProperty)
    {
        // Removes the given entry from the edited entity's properties.
        EditingEntity.Properties.Remove(apiResourceProperty);
    }
}
