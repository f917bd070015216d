using Braledor.Services.AdvancedRetrieve.DTOs;
using Braledor.Services.Infrastructure.DTOs;

namespace Braledor.Services.AdvancedRetrieve;

/// <summary>
/// The wizard's state, shared by its steps for the life of the app: the config being built, what
/// the model already holds, and the last retrieve's result. Selections and interaction flags are
/// the config's own, so saved preferences carry them.
/// </summary>
public class AdvancedRetrieveStateService
{
    /// <summary>
    /// The door parameter that Braledor creates to receive the hardware set number.
    /// </summary>
    public const string BraledorParameterName = "Braledor Hardware Set";

    private readonly IAdvancedRetrieveService service;

    public AdvancedRetrieveStateService(IAdvancedRetrieveService service)
    {
        this.service = service;
        service.BusyStateChanged += _ => NotifyStateChanged();
    }

    public event EventHandler? StateChanged;

    public bool IsBusy => service.IsBusy;

    public AdvancedRetrieveConfig CurrentConfig { get; private set; } = new();

    public AdvancedRetrieveSettings Settings { get; private set; } = new();

    public RetrieveResult? LastRetrieveResult { get; private set; }

    public bool MultiRetrieveScheduleExists { get; private set; }
    public string MultiRetrieveScheduleName { get; private set; } = string.Empty;
    public bool StaticScheduleExists { get; private set; }
    public string StaticScheduleName { get; private set; } = string.Empty;

    /// <summary>
    /// True while a schedule tab shows its second view (the form or list after the option choice).
    /// </summary>
    public bool ShowMultiRetrieveAdditionalStep { get; set; }
    public bool ShowStaticScheduleAdditionalStep { get; set; }

    /// <summary>
    /// Set once the door schedule list has applied the "Previously Selected" group.
    /// </summary>
    public bool HasFirstLoadedSelectSchedule { get; set; }

    public List<string> SingleRetrieveSelectedScheduleIds => CurrentConfig.SingleRetrieveSchedule.SelectedScheduleIds;
    public List<string> MultiRetrieveSelectedScheduleIds => CurrentConfig.MultiRetrieveSchedule.SelectedScheduleIds;

    public bool SingleRetrieveInteracted
    {
        get => CurrentConfig.SingleRetrieveSchedule.Interacted;
        set => CurrentConfig.SingleRetrieveSchedule.Interacted = value;
    }

    public bool MultiRetrieveInteracted
    {
        get => CurrentConfig.MultiRetrieveSchedule.Interacted;
        set => CurrentConfig.MultiRetrieveSchedule.Interacted = value;
    }

    public bool StaticScheduleInteracted
    {
        get => CurrentConfig.StaticSchedule.Interacted;
        set => CurrentConfig.StaticSchedule.Interacted = value;
    }

    public void NotifyStateChanged() => StateChanged?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// Run once by the wizard: takes the first Braledor project and the settings, and, only when
    /// the settings say so, that project's saved preferences as the current config.
    /// </summary>
    public async Task InitializeAsync()
    {
        var project = (await service.GetProjectsAsync(new GetProjectsRequest())).Projects.FirstOrDefault();
        Settings = (await service.GetSettingsAsync(new GetSettingsRequest())).Settings;
        if (project != null && Settings.UseSavedPreferencesOnStartup)
        {
            CurrentConfig = (await service.LoadPreferencesAsync(new LoadPreferencesRequest { BraledorProjectId = project.Id })).Config ?? CurrentConfig;
        }
        CurrentConfig.BraledorProjectId = project?.Id ?? string.Empty;
        CurrentConfig.BraledorProjectName = project?.Name ?? string.Empty;
        NotifyStateChanged();
    }

