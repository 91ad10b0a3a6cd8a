// Stand-in for the Galralin framework (the maker's, not served): the page header and toolbars, and the
// components of the list and the forms (row actions, submit button, object-extension properties).
using System.Reflection;
using Blazorise;
using Blazorise.DataGrid;
using Ixtetor.Galralin.AspNetCore.Components.Messages;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.PageToolbars;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Toolbars;
using Ixtetor.Galralin.BlazoriseUI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Toolbars
{
    public enum ToolbarButtonType { Create, Default }

    public class ToolbarButtonItem
    {
        public int RowNumber { get; set; }
        public ToolbarButtonType ButtonType { get; set; }
        /// <summary>The permission a user needs to see the button; none when null.</summary>
        public string Requirement { get; set; }
        public string Text { get; set; }
        public Color Color { get; set; } = Color.Primary;
        public Func<object, EventArgs, Task> OnClick { get; set; }
    }

    public class ToolbarItemList : List<ToolbarButtonItem>
    {
        public int GetCurrentLastRowNumber() => Count == 0 ? 0 : this.Max(i => i.RowNumber);
    }
}

namespace Ixtetor.Galralin.AspNetCore.Components.Web.Theming
{
    /// <summary>Renders a toolbar's buttons that the user may see. A click runs on the component that made the
    /// button's handler, so that component renders again.</summary>
    public class GalralinPageToolbar : ComponentBase
    {
        [Inject] protected IAuthorizationService AuthorizationService { get; set; }
        [Parameter] public PageToolbar Toolbar { get; set; }

        private List<ToolbarButtonItem> visible = [];

        protected override async Task OnParametersSetAsync()
        {
            visible = [];
            foreach (var item in Toolbar?.Items ?? [])
            {
                if (item.Requirement == null || await AuthorizationService.IsGrantedAsync(item.Requirement))
                {
                    visible.Add(item);
                }
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            foreach (var item in visible)
            {
                builder.OpenComponent<Button>(0);
                builder.AddComponentParameter(1, "Color", item.Color);
                builder.AddComponentParameter(2, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(item.OnClick.Target ?? this, args => item.OnClick(this, args)));
                builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(b => b.AddContent(4, item.Text)));
                builder.CloseComponent();
            }
        }
    }

    public class GalralinPageHeader : ComponentBase
    {
        [Parameter] public string Title { get; set; }
        [Parameter] public List<Ixtetor.Galralin.BlazoriseUI.BreadcrumbItem> BreadcrumbItems { get; set; }
        [Parameter] public PageToolbar Toolbar { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "page-header");
            builder.OpenElement(2, "h1");
            builder.AddContent(3, Title);
            builder.CloseElement();
            builder.OpenElement(4, "nav");
            builder.AddContent(5, string.Join(" / ", (BreadcrumbItems ?? []).Select(i => i.Text)));
            builder.CloseElement();
            builder.OpenComponent<GalralinPageToolbar>(6);
            builder.AddComponentParameter(7, "Toolbar", Toolbar);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}

namespace Ixtetor.Galralin.BlazoriseUI.Components
{
    /// <summary>A grid column whose cells render the row actions given as its child content.</summary>
    public class EntityActionsColumn<TItem> : DataGridEntityActionsColumn<TItem>
    {
        [Parameter] public string Discriminator { get; set; }
        [Parameter] public RenderFragment<TItem> ChildContent { get; set; }

        public override RenderFragment RenderCell(TItem item) => ChildContent?.Invoke(item);
    }

    /// <summary>A row action's button; with a confirmation message, it runs only once the user confirms.</summary>
    public class EntityAction<TItem> : ComponentBase
    {
        [Inject] protected IUiMessageService Message { get; set; }
        [Parameter] public string Text { get; set; }
        [Parameter] public bool Visible { get; set; } = true;
        [Parameter] public EventCallback Clicked { get; set; }
        [Parameter] public Func<string> ConfirmationMessage { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!Visible)
            {
                return;
            }
            builder.OpenComponent<Button>(0);
            builder.AddComponentParameter(1, "Class", "btn btn-sm btn-outline-primary me-1");
            builder.AddComponentParameter(2, "Clicked", EventCallback.Factory.Create<MouseEventArgs>(this, RunAsync));
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(b => b.AddContent(4, Text)));
            builder.CloseComponent();
        }

