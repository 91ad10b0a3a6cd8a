// Stand-in for the Galralin framework (the maker's, not served): namespaces the pages import that hold nothing they use.
namespace Ixtetor.Galralin.Ddd.Application.Dtos { internal static class Namespace; }
namespace Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility { internal static class Namespace; }
namespace Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Routing { internal static class Namespace; }
namespace Ixtetor.Galralin.BlazoriseUI.Components { internal static class Namespace; }
namespace Ixtetor.Galralin.DependencyInjection { internal static class Namespace; }
namespace Ixtetor.Galralin.PermissionManagement.Blazor.Components { internal static class Namespace; }
