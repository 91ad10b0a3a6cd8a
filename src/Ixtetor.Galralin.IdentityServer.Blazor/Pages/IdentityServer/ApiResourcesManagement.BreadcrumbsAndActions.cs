/*
 * Supplies the edit, breadcrumb and row-action behaviour of the API resource management page.
 * Before an update, it copies the page's selected claim types, discovery flag and scopes onto
 * EditingEntity, then hands off to the base update. Edit and Delete row actions are registered
 * with permission-based visibility.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System;
using System.Linq;
using System.Threading.Tasks;
using Ixtetor.Galralin.AspNetCore.Components.Web;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.EntityActions;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.Localization;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.ApiResource")]
public partial class ApiResourcesManagement : GalralinCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
{
    [Inject]
    private GalralinBlazorMessageLocalizerHelper<GalralinIdentityServerResource> LH { get; set; }

    protected override Task OnUpdatingEntityAsync()
    {
        // Rebuilds the claim list from the owned claim types, so a claim removed in the form is
        // dropped; owned names "email" and "role" give two ApiResourceClaimDto entries.
        EditingEntity.UserClaims =
        [
            .. OwnedApiResourceClaimTypes.Select(x => new ApiResourceClaimDto
            {
                Type = x.Name
            })
        ];

        EditingEntity.ShowInDiscoveryDocument = EditingApiResourceShowInDiscoveryDocument;

        // Each string in EditingScopes becomes one ApiResourceScopeDto, replacing the entity's
        // previous scopes.
        EditingEntity.Scopes =
        [
            .. EditingScopes.Select(x => new ApiResourceScopeDto
            {
                Scope = x
            })
        ];

        // The base call comes after the copies so that it works on the updated entity.
        return base.OnUpdatingEntityAsync();
    }

    protected virtual void OnSelectedTabChanged(string name)
    {
        SelectedTab = name;
    }

    protected bool IsSelectedUserClaim(AssignTabPanelItem x)
    {
        // Compares by Name only: an item counts as selected when any owned claim type has the same
        // name.
        return OwnedApiResourceClaimTypes.Any(claim => claim.Name == x.Name);
    }

    protected override async ValueTask SetBreadcrumbItemsAsync()
    {
        BreadcrumbItems.Add(new BreadcrumbItem(L["Menu:IdentityServer"]));
        
        BreadcrumbItems.Add(new BreadcrumbItem(L["ApiResources"]));

        await ValueTask.CompletedTask;
    }

    protected override string GetDeleteConfirmationMessage(ApiResourceWithDetailsDto entity)
    {
        // The warning text is the same for every entity; the argument is not used.
        return L["ApiResourcesDeletionWarningMessage"];
    }

    protected override ValueTask SetEntityActionsAsync()
    {
        // The Visible lambdas read the permission flags each time they are called, not once at
        // registration.
        EntityActions.Get<ApiResourcesManagement>().AddRange(
        [
            new EntityAction
            {
                Text = L["Edit"],
                Visible = (data) =>  HasUpdatePermission,
                Clicked = async (data) => await OpenEditModalAsync(data.As<ApiResourceWithDetailsDto>())
            },
            new EntityAction
            {
                Text = L["Delete"],
                Visible = (data) =>  HasDeletePermission,
                Clicked = async (data) => await DeleteEntityAsync(data.As<ApiResourceWithDetailsDto>()),
                ConfirmationMessage = (data) => GetDeleteConfirmationMessage(data.As<ApiResourceWithDetailsDto>())
            }
        ]);
        
        return base.SetEntityActionsAsync();
    }

    protected override async ValueTask SetTableColumnsAsync()
    {
        // Only calls the base; no columns are added here.
        await base.SetTableColumnsAsync();
    }
}
