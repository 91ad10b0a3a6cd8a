// Stand-in for the Galralin framework (the maker's, not served): permission definitions, an in-memory store of
// permission grants, and the modal that grants a provider's permissions.
using Blazorise;
using Ixtetor.Galralin.PermissionManagement;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Ixtetor.Galralin.PermissionManagement
{
    /// <summary>A module lists the permissions it defines.</summary>
    public interface IPermissionDefinitionProvider
    {
        IEnumerable<string> GetPermissionNames();
    }

    /// <summary>The permissions granted to each provider (a provider name such as "C" for clients, and its key).</summary>
    public class PermissionGrantStore
    {
        private readonly Dictionary<(string ProviderName, string ProviderKey), HashSet<string>> grants = [];

        public HashSet<string> GetGranted(string providerName, string providerKey)
        {
            lock (grants)
            {
                return grants.TryGetValue((providerName, providerKey), out var granted) ? [.. granted] : [];
            }
        }

        public void SetGranted(string providerName, string providerKey, IEnumerable<string> permissions)
        {
            lock (grants)
            {
                grants[(providerName, providerKey)] = [.. permissions];
            }
        }
    }
}

namespace Ixtetor.Galralin.PermissionManagement.Blazor.Components
{
    /// <summary>Lists the defined permissions with a check for each granted one; Save stores the checks.</summary>
    public class PermissionManagementModal : ComponentBase
    {
        [Inject] protected IEnumerable<IPermissionDefinitionProvider> DefinitionProviders { get; set; }
        [Inject] protected PermissionGrantStore GrantStore { get; set; }

        private string providerName;
        private string providerKey;
        private HashSet<string> granted;

        public Task OpenAsync(string providerName, string providerKey)
        {
            this.providerName = providerName;
            this.providerKey = providerKey;
            granted = GrantStore.GetGranted(providerName, providerKey);
            return InvokeAsync(StateHasChanged);
        }

        private void Close() => granted = null;

        private void Save()
        {
            GrantStore.SetGranted(providerName, providerKey, granted);
            Close();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (granted == null)
            {
                return;
            }
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "modal-dialog permission-management");
            builder.OpenElement(2, "h5");
            builder.AddContent(3, $"Permissions - {providerKey}");
            builder.CloseElement();
            foreach (var permission in DefinitionProviders.SelectMany(p => p.GetPermissionNames()))
            {
                builder.OpenElement(4, "label");
                builder.SetKey(permission);
                builder.OpenElement(5, "input");
                builder.AddAttribute(6, "type", "checkbox");
                builder.AddAttribute(7, "checked", granted.Contains(permission));
                builder.AddAttribute(8, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e =>
                {
                    if (e.Value is true) granted.Add(permission); else granted.Remove(permission);
                }));
                builder.CloseElement();
                builder.AddContent(9, permission);
                builder.CloseElement();
            }
            builder.OpenComponent<Button>(10);
            builder.AddComponentParameter(11, "Color", Color.Secondary);
            builder.AddComponentParameter(12, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
            builder.AddComponentParameter(13, "ChildContent", (RenderFragment)(b => b.AddContent(14, "Cancel")));
            builder.CloseComponent();
            builder.OpenComponent<Button>(15);
            builder.AddComponentParameter(16, "Color", Color.Primary);
            builder.AddComponentParameter(17, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            builder.AddComponentParameter(18, "ChildContent", (RenderFragment)(b => b.AddContent(19, "Save")));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}
