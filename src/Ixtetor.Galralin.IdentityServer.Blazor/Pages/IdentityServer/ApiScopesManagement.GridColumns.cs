/*
 * Sets up the API scope grid. It adds an Edit and a Delete row action, each shown only while the
 * matching permission flag is set. It also adds the Actions, Name, DisplayName and Description
 * columns, and the Actions column shows the same action list that the first method fills.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixtetor.Galralin.AspNetCore.Components.Web;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.EntityActions;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.TableColumns;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.ApiScope;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.Localization;
using Ixtetor.Galralin.UI.Navigation;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;
public partial class ApiScopesManagement : GalralinCrudPageBase<
    IApiScopeAppService,
    ApiScopeWithDetailsDto,
    Guid,
    GetApiScopeListInput,
    CreateApiScopeDto,
    UpdateApiScopeDto>
{
    [Inject]
    private GalralinBlazorMessageLocalizerHelper<GalralinIdentityServerResource> LH { get; set; } = default!;

    protected override async ValueTask SetEntityActionsAsync()
    {
        // Each Visible lambda ignores the row and reads HasUpdatePermission or HasDeletePermission
        // at the moment it is evaluated. Clicked converts the row with As<ApiScopeWithDetailsDto>,
        // and only Delete asks for confirmation, with text from GetDeleteConfirmationMessage.
        EntityActions.Get<ApiScopesManagement>().AddRange(
        [
            new EntityAction
            {
                Text = L["Edit"],
                Visible = (data) => HasUpdatePermission,
                Clicked = async (data) => await OpenEditModalAsync(data.As<ApiScopeWithDetailsDto>()).ConfigureAwait(false)
            },
            new EntityAction
            {
                Text = L["Delete"],
                Visible = (data) => HasDeletePermission,
                Clicked = async (data) => await DeleteEntityAsync(data.As<ApiScopeWithDetailsDto>()).ConfigureAwait(false),
                ConfirmationMessage = (data) => GetDeleteConfirmationMessage(data.As<ApiScopeWithDetailsDto>())
            }
        ]);

        await base.SetEntityActionsAsync();
    }

    protected override async ValueTask SetTableColumnsAsync()
    {
        ApiScopesManagementTableColumns.AddRange(
        [
            new TableColumn { Title = L["Actions"], Actions = EntityActions.Get<ApiScopesManagement>() },
            new TableColumn { Title = L["Name"], Data = nameof(ApiScopeWithDetailsDto.Name), Sortable = true },
            new TableColumn { Title = L["DisplayName"], Data = nameof(ApiScopeWithDetailsDto.DisplayName), Sortable = true },
            new TableColumn { Title = L["Description"], Data = nameof(ApiScopeWithDetailsDto.Description), Sortable = true },
        ]);

        await base.SetTableColumnsAsync();
    }

    /// <summary>
    /// True when an owned claim type has the same Name as x; with owned [email], an item named
    /// email gives true and one named role gives false.
    /// </summary>
    private bool DisableAssignedClaimType(AssignTabPanelItem x) => OwnedApiScopesClaimTypes.Any(claim => claim.Name == x.Name);
}
