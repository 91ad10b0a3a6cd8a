// Stand-in for Blazorise (a paid licence, not served): the components the module uses, rendering plain HTML.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Blazorise;

/// <summary>An element with a class, child content and every unmatched attribute put on it.</summary>
public abstract class BaseComponent : ComponentBase
{
    [Parameter] public string Class { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }
    [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object> Attributes { get; set; }

    protected virtual string TagName => "div";
    protected virtual string ClassNames => Class;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, TagName);
        builder.AddMultipleAttributes(1, Attributes);
        builder.AddAttribute(2, "class", ClassNames);
        BuildContent(builder);
        builder.CloseElement();
    }

    protected virtual void BuildContent(RenderTreeBuilder builder) => builder.AddContent(3, ChildContent);
}

public class Row : BaseComponent { protected override string ClassNames => $"row {Class}"; }
public class Column : BaseComponent
{
    /// <summary>The Blazorise size expression, as text (such as "ColumnSize.Is6.OnDesktop").</summary>
    [Parameter] public string ColumnSize { get; set; }
    [Parameter] public string TextAlignment { get; set; }
    /// <summary>
    /// ColumnSize and TextAlignment add no class here, so every column renders as a plain col; in
    /// Blazorise they become responsive column and text-alignment classes.
    /// </summary>
    protected override string ClassNames => $"col {Class}";
}
public class Card : BaseComponent { protected override string ClassNames => $"card {Class}"; }
public class CardHeader : BaseComponent { protected override string ClassNames => $"card-header {Class}"; }
public class CardBody : BaseComponent { protected override string ClassNames => $"card-body {Class}"; }
/// <summary>An icon font glyph; without the font, the trash icon, which stands alone on its buttons, shows a text sign.</summary>
public class Icon : BaseComponent
{
    protected override string TagName => "i";

    protected override void BuildContent(RenderTreeBuilder builder) => builder.AddContent(3, Class?.Contains("fa-trash") == true ? "🗑" : null);
}

public class Field : BaseComponent { protected override string ClassNames => $"mb-3 {Class}"; }
public class FieldLabel : BaseComponent { protected override string TagName => "label"; }
public class Div : BaseComponent;
public class Breadcrumb : BaseComponent { protected override string TagName => "ol"; protected override string ClassNames => $"breadcrumb {Class}"; }

public class BreadcrumbItem : BaseComponent
{
    [Parameter] public bool Active { get; set; }
    protected override string TagName => "li";
    protected override string ClassNames => Active ? $"breadcrumb-item active {Class}" : $"breadcrumb-item {Class}";
}

public class BreadcrumbLink : BaseComponent
{
    [Parameter] public string To { get; set; }
    protected override string TagName => "a";

    protected override void BuildContent(RenderTreeBuilder builder)
    {
        builder.AddAttribute(4, "href", To);
        base.BuildContent(builder);
    }
}

/// <summary>
/// Margin adds no class here, and the group gets no btn-group class, while Blazorise renders
/// Buttons as a button group.
/// </summary>
public class Buttons : BaseComponent { [Parameter] public string Margin { get; set; } }
public class Feedback : BaseComponent { protected override string ClassNames => $"invalid-feedback {Class}"; }
public class Fields : BaseComponent { [Parameter] public bool Horizontal { get; set; } }
public class Addons : BaseComponent { protected override string ClassNames => $"input-group {Class}"; }
public class Addon : BaseComponent { [Parameter] public AddonType AddonType { get; set; } }
public class Heading : BaseComponent
{
    [Parameter] public HeadingSize Size { get; set; } = HeadingSize.Is3;
    protected override string TagName => $"h{(int)Size}";
}
public class Table : BaseComponent { protected override string TagName => "table"; protected override string ClassNames => $"table {Class}"; }
public class TableHeader : BaseComponent { protected override string TagName => "thead"; }
public class TableBody : BaseComponent { protected override string TagName => "tbody"; }
public class TableRow : BaseComponent { protected override string TagName => "tr"; }
public class TableHeaderCell : BaseComponent { protected override string TagName => "th"; }
public class TableRowCell : BaseComponent { protected override string TagName => "td"; }
public class Pagination : BaseComponent { protected override string TagName => "ul"; protected override string ClassNames => $"pagination {Class}"; }
public class PaginationLink : BaseComponent { protected override string TagName => "span"; protected override string ClassNames => $"page-link {Class}"; }

public class PaginationItem : BaseComponent
{
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public EventCallback Clicked { get; set; }
    protected override string TagName => "li";
    protected override string ClassNames => Disabled ? $"page-item disabled {Class}" : $"page-item {Class}";

