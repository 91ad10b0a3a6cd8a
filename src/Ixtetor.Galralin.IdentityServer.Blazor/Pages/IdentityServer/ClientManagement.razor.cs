/*
 * A Blazor page that lists, creates and edits identity-server clients, built on a generic CRUD
 * page base that supplies the entity list, the create and edit modals, NewEntity, EditingEntity,
 * validation references and policy checks. Opening either modal reloads identity and API
 * resources, splits identity resources into an available list and an assigned list, and maps each
 * API resource name to its selected scopes. On create, these selections are flattened into the
 * client's scopes and sent with the collected secrets. The edit modal works on an
 * UpdateClientModelView instead: its add helpers check required inputs, skip duplicates and reset
 * the inputs. Collapsible sections are driven by string states that are cleared every time a modal
 * opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Ixtetor.Galralin.IdentityServer;
using Ixtetor.Galralin.IdentityServer.ApiResource;
using Ixtetor.Galralin.IdentityServer.ApiResource.Dtos;
using Ixtetor.Galralin.IdentityServer.Client;
using Ixtetor.Galralin.IdentityServer.Client.Dtos;
using Ixtetor.Galralin.IdentityServer.Localization;
using Microsoft.AspNetCore.Authorization;
using Ixtetor.Galralin.AspNetCore.Components.Messages;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.TableColumns;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.PageToolbars;
using Ixtetor.Galralin.BlazoriseUI;
using Ixtetor.Galralin.IdentityServer.Blazor.Components;
using Ixtetor.Galralin.IdentityServer.ClaimType;
using Ixtetor.Galralin.IdentityServer.IdentityResource;
using Microsoft.AspNetCore.Components;
using Ixtetor.Galralin.IdentityServer.IdentityResource.Dtos;
using Ixtetor.Galralin.PermissionManagement.Blazor.Components;

namespace Ixtetor.Galralin.IdentityServer.Blazor.Pages.IdentityServer
{
    [Authorize("IdentityServer.Client")]
    [Route("/identityserver/clients")]
    public partial class ClientManagement : GalralinCrudPageBase<
        IClientAppService,
        ClientWithDetailsDto,
        Guid,
        GetClientListInput,
        CreateClientDto,
        UpdateClientDto
    >
    {
        protected const string PermissionProviderName = "C";
        
        [Inject]
        protected IIdentityResourceAppService IdentityResourceAppService { get; set; }
        [Inject]
        protected IApiResourceAppService ApiResourceAppService { get; set; }
        [Inject]
        protected IIdentityServerClaimTypeAppService ClaimTypeAppService { get; set; }
        [Inject] 
        protected IUiMessageService UiMessageService { get; set; }

        protected PermissionManagementModal PermissionManagementModal;
        protected bool HasManagePermissionsPermission { get; set; }
        protected string ManagePermissionsPolicyName;
        protected ClientSecretDto ClientSecret;
        protected List<ClientSecretDto> ClientSecrets;
        protected List<NameValue> SelectSecretTypeItems;
        protected List<ApiResourceWithDetailsDto> AllApiResources;
        /// <summary>
        /// Keyed by API resource name, each value holds that resource's scope names currently
        /// selected for the client. It is rebuilt when a modal opens, updated by
        /// OnSelectedApiResourceScopesChangedAsync, and flattened into the client's scopes by
        /// CreateEntityAsync.
        /// </summary>
        protected Dictionary<string, List<string>> AssignedApiResourceScopes;
        /// <summary>
        /// After a modal opens, this holds only the identity resources that are not assigned,
        /// because the assigned items are taken out of it; GetAllResources restores the full list
        /// on the next open.
        /// </summary>
        protected List<AssignTabPanelItem> AllIdentityResources;
        protected List<AssignTabPanelItem> AssignedIdentityResources;
        /// <summary>
        /// Each dropdown state is either empty (collapsed) or "show", toggled by the matching
        /// Change…DropDownState method.
        /// </summary>
        protected string CreateResourcesDropDownState;
        protected string EditApplicationUrlsDropDownState;
        protected string EditResourcesDropDownState;
        protected string EditAdvancedDropDownState;
        protected List<NameValue> SelectGrantTypeItems;
        protected UpdateClientModelView EditingClientModelView;
        protected PageToolbar Toolbar { get; } = new PageToolbar();
        /// <summary>
        /// Evaluated on every access, so columns registered for this page type are picked up when
        /// the table renders.
        /// </summary>
        protected List<TableColumn> ClientManagementTableColumns => TableColumns.Get<ClientManagement>();

        protected bool IsCreateModalOpened { get; set; }
        protected bool IsEditModalOpened { get; set; }

        public ClientManagement()
        {
            ObjectMapperContext = typeof(GalralinIdentityServerBlazorModule);
            LocalizationResource = typeof(GalralinIdentityServerResource);
            CreatePolicyName = "IdentityServer.Client.Create";
            UpdatePolicyName = "IdentityServer.Client.Update";
            DeletePolicyName = "IdentityServer.Client.Delete";
            ManagePermissionsPolicyName = "IdentityServer.Client.ManagePermissions";

            // The first entry's value is the default secret type each time a secret input is
            // created or reset.
            SelectSecretTypeItems = new List<NameValue>
            {
                new NameValue("Shared Secret", "SharedSecret"),
                new NameValue("X509 Thumbprint", "X509Thumbprint")
            };

            ClientSecret = new ClientSecretDto
            {
                Type = SelectSecretTypeItems.First().Value
            };

            ClientSecrets = new List<ClientSecretDto>();
            AllApiResources = new List<ApiResourceWithDetailsDto>();
            AssignedApiResourceScopes = new Dictionary<string, List<string>>();
            AllIdentityResources = new List<AssignTabPanelItem>();
            AssignedIdentityResources = new List<AssignTabPanelItem>();

            // The entry "custom" makes AddEditingGrantType read the free-text CustomGrantType
            // instead; the first entry is the default selection when the edit modal opens.
            SelectGrantTypeItems = new List<NameValue>
            {
                new NameValue("implicit", "implicit"),
                new NameValue("authorization_code", "authorization_code"),
                new NameValue("hybrid", "hybrid"),
                new NameValue("client_credentials", "client_credentials"),
                new NameValue("password", "password"),
                new NameValue("custom", "custom")
            };

            EditingClientModelView = new UpdateClientModelView();
        }

        protected string CreateClientSelectedTab = "basic";
        
        protected string EditClientSelectedTab = "details";

        protected override async Task OnInitializedAsync()
        {
            // The base initialisation runs first, so NewEntity exists before its lists are set
            // below.
            await base.OnInitializedAsync();

            CreateClientSelectedTab = "basic";
            EditClientSelectedTab = "details";
            NewEntity.IdentityClaims = new List<string>();
            NewEntity.Properties = new List<KeyValueItem>();
            NewEntity.Claims = new List<KeyValueItem>();

            // This loads the same data as GetAllResources, so the lists are filled before either
            // modal is opened.
            var identityResourceList =
                await IdentityResourceAppService.GetAllListAsync().ConfigureAwait(false);
            AllIdentityResources = identityResourceList.Select(x =>
                new AssignTabPanelItem(x.Name, x.DisplayName)).ToList();

            var apiResourceList =
                await ApiResourceAppService.GetAllListAsync().ConfigureAwait(false);
            AllApiResources = apiResourceList;
        }

        protected override async Task SetPermissionsAsync()
        {
            await base.SetPermissionsAsync();
            // This stores a flag for the manage-permissions policy in addition to the create,
            // update and delete policies set in the base.
            HasManagePermissionsPermission = await AuthorizationService
                .IsGrantedAsync(ManagePermissionsPolicyName);
        }

        /// <summary>
        /// Both lists are replaced rather than edited, which undoes the removal of assigned items
        /// done by the previous modal open.
        /// </summary>
        protected virtual async Task GetAllResources()
        {
            var identityResourceList =
                await IdentityResourceAppService.GetAllListAsync().ConfigureAwait(false);
            AllIdentityResources = identityResourceList.Select(x =>
                new AssignTabPanelItem(x.Name, x.DisplayName)).ToList();

            var apiResourceList =
                await ApiResourceAppService.GetAllListAsync().ConfigureAwait(false);
            AllApiResources = apiResourceList;
        }

        /// <summary>
        /// The steps run in this order: reset the form and its inputs, reload resources, compute
        /// assignments from the new entity, then show the modal.
        /// </summary>
        protected override async Task OpenCreateModalAsync()
        {
            IsCreateModalOpened = true;
            this.CreateClientSelectedTab = "basic";
            NewEntity = new CreateClientDto
            {
                IdentityClaims = new List<string>(),
                Properties = new List<KeyValueItem>(),
                Claims = new List<KeyValueItem>()
            };
            if (CreateValidationsRef != null)
                await CreateValidationsRef.ClearAll().ConfigureAwait(false);
            ClientSecret = new Client.Dtos.ClientSecretDto(){ Type = SelectSecretTypeItems.First().Value };
            ClientSecrets.Clear();

            CreateResourcesDropDownState = string.Empty;
            EditApplicationUrlsDropDownState = string.Empty;
            EditResourcesDropDownState = string.Empty;
            EditAdvancedDropDownState = string.Empty;

            // Resources must be reloaded before assignments are computed, because
            // AllIdentityResources still lacks the items removed on the previous open.
            await GetAllResources().ConfigureAwait(false);
            AssignedIdentityResources = AllIdentityResources.Where(x =>
                NewEntity.IdentityClaims.Contains(x.Name)).ToList();
            // Each API resource name becomes a key, so ToDictionary throws if two resources share
            // a name. Example: resource "orders" with scopes [read, write] and NewEntity.Scopes
            // [write] gives orders → [write].
            AssignedApiResourceScopes = AllApiResources.ToDictionary(apiResource => apiResource.Name, apiResource => apiResource.Scopes.Select(x => x.Scope).Intersect(NewEntity.Scopes).ToList());
            // Assigned items come from AllIdentityResources itself, so removing them leaves each
            // identity resource in exactly one of the two lists.
            AllIdentityResources.RemoveAll(AssignedIdentityResources);
            await CreateModal.Show().ConfigureAwait(false);
        }

        protected override async Task OnCreatedEntityAsync()
        {
            // The list is refreshed before the modal closes, so the new client shows in the table.
            await GetEntitiesAsync();
            await CloseCreateModalAsync().ConfigureAwait(false);
        }

        protected override Task CloseCreateModalAsync()
        {
            IsCreateModalOpened = false;
            return base.CloseCreateModalAsync();
        }

        protected virtual void OnCreateClientSelectedTabChanged(string name)
        {
            CreateClientSelectedTab = name;
        }

        protected virtual void OnEditClientSelectedTabChanged(string name)
        {
            EditClientSelectedTab = name;
        }

        /// <summary>
        /// Scopes are built as the assigned identity resource names followed by every selected API
        /// scope, with no de-duplication. Example: identity [openid, profile] plus orders → [read]
        /// gives [openid, profile, read].
        /// </summary>
        protected override Task CreateEntityAsync()
        {
            var allResource = AssignedIdentityResources.Select(x => x.Name).ToList();
            allResource.AddRange(AssignedApiResourceScopes.SelectMany(x => x.Value));
            NewEntity.Scopes = allResource.ToArray();
            NewEntity.Secrets = ClientSecrets.ToArray();
            return base.CreateEntityAsync();
        }

        /// <summary>
        /// The value is checked before the description, and each failure warns and stops without
        /// changing the list.
        /// </summary>
        protected virtual async Task AddClientSecret()
        {
            if (ClientSecret.Value.IsNullOrEmpty())
            {
                await UiMessageService.Warn(L["MissingRequiredField", L[nameof(ClientSecretDto.Value)].Value]).ConfigureAwait(false);
                return;
            }
            if (ClientSecret.Description.IsNullOrEmpty())
            {
                await UiMessageService.Warn(L["MissingRequiredField", L[nameof(ClientSecretDto.Description)].Value]).ConfigureAwait(false);
                return;
            }
            // Duplicates are matched on Value and Type only; the factory, which also resets the
            // input, runs only when no matching secret exists, so a duplicate leaves the input as
            // typed.
            ClientSecrets.AddIfNotContains(
                secret => secret.Value == ClientSecret.Value && secret.Type == ClientSecret.Type,
                () =>
                {
                    var result = ObjectMapper.Map<ClientSecretDto, ClientSecretDto>(ClientSecret);
                    // The input gets a new object with the default type, so the next secret starts
                    // blank.
                    ClientSecret = new ClientSecretDto { Type = SelectSecretTypeItems.First().Value };
                    return result;
                }
            );
        }

        protected virtual void RemoveClientSecret(ClientSecretDto clientSecret)
        {
            ClientSecrets.Remove(clientSecret);
        }

        /// <summary>
        /// The steps run in this order: reset the tab, validation and dropdowns; reload resources;
        /// check the update policy; fetch the full client; build the view model; compute
        /// assignments; then render and show the modal.
        /// </summary>
        protected override async Task OpenEditModalAsync(ClientWithDetailsDto entity)
        {
            IsEditModalOpened = true;
            OnEditClientSelectedTabChanged("details");
            if(EditValidationsRef != null)
                await EditValidationsRef.ClearAll();

            CreateResourcesDropDownState = string.Empty;
            EditApplicationUrlsDropDownState = string.Empty;
            EditResourcesDropDownState = string.Empty;
            EditAdvancedDropDownState = string.Empty;

            await GetAllResources().ConfigureAwait(false);
            
            await CheckUpdatePolicyAsync().ConfigureAwait(false);

            // The entity passed in comes from the list row, so the full client with its details is
            // fetched again by id.
            var entityWithDetails = await AppService.GetAsync(entity.Id).ConfigureAwait(false);

            EditingEntityId = entity.Id;
            EditingEntity = MapToEditingEntity(entityWithDetails);
            // The modal binds to this view model, and the add and remove helpers below work on its
            // lists.
            EditingClientModelView = ObjectMapper.Map<UpdateClientDto, UpdateClientModelView>(EditingEntity!);
            // The grant-type selector starts at the first item, so AddEditingGrantType always has
            // a selection.
            EditingClientModelView.GrantType = SelectGrantTypeItems.First().Value;

            // Example: EditingEntity.Scopes [openid, orders.read] with identity resource openid
            // and API resource orders (scopes orders.read, orders.write) gives assigned [openid]
            // and orders → [orders.read].
            AssignedIdentityResources = AllIdentityResources.Where(x =>
                EditingEntity.Scopes.Contains(x.Name)).ToList();
            foreach (var apiResource in AllApiResources)
            {
                // Entries are set through the indexer, so each listed resource gets an entry
                // whether or not it was present before.
                AssignedApiResourceScopes[apiResource.Name] = apiResource.Scopes.Select(x => x.Scope).Intersect(EditingEntity.Scopes).ToList();
            }
            AllIdentityResources.RemoveAll(AssignedIdentityResources);
            // A render with the new lists is requested before the modal is shown.
            await InvokeAsync(StateHasChanged).ConfigureAwait(false);
            await EditModal.Show().ConfigureAwait(false);
        }

        protected override async Task OnUpdatedEntityAsync()
        {
            await GetEntitiesAsync();
            await CloseEditModalAsync().ConfigureAwait(false);
        }

        protected override Task CloseEditModalAsync()
        {
            IsEditModalOpened = false;
            return base.CloseEditModalAsync();
        }

        /// <summary>
        /// An empty or null state becomes "show"; any other value becomes empty.
        /// </summary>
        protected virtual void ChangeCreateResourcesDropDownState()
        {
            CreateResourcesDropDownState = CreateResourcesDropDownState.IsNullOrEmpty() ? "show" : "";
        }

        protected virtual void ChangeEditApplicationUrlsDropDownState()
        {
            EditApplicationUrlsDropDownState = EditApplicationUrlsDropDownState.IsNullOrEmpty() ? "show" : "";
        }

        protected virtual void ChangeEditResourcesDropDownState()
        {
            EditResourcesDropDownState = EditResourcesDropDownState.IsNullOrEmpty() ? "show" : "";
        }

        protected virtual void ChangeEditAdvancedDropDownState()
        {
            EditAdvancedDropDownState = EditAdvancedDropDownState.IsNullOrEmpty() ? "show" : "";
        }

        /// <summary>
        /// This mirrors AddClientSecret but works on the view model's secret input and list,
        /// matching duplicates on Type and then Value.
        /// </summary>
        protected virtual async Task AddEditingClientSecret()
        {
            if (EditingClientModelView.ClientSecret.Value.IsNullOrEmpty())
            {
                await UiMessageService.Warn(L["MissingRequiredField", L[nameof(ClientSecretDto.Value)].Value]).ConfigureAwait(false);
                return;
            }
            if (EditingClientModelView.ClientSecret.Description.IsNullOrEmpty())
            {
                await UiMessageService.Warn(L["MissingRequiredField", L[nameof(ClientSecretDto.Description)].Value]).ConfigureAwait(false);
                return;
            }
            EditingClientModelView.ClientSecrets.AddIfNotContains(
                secret => secret.Type == EditingClientModelView.ClientSecret.Type && secret.Value == EditingClientModelView.ClientSecret.Value,
                () =>
                {
                    // The input is then replaced with a new secret of the default type, so the
                    // next entry starts blank.
                    var result = ObjectMapper.Map<ClientSecretDto, ClientSecretDto>(EditingClientModelView.ClientSecret);
                    EditingClientModelView.ClientSecret = new ClientSecretDto { Type = SelectSecretTypeItems.First().Value };
                    return result;
                }
            );
        }

        protected virtual void RemoveEditingClientSecret(ClientSecretDto clientSecret)
        {
            EditingClientModelView.ClientSecrets.Remove(clientSecret);
        }

        /// <summary>
        /// The selection for one API resource is replaced as a whole, adding the key if it is
        /// missing. A null scopes list becomes an empty list, and ToList stores a separate list
        /// from the one passed in.
        /// </summary>
        protected virtual Task OnSelectedApiResourceScopesChangedAsync(string apiResourceName, IReadOnlyList<string> scopes)
        {
            AssignedApiResourceScopes[apiResourceName] = scopes?.ToList() ?? new List<string>();
            return Task.CompletedTask;
        }

        /// <summary>Adds a value to one of the edited client's lists unless it is empty (a warning) or already there; then clears its input.</summary>
        private async Task AddEditingValueAsync(List<string> values, string value, string fieldName, Action clearInput)
        {
            if (value.IsNullOrEmpty())
            {
                // The field name is used as a localization key for the field shown in the warning.
                await UiMessageService.Warn(L["MissingRequiredField", L[fieldName].Value]).ConfigureAwait(false);
                return;
            }
            // A value that is already present is not added again, but the input is still cleared
            // below, unlike the secret, claim and property helpers, which keep the input when they
            // find a duplicate.
            if (!values.Contains(value))
            {
                values.Add(value);
            }
            clearInput();
        }

        protected virtual Task AddEditingRedirectUri() => AddEditingValueAsync(EditingClientModelView.RedirectUris,
            EditingClientModelView.CallbackUri, "CallbackUrl", () => EditingClientModelView.CallbackUri = null);

        protected virtual void RemoveEditingRedirectUri(string redirectUri) => EditingClientModelView.RedirectUris.Remove(redirectUri);

        protected virtual Task AddEditingSignOutUrl() => AddEditingValueAsync(EditingClientModelView.PostLogoutRedirectUris,
            EditingClientModelView.PostLogoutRedirectUri, "SignoutUrl", () => EditingClientModelView.PostLogoutRedirectUri = null);

        protected virtual void RemoveEditingSignOutUrl(string signOutUrl) => EditingClientModelView.PostLogoutRedirectUris.Remove(signOutUrl);

        protected virtual Task AddEditingCorsOrigin() => AddEditingValueAsync(EditingClientModelView.AllowedCorsOrigins,
            EditingClientModelView.CorsOrigin, "CORS", () => EditingClientModelView.CorsOrigin = null);

        protected virtual void RemoveEditingCorsOrigin(string corsOrigin) => EditingClientModelView.AllowedCorsOrigins.Remove(corsOrigin);

        /// <summary>
        /// When "custom" is selected, the free-text CustomGrantType is added. Example: GrantType
        /// "custom" with CustomGrantType "device_code" adds "device_code"; "password" adds
        /// "password". Only CustomGrantType is cleared, so the dropdown keeps its selection.
        /// </summary>
        protected virtual Task AddEditingGrantType() => AddEditingValueAsync(EditingClientModelView.AllowedGrantTypes,
            EditingClientModelView.GrantType == "custom" ? EditingClientModelView.CustomGrantType : EditingClientModelView.GrantType,
            "GrantTypes", () => EditingClientModelView.CustomGrantType = null);

        protected virtual void RemoveEditingGrantType(string grantType) => EditingClientModelView.AllowedGrantTypes.Remove(grantType);

        protected virtual Task AddEditingRestriction() => AddEditingValueAsync(EditingClientModelView.IdentityProviderRestrictions,
            EditingClientModelView.Restriction, "Restrictions", () => EditingClientModelView.Restriction = null);

        protected virtual void RemoveEditingRestriction(string restriction) => EditingClientModelView.IdentityProviderRestrictions.Remove(restriction);

        /// <summary>
        /// When both fields are empty, the warning names Type, because Type is checked first.
        /// </summary>
        protected virtual async Task AddEditingClientClaim()
        {
            if (EditingClientModelView.Claim.Type.IsNullOrEmpty() || EditingClientModelView.Claim.Value.IsNullOrEmpty())
            {
                await UiMessageService.Warn(L["MissingRequiredField", L[EditingClientModelView.Claim.Type.IsNullOrEmpty() ? "Type" : "Value"].Value]).ConfigureAwait(false);
                return;
            }
            // Claims count as duplicates when both Type and Value match; the input is replaced
            // with an empty claim only when one is added.
            EditingClientModelView.Claims.AddIfNotContains(
                claim => claim.Type == EditingClientModelView.Claim.Type && claim.Value == EditingClientModelView.Claim.Value,
                () =>
                {
                    var result = ObjectMapper.Map<ClientClaimDto, ClientClaimDto>(EditingClientModelView.Claim);
                    EditingClientModelView.Claim = new ClientClaimDto();
                    return result;
                }
            );
        }

        protected virtual void RemoveEditingClientClaim(ClientClaimDto claim) => EditingClientModelView.Claims.Remove(claim);

        /// <summary>
        /// This works like AddEditingClientClaim, but with Key in place of Type for the check, the
        /// warning and the duplicate match.
        /// </summary>
        protected virtual async Task AddEditingClientProperty()
        {
            if (EditingClientModelView.Property.Key.IsNullOrEmpty() || EditingClientModelView.Property.Value.IsNullOrEmpty())
            {
                await UiMessageService.Warn(L["MissingRequiredField", L[EditingClientModelView.Property.Key.IsNullOrEmpty() ? "Key" : "Value"].Value]).ConfigureAwait(false);
                return;
            }
            EditingClientModelView.Properties.AddIfNotContains(
                property => property.Key == EditingClientModelView.Property.Key && property.Value == EditingClientModelView.Property.Value,
                () =>
                {
                    var result = ObjectMapper.Map<KeyValueItem, KeyValueItem>(EditingClientModelView.Property);
                    EditingClientModelView.Property = new KeyValueItem();
                    return result;
                }
            );
        }

        /// <summary>
        /// Removal uses the list's equality test, so this removes the entry the row was bound to.
        /// </summary>
        protected virtual void RemoveEditingClientProperty(KeyValueItem property) => EditingClientModelView.Properties.Remove(property);
    }
}
