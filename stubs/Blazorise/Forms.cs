// Stand-in for Blazorise (a paid licence, not served): inputs and DataAnnotations validation.
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Blazorise;

public class TextEdit : BaseComponent
{
    [Parameter] public string Text { get; set; }
    [Parameter] public EventCallback<string> TextChanged { get; set; }
    [Parameter] public Expression<Func<string>> TextExpression { get; set; }
    [Parameter] public bool Autofocus { get; set; }
    [Parameter] public string Placeholder { get; set; }
    [Parameter] public RenderFragment Feedback { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddMultipleAttributes(1, Attributes);
        builder.AddAttribute(2, "class", $"form-control {Class}");
        builder.AddAttribute(3, "value", Text);
        builder.AddAttribute(4, "placeholder", Placeholder);
        builder.AddAttribute(5, "autofocus", Autofocus);
        // This stub updates Text only on the change event. Blazorise's TextEdit by default updates
        // it on each key press.
        builder.AddAttribute(6, "onchange", EventCallback.Factory.CreateBinder<string>(this, TextChanged.InvokeAsync, Text));
        builder.CloseElement();
        builder.AddContent(7, Feedback);
    }
}

/// <summary>
/// The Placeholder and Autofocus inherited from TextEdit are not rendered on the textarea here,
/// while Blazorise's MemoEdit supports a placeholder.
/// </summary>
public class MemoEdit : TextEdit
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "textarea");
        builder.AddMultipleAttributes(1, Attributes);
        builder.AddAttribute(2, "class", $"form-control {Class}");
        builder.AddAttribute(3, "value", Text);
        builder.AddAttribute(4, "onchange", EventCallback.Factory.CreateBinder<string>(this, TextChanged.InvokeAsync, Text));
        builder.CloseElement();
        builder.AddContent(5, Feedback);
    }
}

public class DateEdit<TValue> : BaseComponent
{
    [Parameter] public TValue Date { get; set; }
    [Parameter] public EventCallback<TValue> DateChanged { get; set; }
    [Parameter] public Expression<Func<TValue>> DateExpression { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddMultipleAttributes(1, Attributes);
        builder.AddAttribute(2, "class", $"form-control {Class}");
        builder.AddAttribute(3, "type", "date");
        builder.AddAttribute(4, "value", (Date as IFormattable)?.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
        builder.AddAttribute(5, "onchange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, e =>
            DateChanged.InvokeAsync(BindConverter.TryConvertTo<TValue>(e.Value, System.Globalization.CultureInfo.InvariantCulture, out var date) ? date : default)));
        builder.CloseElement();
    }
}

/// <summary>A drop-down list of its <see cref="SelectItem{TValue}"/>s; with <see cref="Multiple"/>, a list of several choices.</summary>
public class Select<TValue> : BaseComponent
{
    [Parameter] public TValue SelectedValue { get; set; }
    [Parameter] public EventCallback<TValue> SelectedValueChanged { get; set; }
    [Parameter] public Expression<Func<TValue>> SelectedValueExpression { get; set; }
    [Parameter] public bool Multiple { get; set; }
    [Parameter] public IReadOnlyList<TValue> SelectedValues { get; set; }
    [Parameter] public EventCallback<IReadOnlyList<TValue>> SelectedValuesChanged { get; set; }
    [Parameter] public Expression<Func<IReadOnlyList<TValue>>> SelectedValuesExpression { get; set; }

    internal bool IsSelected(TValue value) => Multiple ? SelectedValues?.Contains(value) == true : Equals(SelectedValue, value);

    private static TValue Convert(object value) => BindConverter.TryConvertTo<TValue>(value, null, out var result) ? result : default;

    private Task OnChangeAsync(Microsoft.AspNetCore.Components.ChangeEventArgs e) => Multiple
        ? SelectedValuesChanged.InvokeAsync(((e.Value as string[]) ?? []).Select(Convert).ToList())
        : SelectedValueChanged.InvokeAsync(Convert(e.Value));

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "select");
        builder.AddMultipleAttributes(1, Attributes);
        builder.AddAttribute(2, "class", $"form-select {Class}");
        builder.AddAttribute(3, "multiple", Multiple);
        builder.AddAttribute(4, "onchange", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnChangeAsync));
        builder.OpenComponent<CascadingValue<Select<TValue>>>(5);
        builder.AddComponentParameter(6, "Value", this);
        builder.AddComponentParameter(7, "ChildContent", ChildContent);
        builder.CloseComponent();
        builder.CloseElement();
    }
}

