/*
 * Manages API resources in the shared in-memory store through the generic CRUD base; only creation
 * differs, stamping each new resource with a creation time.
 */
using Ixtetor.Galralin.Application.Services;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Mapster;

namespace Ixtetor.Galralin.IdentityServer.ApiResource;

public interface IApiResourceAppService
    : ICrudAppService<ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
{
    Task<List<ApiResourceWithDetailsDto>> GetAllListAsync();
}

public class ApiResourceAppService(IdentityServerStore store)
    : InMemoryCrudAppService<ApiResourceWithDetailsDto, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>(store, s => s.ApiResources), IApiResourceAppService
{
    protected override ApiResourceWithDetailsDto MapToEntity(CreateApiResourceDto input)
    {
        var resource = input.Adapt<ApiResourceWithDetailsDto>();
        // This is the server's local time. UpdateApiResourceDto has no CreationTime, so later
        // updates keep it.
        resource.CreationTime = DateTime.Now;
        return resource;
    }
}
