namespace Ixtetor.Galralin.IdentityServer.Blazor;

/// <summary>The module's Blazor UI; the pages name it as their object-mapping context.</summary>
public class GalralinIdentityServerBlazorModule;
