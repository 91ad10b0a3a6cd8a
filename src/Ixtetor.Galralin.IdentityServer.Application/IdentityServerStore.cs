using Ixtetor.Galralin.Application.Dtos;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.ApiScope.Dtos;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;
using Mapster;

namespace Ixtetor.Galralin.IdentityServer;

/// <summary>The in-memory store of the module's configuration: what the app services save stays until the program stops.
/// Callers get copies, so nothing changes the store but its own methods.</summary>
public class IdentityServerStore
{
    public List<ApiScopeWithDetailsDto> ApiScopes { get; } = [];
    public List<IdentityResourceWithDetailsDto> IdentityResources { get; } = [];
    public List<ApiResourceWithDetailsDto> ApiResources { get; } = [];
    public List<ClientWithDetailsDto> Clients { get; } = [];

    public PagedResultDto<T> GetPage<T>(List<T> items, IPagedResultRequest input, Func<T, bool> filter)
    {
        lock (this)
        {
            var matches = items.Where(filter).ToList();
            return new PagedResultDto<T>
            {
                TotalCount = matches.Count,
                Items = matches.Skip(input.SkipCount).Take(input.MaxResultCount).Select(x => x.Adapt<T>()).ToList()
            };
        }
    }

    public List<T> GetAll<T>(List<T> items)
    {
        lock (this)
        {
            return items.Select(x => x.Adapt<T>()).ToList();
        }
    }

    public T Get<T>(List<T> items, Guid id) where T : IEntityDto<Guid>
    {
        lock (this)
        {
            return items.Single(x => x.Id == id).Adapt<T>();
        }
    }

    public T Add<T>(List<T> items, T item) where T : IEntityDto<Guid>
    {
        lock (this)
        {
            item.Id = Guid.NewGuid();
            items.Add(item);
            return item.Adapt<T>();
        }
    }

    public T Update<T>(List<T> items, Guid id, object input) where T : IEntityDto<Guid>
    {
        lock (this)
        {
            var item = items.Single(x => x.Id == id);
            input.Adapt(item, input.GetType(), typeof(T));
            return item.Adapt<T>();
        }
    }

    public void Delete<T>(List<T> items, Guid id) where T : IEntityDto<Guid>
    {
        lock (this)
        {
            items.RemoveAll(x => x.Id == id);
        }
    }
}
