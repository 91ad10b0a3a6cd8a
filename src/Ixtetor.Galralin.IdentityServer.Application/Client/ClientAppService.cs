/*
 * Manages clients in the shared in-memory store through the generic CRUD base, adding a text
 * filter to the list and a creation mapping that turns the create form's simpler fields into the
 * stored client's lists.
 */
using Ixtetor.Galralin.Application.Services;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Mapster;

namespace Ixtetor.Galralin.IdentityServer.Client;

public interface IClientAppService
    : ICrudAppService<ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>;

public class ClientAppService(IdentityServerStore store)
    : InMemoryCrudAppService<ClientWithDetailsDto, GetClientListInput, CreateClientDto, UpdateClientDto>(store, s => s.Clients), IClientAppService
{
    /// <summary>The filter matches the client ID, the name or the description.</summary>
    protected override bool Matches(ClientWithDetailsDto client, GetClientListInput input) =>
        new[] { client.ClientId, client.ClientName, client.Description }.Any(text => Contains(text, input.Filter));

    /// <summary>The client's callback and logout URLs become its first redirect and post-logout redirect URIs.</summary>
    protected override ClientWithDetailsDto MapToEntity(CreateClientDto input)
    {
        var client = input.Adapt<ClientWithDetailsDto>();
        // The names differ on the two sides (Secrets versus ClientSecrets), so this list is copied
        // explicitly rather than by name.
        client.ClientSecrets = input.Secrets.Adapt<List<ClientSecretDto>>();
        // Create-form claims arrive as key-value pairs and are stored as Type and Value, so Key
        // "tier" with Value "gold" becomes Type "tier", Value "gold".
        client.Claims = input.Claims.Select(c => new ClientClaimDto { Type = c.Key, Value = c.Value }).ToList();
        client.RedirectUris = string.IsNullOrWhiteSpace(input.CallbackUrl) ? [] : [input.CallbackUrl];
        client.PostLogoutRedirectUris = string.IsNullOrWhiteSpace(input.LogoutUrl) ? [] : [input.LogoutUrl];
        return client;
    }
}
