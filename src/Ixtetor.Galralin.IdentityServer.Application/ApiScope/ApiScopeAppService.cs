/*
 * Manages API scopes in the shared in-memory store through the generic CRUD base, adding a
 * case-insensitive text filter to the paged list; a blank filter lets every scope through.
 */
using Ixtetor.Galralin.Application.Services;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;

namespace Ixtetor.Galralin.IdentityServer.ApiScope;

public interface IApiScopeAppService
    : ICrudAppService<ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
{
    /// <summary>
    /// This returns the whole list, unpaged and unfiltered. The base class supplies it.
    /// </summary>
    Task<List<ApiScopeWithDetailsDto>> GetAllListAsync();
}

public class ApiScopeAppService(IdentityServerStore store)
    : InMemoryCrudAppService<ApiScopeWithDetailsDto, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>(store, s => s.ApiScopes), IApiScopeAppService
{
    /// <summary>The filter matches the name, the display name or the description.</summary>
    protected override bool Matches(ApiScopeWithDetailsDto scope, GetApiScopeListInput input) =>
        new[] { scope.Name, scope.DisplayName, scope.Description }.Any(text => Contains(text, input.Filter));
}
