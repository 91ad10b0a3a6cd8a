// Stand-in for the Galralin framework (the maker's, not served): the base of a CRUD page over an application service.
using Blazorise;
using Ixtetor.Galralin.Application.Dtos;
using Ixtetor.Galralin.Application.Services;
using Blazorise.DataGrid;
using Ixtetor.Galralin.AspNetCore.Components.Messages;
using Ixtetor.Galralin.AspNetCore.Components.Notifications;
using Ixtetor.Galralin.AspNetCore.Components.Web.Theming.Toolbars;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.EntityActions;
using Ixtetor.Galralin.AspNetCore.Components.Web.Extensibility.TableColumns;
using Ixtetor.Galralin.ObjectMapping;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Ixtetor.Galralin.BlazoriseUI;

public abstract class GalralinCrudPageBase<TAppService, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput> : ComponentBase
    where TAppService : ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TEntityDto : IEntityDto<TKey>
    where TGetListInput : new()
    where TCreateInput : new()
    where TUpdateInput : new()
{
    [Inject] protected TAppService AppService { get; set; }
    [Inject] protected IStringLocalizerFactory LocalizerFactory { get; set; }
    [Inject] protected IAuthorizationService AuthorizationService { get; set; }
    [Inject] protected IUiMessageService Message { get; set; }
    [Inject] protected IUiNotificationService Notify { get; set; }
    [Inject] protected IObjectMapper ObjectMapper { get; set; }

    protected Type LocalizationResource { get; set; }
    protected Type ObjectMapperContext { get; set; }
    private IStringLocalizer localizer;
    protected IStringLocalizer L => localizer ??= LocalizerFactory.Create(LocalizationResource);

    protected string CreatePolicyName { get; set; }
    protected string UpdatePolicyName { get; set; }
    protected string DeletePolicyName { get; set; }
    protected bool HasUpdatePermission { get; set; }
    protected bool HasDeletePermission { get; set; }

    protected TGetListInput GetListInput { get; set; } = new();
    protected TGetListInput Filter { get => GetListInput; set => GetListInput = value; }
    protected TEntityDto SelectedEntity { get; set; }
    protected IReadOnlyList<TEntityDto> Entities { get; set; } = [];
    protected int PageSize { get; set; } = 10;
    protected int CurrentPage { get; set; } = 1;
    protected int TotalCount { get; set; }
    protected bool Loading { get; set; }
    protected string Error { get; set; }

    protected TCreateInput NewEntity { get; set; } = new();
    protected TKey EditingEntityId { get; set; }
    protected TUpdateInput EditingEntity { get; set; } = new();

    protected Modal CreateModal { get; set; }
    protected Modal EditModal { get; set; }
    protected Validations CreateValidationsRef { get; set; }
    protected Validations EditValidationsRef { get; set; }
    protected DataGridEntityActionsColumn<TEntityDto> EntityActionsColumn { get; set; }

    protected EntityActionDictionary EntityActions { get; } = new();
    protected TableColumnDictionary TableColumns { get; } = new();
    protected List<BreadcrumbItem> BreadcrumbItems { get; } = [];

    protected override async Task OnInitializedAsync()
    {
        await SetPermissionsAsync();
        await SetEntityActionsAsync();
        await SetTableColumnsAsync();
        await SetBreadcrumbItemsAsync();
        await GetEntitiesAsync();
    }

    protected virtual async Task SetPermissionsAsync()
    {
        HasUpdatePermission = await IsGrantedOrNoPolicyAsync(UpdatePolicyName);
        HasDeletePermission = await IsGrantedOrNoPolicyAsync(DeletePolicyName);
    }

    private async Task<bool> IsGrantedOrNoPolicyAsync(string policyName) =>
        policyName == null || await AuthorizationService.IsGrantedAsync(policyName);

    protected virtual ValueTask SetEntityActionsAsync() => ValueTask.CompletedTask;
    protected virtual ValueTask SetTableColumnsAsync() => ValueTask.CompletedTask;

    /// <summary>Columns a page adds to its table from object extensions; none by default.</summary>
    protected virtual List<TableColumn> GetExtensionTableColumns() => [];

    protected virtual ValueTask<List<TableColumn>> GetExtensionTableColumnsAsync() => ValueTask.FromResult(GetExtensionTableColumns());
    protected virtual ValueTask SetBreadcrumbItemsAsync() => ValueTask.CompletedTask;

    /// <summary>Reads the current page of entities with the list input's filter.</summary>
    protected virtual async Task GetEntitiesAsync()
    {
        Loading = true;
        try
        {
            if (GetListInput is IPagedResultRequest paged)
            {
                paged.SkipCount = (CurrentPage - 1) * PageSize;
                paged.MaxResultCount = PageSize;
            }
            var result = await AppService.GetListAsync(GetListInput);
            Entities = result.Items;
            TotalCount = (int)result.TotalCount;
        }
        finally
        {
            Loading = false;
        }
    }

    protected virtual async Task OnDataGridReadAsync(DataGridReadDataEventArgs<TEntityDto> e)
    {
        CurrentPage = e.Page;
        PageSize = e.PageSize;
        await GetEntitiesAsync();
    }

    protected virtual async Task SearchEntitiesAsync()
    {
        CurrentPage = 1;
        await GetEntitiesAsync();
    }

    /// <summary>The page toolbar's buttons: "New", for those who may create.</summary>
    protected virtual ToolbarItemList ConfigureToolbarItems() =>
    [
        new ToolbarButtonItem
        {
            ButtonType = ToolbarButtonType.Create, Requirement = CreatePolicyName, Text = L["New"],
            OnClick = (sender, args) => OpenCreateModalAsync()
        }
    ];

    protected virtual Task<TCreateInput> MapToNewEntityAsync(TEntityDto entity) =>
        Task.FromResult(ObjectMapper.Map<TEntityDto, TCreateInput>(entity));

    protected virtual TUpdateInput MapToEditingEntity(TEntityDto entity) => ObjectMapper.Map<TEntityDto, TUpdateInput>(entity);

    protected virtual async Task OpenCreateModalAsync()
    {
        await CheckPolicyAsync(CreatePolicyName);
        if (CreateValidationsRef != null)
        {
            await CreateValidationsRef.ClearAll();
        }
        NewEntity = new TCreateInput();
        await CreateModal.Show();
    }

    protected virtual Task CloseCreateModalAsync() => InvokeAsync(CreateModal.Hide);

    protected virtual Task ClearNewEntityValidationsAsync() => CreateValidationsRef?.ClearAll() ?? Task.CompletedTask;

    protected virtual Task ClearEditingEntityValidationsAsync() => EditValidationsRef?.ClearAll() ?? Task.CompletedTask;

    /// <summary>A hook for loading what the modals pick from; nothing by default.</summary>
    protected virtual Task PrepareLookupsAsync() => Task.CompletedTask;

    protected virtual async Task CreateEntityAsync()
    {
        if (CreateValidationsRef == null || await CreateValidationsRef.ValidateAll())
        {
            await OnCreatingEntityAsync();
            await CheckPolicyAsync(CreatePolicyName);
            await AppService.CreateAsync(NewEntity);
            await OnCreatedEntityAsync();
        }
    }

    protected virtual Task OnCreatingEntityAsync() => Task.CompletedTask;

    protected virtual async Task OnCreatedEntityAsync()
    {
        NewEntity = new TCreateInput();
        await GetEntitiesAsync();
        await InvokeAsync(CreateModal.Hide);
        await InvokeAsync(StateHasChanged);
    }

    protected virtual async Task OpenEditModalAsync(TEntityDto entity)
    {
        await CheckUpdatePolicyAsync();
        await SetEditingEntityAsync(entity);
        await EditModal.Show();
    }

    /// <summary>Reads the entity and puts its update model in <see cref="EditingEntity"/>.</summary>
    protected virtual async Task SetEditingEntityAsync(TEntityDto entity)
    {
        var entityDto = await AppService.GetAsync(entity.Id);
        EditingEntityId = entity.Id;
        EditingEntity = MapToEditingEntity(entityDto);
    }

    protected virtual Task CloseEditModalAsync() => InvokeAsync(EditModal.Hide);

    protected virtual async Task UpdateEntityAsync()
    {
        if (EditValidationsRef == null || await EditValidationsRef.ValidateAll())
        {
            await OnUpdatingEntityAsync();
            await CheckUpdatePolicyAsync();
            await AppService.UpdateAsync(EditingEntityId, EditingEntity);
            await OnUpdatedEntityAsync();
        }
    }

    protected virtual Task OnUpdatingEntityAsync() => Task.CompletedTask;

    protected virtual async Task OnUpdatedEntityAsync()
    {
        await GetEntitiesAsync();
        await InvokeAsync(EditModal.Hide);
        await InvokeAsync(StateHasChanged);
    }

    protected virtual async Task DeleteEntityAsync(TEntityDto entity)
    {
        await CheckPolicyAsync(DeletePolicyName);
        await AppService.DeleteAsync(entity.Id);
        await GetEntitiesAsync();
        await InvokeAsync(StateHasChanged);
    }

    protected virtual string GetDeleteConfirmationMessage(TEntityDto entity) => L["ItemWillBeDeletedMessage"];

    protected virtual Task CheckUpdatePolicyAsync() => CheckPolicyAsync(UpdatePolicyName);

    /// <summary>Refuses, with an exception, what the current user's permissions don't allow.</summary>
    protected virtual async Task CheckPolicyAsync(string policyName)
    {
        if (!await IsGrantedOrNoPolicyAsync(policyName))
        {
            throw new UnauthorizedAccessException($"The permission {policyName} is not granted.");
        }
    }
}
