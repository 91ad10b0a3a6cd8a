/*
 * Renders the client list's search box as a Blazorise TextEdit two-way bound to
 * GetListInput.Filter. It shows the current Filter, and each edit flows through SetFilter back
 * into the list query.
 */
using System;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : GalralinCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput,
    CreateClientDto, UpdateClientDto>
{
    private void RenderSearchTextEdit(RenderTreeBuilder builder)
    {
        // The renderer matches frames across renders by these sequence numbers, so they must stay
        // constant and increasing.
        builder.OpenComponent<TextEdit>(21);
        builder.AddComponentParameter(22, "Placeholder", (string)L["Search"]);
        builder.AddComponentParameter(23, "Autofocus", true);
        builder.AddComponentParameter(24, "Text", GetListInput.Filter);
        builder.AddComponentParameter(25, "TextChanged",
            EventCallback.Factory.Create<string>(this,
                RuntimeHelpers.CreateInferredEventCallback<string>(this, SetFilter, GetListInput.Filter)));
        builder.AddComponentParameter(26, "TextExpression",
            (Expression<Func<string>>)(() => GetListInput.Filter));
        builder.CloseComponent();
    }

    /// <summary>
    /// This only stores the text; nothing here reloads the list.
    /// </summary>
    private void SetFilter(string value)
    {
        GetListInput.Filter = value;
    }
}
