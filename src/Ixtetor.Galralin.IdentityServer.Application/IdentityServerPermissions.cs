using Ixtetor.Galralin.PermissionManagement;

namespace Ixtetor.Galralin.IdentityServer;

/// <summary>The module's permission names.</summary>
public static class IdentityServerPermissions
{
    public static class IdentityResources
    {
        public const string Default = "IdentityServer.IdentityResource";
    }

    /// <summary>Every permission the module defines: each resource's own, with Create, Update and Delete, and the client's ManagePermissions.</summary>
    public static IEnumerable<string> GetAll() =>
        new[] { "IdentityServer.Client", "IdentityServer.ApiResource", "IdentityServer.ApiScope", IdentityResources.Default }
            .SelectMany(resource => new[] { resource, resource + ".Create", resource + ".Update", resource + ".Delete" })
            .Append("IdentityServer.Client.ManagePermissions");
}

public class IdentityServerPermissionDefinitionProvider : IPermissionDefinitionProvider
{
    public IEnumerable<string> GetPermissionNames() => IdentityServerPermissions.GetAll();
}