    protected override void BuildContent(RenderTreeBuilder builder)
    {
        if (!Disabled)
        {
            builder.AddAttribute(4, "onclick", Clicked);
        }
        base.BuildContent(builder);
    }
}

public class Button : BaseComponent
{
    [Parameter] public Color Color { get; set; }
    [Parameter] public Size? Size { get; set; }
    [Parameter] public ButtonType Type { get; set; }
    [Parameter] public bool PreventDefaultOnSubmit { get; set; }
    [Parameter] public bool Loading { get; set; }
    [Parameter] public bool Disabled { get; set; }
    [Parameter] public bool Outline { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> Clicked { get; set; }

    protected override string TagName => "button";
    /// <summary>
    /// A given Class replaces the generated btn classes here, while Blazorise adds it to its own;
    /// Size adds no class in this stub.
    /// </summary>
    protected override string ClassNames => Class ?? $"btn btn-{(Outline ? "outline-" : "")}{Color.ToString().ToLowerInvariant()}";

    protected override void BuildContent(RenderTreeBuilder builder)
    {
        builder.AddAttribute(4, "type", Type == ButtonType.Submit ? "submit" : "button");
        // Loading only disables the button here, while Blazorise also shows a loading indicator.
        builder.AddAttribute(5, "disabled", Disabled || Loading);
        if (Clicked.HasDelegate)
        {
            builder.AddAttribute(6, "onclick", Clicked);
        }
        base.BuildContent(builder);
    }
}

public class CloseButton : Button
{
    protected override string ClassNames => "btn-close";
}

/// <summary>Shows its panel only while its name is the selected tab of the enclosing <see cref="Tabs"/>.</summary>
public class TabPanel : BaseComponent
{
    [Parameter] public string Name { get; set; }
    [CascadingParameter] public Tabs Tabs { get; set; }
    protected override string ClassNames => $"tab-pane {Class}";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Tabs == null || Tabs.SelectedTab == Name)
        {
            base.BuildRenderTree(builder);
        }
    }
}

public class Tab : BaseComponent
{
    [Parameter] public string Name { get; set; }
    [CascadingParameter] public Tabs Tabs { get; set; }
    protected override string TagName => "li";
    protected override string ClassNames => Tabs?.SelectedTab == Name ? "nav-link active" : "nav-link";

    protected override void BuildContent(RenderTreeBuilder builder)
    {
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create(this, () => Tabs.SelectAsync(Name)));
        base.BuildContent(builder);
    }
}

public class Tabs : ComponentBase
{
    [Parameter] public string SelectedTab { get; set; }
    [Parameter] public EventCallback<string> SelectedTabChanged { get; set; }
    [Parameter] public TabsMode Mode { get; set; }
    [Parameter] public RenderFragment Items { get; set; }
    [Parameter] public RenderFragment Content { get; set; }

    public async Task SelectAsync(string name)
    {
        SelectedTab = name;
        await SelectedTabChanged.InvokeAsync(name);
        StateHasChanged();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<Tabs>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(4, "ul");
            content.AddAttribute(5, "class", "nav nav-tabs");
            content.AddContent(6, Items);
            content.CloseElement();
            content.OpenElement(7, "div");
            content.AddAttribute(8, "class", "tab-content");
            content.AddContent(9, Content);
            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}

/// <summary>A button group whose <see cref="DropdownToggle"/> shows and hides its <see cref="DropdownMenu"/>.</summary>
public class Dropdown : BaseComponent
{
    public bool Visible { get; private set; }

    protected override string ClassNames => $"btn-group {Class}";

    internal void Toggle()
    {
        Visible = !Visible;
        StateHasChanged();
    }

    protected override void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<Dropdown>>(3);
        builder.AddComponentParameter(4, "Value", this);
        builder.AddComponentParameter(5, "ChildContent", ChildContent);
        builder.CloseComponent();
    }
}

public class DropdownToggle : BaseComponent
{
    [CascadingParameter] public Dropdown Dropdown { get; set; }
    [Parameter] public bool Split { get; set; }

    protected override string TagName => "button";
    protected override string ClassNames => $"btn dropdown-toggle {Class}";

    protected override void BuildContent(RenderTreeBuilder builder)
    {
        builder.AddAttribute(4, "type", "button");
        builder.AddAttribute(5, "onclick", EventCallback.Factory.Create(this, () => Dropdown?.Toggle()));
        base.BuildContent(builder);
    }
}

public class DropdownMenu : BaseComponent
{
    [CascadingParameter] public Dropdown Dropdown { get; set; }

    protected override string ClassNames => $"dropdown-menu show {Class}";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Dropdown?.Visible != false)
        {
            base.BuildRenderTree(builder);
        }
    }
}
