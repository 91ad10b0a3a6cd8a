/*
 * Builds the Blazor render tree for the edit form of an identity resource, writing user edits
 * straight back into EditingEntity. RenderEditFormFields is the entry point: it emits three
 * Validation blocks (name, display name, description), four Field blocks for the check options,
 * then the extension-property editor. Each text block nests Validation, Field, FieldLabel and
 * TextEdit, with a small ValidationError fragment as the editor's feedback. EditingEntity must be
 * non-null whenever this renders, because its properties are read directly to fill each editor.
 */
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Collections.Generic;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;
using Ixtetor.Galralin.IdentityServer.Localization;
using Ixtetor.Galralin.BlazoriseUI.Components.ObjectExtending;


namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class IdentityResourcesManagement
    {
        /// <summary>
        /// Sequence numbers are hard-coded so the render diff can match the same frame across
        /// renders. Keep each one constant and in increasing order within its method, or the diff
        /// may rebuild or mismatch components. The whitespace markup between siblings only keeps
        /// the spacing between rendered blocks.
        /// </summary>
        private void RenderEditFormFields(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Validation>(253);
            // LH.Localize is passed as a delegate that turns a validation message key and its
            // arguments into localized text for display.
            builder.AddComponentParameter(254, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
            builder.AddAttribute(255, "ChildContent", new RenderFragment(RenderEditNameValidation));
            builder.CloseComponent();
            builder.AddMarkupContent(270, "\r\n                                        ");

            builder.OpenComponent<Validation>(271);
            builder.AddComponentParameter(272, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
            builder.AddAttribute(273, "ChildContent", new RenderFragment(RenderEditDisplayNameValidation));
            builder.CloseComponent();
            builder.AddMarkupContent(286, "\r\n                                        ");

            builder.OpenComponent<Validation>(287);
            builder.AddComponentParameter(288, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
            builder.AddAttribute(289, "ChildContent", new RenderFragment(RenderEditDescriptionValidation));
            builder.CloseComponent();
            builder.AddMarkupContent(302, "\r\n                                        ");

            builder.OpenComponent<Field>(303);
            builder.AddAttribute(304, "ChildContent", new RenderFragment(RenderEditEnabledCheck));
            builder.CloseComponent();
            builder.AddMarkupContent(311, "\r\n                                        ");

            builder.OpenComponent<Field>(312);
            builder.AddAttribute(313, "ChildContent", new RenderFragment(RenderEditRequiredCheck));
            builder.CloseComponent();
            builder.AddMarkupContent(320, "\r\n                                        ");

            builder.OpenComponent<Field>(321);
            builder.AddAttribute(322, "ChildContent", new RenderFragment(RenderEditEmphasizeCheck));
            builder.CloseComponent();
            builder.AddMarkupContent(329, "\r\n                                        ");

            builder.OpenComponent<Field>(330);
            builder.AddAttribute(331, "ChildContent", new RenderFragment(RenderEditShowInDiscoveryDocumentCheck));
            builder.CloseComponent();
            builder.AddMarkupContent(338, "\r\n                                        ");

            // Receives the same EditingEntity instance, so extension values are edited on the
            // object the text fields update. The enum is cast to its nullable form to match the
            // parameter type, and EditModal selects the edit-modal set of properties.
            builder.OpenComponent<ExtensionProperties<UpdateIdentityResourceDto, GalralinIdentityServerResource>>(339);
            builder.AddComponentParameter(340, "Entity", EditingEntity);
            builder.AddComponentParameter(341, "LH", LH);
            builder.AddComponentParameter(342, "ModalType", (ExtensionPropertyModalType?)ExtensionPropertyModalType.EditModal);
            builder.CloseComponent();
        }

        private void RenderNameFeedback(RenderTreeBuilder builder)
        {
            // Rendered inside the TextEdit's Feedback slot, where it shows the failure message for
            // that field once validation fails.
            builder.OpenComponent<ValidationError>(269);
            builder.CloseComponent();
        }

        private void RenderDisplayNameFeedback(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ValidationError>(285);
            builder.CloseComponent();
        }

        private void RenderDescriptionFeedback(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ValidationError>(301);
            builder.CloseComponent();
        }

        private void RenderEditNameValidation(RenderTreeBuilder builder)
        {
            // The Field is the child content of the enclosing Validation, so validation state
            // applies to the label and editor inside it.
            builder.OpenComponent<Field>(256);
            builder.AddAttribute(257, "ChildContent", new RenderFragment(RenderEditNameField));
            builder.CloseComponent();
        }

        private void RenderEditNameField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(258);
            builder.AddAttribute(259, "ChildContent", new RenderFragment(RenderEditNameLabel));
            builder.CloseComponent();
            builder.AddMarkupContent(262, "\r\n                                                ");
            // Only the name editor gets Autofocus, so focus lands on it when the form opens.
            builder.OpenComponent<TextEdit>(263);
            builder.AddComponentParameter(264, "Autofocus", true);
            // Text and TextChanged together form a two-way binding. Text pushes the current value
            // into the editor, and each edit comes back through SetEditName. Without the callback,
            // typed text would never reach EditingEntity.
            builder.AddComponentParameter(265, "Text", EditingEntity.Name);
            // The callback is created with this component as its receiver, so the event is
            // dispatched through this component.
            builder.AddComponentParameter(266, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditName));
            // The expression identifies EditingEntity.Name as the bound property, so the
            // surrounding Validation can tie messages to this field.
            builder.AddComponentParameter(267, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingEntity.Name));
            builder.AddAttribute(268, "Feedback", new RenderFragment(RenderNameFeedback));
            builder.CloseComponent();
        }

        private void RenderEditNameLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(260, L["Name"].Value);
            // The trailing asterisk marks Name as required. It is the only label here that carries
            // one.
            builder.AddContent(261, " *");
        }

        private void SetEditName(string value)
        {
            // Stores the value as given, with no trimming, so empty or null input reaches the DTO
            // unchanged and is left to validation.
            EditingEntity.Name = value;
        }

        private void RenderEditDisplayNameValidation(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Field>(274);
            builder.AddAttribute(275, "ChildContent", new RenderFragment(RenderEditDisplayNameField));
            builder.CloseComponent();
        }

        private void RenderEditDisplayNameField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(276);
            builder.AddAttribute(277, "ChildContent", new RenderFragment(RenderEditDisplayNameLabel));
            builder.CloseComponent();
            builder.AddMarkupContent(279, "\r\n                                                ");
            builder.OpenComponent<TextEdit>(280);
            // Bound the same way as the name editor, but without Autofocus or a required marker.
            builder.AddComponentParameter(281, "Text", EditingEntity.DisplayName);
            builder.AddComponentParameter(282, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditDisplayName));
            builder.AddComponentParameter(283, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingEntity.DisplayName));
            builder.AddAttribute(284, "Feedback", new RenderFragment(RenderDisplayNameFeedback));
            builder.CloseComponent();
        }

        private void RenderEditDisplayNameLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(278, L["DisplayName"].Value);
        }

        private void SetEditDisplayName(string value)
        {
            // Writes the edited display name back into the DTO without changing it.
            EditingEntity.DisplayName = value;
        }

        private void RenderEditDescriptionValidation(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Field>(290);
            builder.AddAttribute(291, "ChildContent", new RenderFragment(RenderEditDescriptionField));
            builder.CloseComponent();
        }

        private void RenderEditDescriptionField(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FieldLabel>(292);
            builder.AddAttribute(293, "ChildContent", new RenderFragment(RenderEditDescriptionLabel));
            builder.CloseComponent();
            builder.AddMarkupContent(295, "\r\n                                                ");
            builder.OpenComponent<TextEdit>(296);
            // Reads the current description from EditingEntity each render, so outside changes to
            // the DTO appear on the next render.
            builder.AddComponentParameter(297, "Text", EditingEntity.Description);
            builder.AddComponentParameter(298, "TextChanged", EventCallback.Factory.Create<string>(this, SetEditDescription));
            builder.AddComponentParameter(299, "TextExpression", (System.Linq.Expressions.Expression<Func<string>>)(() => EditingEntity.Description));
            builder.AddAttribute(300, "Feedback", new RenderFragment(RenderDescriptionFeedback));
            builder.CloseComponent();
        }

        private void RenderEditDescriptionLabel(RenderTreeBuilder builder)
        {
            builder.AddContent(294, L["Description"].Value);
        }

        private void SetEditDescription(string value)
        {
            // Writes the edited description back into the DTO. Its TextExpression points at the
            // same property, so validation messages match what is stored here.
            EditingEntity.Description = value;
        }
    }
}
