using Ixtetor.Galralin.Application.Dtos;
using Ixtetor.Galralin.Application.Services;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;
using Mapster;

namespace Ixtetor.Galralin.IdentityServer.IdentityResource;

public interface IIdentityResourceAppService
    : ICrudAppService<IdentityResourceWithDetailsDto, Guid, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
{
    Task<List<IdentityResourceWithDetailsDto>> GetAllListAsync();

    /// <summary>Adds the standard OpenID Connect identity resources that don't exist yet.</summary>
    Task CreateStandardResourcesAsync();
}

public class IdentityResourceAppService(IdentityServerStore store) : IIdentityResourceAppService
{
    /// <summary>The standard OpenID Connect scopes and their claims.</summary>
    private static readonly Dictionary<string, string[]> StandardResources = new()
    {
        ["openid"] = ["sub"],
        ["profile"] = ["name", "family_name", "given_name", "middle_name", "nickname", "preferred_username", "profile",
            "picture", "website", "gender", "birthdate", "zoneinfo", "locale", "updated_at"],
        ["email"] = ["email", "email_verified"],
        ["address"] = ["address"],
        ["phone"] = ["phone_number", "phone_number_verified"],
        ["role"] = ["role"],
    };

    public Task<PagedResultDto<IdentityResourceWithDetailsDto>> GetListAsync(GetIdentityResourceListInput input) =>
        Task.FromResult(store.GetPage(store.IdentityResources, input,
            x => Contains(x.Name, input.Name) && Contains(x.DisplayName, input.DisplayName)));

    private static bool Contains(string text, string part) =>
        string.IsNullOrWhiteSpace(part) || text?.Contains(part, StringComparison.OrdinalIgnoreCase) == true;

    public Task<List<IdentityResourceWithDetailsDto>> GetAllListAsync() =>
        Task.FromResult(store.GetAll(store.IdentityResources));

    public Task<IdentityResourceWithDetailsDto> GetAsync(Guid id) => Task.FromResult(store.Get(store.IdentityResources, id));

    public Task<IdentityResourceWithDetailsDto> CreateAsync(CreateIdentityResourceDto input) =>
        Task.FromResult(store.Add(store.IdentityResources, input.Adapt<IdentityResourceWithDetailsDto>()));

    public Task<IdentityResourceWithDetailsDto> UpdateAsync(Guid id, UpdateIdentityResourceDto input) =>
        Task.FromResult(store.Update(store.IdentityResources, id, input));

    public Task DeleteAsync(Guid id)
    {
        store.Delete(store.IdentityResources, id);
        return Task.CompletedTask;
    }

    public Task CreateStandardResourcesAsync()
    {
        lock (store)
        {
            foreach (var (name, claims) in StandardResources.Where(r => store.IdentityResources.All(x => x.Name != r.Key)))
            {
                store.Add(store.IdentityResources, new IdentityResourceWithDetailsDto
                {
                    Name = name, DisplayName = name, Enabled = true, ShowInDiscoveryDocument = true, Required = name == "openid",
                    UserClaims = claims.Select(type => new IdentityResourceClaimDto { Type = type }).ToList()
                });
            }
        }
        return Task.CompletedTask;
    }
}
