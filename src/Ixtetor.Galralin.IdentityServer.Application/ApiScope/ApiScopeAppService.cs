using Ixtetor.Galralin.Application.Dtos;
using Ixtetor.Galralin.Application.Services;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;
using Mapster;

namespace Ixtetor.Galralin.IdentityServer.ApiScope;

public interface IApiScopeAppService
    : ICrudAppService<ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
{
    Task<List<ApiScopeWithDetailsDto>> GetAllListAsync();
}

public class ApiScopeAppService(IdentityServerStore store) : IApiScopeAppService
{
    public Task<PagedResultDto<ApiScopeWithDetailsDto>> GetListAsync(GetApiScopeListInput input) =>
        Task.FromResult(store.GetPage(store.ApiScopes, input, x => Matches(x, input.Filter)));

    private static bool Matches(ApiScopeWithDetailsDto scope, string filter) =>
        string.IsNullOrWhiteSpace(filter)
        || new[] { scope.Name, scope.DisplayName, scope.Description }.Any(text => text?.Contains(filter, StringComparison.OrdinalIgnoreCase) == true);

    public Task<List<ApiScopeWithDetailsDto>> GetAllListAsync() =>
        Task.FromResult(store.GetAll(store.ApiScopes));

    public Task<ApiScopeWithDetailsDto> GetAsync(Guid id) => Task.FromResult(store.Get(store.ApiScopes, id));

    public Task<ApiScopeWithDetailsDto> CreateAsync(CreateApiScopeDto input) => Task.FromResult(store.Add(store.ApiScopes, input.Adapt<ApiScopeWithDetailsDto>()));

    public Task<ApiScopeWithDetailsDto> UpdateAsync(Guid id, UpdateApiScopeDto input) => Task.FromResult(store.Update(store.ApiScopes, id, input));

    public Task DeleteAsync(Guid id)
    {
        store.Delete(store.ApiScopes, id);
        return Task.CompletedTask;
    }
}
