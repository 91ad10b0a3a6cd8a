using Blazorise;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using System;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : GalralinCrudPageBase<
    IClientAppService,
    ClientWithDetailsDto,
    Guid,
    GetClientListInput,
    CreateClientDto,
    UpdateClientDto>
{
}
