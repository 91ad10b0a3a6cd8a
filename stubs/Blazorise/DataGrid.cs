// Stand-in for Blazorise.DataGrid (a paid licence, not served): a plain table over its columns.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Blazorise.DataGrid;

/// <summary>Its columns register themselves; it renders a header row and a row for each item,
/// cascading the row's item (named "DataGridRowItem") into the cells, and a pager that asks
/// <see cref="ReadData"/> for the previous or next page.</summary>
[CascadingTypeParameter(nameof(TItem))]
public class DataGrid<TItem> : ComponentBase
{
    [Parameter] public IEnumerable<TItem> Data { get; set; }
    [Parameter] public RenderFragment DataGridColumns { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    /// <summary>
    /// Here only the pager links call ReadData, so the first page shows whatever Data holds.
    /// Blazorise's grid also calls ReadData when it first loads.
    /// </summary>
    [Parameter] public EventCallback<DataGridReadDataEventArgs<TItem>> ReadData { get; set; }
    [Parameter] public int? TotalItems { get; set; }
    [Parameter] public bool ShowPager { get; set; }
    [Parameter] public int PageSize { get; set; } = 10;
    [Parameter] public bool Responsive { get; set; }
    [Parameter] public TItem SelectedRow { get; set; }
    [Parameter] public EventCallback<TItem> SelectedRowChanged { get; set; }

    private int page = 1;
    private readonly List<DataGridColumn<TItem>> columns = [];

    internal void AddColumn(DataGridColumn<TItem> column)
    {
        columns.Add(column);
        StateHasChanged();
    }

    internal void RemoveColumn(DataGridColumn<TItem> column) => columns.Remove(column);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<DataGrid<TItem>>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(b =>
        {
            b.AddContent(4, DataGridColumns);
            b.AddContent(5, ChildContent);
        }));
        builder.CloseComponent();

        builder.OpenElement(6, "table");
        builder.AddAttribute(7, "class", "table");
        builder.OpenElement(8, "thead");
        builder.OpenElement(9, "tr");
        foreach (var column in columns.Where(c => c.Displayable))
        {
            builder.OpenElement(10, "th");
            builder.AddAttribute(11, "style", column.Width == null ? null : $"width:{column.Width}");
            builder.AddContent(12, column.Caption);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.OpenElement(13, "tbody");
        foreach (var item in Data ?? [])
        {
            builder.OpenElement(14, "tr");
            builder.AddAttribute(20, "onclick", EventCallback.Factory.Create(this, () => SelectedRowChanged.InvokeAsync(item)));
            foreach (var column in columns.Where(c => c.Displayable))
            {
                builder.OpenElement(15, "td");
                builder.OpenComponent<CascadingValue<object>>(16);
                builder.AddComponentParameter(17, "Name", "DataGridRowItem");
                builder.AddComponentParameter(18, "Value", item);
                builder.AddComponentParameter(19, "ChildContent", column.RenderCell(item));
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        if (ShowPager && TotalItems > PageSize)
        {
            // This renders only Previous and Next links. Blazorise's pager also shows numbered
            // page buttons.
            builder.OpenElement(21, "ul");
            builder.AddAttribute(22, "class", "pagination");
            BuildPageLink(builder, "Previous", page - 1, page > 1);
            BuildPageLink(builder, "Next", page + 1, page * PageSize < TotalItems);
            builder.CloseElement();
        }
    }

    private void BuildPageLink(RenderTreeBuilder builder, string text, int target, bool enabled)
    {
        builder.OpenElement(23, "li");
        builder.SetKey(text);
        builder.AddAttribute(24, "class", enabled ? "page-item" : "page-item disabled");
        if (enabled)
        {
            builder.AddAttribute(25, "onclick", EventCallback.Factory.Create(this, () => ReadPageAsync(target)));
        }
        builder.AddContent(26, text);
        builder.CloseElement();
    }

    private async Task ReadPageAsync(int target)
    {
        page = target;
        await ReadData.InvokeAsync(new DataGridReadDataEventArgs<TItem>(page, PageSize));
    }
}

public class DataGridReadDataEventArgs<TItem>(int page, int pageSize) : EventArgs
{
    public int Page { get; } = page;
    public int PageSize { get; } = pageSize;
}

/// <summary>A column: the cell shows its <see cref="DisplayTemplate"/>, or else the item's <see cref="Field"/> value.</summary>
public class DataGridColumn<TItem> : ComponentBase, IDisposable
{
    [CascadingParameter] public DataGrid<TItem> Grid { get; set; }
    [CascadingParameter(Name = "DataGridRowItem")] public object RowItem { get; set; }
    [Parameter] public string Field { get; set; }
    [Parameter] public string Caption { get; set; }
    [Parameter] public string Width { get; set; }
    /// <summary>
    /// Sortable and FilterTemplate are not read here, so headers never sort or filter. In
    /// Blazorise, clicking a sortable column's header sorts the rows.
    /// </summary>
    [Parameter] public bool Sortable { get; set; }
    [Parameter] public bool Displayable { get; set; } = true;
    [Parameter] public RenderFragment<TItem> DisplayTemplate { get; set; }
    [Parameter] public RenderFragment FilterTemplate { get; set; }

    protected override void OnInitialized()
    {
        if (RowItem == null)
        {
            Grid?.AddColumn(this);
        }
    }

    public virtual RenderFragment RenderCell(TItem item) => builder =>
    {
        if (DisplayTemplate != null)
        {
            builder.AddContent(0, DisplayTemplate(item));
        }
        else if (!string.IsNullOrEmpty(Field))
        {
            builder.AddContent(1, typeof(TItem).GetProperty(Field)?.GetValue(item));
        }
    };

    public void Dispose() => Grid?.RemoveColumn(this);
}
