// Stand-in for Blazorise (a paid licence, not served): the modal dialog, rendered in place.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Blazorise;

/// <summary>Always renders its content: the pages decide, with their own flags, what a modal shows.</summary>
public class Modal : BaseComponent
{
    protected override string ClassNames => $"modal-dialog {Class}";

    public Task Show() => Task.CompletedTask;
    public Task Hide() => Task.CompletedTask;
}

public class ModalContent : BaseComponent
{
    [Parameter] public bool Centered { get; set; }
    [Parameter] public ModalSize Size { get; set; }
    protected override string ClassNames => $"modal-content modal-{Size.ToString().ToLowerInvariant()} {Class}";
}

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
