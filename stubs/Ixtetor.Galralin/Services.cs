// Stand-in for the Galralin framework (the maker's, not served): localization, messages, object mapping,
// permission checks and navigation, with the registration that puts them in a service collection.
using System.Security.Claims;
using System.Text.Json;
using Ixtetor.Galralin.AspNetCore.Components.Messages;
using Ixtetor.Galralin.AspNetCore.Components.Web;
using Ixtetor.Galralin.Localization;
using Ixtetor.Galralin.ObjectMapping;
using Ixtetor.Galralin.UI.Navigation;
using Mapster;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.JSInterop;

namespace Ixtetor.Galralin.Localization
{
    /// <summary>Reads a resource type's texts from the JSON file embedded beside it (named after the type);
    /// a key with no text shows the key.</summary>
    public class JsonStringLocalizerFactory : IStringLocalizerFactory
    {
        public IStringLocalizer Create(Type resourceSource)
        {
            var name = resourceSource.Assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith($"{resourceSource.Name}.json"));
            using var stream = name == null ? null : resourceSource.Assembly.GetManifestResourceStream(name);
            return new JsonStringLocalizer(stream == null ? [] : JsonSerializer.Deserialize<Dictionary<string, string>>(stream));
        }

        public IStringLocalizer Create(string baseName, string location) => new JsonStringLocalizer([]);
    }

    public class JsonStringLocalizer(Dictionary<string, string> texts) : IStringLocalizer
    {
        public LocalizedString this[string name] =>
            texts.TryGetValue(name, out var text) ? new LocalizedString(name, text) : new LocalizedString(name, name, true);

        public LocalizedString this[string name, params object[] arguments]
        {
            get
            {
                var text = this[name];
                return new LocalizedString(name, string.Format(text.Value, arguments), text.ResourceNotFound);
            }
        }

        public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) => texts.Select(t => new LocalizedString(t.Key, t.Value));
    }
}

namespace Ixtetor.Galralin.AspNetCore.Components.Web
{
    public class GalralinBlazorMessageLocalizerHelper<T>(IStringLocalizer<T> localizer)
    {
        public string Localize(string message, IEnumerable<string> arguments) =>
            localizer[message, (arguments ?? []).Cast<object>().ToArray()];
    }
}

namespace Ixtetor.Galralin.AspNetCore.Components.Messages
{
    public interface IUiMessageService
    {
        Task Warn(string message);
        Task<bool> Confirm(string message);
    }

    /// <summary>Warns and confirms through the browser's own alert and confirm dialogs.</summary>
    public class UiMessageService(IJSRuntime jsRuntime) : IUiMessageService
    {
        public async Task Warn(string message) => await jsRuntime.InvokeVoidAsync("alert", message);

        public async Task<bool> Confirm(string message) => await jsRuntime.InvokeAsync<bool>("confirm", message);
    }
}

namespace Ixtetor.Galralin.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);

        TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
    }

    /// <summary>Hands mapping on to Mapster.</summary>
    public class MapsterObjectMapper : IObjectMapper
    {
        public TDestination Map<TSource, TDestination>(TSource source) => source.Adapt<TDestination>();

        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination) => source.Adapt(destination);
    }
}

namespace Ixtetor.Galralin.UI.Navigation
{
    public interface IUiNavigationService;

    public class UiNavigationService : IUiNavigationService;
}

namespace Microsoft.AspNetCore.Authorization
{
    /// <summary>Checks policies for the user of the current circuit or request.</summary>
    public class GalralinAuthorizationService(
        AuthenticationStateProvider authenticationStateProvider,
        IAuthorizationPolicyProvider policyProvider,
        IAuthorizationHandlerProvider handlers,
        ILogger<DefaultAuthorizationService> logger,
        IAuthorizationHandlerContextFactory contextFactory,
        IAuthorizationEvaluator evaluator,
        IOptions<AuthorizationOptions> options)
        : DefaultAuthorizationService(policyProvider, handlers, logger, contextFactory, evaluator, options)
    {
        public async Task<ClaimsPrincipal> GetCurrentPrincipalAsync() =>
            (await authenticationStateProvider.GetAuthenticationStateAsync()).User;
    }

    public static class GalralinAuthorizationServiceExtensions
    {
        public static async Task<bool> IsGrantedAsync(this IAuthorizationService authorizationService, string policyName)
        {
            var user = await ((GalralinAuthorizationService)authorizationService).GetCurrentPrincipalAsync();
            return (await authorizationService.AuthorizeAsync(user, policyName)).Succeeded;
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class GalralinServiceCollectionExtensions
    {
        public static IServiceCollection AddGalralin(this IServiceCollection services)
        {
            services.AddAuthorizationCore();
            services.Replace(ServiceDescriptor.Scoped<IAuthorizationService, GalralinAuthorizationService>());
            services.AddSingleton<IStringLocalizerFactory, JsonStringLocalizerFactory>();
            services.AddTransient(typeof(IStringLocalizer<>), typeof(StringLocalizer<>));
            services.AddTransient(typeof(GalralinBlazorMessageLocalizerHelper<>));
            services.AddScoped<IUiMessageService, UiMessageService>();
            services.AddScoped<Ixtetor.Galralin.AspNetCore.Components.Notifications.IUiNotificationService, Ixtetor.Galralin.AspNetCore.Components.Notifications.UiNotificationService>();
            services.AddSingleton<IObjectMapper, MapsterObjectMapper>();
            services.AddScoped<IUiNavigationService, UiNavigationService>();
            services.AddSingleton<Ixtetor.Galralin.PermissionManagement.PermissionGrantStore>();
            return services;
        }
    }
}
