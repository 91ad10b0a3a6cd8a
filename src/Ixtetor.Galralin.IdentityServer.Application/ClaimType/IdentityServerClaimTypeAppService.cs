/*
 * Serves claim type names read once, on first use of the class, from a JSON string array embedded
 * in the assembly; each call returns a fresh DTO list.
 */
using System.Text.Json;
using Ixtetor.Galralin.IdentityServer.ClaimType.Dtos;

namespace Ixtetor.Galralin.IdentityServer.ClaimType
{
    public interface IIdentityServerClaimTypeAppService
    {
        Task<List<IdentityClaimTypeDto>> GetListAsync();
    }

    /// <summary>The claim types a resource can own: the standard OpenID Connect claims, shipped in claim-types.json.</summary>
    public class IdentityServerClaimTypeAppService : IIdentityServerClaimTypeAppService
    {
        private static readonly string[] Names = Read(typeof(IdentityServerClaimTypeAppService).Assembly);

        /// <summary>
        /// Single throws unless exactly one manifest resource name ends with .claim-types.json.
        /// Because this runs in a static initializer, that failure surfaces as a type
        /// initialization error.
        /// </summary>
        private static string[] Read(System.Reflection.Assembly assembly) => JsonSerializer.Deserialize<string[]>(
            assembly.GetManifestResourceStream(assembly.GetManifestResourceNames().Single(n => n.EndsWith(".claim-types.json")))!);

        public Task<List<IdentityClaimTypeDto>> GetListAsync() =>
            Task.FromResult(Names.Select(name => new IdentityClaimTypeDto { Name = name }).ToList());
    }
}

namespace Ixtetor.Galralin.IdentityServer.ClaimType.Dtos
{
    public class IdentityClaimTypeDto
    {
        public string Name { get; set; }
    }
}
