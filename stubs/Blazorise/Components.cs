// Stand-in for Blazorise (a paid licence, not served): the components the module uses, rendering plain HTML.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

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
public class Column : BaseComponent { protected override string ClassNames => $"col {Class}"; }
public class Card : BaseComponent { protected override string ClassNames => $"card {Class}"; }
public class CardHeader : BaseComponent { protected override string ClassNames => $"card-header {Class}"; }
public class CardBody : BaseComponent { protected override string ClassNames => $"card-body {Class}"; }
public class Icon : BaseComponent { protected override string TagName => "i"; }

public class Button : BaseComponent
{
    protected override string TagName => "button";
    protected override string ClassNames => Class ?? "btn";
}

public class TabPanel : BaseComponent
{
    [Parameter] public string Name { get; set; }
    protected override string ClassNames => $"tab-pane {Class}";
}