        private async Task RunAsync()
        {
            if (ConfirmationMessage == null || await Message.Confirm(ConfirmationMessage()))
            {
                await Clicked.InvokeAsync();
            }
        }
    }

    public class EntityActions<TItem> : GalralinEntityActions<TItem>;

    public class GalralinCreateButton : Button
    {
        protected override void BuildContent(RenderTreeBuilder builder)
        {
            builder.AddAttribute(4, "type", "button");
            builder.AddAttribute(5, "onclick", Clicked);
            builder.AddContent(6, ChildContent ?? (b => b.AddContent(7, "New")));
        }
    }

    /// <summary>The row actions given as its child content.</summary>
    public class GalralinEntityActions<TItem> : ComponentBase
    {
        [Parameter] public Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.EntityActions.EntityActionDictionary EntityActions { get; set; }
        [Parameter] public DataGridEntityActionsColumn<TItem> EntityActionsColumn { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
    }

    public class GalralinEntityAction<TItem> : EntityAction<TItem>;

    public class SubmitButton : Button
    {
        [Parameter] public EventCallback Click { get; set; }
        [Parameter] public bool Block { get; set; }
        [Parameter] public string Form { get; set; }

        protected override string ClassNames => Block ? "btn btn-primary w-100" : "btn btn-primary";

        protected override void BuildContent(RenderTreeBuilder builder)
        {
            builder.AddAttribute(4, "type", "submit");
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create(this, async () =>
            {
                await Click.InvokeAsync();
                await Clicked.InvokeAsync();
            }));
            builder.AddContent(6, ChildContent ?? (b => b.AddContent(7, "Save")));
        }
    }
}

namespace Ixtetor.Galralin.BlazoriseUI.Components.ObjectExtending
{
    public enum ExtensionPropertyModalType { CreateModal, EditModal }

    /// <summary>The inputs of a DTO's extension properties. The module defines none, so there is nothing to render.</summary>
    public class ExtensionProperties<TEntity, TResourceType> : ComponentBase
    {
        [Parameter] public TEntity Entity { get; set; }
        [Parameter] public AspNetCore.Components.Web.GalralinBlazorMessageLocalizerHelper<TResourceType> LH { get; set; }
        [Parameter] public ExtensionPropertyModalType? ModalType { get; set; }
    }

    /// <summary>The selector of a DTO's extension properties. The module defines none, so there is nothing to render.</summary>
    public class GalralinExtensibleFormPropertySelector<TResourceType, TEntityDto> : ComponentBase;

    /// <summary>The values of a record's extension properties. The module defines none, so there is nothing to render.</summary>
    public class GalralinExtensibleFormPropertyView : ComponentBase
    {
        [Parameter] public object Record { get; set; }
    }
}

namespace Ixtetor.Galralin.Utils
{
    public static class PropertyInfoExtensions
    {
        /// <summary>The property's [Display] or [DisplayName] name, else its own name.</summary>
        public static string GetDisplayName(this PropertyInfo property) =>
            property.GetCustomAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>()?.Name
            ?? property.GetCustomAttribute<System.ComponentModel.DisplayNameAttribute>()?.DisplayName
            ?? property.Name;

        /// <summary>Whether the type has a property of that name whose value a grid cell can show as text.</summary>
        public static bool HasProperty(this Type type, string name) =>
            type.GetProperty(name)?.PropertyType is { } t
            && (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Guid) || t == typeof(DateTime) || Nullable.GetUnderlyingType(t) != null);
    }
}

namespace Ixtetor.Galralin.AspNetCore.Components.Notifications
{
    public interface IUiNotificationService
    {
        Task Success(string message);
    }

    /// <summary>Notifies through the browser's own alert dialog.</summary>
    public class UiNotificationService(Microsoft.JSInterop.IJSRuntime jsRuntime) : IUiNotificationService
    {
        public async Task Success(string message) => await Microsoft.JSInterop.JSRuntimeExtensions.InvokeVoidAsync(jsRuntime, "alert", message);
    }
}
