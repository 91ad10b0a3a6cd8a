using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Ixtetor.Galralin.AspNetCore.Components.Web;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.Localization;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Layout;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.PageToolbars;
using Ixtetor.Galralin.BlazoriseUI.Components;
using Ixtetor.Galralin.BlazoriseUI.Components.ObjectExtending;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.ApiResource")]
public partial class ApiResourcesManagement
{
}
