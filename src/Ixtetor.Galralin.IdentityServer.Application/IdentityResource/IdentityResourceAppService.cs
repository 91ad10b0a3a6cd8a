/*
 * Manages identity resources in the shared in-memory store through the generic CRUD base,
 * filtering the list by name and display name, and can seed the standard OpenID Connect resources
 * that are missing by name.
 */
using Ixtetor.Galralin.Application.Services;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;

namespace Ixtetor.Galralin.IdentityServer.IdentityResource;

public interface IIdentityResourceAppService
    : ICrudAppService<IdentityResourceWithDetailsDto, Guid, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
{
    Task<List<IdentityResourceWithDetailsDto>> GetAllListAsync();

    /// <summary>Adds the standard OpenID Connect identity resources that don't exist yet.</summary>
    Task CreateStandardResourcesAsync();
}

public class IdentityResourceAppService(IdentityServerStore store)
    : InMemoryCrudAppService<IdentityResourceWithDetailsDto, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>(store, s => s.IdentityResources), IIdentityResourceAppService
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

    /// <summary>The filter matches the name and the display name.</summary>
    protected override bool Matches(IdentityResourceWithDetailsDto resource, GetIdentityResourceListInput input) =>
        Contains(resource.Name, input.Name) && Contains(resource.DisplayName, input.DisplayName);

    /// <summary>
    /// The check and the adds run under one lock on the store. Add takes the same lock again, which
    /// a C# lock allows on the same thread. So no other caller can add a resource between the check
    /// and the add. A second call adds nothing.
    /// </summary>
    public Task CreateStandardResourcesAsync()
    {
        lock (Store)
        {
            // Names match exactly and case-sensitively, so an existing "Profile" does not stop
            // "profile" from being added.
            foreach (var (name, claims) in StandardResources.Where(r => Store.IdentityResources.All(x => x.Name != r.Key)))
            {
                // Only openid is marked required. Add gives each resource a fresh Id.
                Add(new IdentityResourceWithDetailsDto
                {
                    Name = name, DisplayName = name, Enabled = true, ShowInDiscoveryDocument = true, Required = name == "openid",
                    UserClaims = claims.Select(type => new IdentityResourceClaimDto { Type = type }).ToList()
                });
            }
        }
        return Task.CompletedTask;
    }
}
