using System;
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.Localization;
using Ixtetor.Galralin.ObjectExtending;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.ApiResource")]
public partial class ApiResourcesManagement :
    GalralinCrudPageBase<
        IApiResourceAppService,
        ApiResourceWithDetailsDto,
        Guid,
        GetApiResourceListInput,
        CreateApiResourceDto,
        UpdateApiResourceDto>
{
}
