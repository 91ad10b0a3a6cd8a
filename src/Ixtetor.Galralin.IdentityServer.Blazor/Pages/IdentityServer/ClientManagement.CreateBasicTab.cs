/*
 * Builds the create-client modal of the client management page by hand with a RenderTreeBuilder
 * instead of markup. CreateModalFormContent lays out the fields in order, and each field is a
 * chain of fragment methods: Validation, then Field, then FieldLabel plus an editor. Every editor
 * reads from and writes to the shared NewEntity through a small setter, so typed values go
 * straight into the CreateClientDto that the page base class submits. The integer sequence numbers
 * are constants that Blazor uses to match frames between renders, so each must stay fixed and
 * unique within its method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.BlazoriseUI.Components.ObjectExtending;
using Ixtetor.Galralin.AspNetCore.Components.Web;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Toolbars;
using Ixtetor.Galralin.Localization;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Ixtetor.Galralin.IdentityServer.Localization;
using Ixtetor.Galralin.PermissionManagement.Blazor.Components;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement
        : GalralinCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    /// <summary>
    /// Supplies the Localize delegate to every Validation in the form and is passed on to
    /// ExtensionProperties, so validation messages come from the IdentityServer resource.
    /// </summary>
    [Inject]
    private GalralinBlazorMessageLocalizerHelper<GalralinIdentityServerResource> LH { get; set; }

    /// <summary>
    /// Shared Feedback fragment for every editor; the ValidationError it opens shows the message of
    /// whichever Validation encloses that editor.
    /// </summary>
    private void RenderValidationErrorFeedback(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ValidationError>(0);
        builder.CloseComponent();
    }

    private void CreateModalTitleContent(RenderTreeBuilder builder)
    {
        // Calling Value turns the localized string into plain text for the modal header.
        builder.AddContent(62, L["Create"].Value);
    }

    /// <summary>
    /// Renders the form body in a fixed order: ClientId, ClientName, Description, ClientUri,
    /// LogoUri, the RequireConsent check, then extension properties. The markup strings between
    /// components are only whitespace text nodes for layout.
    /// </summary>
    private void CreateModalFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Validation>(118);
        builder.AddComponentParameter(119, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(120, "ChildContent", new RenderFragment(ClientIdValidationContent));
        builder.CloseComponent();
        builder.AddMarkupContent(135, "\r\n                                        ");
        builder.OpenComponent<Validation>(136);
        builder.AddComponentParameter(137, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(138, "ChildContent", new RenderFragment(ClientNameValidationContent));
        builder.CloseComponent();
        builder.AddMarkupContent(152, "\r\n                                        ");
        builder.OpenComponent<Validation>(153);
        builder.AddComponentParameter(154, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(155, "ChildContent", new RenderFragment(DescriptionValidationContent));
        builder.CloseComponent();
        builder.AddMarkupContent(168, "\r\n                                        ");
        builder.OpenComponent<Validation>(169);
        builder.AddComponentParameter(170, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(171, "ChildContent", new RenderFragment(ClientUriValidationContent));
        builder.CloseComponent();
        builder.AddMarkupContent(184, "\r\n                                        ");
        builder.OpenComponent<Validation>(185);
        builder.AddComponentParameter(186, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
        builder.AddAttribute(187, "ChildContent", new RenderFragment(BuildLogoUriField));
        builder.CloseComponent();
        builder.AddMarkupContent(200, "\r\n                                        ");
        // RequireConsent sits in a bare Field with no Validation around it, so no validation
        // message appears for the check.
        builder.OpenComponent<Field>(201);
        builder.AddAttribute(202, "ChildContent", new RenderFragment(BuildRequireConsentCheck));
        builder.CloseComponent();
        builder.AddMarkupContent(209, "\r\n                                        ");
        // Extension properties bind to the same NewEntity with the CreateModal type, so any extra
        // values entered land in the DTO that the standard fields fill.
        builder.OpenComponent<ExtensionProperties<CreateClientDto, GalralinIdentityServerResource>>(210);
        builder.AddComponentParameter(211, "Entity", NewEntity);
        builder.AddComponentParameter(212, "LH", LH);
        builder.AddComponentParameter(213, "ModalType", (ExtensionPropertyModalType?)ExtensionPropertyModalType.CreateModal);
        builder.CloseComponent();
    }

    private void ClientIdValidationContent(RenderTreeBuilder builder)
    {
        // Wraps the ClientId label and editor in one Field so the enclosing Validation covers
        // both.
        builder.OpenComponent<Field>(121);
        builder.AddAttribute(122, "ChildContent", new RenderFragment(ClientIdFieldContent));
        builder.CloseComponent();
    }

    private void ClientIdFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(123);
        builder.AddAttribute(124, "ChildContent", new RenderFragment(ClientIdLabelContent));
        builder.CloseComponent();
        builder.AddMarkupContent(127, "\r\n                                                ");
        builder.OpenComponent<TextEdit>(128);
        // Only the ClientId editor has Autofocus, so the cursor starts in the first field when the
        // modal opens.
        builder.AddComponentParameter(129, "Autofocus", true);
        // Text is read from NewEntity on every render, so if NewEntity is replaced with a new
        // object, the next render shows its values.
        builder.AddComponentParameter(130, "Text", NewEntity.ClientId);
        builder.AddComponentParameter(131, "TextChanged", EventCallback.Factory.Create<string>(this, SetNewClientId));
        // TextExpression names the bound property so validation can tie its rules and messages to
        // ClientId.
        builder.AddComponentParameter(132, "TextExpression", (Expression<Func<string>>)(() => NewEntity.ClientId));
        builder.AddAttribute(133, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
        builder.CloseComponent();
    }

    private void ClientIdLabelContent(RenderTreeBuilder builder)
    {
        builder.AddContent(125, (string)L["ClientId"]);
        // The trailing " *" marks the field as required in the label only. Description has no such
        // marker.
        builder.AddContent(126, " *");
    }

    private void SetNewClientId(string value)
    {
        // Stores the raw editor value with no trimming or checks; an empty or null string goes
        // into the DTO unchanged and is left for validation.
        NewEntity.ClientId = value;
    }

    private void ClientNameValidationContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(139);
        builder.AddAttribute(140, "ChildContent", new RenderFragment(ClientNameFieldContent));
        builder.CloseComponent();
    }

    private void ClientNameFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(141);
        builder.AddAttribute(142, "ChildContent", new RenderFragment(ClientNameLabelContent));
        builder.CloseComponent();
        builder.AddMarkupContent(145, "\r\n                                                ");
        // Same binding pattern as ClientId but without Autofocus.
        builder.OpenComponent<TextEdit>(146);
        builder.AddComponentParameter(147, "Text", NewEntity.ClientName);
        builder.AddComponentParameter(148, "TextChanged", EventCallback.Factory.Create<string>(this, SetNewClientName));
        builder.AddComponentParameter(149, "TextExpression", (Expression<Func<string>>)(() => NewEntity.ClientName));
        builder.AddAttribute(150, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
        builder.CloseComponent();
    }

    private void ClientNameLabelContent(RenderTreeBuilder builder)
    {
        builder.AddContent(143, (string)L["ClientName"]);
        builder.AddContent(144, " *");
    }

    private void SetNewClientName(string value)
    {
        // Writes straight into NewEntity, the same object that ExtensionProperties and the other
        // editors share.
        NewEntity.ClientName = value;
    }

    private void DescriptionValidationContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(156);
        builder.AddAttribute(157, "ChildContent", new RenderFragment(DescriptionFieldContent));
        builder.CloseComponent();
    }

    private void DescriptionFieldContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FieldLabel>(158);
        builder.AddAttribute(159, "ChildContent", new RenderFragment(DescriptionLabelContent));
        builder.CloseComponent();
        builder.AddMarkupContent(161, "\r\n                                                ");
        // MemoEdit gives Description a multi-line text area instead of the single-line TextEdit
        // used for ClientId and ClientName.
        builder.OpenComponent<MemoEdit>(162);
        builder.AddComponentParameter(163, "Text", NewEntity.Description);
        builder.AddComponentParameter(164, "TextChanged", EventCallback.Factory.Create<string>(this, SetNewDescription));
        builder.AddComponentParameter(165, "TextExpression", (Expression<Func<string>>)(() => NewEntity.Description));
        builder.AddAttribute(166, "Feedback", (RenderFragment)RenderValidationErrorFeedback);
        builder.CloseComponent();
    }

    private void DescriptionLabelContent(RenderTreeBuilder builder)
    {
        // No " *" here, unlike the ClientId and ClientName labels.
        builder.AddContent(160, (string)L["Description"]);
    }

    private void SetNewDescription(string value)
    {
        // Like the other setters, this stores the value as given; the MemoEdit has already updated
        // NewEntity before any later render reads it.
        NewEntity.Description = value;
    }

    /// <summary>
    /// ClientUri follows the same Validation-then-Field nesting, but the label and editor come from
    /// BuildClientUriFieldContent.
    /// </summary>
    private void ClientUriValidationContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Field>(172);
        builder.AddAttribute(173, "ChildContent", new RenderFragment(BuildClientUriFieldContent));
        builder.CloseComponent();
    }
}
