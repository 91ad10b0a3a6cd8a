// Stand-in for Blazorise (a paid licence, not served): the modal dialog, rendered in place.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Blazorise;

/// <summary>Renders its content, in place, from <see cref="Show"/> until <see cref="Hide"/>.</summary>
public class Modal : BaseComponent
{
    private bool visible;

    protected override string ClassNames => $"modal-dialog {Class}";

    public Task Show()
    {
        visible = true;
        return InvokeAsync(StateHasChanged);
    }

    public Task Hide()
    {
        visible = false;
        return InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (visible)
        {
            base.BuildRenderTree(builder);
        }
    }
}

public class ModalContent : BaseComponent
{
    [Parameter] public bool Centered { get; set; }
    [Parameter] public ModalSize Size { get; set; }
    /// <summary>
    /// Centered is ignored here, and the size class is the enum name in lower case (such as
    /// modal-large). Blazorise adds a centring class and Bootstrap's short size classes such as
    /// modal-lg.
    /// </summary>
    protected override string ClassNames => $"modal-content modal-{Size.ToString().ToLowerInvariant()} {Class}";
}

public class ModalBackdrop : BaseComponent { protected override string ClassNames => $"modal-backdrop {Class}"; }
public class ModalHeader : BaseComponent { protected override string ClassNames => $"modal-header {Class}"; }
public class ModalBody : BaseComponent { protected override string ClassNames => $"modal-body {Class}"; }
public class ModalFooter : BaseComponent { protected override string ClassNames => $"modal-footer {Class}"; }
public class ModalTitle : BaseComponent { protected override string TagName => "h5"; protected override string ClassNames => $"modal-title {Class}"; }

/// <summary>A form that never submits natively: its buttons do the work.</summary>
public class Form : BaseComponent
{
    protected override string TagName => "form";

    protected override void BuildContent(RenderTreeBuilder builder)
    {
        builder.AddAttribute(4, "onsubmit", EventCallback.Factory.Create(this, () => { }));
        builder.AddEventPreventDefaultAttribute(5, "onsubmit", true);
        base.BuildContent(builder);
    }
}
