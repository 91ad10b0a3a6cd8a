using Microsoft.AspNetCore.Authorization;
using System.Collections.Generic;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize("IdentityServer.IdentityResource")]
public partial class IdentityResourcesManagement
{
}