    public async Task CheckSchedulesExistAsync()
    {
        var response = await service.CheckSchedulesExistAsync(new CheckSchedulesExistRequest());
        MultiRetrieveScheduleExists = response.MultiRetrieveScheduleExists;
        MultiRetrieveScheduleName = response.MultiRetrieveScheduleName;
        StaticScheduleExists = response.StaticScheduleExists;
        StaticScheduleName = response.StaticScheduleName;
        CurrentConfig.ModelName = response.ModelName;
    }

    public async Task<List<ScheduleGroup>> GetScheduleGroupsAsync()
    {
        var response = await service.GetSchedulesAsync(new GetSchedulesRequest());
        return response.ScheduleGroups.Select(g => new ScheduleGroup
        {
            GroupName = g.GroupName,
            Schedules = g.Schedules.Select(s => new Schedule { Id = s.Id, Name = s.Name, HelpText = s.HelpText }).ToList(),
        }).ToList();
    }

    public async Task<List<RevitParameter>> GetAllParametersAsync(bool includeAllParameters) =>
        (await service.GetAllParametersAsync(new GetAllParametersRequest { IncludeAllParameters = includeAllParameters })).Parameters;

    public async Task<List<RevitParameterGroup>> GetGroupedParametersAsync(List<string> scheduleIds, bool includeAllParameters) =>
        (await service.GetGroupedParametersAsync(new GetGroupedParametersRequest { ScheduleIds = scheduleIds.ToList(), IncludeAllParameters = includeAllParameters })).ParameterGroups;

    public async Task<List<RevitPhase>> GetPhasesAsync() => (await service.GetPhasesAsync(new GetPhasesRequest())).Phases;

    public async Task<List<RevitPhaseFilter>> GetPhaseFiltersAsync() => (await service.GetPhaseFiltersAsync(new GetPhaseFiltersRequest())).PhaseFilters;

    public async Task<bool> CheckBraledorParameterExistsAsync() =>
        (await service.CheckBraledorParameterExistsAsync(new CheckBraledorParameterExistsRequest { ParameterName = BraledorParameterName })).Exists;

    public Task<CreateBraledorParameterResponse> CreateBraledorParameterAsync() =>
        service.CreateBraledorParameterAsync(new CreateBraledorParameterRequest { ParameterName = BraledorParameterName });

    /// <summary>
    /// Saves the current config as the project's preferences first, only when the settings say
    /// so, then retrieves with it and keeps the result.
    /// </summary>
    public async Task RetrieveAsync()
    {
        if (Settings.SavePreferencesBeforeRetrieve)
        {
            await service.SavePreferencesAsync(new SavePreferencesRequest { Config = CurrentConfig });
        }
        LastRetrieveResult = (await service.RetrieveAsync(new RetrieveRequest { Config = CurrentConfig })).Result;
        NotifyStateChanged();
    }

    public void SetSingleRetrieveSelectedParameter(RevitParameter parameter) => CurrentConfig.SingleRetrieveData.SelectedParameter = parameter;

    public void SelectSingleRetrieveSchedule(string scheduleId) => Select(SingleRetrieveSelectedScheduleIds, scheduleId);
    public void DeselectSingleRetrieveSchedule(string scheduleId) => SingleRetrieveSelectedScheduleIds.Remove(scheduleId);
    public void ClearAllSingleRetrieveSelections() => SingleRetrieveSelectedScheduleIds.Clear();

    public void SelectMultiRetrieveSchedule(string scheduleId) => Select(MultiRetrieveSelectedScheduleIds, scheduleId);
    public void DeselectMultiRetrieveSchedule(string scheduleId) => MultiRetrieveSelectedScheduleIds.Remove(scheduleId);
    public void ClearAllMultiRetrieveSelections() => MultiRetrieveSelectedScheduleIds.Clear();

    /// <summary>
    /// A schedule listed in two groups is selected once.
    /// </summary>
    private static void Select(List<string> selectedIds, string scheduleId)
    {
        if (!selectedIds.Contains(scheduleId))
        {
            selectedIds.Add(scheduleId);
        }
    }
}
