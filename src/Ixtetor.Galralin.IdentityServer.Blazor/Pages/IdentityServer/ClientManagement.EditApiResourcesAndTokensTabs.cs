/*
 * Renders two sections of the client edit page: an API resources picker that places each resource
 * in AllApiResources into an "Assigned" or an "Available" card, and a tokens section of fields
 * bound to EditingEntity. Which card a resource lands in depends only on whether its entry in
 * AssignedApiResourceScopes has any scopes. Every assignment change, from either card, goes
 * through OnSelectedApiResourceScopesChangedAsync with the resource name and the new scope list.
 * Token fields bind two ways through Value, ValueChanged and ValueExpression, and small setter
 * methods write user input back onto EditingEntity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Ixtetor.Galralin.IdentityServer.Localization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Blazorise;
using Ixtetor.Galralin.AspNetCore.Components.Web;
using Ixtetor.Galralin.BlazoriseUI;
using Blazorise.DataGrid;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    public partial class ClientManagement : GalralinCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
    {
        /// <summary>
        /// Builds a heading and a two-column row: the left card lists resources with at least one
        /// assigned scope, and the right card lists the rest. Both cards test the same
        /// AssignedApiResourceScopes entry, one with Any() and the other with !Any(), so each
        /// resource shows in exactly one card on a given render. The integer arguments are render
        /// sequence numbers that Blazor's diff uses to match frames between renders, so they are
        /// fixed literals and stay unique within the method.
        /// </summary>
        private void RenderApiResources(RenderTreeBuilder __builder) {
            __builder.OpenElement(1088, "h2");
            __builder.AddContent(1089, L["ApiResources"]);
            __builder.CloseElement();
            __builder.AddMarkupContent(1090, "\r\n                                    ");
            __builder.OpenComponent<Blazorise.Row>(1091);
            __builder.AddAttribute(1092, "ChildContent", (RenderFragment)((__builder2) => {
                __builder2.OpenComponent<Blazorise.Column>(1093);
                __builder2.AddComponentParameter(1094, "size", "_6");
                __builder2.AddAttribute(1095, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Blazorise.Card>(1096);
                    __builder3.AddAttribute(1097, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<Blazorise.CardHeader>(1098);
                        __builder4.AddAttribute(1099, "ChildContent", (RenderFragment)((__builder5) => {
                            __builder5.AddContent(1100, L["Assigned"]);
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(1101, "\r\n                                                ");
                        __builder4.OpenComponent<Blazorise.CardBody>(1102);
                        __builder4.AddComponentParameter(1103, "Class", "custom-body");
                        __builder4.AddAttribute(1104, "ChildContent", (RenderFragment)((__builder5) => {
                            // A resource counts as assigned when its scope list has any item. For
                            // example, "api1" with scopes [read, write] and assigned [read]
                            // renders here, with only read selected in its menu.
                            foreach (var apiResource in AllApiResources) {
                                if (AssignedApiResourceScopes[apiResource.Name].Any()) {
                                    __builder5.OpenComponent<Blazorise.Dropdown>(1105);
                                    __builder5.AddAttribute(1106, "ChildContent", (RenderFragment)((__builder6) => {
                                        __builder6.OpenComponent<Blazorise.Button>(1107);
                                        __builder6.AddComponentParameter(1108, "Class", "btn btn-block btn-primary btn-sm mb-2 mt-0 text-truncate text-start");
                                        // The main button passes null rather than a list as the
                                        // new selection. What null means is left to
                                        // OnSelectedApiResourceScopesChangedAsync. The
                                        // right-pointing arrow points toward the Available card,
                                        // which sits in the right column.
                                        __builder6.AddComponentParameter(1109, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSelectedApiResourceScopesChangedAsync(apiResource.Name, null)));
                                        __builder6.AddAttribute(1110, "ChildContent", (RenderFragment)((__builder7) => {
                                            __builder7.OpenComponent<Blazorise.Icon>(1111);
                                            __builder7.AddComponentParameter(1112, "Class", "fa-arrow-right");
                                            __builder7.CloseComponent();
                                            __builder7.AddContent(1113, " ");
                                            // Falls back to the technical name when DisplayName is
                                            // null or empty. For example, DisplayName "" with Name
                                            // "api1" shows "api1".
                                            __builder7.AddContent(1114, apiResource.DisplayName.IsNullOrEmpty() ? apiResource.Name : apiResource.DisplayName);
                                        }
                                        ));
                                        __builder6.CloseComponent();
                                        __builder6.AddMarkupContent(1115, "\r\n                                                                ");
                                        // Split renders the caret as a separate part next to the
                                        // button, so clicking the resource name and opening the
                                        // scope menu are different actions.
                                        __builder6.OpenComponent<Blazorise.DropdownToggle>(1116);
                                        __builder6.AddComponentParameter(1117, "Class", "btn-primary btn-sm mb-2 mt-0");
                                        __builder6.AddComponentParameter(1118, "Split", true);
                                        __builder6.CloseComponent();
                                        __builder6.AddMarkupContent(1119, "\r\n                                                                ");
                                        __builder6.OpenComponent<Blazorise.DropdownMenu>(1120);
                                        __builder6.AddAttribute(1121, "ChildContent", (RenderFragment)((__builder7) => {
                                            // Lets the user choose any subset of this resource's
                                            // scopes. Each change sends the full selected list,
                                            // not a delta. The lambda captures the foreach
                                            // variable apiResource, which C# gives a fresh copy
                                            // per iteration, so each menu reports changes for its
                                            // own resource.
                                            __builder7.OpenComponent<Blazorise.Select<string>>(1122);
                                            // TypeCheck only checks the argument type against
                                            // IReadOnlyList<string> at compile time; at run time
                                            // the value passes through unchanged.
                                            __builder7.AddComponentParameter(1123, "SelectedValues", RuntimeHelpers.TypeCheck<IReadOnlyList<string>>(AssignedApiResourceScopes[apiResource.Name]));
                                            __builder7.AddComponentParameter(1124, "SelectedValuesChanged", RuntimeHelpers.TypeCheck<EventCallback<IReadOnlyList<string>>>(EventCallback.Factory.Create<IReadOnlyList<string>>(this, (IReadOnlyList<string> values) => OnSelectedApiResourceScopesChangedAsync(apiResource.Name, values))));
                                            __builder7.AddComponentParameter(1125, "Multiple", true);
                                            __builder7.AddAttribute(1126, "ChildContent", (RenderFragment)((__builder8) => {
                                                // One option per scope of the resource, with the
                                                // option's value and its visible text both set to
                                                // scope.Scope.
                                                foreach (var scope in apiResource.Scopes) {
                                                    __builder8.OpenComponent<Blazorise.SelectItem<string>>(1127);
                                                    __builder8.AddComponentParameter(1128, "Value", scope.Scope);
                                                    __builder8.AddAttribute(1129, "ChildContent", (RenderFragment)((__builder9) => {
                                                        __builder9.AddContent(1130, scope.Scope);
                                                    }
                                                    ));
                                                    __builder8.CloseComponent();
                                                }
                                            }
                                            ));
                                            __builder7.CloseComponent();
                                        }
                                        ));
                                        __builder6.CloseComponent();
                                    }
                                    ));
                                    __builder5.CloseComponent();
                                }
                            }
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(1131, "\r\n                                        ");
                __builder2.OpenComponent<Blazorise.Column>(1132);
                __builder2.AddComponentParameter(1133, "size", "_6");
                __builder2.AddAttribute(1134, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<Blazorise.Card>(1135);
                    __builder3.AddAttribute(1136, "ChildContent", (RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<Blazorise.CardHeader>(1137);
                        __builder4.AddAttribute(1138, "ChildContent", (RenderFragment)((__builder5) => {
                            __builder5.AddContent(1139, L["Available"]);
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(1140, "\r\n                                                ");
                        __builder4.OpenComponent<Blazorise.CardBody>(1141);
                        __builder4.AddComponentParameter(1142, "Class", "custom-body");
                        __builder4.AddAttribute(1143, "ChildContent", (RenderFragment)((__builder5) => {
                            // Lists only resources that have no assigned scopes, which is the
                            // exact complement of the Assigned card's condition.
                            foreach (var apiResource in AllApiResources) {
                                if (!AssignedApiResourceScopes[apiResource.Name].Any()) {
                                    __builder5.OpenComponent<Blazorise.Button>(1144);
                                    __builder5.AddComponentParameter(1145, "Class", "btn btn-block btn-outline-primary btn-sm mb-2 mt-0 text-truncate text-start");
                                    // Clicking assigns every scope the resource defines, in the
                                    // resource's own order. For example, scopes [read, write] send
                                    // ["read", "write"]. A resource that defines no scopes sends
                                    // an empty list.
                                    __builder5.AddComponentParameter(1146, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnSelectedApiResourceScopesChangedAsync(apiResource.Name, apiResource.Scopes.Select(x => x.Scope).ToList())));
                                    __builder5.AddAttribute(1147, "ChildContent", (RenderFragment)((__builder6) => {
                                        __builder6.OpenComponent<Blazorise.Icon>(1148);
                                        __builder6.AddComponentParameter(1149, "Class", "fa-arrow-left");
                                        __builder6.CloseComponent();
                                        __builder6.AddContent(1150, " ");
                                        __builder6.AddContent(1151, apiResource.DisplayName.IsNullOrEmpty() ? apiResource.Name : apiResource.DisplayName);
                                    }
                                    ));
                                    __builder5.CloseComponent();
                                }
                            }
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }

        /// <summary>
        /// Lays out the token settings in a fixed order. Fields that take a typed value are wrapped
        /// in Validation with LH.Localize as the message localizer. Check boxes sit in a plain
        /// Field with no Validation. Gaps in this method's sequence numbers, such as 1161 to 1174,
        /// are the ranges taken by the child render methods (1162 to 1173 for the access token
        /// lifetime), so numbers stay unique across the whole page.
        /// </summary>
        private void RenderTokens(RenderTreeBuilder __builder) {
            __builder.OpenElement(1156, "h3");
            __builder.AddContent(1157, L["Tokens"]);
            __builder.CloseElement();
            __builder.AddMarkupContent(1158, "\r\n                                        ");
            __builder.OpenComponent<Blazorise.Validation>(1159);
            __builder.AddComponentParameter(1160, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
            // A method group cast to RenderFragment, so each field's markup lives in its own
            // method. Rendering the fragment calls that method with the child builder.
            __builder.AddAttribute(1161, "ChildContent", (RenderFragment)RenderAccessTokenLifetimeValidation);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1174, "\r\n                                        ");
            __builder.OpenComponent<Blazorise.Validation>(1175);
            __builder.AddComponentParameter(1176, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
            __builder.AddAttribute(1177, "ChildContent", (RenderFragment)RenderAccessTokenTypeValidation);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1190, "\r\n                                        ");
            __builder.OpenComponent<Blazorise.Validation>(1191);
            __builder.AddComponentParameter(1192, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
            __builder.AddAttribute(1193, "ChildContent", (RenderFragment)RenderConsentLifetimeField);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1206, "\r\n                                        ");
            __builder.OpenComponent<Blazorise.Validation>(1207);
            __builder.AddComponentParameter(1208, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
            __builder.AddAttribute(1209, "ChildContent", (RenderFragment)RenderPairWiseSubjectSaltField);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1222, "\r\n                                        ");
            __builder.OpenComponent<Blazorise.Field>(1223);
            // The JWT ID check box has no Validation wrapper, so no validation message can show
            // for it here.
            __builder.AddAttribute(1224, "ChildContent", (RenderFragment)RenderIncludeJwtIdCheck);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1231, "\r\n                                        ");
            __builder.OpenComponent<Blazorise.Validation>(1232);
            __builder.AddComponentParameter(1233, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
            __builder.AddAttribute(1234, "ChildContent", (RenderFragment)RenderUserSsoLifetimeField);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1247, "\r\n                                        ");
            __builder.OpenComponent<Blazorise.Validation>(1248);
            __builder.AddComponentParameter(1249, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
            __builder.AddAttribute(1250, "ChildContent", (RenderFragment)RenderUserCodeTypeField);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1263, "\r\n                                        ");
            __builder.OpenComponent<Blazorise.Validation>(1264);
            __builder.AddComponentParameter(1265, "MessageLocalizer", new Func<string, IEnumerable<string>, string>(LH.Localize));
            __builder.AddAttribute(1266, "ChildContent", (RenderFragment)RenderDeviceCodeLifetimeField);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1279, "\r\n                                        ");
            __builder.OpenComponent<Blazorise.Field>(1280);
            __builder.AddAttribute(1281, "ChildContent", (RenderFragment)RenderRequirePkceCheck);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1288, "\r\n                                        ");
            __builder.OpenComponent<Blazorise.Field>(1289);
            __builder.AddAttribute(1290, "ChildContent", (RenderFragment)RenderRequireClientSecretCheck);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1297, "\r\n                                        ");
            __builder.OpenComponent<Blazorise.Field>(1298);
            __builder.AddAttribute(1299, "ChildContent", (RenderFragment)RenderAllowAccessTokensViaBrowserCheck);
            __builder.CloseComponent();
        }

        /// <summary>
        /// Puts the lifetime field inside a Field, so the enclosing Validation has a single input
        /// and label group to attach its result to.
        /// </summary>
        private void RenderAccessTokenLifetimeValidation(RenderTreeBuilder __builder) {
            __builder.OpenComponent<Blazorise.Field>(1162);
            __builder.AddAttribute(1163, "ChildContent", (RenderFragment)RenderAccessTokenLifetimeField);
            __builder.CloseComponent();
        }

        /// <summary>
        /// Renders the label and a numeric picker bound to EditingEntity.AccessTokenLifetime. Value
        /// supplies the current number, ValueChanged writes edits back, and ValueExpression names
        /// the property being bound.
        /// </summary>
        private void RenderAccessTokenLifetimeField(RenderTreeBuilder __builder) {
            __builder.OpenComponent<Blazorise.FieldLabel>(1164);
            __builder.AddAttribute(1165, "ChildContent", (RenderFragment)RenderAccessTokenLifetimeLabel);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1167, "\r\n                                                ");
            __builder.OpenComponent<Blazorise.NumericPicker<int>>(1168);
            __builder.AddComponentParameter(1169, "Value", RuntimeHelpers.TypeCheck<int>(EditingEntity.AccessTokenLifetime));
            // CreateInferredEventCallback wraps SetAccessTokenLifetime. The current value is
            // passed only so the int type can be inferred. Because the callback's receiver is this
            // page, a change runs the setter and then re-renders the page, so the picker shows the
            // stored value.
            __builder.AddComponentParameter(1170, "ValueChanged", RuntimeHelpers.TypeCheck<EventCallback<int>>(EventCallback.Factory.Create<int>(this, RuntimeHelpers.CreateInferredEventCallback<int>(this, SetAccessTokenLifetime, EditingEntity.AccessTokenLifetime))));
            // The expression identifies the bound property, so validation can find the rules and
            // messages for AccessTokenLifetime instead of judging the number alone.
            __builder.AddComponentParameter(1171, "ValueExpression", RuntimeHelpers.TypeCheck<Expression<Func<int>>>(() => EditingEntity.AccessTokenLifetime));
            // Feedback holds a ValidationError, which shows the message from the surrounding
            // Validation under the picker when the value fails.
            __builder.AddAttribute(1172, "Feedback", (RenderFragment)((__builder2) => {
                __builder2.OpenComponent<Blazorise.ValidationError>(1173);
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }

        /// <summary>
        /// Supplies the label text through the localizer, so the caption follows the current
        /// culture.
        /// </summary>
        private void RenderAccessTokenLifetimeLabel(RenderTreeBuilder __builder) {
            __builder.AddContent(1166, L["AccessTokenLifetime"]);
        }

        /// <summary>
        /// Stores whatever integer the picker reports, with no range check here. Limits are
        /// expected to come from the Validation wrapper.
        /// </summary>
        private void SetAccessTokenLifetime(int __value) {
            EditingEntity.AccessTokenLifetime = __value;
        }

        /// <summary>
        /// Same wrapping as the lifetime field: a Field inside Validation, so the access token type
        /// input gets its own validation result.
        /// </summary>
        private void RenderAccessTokenTypeValidation(RenderTreeBuilder __builder) {
            __builder.OpenComponent<Blazorise.Field>(1178);
            __builder.AddAttribute(1179, "ChildContent", (RenderFragment)RenderAccessTokenTypeField);
            __builder.CloseComponent();
        }

        /// <summary>
        /// AccessTokenType is edited as a plain integer in a numeric picker, so the user enters the
        /// raw numeric code rather than choosing a named option. Binding, change callback and
        /// feedback follow the same pattern as the lifetime field.
        /// </summary>
        private void RenderAccessTokenTypeField(RenderTreeBuilder __builder) {
            __builder.OpenComponent<Blazorise.FieldLabel>(1180);
            __builder.AddAttribute(1181, "ChildContent", (RenderFragment)RenderAccessTokenTypeLabel);
            __builder.CloseComponent();
            __builder.AddMarkupContent(1183, "\r\n                                                ");
            __builder.OpenComponent<Blazorise.NumericPicker<int>>(1184);
            __builder.AddComponentParameter(1185, "Value", RuntimeHelpers.TypeCheck<int>(EditingEntity.AccessTokenType));
            // Wraps SetAccessTokenType the same way as the lifetime callback. The current value is
            // there only for type inference, and a change triggers a page re-render.
            __builder.AddComponentParameter(1186, "ValueChanged", RuntimeHelpers.TypeCheck<EventCallback<int>>(EventCallback.Factory.Create<int>(this, RuntimeHelpers.CreateInferredEventCallback<int>(this, SetAccessTokenType, EditingEntity.AccessTokenType))));
            __builder.AddComponentParameter(1187, "ValueExpression", RuntimeHelpers.TypeCheck<Expression<Func<int>>>(() => EditingEntity.AccessTokenType));
            __builder.AddAttribute(1188, "Feedback", (RenderFragment)((__builder2) => {
                __builder2.OpenComponent<Blazorise.ValidationError>(1189);
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }

        /// <summary>
        /// Localized caption for the access token type field.
        /// </summary>
        private void RenderAccessTokenTypeLabel(RenderTreeBuilder __builder) {
            __builder.AddContent(1182, L["AccessTokenType"]);
        }

        /// <summary>
        /// Writes the picked integer straight onto EditingEntity, with no mapping or check here.
        /// </summary>
        private void SetAccessTokenType(int __value) {
            EditingEntity.AccessTokenType = __value;
        }
    }
}
