/*
 * Prepares the create dialog for API resources. It flags the modal as open, clears claim types and
 * scopes left from earlier editing, loads the claim-type and scope lookups one after the other,
 * and only then hands over to the base page's create logic.
 */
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
    public partial class ApiResourcesManagement : GalralinCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
    {
        protected override async Task OpenCreateModalAsync()
        {
            IsCreateModalOpened = true;
            OnSelectedTabChanged("info");
            // Reset state left over from a previous edit, so the new resource starts with no owned
            // claim types and no scopes.
            OwnedApiResourceClaimTypes.Clear();
            EditingScopes = [];
            await GetAllIdentityClaimTypes().ConfigureAwait(false);
            await GetAllApiScopes().ConfigureAwait(false);
            // Runs last, after both lookups are filled.
            await base.OpenCreateModalAsync();
        }
        protected virtual async Task GetAllApiScopes()
        {
            await PrepareLookupsAsync().ConfigureAwait(false);
            // Rebuilds the scope options from every scope returned, pairing each display name with
            // its name.
            SelectScopeItems = (await ApiScopeAppService.GetAllListAsync().ConfigureAwait(false))
            .Select(x => new NameValue(x.DisplayName, x.Name))
            .ToList();
        }
    }
}
