// Stand-in for the Galralin framework (the maker's, not served): entity actions, table columns, the page toolbar,
// breadcrumbs and the components that render them.
using Blazorise;
using Ixtetor.Galralin.AspNetCore.Components.Messages;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.EntityActions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.EntityActions
{
    public class EntityAction
    {
        public string Text { get; set; }
        public Func<object, bool> Visible { get; set; }
        public Func<object, Task> Clicked { get; set; }
        public Func<object, string> ConfirmationMessage { get; set; }
    }

    /// <summary>The actions of each page type.</summary>
    public class EntityActionDictionary : Dictionary<string, List<EntityAction>>
    {
        public List<EntityAction> Get<T>() => TryGetValue(typeof(T).FullName!, out var list) ? list : this[typeof(T).FullName!] = [];
    }
}

namespace Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.TableColumns
{
    public class TableColumn
    {
        public string Title { get; set; }
        public string Data { get; set; }
        public List<EntityAction> Actions { get; set; }
        public bool Sortable { get; set; }
        public string Width { get; set; }
        public string Component { get; set; }
    }

    /// <summary>The table columns of each page type.</summary>
    public class TableColumnDictionary : Dictionary<string, List<TableColumn>>
    {
        public List<TableColumn> Get<T>() => TryGetValue(typeof(T).FullName!, out var list) ? list : this[typeof(T).FullName!] = [];
    }
}

namespace Ixtetor.Galralin.AspNetCore.Components.Web.Theming.PageToolbars
{
    public class PageToolbar
    {
        public Toolbars.ToolbarItemList Items { get; set; } = [];
    }
}

namespace Ixtetor.Galralin.AspNetCore.Components.Web
{
    public static class ComponentConverter
    {
        /// <summary>Renders the component whose type has the given assembly-qualified name.</summary>
        public static RenderFragment GetComponent(string typeName) => builder =>
        {
            builder.OpenComponent(0, Type.GetType(typeName, true)!);
            builder.CloseComponent();
        };
    }
}

namespace Ixtetor.Galralin.BlazoriseUI
{
    public class BreadcrumbItem(string text)
    {
        public string Text { get; set; } = text;
    }

    public enum ColumnButtonType { Dropdown, TextDropdown, Buttons }
    public enum ButtonSize { Default, Small, Large }
    public enum ButtonShape { Default, Circle }

    /// <summary>A search button.</summary>
    public class OnSearch : Button
    {
        [Parameter] public ButtonShape Shape { get; set; }
    }

    /// <summary>In a grid row, renders a button for each visible entity action of the row's item and asks
    /// for the action's confirmation before it runs it.</summary>
    public class DataGridEntityActionsColumn<TItem> : Blazorise.DataGrid.DataGridColumn<TItem>
    {
        [Inject] protected IUiMessageService Message { get; set; }
        [Parameter] public bool Visible { get; set; } = true;
        [Parameter] public List<EntityAction> EntityActions { get; set; }
        [Parameter] public ColumnButtonType EntityActionsColumnButtonType { get; set; }
        [Parameter] public ButtonSize EntityActionsColumnButtonSize { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (RowItem == null || !Visible || EntityActions == null)
            {
                return;
            }
            foreach (var action in EntityActions.Where(a => a.Visible?.Invoke(RowItem) ?? true))
            {
                builder.OpenComponent<Button>(0);
                builder.AddComponentParameter(1, "Class", "btn btn-sm btn-outline-primary me-1");
                builder.AddComponentParameter(2, "Clicked", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => RunAsync(action)));
                builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(b => b.AddContent(4, action.Text)));
                builder.CloseComponent();
            }
        }

        private async Task RunAsync(EntityAction action)
        {
            var confirmation = action.ConfirmationMessage?.Invoke(RowItem);
            if (confirmation == null || await Message.Confirm(confirmation))
            {
                await action.Clicked(RowItem);
            }
        }
    }
}