public class SelectItem<TValue> : BaseComponent
{
    [CascadingParameter] public Select<TValue> Select { get; set; }
    [Parameter] public TValue Value { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "option");
        builder.AddAttribute(1, "value", Value?.ToString());
        builder.AddAttribute(2, "selected", Select?.IsSelected(Value) == true);
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }
}

public class NumericEdit<TValue> : BaseComponent
{
    [Parameter] public TValue Value { get; set; }
    [Parameter] public EventCallback<TValue> ValueChanged { get; set; }
    [Parameter] public Expression<Func<TValue>> ValueExpression { get; set; }
    [Parameter] public RenderFragment Feedback { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "input");
        builder.AddMultipleAttributes(1, Attributes);
        builder.AddAttribute(2, "class", $"form-control {Class}");
        builder.AddAttribute(3, "type", "number");
        builder.AddAttribute(4, "value", BindConverter.FormatValue(Value));
        builder.AddAttribute(5, "onchange", EventCallback.Factory.CreateBinder<TValue>(this, ValueChanged.InvokeAsync, Value));
        builder.CloseElement();
        builder.AddContent(6, Feedback);
    }
}

public class NumericPicker<TValue> : NumericEdit<TValue>;

public class Check<TValue> : BaseComponent
{
    [Parameter] public TValue Checked { get; set; }
    [Parameter] public EventCallback<TValue> CheckedChanged { get; set; }
    [Parameter] public Expression<Func<TValue>> CheckedExpression { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "label");
        builder.AddMultipleAttributes(1, Attributes);
        builder.AddAttribute(2, "class", $"form-check {Class}");
        builder.OpenElement(3, "input");
        builder.AddAttribute(4, "type", "checkbox");
        builder.AddAttribute(5, "checked", Checked);
        builder.AddAttribute(6, "onchange", EventCallback.Factory.CreateBinder<TValue>(this, CheckedChanged.InvokeAsync, Checked));
        builder.CloseElement();
        builder.AddContent(7, ChildContent);
        builder.CloseElement();
    }
}

/// <summary>Validates its model by its DataAnnotations and lists what fails.</summary>
public class Validations : BaseComponent
{
    [Parameter] public object Model { get; set; }
    /// <summary>
    /// ValidateOnLoad and Mode are not read, so this stub validates only when ValidateAll is
    /// called. Blazorise in its default automatic mode validates each field as its value changes.
    /// </summary>
    [Parameter] public bool ValidateOnLoad { get; set; }
    /// <summary>The Blazorise validation mode, as text (such as "ValidationMode.Auto").</summary>
    [Parameter] public string Mode { get; set; }

    private List<ValidationResult> errors = [];

    public Task ClearAll()
    {
        errors = [];
        return InvokeAsync(StateHasChanged);
    }

    public async Task<bool> ValidateAll()
    {
        errors = [];
        // This checks the whole model's DataAnnotations at once and lists every message under the
        // form. Blazorise validates through each Validation around an input and shows the message
        // at that input.
        var valid = Model == null || Validator.TryValidateObject(Model, new ValidationContext(Model), errors, true);
        await InvokeAsync(StateHasChanged);
        return valid;
    }

    protected override void BuildContent(RenderTreeBuilder builder)
    {
        builder.AddContent(3, ChildContent);
        foreach (var error in errors)
        {
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "invalid-feedback d-block");
            builder.AddContent(6, error.ErrorMessage);
            builder.CloseElement();
        }
    }
}

/// <summary>
/// This has no body, so wrapping an input in it validates nothing and MessageLocalizer is never
/// called. In Blazorise it validates the input inside it.
/// </summary>
public class Validation : BaseComponent
{
    [Parameter] public Func<string, IEnumerable<string>, string> MessageLocalizer { get; set; }
}

/// <summary>The place of a field's message; <see cref="Validations"/> lists the messages.</summary>
public class ValidationError : BaseComponent
{
    protected override string ClassNames => $"invalid-feedback {Class}";
}
