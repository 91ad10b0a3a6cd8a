using Ixtetor.Galralin.Application.Dtos;
using Ixtetor.Galralin.Application.Services;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Mapster;

namespace Ixtetor.Galralin.IdentityServer.Client;

public interface IClientAppService
    : ICrudAppService<ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>;

public class ClientAppService(IdentityServerStore store) : IClientAppService
{
    public Task<PagedResultDto<ClientWithDetailsDto>> GetListAsync(GetClientListInput input) =>
        Task.FromResult(store.GetPage(store.Clients, input, x => Matches(x, input.Filter)));

    private static bool Matches(ClientWithDetailsDto client, string filter) =>
        string.IsNullOrWhiteSpace(filter)
        || new[] { client.ClientId, client.ClientName, client.Description }.Any(text => text?.Contains(filter, StringComparison.OrdinalIgnoreCase) == true);

    public Task<ClientWithDetailsDto> GetAsync(Guid id) => Task.FromResult(store.Get(store.Clients, id));

    /// <summary>Creates the client; its callback and logout URLs become its first redirect and post-logout redirect URIs.</summary>
    public Task<ClientWithDetailsDto> CreateAsync(CreateClientDto input)
    {
        var client = input.Adapt<ClientWithDetailsDto>();
        client.ClientSecrets = input.Secrets.Adapt<List<ClientSecretDto>>();
        client.Claims = input.Claims.Select(c => new ClientClaimDto { Type = c.Key, Value = c.Value }).ToList();
        client.RedirectUris = string.IsNullOrWhiteSpace(input.CallbackUrl) ? [] : [input.CallbackUrl];
        client.PostLogoutRedirectUris = string.IsNullOrWhiteSpace(input.LogoutUrl) ? [] : [input.LogoutUrl];
        return Task.FromResult(store.Add(store.Clients, client));
    }

    public Task<ClientWithDetailsDto> UpdateAsync(Guid id, UpdateClientDto input) => Task.FromResult(store.Update(store.Clients, id, input));

    public Task DeleteAsync(Guid id)
    {
        store.Delete(store.Clients, id);
        return Task.CompletedTask;
    }
}
