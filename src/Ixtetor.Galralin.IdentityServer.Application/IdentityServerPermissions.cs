namespace Ixtetor.Galralin.IdentityServer;

/// <summary>The module's permission names.</summary>
public static class IdentityServerPermissions
{
    public static class IdentityResources
    {
        public const string Default = "IdentityServer.IdentityResource";
    }
}
