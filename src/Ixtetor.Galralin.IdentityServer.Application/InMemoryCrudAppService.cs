/*
 * Each derived service passes a selector that picks its list from the shared store, and may
 * override the filter and the creation mapping. Every read and write holds a lock on the store
 * object itself, so all services over that store serialise against each other. New entities get
 * their Id in Add, whatever the input mapping set.
 */
using Ixtetor.Galralin.Application.Dtos;
using Ixtetor.Galralin.Application.Services;
using Mapster;

namespace Ixtetor.Galralin.IdentityServer;

/// <summary>The CRUD operations of an app service over one list of the in-memory store. Callers get copies,
/// so nothing changes the store but these methods, each under the store's lock.</summary>
public abstract class InMemoryCrudAppService<TEntityDto, TGetListInput, TCreateInput, TUpdateInput>(
    IdentityServerStore store, Func<IdentityServerStore, List<TEntityDto>> selectItems)
    : ICrudAppService<TEntityDto, Guid, TGetListInput, TCreateInput, TUpdateInput>
    where TEntityDto : IEntityDto<Guid>
    where TGetListInput : IPagedResultRequest
{
    protected IdentityServerStore Store => store;
    private List<TEntityDto> Items => selectItems(store);

    /// <summary>Whether the list's filter lets the entity through; all do by default.</summary>
    protected virtual bool Matches(TEntityDto entity, TGetListInput input) => true;

    /// <summary>
    /// A blank part matches anything. Otherwise a null text never matches, and the test ignores
    /// case, so Contains("Web Client", "client") is true.
    /// </summary>
    protected static bool Contains(string text, string part) =>
        string.IsNullOrWhiteSpace(part) || text?.Contains(part, StringComparison.OrdinalIgnoreCase) == true;

    public Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input)
    {
        lock (store)
        {
            // Filtering runs before paging, so TotalCount counts all matches, not the page. With
            // 25 matches, SkipCount 20 and MaxResultCount 10, the page holds 5 items and
            // TotalCount is 25.
            var matches = Items.Where(x => Matches(x, input)).ToList();
            return Task.FromResult(new PagedResultDto<TEntityDto>
            {
                TotalCount = matches.Count,
                Items = matches.Skip(input.SkipCount).Take(input.MaxResultCount).Select(x => x.Adapt<TEntityDto>()).ToList()
            });
        }
    }

    public Task<List<TEntityDto>> GetAllListAsync()
    {
        lock (store)
        {
            return Task.FromResult(Items.Select(x => x.Adapt<TEntityDto>()).ToList());
        }
    }

    public Task<TEntityDto> GetAsync(Guid id)
    {
        lock (store)
        {
            // Single throws when no entity has this id.
            return Task.FromResult(Items.Single(x => x.Id == id).Adapt<TEntityDto>());
        }
    }

    public Task<TEntityDto> CreateAsync(TCreateInput input) => Task.FromResult(Add(MapToEntity(input)));

    /// <summary>The stored entity a create input makes.</summary>
    protected virtual TEntityDto MapToEntity(TCreateInput input) => input.Adapt<TEntityDto>();

    protected TEntityDto Add(TEntityDto entity)
    {
        lock (store)
        {
            entity.Id = Guid.NewGuid();
            Items.Add(entity);
            return entity.Adapt<TEntityDto>();
        }
    }

    public Task<TEntityDto> UpdateAsync(Guid id, TUpdateInput input)
    {
        lock (store)
        {
            var entity = Items.Single(x => x.Id == id);
            // The input's members are mapped onto the stored entity in place. Members the update
            // type lacks, such as Id, keep their values.
            input.Adapt(entity);
            return Task.FromResult(entity.Adapt<TEntityDto>());
        }
    }

    public Task DeleteAsync(Guid id)
    {
        lock (store)
        {
            // An unknown id removes nothing and raises no error, unlike Get and Update, which
            // throw.
            Items.RemoveAll(x => x.Id == id);
            return Task.CompletedTask;
        }
    }
}
