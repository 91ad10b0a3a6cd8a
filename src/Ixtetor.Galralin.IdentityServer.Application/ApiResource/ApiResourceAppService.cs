using Ixtetor.Galralin.Application.Dtos;
using Ixtetor.Galralin.Application.Services;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Mapster;

namespace Ixtetor.Galralin.IdentityServer.ApiResource;

public interface IApiResourceAppService
    : ICrudAppService<ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
{
    Task<List<ApiResourceWithDetailsDto>> GetAllListAsync();
}

public class ApiResourceAppService(IdentityServerStore store) : IApiResourceAppService
{
    public Task<PagedResultDto<ApiResourceWithDetailsDto>> GetListAsync(GetApiResourceListInput input) =>
        Task.FromResult(store.GetPage(store.ApiResources, input, _ => true));

    public Task<List<ApiResourceWithDetailsDto>> GetAllListAsync() =>
        Task.FromResult(store.GetAll(store.ApiResources));

    public Task<ApiResourceWithDetailsDto> GetAsync(Guid id) => Task.FromResult(store.Get(store.ApiResources, id));

    public Task<ApiResourceWithDetailsDto> CreateAsync(CreateApiResourceDto input)
    {
        var resource = input.Adapt<ApiResourceWithDetailsDto>();
        resource.CreationTime = DateTime.Now;
        return Task.FromResult(store.Add(store.ApiResources, resource));
    }

    public Task<ApiResourceWithDetailsDto> UpdateAsync(Guid id, UpdateApiResourceDto input) =>
        Task.FromResult(store.Update(store.ApiResources, id, input));

    public Task DeleteAsync(Guid id)
    {
        store.Delete(store.ApiResources, id);
        return Task.CompletedTask;
    }
}
