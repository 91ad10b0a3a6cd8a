namespace Ixtetor.Galralin.IdentityServer.Localization;

/// <summary>The module's texts, read from GalralinIdentityServerResource.json beside this file.</summary>
public class GalralinIdentityServerResource;
