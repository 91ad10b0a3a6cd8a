/*
 * Saves edits to an existing client on the client management page. Before saving, the scopes are
 * rebuilt from the assigned identity resources and API resource scopes. The edited view model is
 * then copied onto the entity and validated, and the entity is sent to the app service only if
 * validation passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazorise;
using Blazorise.DataGrid;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;
using Ixtetor.Galralin.UI.Navigation.Urls;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.TableColumns;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Localization;
using Ixtetor.Galralin.PermissionManagement.Blazor.Components;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    [Authorize("IdentityServer.Client")]
    public partial class ClientManagement : GalralinCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
    {
        /// <summary>
        /// Returns an empty list, so no extension columns are added to the grid.
        /// </summary>
        protected override List<TableColumn> GetExtensionTableColumns()
        {
            return new List<TableColumn>
            {

            };
        }

        /// <summary>
        /// Like the synchronous overload, this returns an empty list and adds no columns.
        /// </summary>
        protected override async ValueTask<List<TableColumn>> GetExtensionTableColumnsAsync()
        {
            return new List<TableColumn>
            {

            };
        }

        protected override async Task UpdateEntityAsync()
        {
            await FillResourceNames();
            ObjectMapper.Map(EditingClientModelView, EditingEntity);
            // Overwrites the scopes copied by the mapping with identity resource names followed by
            // every assigned API scope.
            EditingEntity.Scopes = AssignedIdentityResources.Select(x => x.Name).Concat(AssignedApiResourceScopes.SelectMany(x => x.Value)).ToArray();
            await EditValidationsRef.ValidateAll();
            await InvokeAsync(StateHasChanged);

            // Validate the data entered
            if (!await EditValidationsRef.ValidateAll())
            {
                // If the data entered is invalid, return and prompt the user to fix it if it is invalid
                return;
            }

            // Only reached when the second validation passes, so invalid input never reaches the
            // service.
            await AppService.UpdateAsync(EditingEntityId, EditingEntity!);
            await InvokeAsync(StateHasChanged);
            await OnUpdatedEntityAsync();
        }

        /// <summary>
        /// Summarize the identity and api resources into the respective fields
        /// </summary>
        protected virtual async Task FillResourceNames()
        {
            // Scopes are left unchanged when no API resources are selected.
            if (EditingClientModelView!.ApiResources != null && EditingClientModelView.ApiResources.Length != 0)
            {
                // Drops every scope owned by any assigned API resource. For example, scopes
                // ["a","b"] with one resource holding ["b","c"] become ["a"].
                EditingClientModelView.Scopes = EditingClientModelView.Scopes.Where(scope =>
                    !AssignedApiResourceScopes.Any(a => a.Value.Contains(scope))).ToArray();
                // Appends all assigned API scopes without duplicates, so the example becomes
                // ["a","b","c"].
                EditingClientModelView.Scopes = EditingClientModelView.Scopes.Concat(AssignedApiResourceScopes
                    .Where(x => x.Value.Count > 0)
                    .SelectMany(x => x.Value)).Distinct().ToArray();
            }
        }

        /// <summary>
        /// A null selection is stored as is.
        /// </summary>
        protected virtual void OnSecretTypeSelected(string? value)
        {
            ClientSecret.Type = value;
        }
    }
}
