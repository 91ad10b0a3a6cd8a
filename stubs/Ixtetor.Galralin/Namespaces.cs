// Stand-in for the Galralin framework (the maker's, not served): namespaces the pages import that hold nothing they use.
namespace Ixtetor.Galralin.Ddd.Application.Dtos { internal static class Namespace; }
namespace Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Routing { internal static class Namespace; }
namespace Ixtetor.Galralin.BlazoriseUI.Components { internal static class Namespace; }
namespace Ixtetor.Galralin.DependencyInjection { internal static class Namespace; }
namespace Ixtetor.Galralin.UI.Navigation.Urls { internal static class Namespace; }
namespace Ixtetor.Galralin.ObjectExtending { internal static class Namespace; }
namespace Ixtetor.Galralin.Authorization.Permissions { internal static class Namespace; }
namespace Ixtetor.Galralin.AspNetCore.Components { internal static class Namespace; }
namespace Ixtetor.Galralin.ClaimTypes { internal static class Namespace; }
namespace Blazorise.Components { internal static class Namespace; }
namespace Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Layout { internal static class Namespace; }
namespace Ixtetor.Galralin.Collections { internal static class Namespace; }
namespace Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility { internal static class Namespace; }
