/*
 * Sets up the identity-resource CRUD page, which is restricted by the
 * "IdentityServer.IdentityResource" policy. Each override adds entries specific to this page and
 * then calls the base implementation. The result is two breadcrumb entries and Edit and Delete row
 * actions, each gated by its permission flag.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Ixtetor.Galralin.AspNetCore.Components.Web;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.EntityActions;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.IdentityResource;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;
using Ixtetor.Galralin.IdentityServer.Localization;
using Ixtetor.Galralin;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.IdentityResource")]
public partial class IdentityResourcesManagement :
    GalralinCrudPageBase<
            IIdentityResourceAppService,
            IdentityResourceWithDetailsDto,
            Guid,
            GetIdentityResourceListInput,
            CreateIdentityResourceDto,
            UpdateIdentityResourceDto>
{
    [Inject]
    private GalralinBlazorMessageLocalizerHelper<GalralinIdentityServerResource> LH { get; set; }

    protected override ValueTask SetBreadcrumbItemsAsync()
    {
        // The section entry is added before the page entry, so the breadcrumb trail reads from
        // general to specific.
        BreadcrumbItems.Add(new BreadcrumbItem(L["Menu:IdentityServer"]));
        BreadcrumbItems.Add(new BreadcrumbItem(L["IdentityResources"]));

        return base.SetBreadcrumbItemsAsync();
    }

    /// <summary>
    /// The text is the same for every entity, and the Delete action's ConfirmationMessage calls
    /// this method, so changing it changes that prompt.
    /// </summary>
    protected override string GetDeleteConfirmationMessage(IdentityResourceWithDetailsDto entity)
    {
        return L["IdentityResourcesDeletionWarningMessage"];
    }

    protected override ValueTask SetEntityActionsAsync()
    {
        // The actions are registered under this page type, and each handler casts the row data to
        // IdentityResourceWithDetailsDto before passing it on.
        EntityActions.Get<IdentityResourcesManagement>()
            .AddRange(new EntityAction[]
            {
                new()
                {
                    // Visible is a lambda, so the permission flag is read each time visibility is
                    // checked rather than captured once.
                    Text = L["Edit"],
                    Visible = (data) => HasUpdatePermission,
                    Clicked = async (data) => await OpenEditModalAsync(data.As<IdentityResourceWithDetailsDto>()).ConfigureAwait(false)
                },
                new()
                {
                    Text = L["Delete"],
                    Visible = (data) => HasDeletePermission,
                    Clicked = async (data) => await DeleteEntityAsync(data.As<IdentityResourceWithDetailsDto>()).ConfigureAwait(false),
                    ConfirmationMessage = (data) => GetDeleteConfirmationMessage(data.As<IdentityResourceWithDetailsDto>())
                }
            });

        return base.SetEntityActionsAsync();
    }

    /// <summary>
    /// This override only awaits the base version and adds no columns of its own.
    /// </summary>
    protected override async ValueTask SetTableColumnsAsync()
    {
        await base.SetTableColumnsAsync().ConfigureAwait(false);
    }
}
