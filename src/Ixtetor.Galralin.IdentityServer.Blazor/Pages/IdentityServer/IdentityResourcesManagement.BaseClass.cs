using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Ixtetor.Galralin.AspNetCore.Components.Web;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.IdentityResource;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;
using Ixtetor.Galralin.IdentityServer.Localization;
using Ixtetor.Galralin.PermissionManagement.Blazor.Components;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.IdentityResource")]
public partial class IdentityResourcesManagement
    : GalralinCrudPageBase<IIdentityResourceAppService, IdentityResourceWithDetailsDto, Guid,
        GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
{
}
