/*
 * Serves every provider call from an in-memory door model made of parameters, openings and
 * schedules, and changes that model as calls arrive. RetrieveAsync writes hardware sets into the
 * openings' Values, adds door schedules, and sets the hardware-set schedule fields.
 * CheckSchedulesExistAsync and GetSchedulesAsync then report those changes. Saved preferences feed
 * the "Previously Selected" group that GetSchedulesAsync puts first. Configs, settings and data
 * categories pass through Copy on the way in and out. Parameters and schedules are only ever
 * added, so the ids derived from their counts stay unique.
 */
using System.Text.Json;
using Braledor.Services.AdvancedRetrieve.DTOs;
using Braledor.Services.Infrastructure.DTOs;

namespace Braledor.Services.AdvancedRetrieve.DataProviders;

/// <summary>
/// The "demo" data source: a small sample building model held in memory. Every answer is worked
/// out from the model and the request, and Retrieve and the Save/Create calls change the model, so
/// a session behaves as it would against a real one.
/// </summary>
public class DemoAdvancedRetrieveDataProvider : IAdvancedRetrieveDataProvider
{
    /// <summary>
    /// Name of the group that GetSchedulesAsync puts ahead of the model's own groups.
    /// </summary>
    public const string PreviouslySelectedGroup = "Previously Selected";
    /// <summary>
    /// Group that door schedules created by RetrieveAsync join. It is also listed in groups, so
    /// GetSchedulesAsync shows it with no schedules before the first one is created.
    /// </summary>
    private const string CreatedSchedulesGroup = "Braledor";
    /// <summary>
    /// Reported only by CheckSchedulesExistAsync.
    /// </summary>
    private const string ModelName = "Riverside Medical Center.rvt";

    /// <summary>
    /// One door. Values maps a parameter id to the value RetrieveAsync last wrote there.
    /// </summary>
    private class Opening
    {
        public string Id = string.Empty;
        /// <summary>
        /// Label copied into the selected parameter on retrieve; several openings share each label.
        /// </summary>
        public string HardwareSet = string.Empty;
        /// <summary>
        /// Openings with this set count toward ElectrifiedHardwareSets.
        /// </summary>
        public bool Electrified;
        public Dictionary<string, string> Values = [];
    }

    private class DoorSchedule
    {
        public string Id = string.Empty;
        public string Name = string.Empty;
        public string Group = string.Empty;
        /// <summary>
        /// Parameter id to hidden: a hidden field stays in the schedule without a column.
        /// </summary>
        public Dictionary<string, bool> Fields = [];
        /// <summary>
        /// Doors the schedule lists; the count becomes HelpText, and RetrieveAsync updates the
        /// doors of the selected schedules.
        /// </summary>
        public List<string> OpeningIds = [];
    }

    /// <summary>
    /// Ids run on from 1001 without gaps; CreateBraledorParameterAsync relies on that when it
    /// derives the next id from the count.
    /// </summary>
    private readonly List<RevitParameter> parameters =
    [
        new() { Id = "1001", Name = "Mark", ParameterType = "Text" },
        new() { Id = "1002", Name = "Fire Rating", ParameterType = "Text" },
        new() { Id = "1003", Name = "Width", ParameterType = "Length" },
        new() { Id = "1004", Name = "Height", ParameterType = "Length" },
        new() { Id = "1005", Name = "Frame Material", ParameterType = "Text" },
        new() { Id = "1006", Name = "Comments", ParameterType = "Text" },
    ];

    /// <summary>
    /// For i = 1 to 12 this gives D101 to D112. The sets cycle through HW-01 to HW-05, so i = 6
    /// wraps to HW-01. The openings with (i - 1) % 5 equal to 3 or 4 are electrified: D104, D105,
    /// D109 and D110, which hold HW-04 and HW-05.
    /// </summary>
    private readonly List<Opening> openings = Enumerable.Range(1, 12).Select(i => new Opening
    {
        Id = $"D1{i:00}",
        HardwareSet = $"HW-{(i - 1) % 5 + 1:00}",
        Electrified = (i - 1) % 5 >= 3,
    }).ToList();

    /// <summary>
    /// Fixed order in which GetSchedulesAsync lists the groups.
    /// </summary>
    private readonly List<string> groups = ["Door Schedules", "Fire Doors", CreatedSchedulesGroup];

    /// <summary>
    /// In Fields, true marks a hidden field. D103, D108 and D111 appear both in their level
    /// schedule and in the fire door schedule. New schedules take the id 2001 + Count, so the first
    /// one created is "2004".
    /// </summary>
    private readonly List<DoorSchedule> schedules =
    [
        new() { Id = "2001", Name = "Door Schedule - Level 1", Group = "Door Schedules", Fields = { ["1001"] = false, ["1003"] = false, ["1004"] = false, ["1006"] = true }, OpeningIds = ["D101", "D102", "D103", "D104", "D105", "D106"] },
        new() { Id = "2002", Name = "Door Schedule - Level 2", Group = "Door Schedules", Fields = { ["1001"] = false, ["1002"] = false, ["1005"] = true }, OpeningIds = ["D107", "D108", "D109", "D110", "D111", "D112"] },
        new() { Id = "2003", Name = "Fire Door Schedule", Group = "Fire Doors", Fields = { ["1001"] = false, ["1002"] = false }, OpeningIds = ["D103", "D108", "D111"] },
    ];

    private readonly List<RevitPhase> phases = [new() { Id = "3001", Name = "Existing" }, new() { Id = "3002", Name = "New Construction" }];

    private readonly List<RevitPhaseFilter> phaseFilters =
    [
        new() { Id = "4001", Name = "Show All" },
        new() { Id = "4002", Name = "Show New" },
        new() { Id = "4003", Name = "Show Previous + New" },
    ];

    private readonly List<BraledorProject> projects =
    [
        new() { Id = "P-2041", Name = "Riverside Medical Center" },
        new() { Id = "P-2042", Name = "Harbor View Offices" },
    ];

    /// <summary>
    /// Only P-2042 carries a warning; any other id gets an empty ProjectWarning.
    /// </summary>
    private readonly Dictionary<string, ProjectWarning> warnings = new()
    {
        ["P-2042"] = new() { Type = ProjectWarningType.DataOutOfDate, Message = "Hardware data has changed since the last retrieve." },
    };

    private readonly List<BraledorDataCategory> dataCategories =
    [
        new() { Name = "Hardware", IsPredefined = true, Options = [new() { Id = "hw-set", Name = "Hardware Set" }, new() { Id = "hw-description", Name = "Hardware Description" }] },
        new() { Name = "Door", Options = [new() { Id = "door-type", Name = "Door Type" }, new() { Id = "frame-type", Name = "Frame Type" }] },
    ];

    /// <summary>
    /// Keyed by BraledorProjectId. The entry for P-2041 selects 2001, so GetSchedulesAsync starts
    /// with a "Previously Selected" group that holds Door Schedule - Level 1.
    /// </summary>
    private readonly Dictionary<string, AdvancedRetrieveConfig> preferences = new()
    {
        ["P-2041"] = new() { BraledorProjectId = "P-2041", BraledorProjectName = "Riverside Medical Center", SingleRetrieveSchedule = { SelectedScheduleIds = ["2001"] } },
    };

    /// <summary>
    /// Replaced as a whole by SaveSettingsAsync and handed out as a copy.
    /// </summary>
    private AdvancedRetrieveSettings settings = new() { SavePreferencesBeforeRetrieve = true };
    /// <summary>
    /// Null until a retrieve creates the hardware-set schedule; null means there is none to update
    /// or report.
    /// </summary>
    private string? staticScheduleName;
    private string? staticScheduleParameterName;
    /// <summary>
    /// Ids of the door schedules that RetrieveAsync created, in order of creation.
    /// </summary>
    private readonly List<string> createdDoorScheduleIds = [];

    /// <summary>
    /// Each recorded usage event, as kind/tool/step/project.
    /// </summary>
    private readonly List<string> metrics = [];

    /// <summary>
    /// Saved configs and settings are copied in and out, so later edits to the caller's objects do
    /// not reach the model.
    /// </summary>
    private static T Copy<T>(T value) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value))!;

    /// <summary>
    /// ToList hands out a new list, so callers cannot add or remove projects; the project objects
    /// themselves are shared.
    /// </summary>
    public Task<GetProjectsResponse> GetProjectsAsync(GetProjectsRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(new GetProjectsResponse { Success = true, Projects = projects.ToList() });

    public Task LogMetricAsync(string kind, string tool, string step, long projectId, CancellationToken cancellationToken = default)
    {
        metrics.Add($"{kind}/{tool}/{step}/{projectId}");
        return Task.CompletedTask;
    }

    public Task<GetPhasesResponse> GetPhasesAsync(GetPhasesRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(new GetPhasesResponse { Success = true, Phases = phases.ToList() });

    public Task<GetPhaseFiltersResponse> GetPhaseFiltersAsync(GetPhaseFiltersRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(new GetPhaseFiltersResponse { Success = true, PhaseFilters = phaseFilters.ToList() });

    /// <summary>
    /// The model's groups, led by "Previously Selected": the single-retrieve schedules of every
    /// saved preference.
    /// </summary>
    public Task<GetSchedulesResponse> GetSchedulesAsync(GetSchedulesRequest request, CancellationToken cancellationToken = default)
    {
        // Pools every saved preference's single-retrieve ids into one set, so an id chosen for two
        // projects counts once.
        var previous = preferences.Values.SelectMany(p => p.SingleRetrieveSchedule.SelectedScheduleIds).ToHashSet();
        var response = new GetSchedulesResponse { Success = true };
        // Ids that match no schedule are ignored, so stale preferences yield no empty group.
        if (schedules.Any(s => previous.Contains(s.Id)))
        {
            // These schedules also appear again in their own group below. Their order follows the
            // model, not the order in which they were selected.
            response.ScheduleGroups.Add(ToGroup(PreviouslySelectedGroup, schedules.Where(s => previous.Contains(s.Id))));
        }
        // Every group is listed, even one with no schedules.
        response.ScheduleGroups.AddRange(groups.Select(g => ToGroup(g, schedules.Where(s => s.Group == g))));
        return Task.FromResult(response);
    }

    /// <summary>
    /// HelpText is the door count, for example "6 doors" for 2001.
    /// </summary>
    private RevitScheduleGroup ToGroup(string name, IEnumerable<DoorSchedule> members) => new()
    {
        GroupName = name,
        Schedules = members.Select(s => new RevitSchedule { Id = s.Id, Name = s.Name, HelpText = $"{s.OpeningIds.Count} doors" }).ToList(),
    };

    /// <summary>
    /// Created door schedules are appended to schedules, so LastOrDefault gives the name of the
    /// most recently created one. When a schedule is missing, its name comes back as an empty
    /// string, not null.
    /// </summary>
    public Task<CheckSchedulesExistResponse> CheckSchedulesExistAsync(CheckSchedulesExistRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(new CheckSchedulesExistResponse
        {
            Success = true,
            ModelName = ModelName,
            MultiRetrieveScheduleExists = createdDoorScheduleIds.Count > 0,
            MultiRetrieveScheduleName = schedules.LastOrDefault(s => createdDoorScheduleIds.Contains(s.Id))?.Name ?? string.Empty,
            StaticScheduleExists = staticScheduleName != null,
            StaticScheduleName = staticScheduleName ?? string.Empty,
            StaticScheduleParameterName = staticScheduleParameterName ?? string.Empty,
        });

    /// <summary>
    /// Every door parameter, or with IncludeAllParameters false only those placed in the given
    /// schedules.
    /// </summary>
    public Task<GetAllParametersResponse> GetAllParametersAsync(GetAllParametersRequest request, CancellationToken cancellationToken = default)
    {
        // Takes the field ids of the listed schedules, hidden ones included. For ["2003"] with
        // IncludeAllParameters false, the result is Mark and Fire Rating. Unknown ids add nothing.
        var placed = SchedulesOf(request.ScheduleIds).SelectMany(s => s.Fields.Keys).ToHashSet();
        return Task.FromResult(new GetAllParametersResponse
        {
            Success = true,
            Parameters = parameters.Where(p => request.IncludeAllParameters || placed.Contains(p.Id)).ToList(),
        });
    }

    /// <summary>
    /// One group per schedule: its shown fields, and its hidden ones (with IncludeAllParameters,
    /// also the door parameters it does not hold).
    /// </summary>
    public Task<GetGroupedParametersResponse> GetGroupedParametersAsync(GetGroupedParametersRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(new GetGroupedParametersResponse
        {
            Success = true,
            ParameterGroups = SchedulesOf(request.ScheduleIds).Select(s => new RevitParameterGroup
            {
                GroupName = s.Name,
                VisibleParameters = parameters.Where(p => s.Fields.TryGetValue(p.Id, out var hidden) && !hidden).ToList(),
                NotVisibleParameters = parameters.Where(p => s.Fields.TryGetValue(p.Id, out var hidden) ? hidden : request.IncludeAllParameters).ToList(),
            }).ToList(),
        });

    /// <summary>
    /// Keeps the model's order and silently drops ids that match no schedule.
    /// </summary>
    private IEnumerable<DoorSchedule> SchedulesOf(List<string> scheduleIds) => schedules.Where(s => scheduleIds.Contains(s.Id));

    /// <summary>
    /// Copy keeps callers from editing the categories held here.
    /// </summary>
    public Task<GetBraledorDataOptionsResponse> GetBraledorDataOptionsAsync(GetBraledorDataOptionsRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(new GetBraledorDataOptionsResponse { Success = true, DataCategories = Copy(dataCategories) });

    /// <summary>
    /// String == is an exact, case-sensitive match, so "mark" does not find Mark.
    /// </summary>
    public Task<CheckBraledorParameterExistsResponse> CheckBraledorParameterExistsAsync(CheckBraledorParameterExistsRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(new CheckBraledorParameterExistsResponse { Success = true, Exists = parameters.Any(p => p.Name == request.ParameterName) });

    /// <summary>
    /// Adds a text parameter to the doors; asking again for a name that exists fails.
    /// </summary>
    public Task<CreateBraledorParameterResponse> CreateBraledorParameterAsync(CreateBraledorParameterRequest request, CancellationToken cancellationToken = default)
    {
        // Blank names and exact duplicates are refused with only an ErrorMessage; Success is not
        // set.
        if (string.IsNullOrWhiteSpace(request.ParameterName) || parameters.Any(p => p.Name == request.ParameterName))
        {
            return Task.FromResult(new CreateBraledorParameterResponse { ErrorMessage = $"Parameter '{request.ParameterName}' cannot be created." });
        }

        // Id derived from the count: with six parameters the new one is "1007". It is unique only
        // because parameters are never removed.
        var parameter = new RevitParameter { Id = (1001 + parameters.Count).ToString(), Name = request.ParameterName, ParameterType = "Text" };
        parameters.Add(parameter);
        return Task.FromResult(new CreateBraledorParameterResponse { Success = true, CreatedParameter = parameter });
    }

    /// <summary>
    /// Counts every opening in the model, whatever the request holds.
    /// </summary>
    public Task<GetOpeningsCountResponse> GetOpeningsCountAsync(GetOpeningsCountRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(new GetOpeningsCountResponse { Success = true, Count = openings.Count });

    /// <summary>
    /// Writes each opening's hardware set number into the selected parameter for the doors of the
    /// selected single-retrieve schedules, then creates or updates the hardware-set and door
    /// schedules as the config says. What cannot be done is listed in Failures; the rest still runs.
    /// </summary>
    public Task<RetrieveResponse> RetrieveAsync(RetrieveRequest request, CancellationToken cancellationToken = default)
    {
        var config = request.Config;
        var result = new RetrieveResult();

        // A set, so a door listed by several selected schedules is updated once. Selecting 2001
        // and 2003 gives D101 to D106 plus D108 and D111, which is 8 doors.
        var doorIds = new HashSet<string>();
        foreach (var id in config.SingleRetrieveSchedule.SelectedScheduleIds)
        {
            var schedule = schedules.FirstOrDefault(s => s.Id == id);
            // A missing schedule is recorded and the remaining ids still run.
            if (schedule == null) result.Failures.Add($"Schedule {id} was not found.");
            else doorIds.UnionWith(schedule.OpeningIds);
        }

        // Matched by id against the model's parameters. A null SelectedParameter gives a null id,
        // which matches none of them.
        var parameter = parameters.FirstOrDefault(p => p.Id == config.SingleRetrieveData.SelectedParameter?.Id);
        if (parameter == null)
        {
            result.Failures.Add("No parameter is selected to receive the hardware set number.");
        }
        else
        {
            // Selecting 2001 updates D101 to D106. That is 6 openings holding HW-01 to HW-05
            // (HW-01 twice), so 5 sets are retrieved; D104 and D105 are electrified, so the
            // electrified count is 2.
            var updated = openings.Where(o => doorIds.Contains(o.Id)).ToList();
            // Overwrites any earlier value, so repeating a retrieve gives the same values.
            updated.ForEach(o => o.Values[parameter.Id] = o.HardwareSet);
            result.OpeningsUpdated = updated.Count;
            result.HardwareSetsRetrieved = updated.Select(o => o.HardwareSet).Distinct().Count();
            result.ElectrifiedHardwareSets = updated.Where(o => o.Electrified).Select(o => o.HardwareSet).Distinct().Count();
        }

        var staticSchedule = config.StaticSchedule;
        // Updating needs a schedule from an earlier create, and it leaves the stored names as they
        // are.
        if (staticSchedule.UpdatePreviouslyCreated)
        {
            if (staticScheduleName == null) result.Failures.Add("There is no hardware set schedule to update.");
            else result.HardwareSetSchedulesUpdated = 1;
        }
        else if (string.IsNullOrWhiteSpace(staticSchedule.ScheduleName) || string.IsNullOrWhiteSpace(staticSchedule.ParameterName))
        {
            result.Failures.Add("The hardware set schedule needs a name and a parameter name.");
        }
        else
        {
            (staticScheduleName, staticScheduleParameterName) = (staticSchedule.ScheduleName, staticSchedule.ParameterName);
            result.HardwareSetSchedulesCreated = 1;
        }

        var doorSchedule = config.MultiRetrieveSchedule;
        if (doorSchedule.UpdatePreviouslyCreated)
        {
            // Counts each selected id that exists. An empty selection updates nothing and records
            // no failure.
            foreach (var id in doorSchedule.SelectedScheduleIds)
            {
                if (schedules.Any(s => s.Id == id)) result.MultiRetrieveSchedulesUpdated++;
                else result.Failures.Add($"Schedule {id} was not found.");
            }
        }
        else if (new[] { doorSchedule.ScheduleName, doorSchedule.PhaseId, doorSchedule.PhaseFilterId }.Any(string.IsNullOrWhiteSpace))
        {
            result.Failures.Add("The door schedule needs a name, a phase and a phase filter.");
        }
        else
        {
            // Id is 2001 + Count, so with the three sample schedules the new id is "2004". The
            // schedule lists every opening with only Mark shown, and duplicate names are accepted.
            var created = new DoorSchedule
            {
                Id = (2001 + schedules.Count).ToString(),
                Name = doorSchedule.ScheduleName,
                Group = CreatedSchedulesGroup,
                Fields = { ["1001"] = false },
                OpeningIds = openings.Select(o => o.Id).ToList(),
            };
            schedules.Add(created);
            // Recorded so that CheckSchedulesExistAsync reports that a door schedule exists and
            // gives its name.
            createdDoorScheduleIds.Add(created.Id);
            result.MultiRetrieveSchedulesCreated = 1;
        }

        // Success reflects the failures only; changes made by the parts that succeeded stay in the
        // model.
        return Task.FromResult(new RetrieveResponse { Success = result.Failures.Count == 0, Result = result });
    }

    public Task<SavePreferencesResponse> SavePreferencesAsync(SavePreferencesRequest request, CancellationToken cancellationToken = default)
    {
        // Replaces any earlier config for the same project. Its single-retrieve ids join the
        // "Previously Selected" group on the next GetSchedulesAsync.
        preferences[request.Config.BraledorProjectId] = Copy(request.Config);
        return Task.FromResult(new SavePreferencesResponse { Success = true });
    }

    /// <summary>
    /// Returns a null Config for a project that has never been saved, and otherwise a copy that the
    /// caller may edit freely.
    /// </summary>
    public Task<LoadPreferencesResponse> LoadPreferencesAsync(LoadPreferencesRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(new LoadPreferencesResponse
        {
            Success = true,
            Config = preferences.TryGetValue(request.BraledorProjectId, out var config) ? Copy(config) : null,
        });

    public Task<GetSettingsResponse> GetSettingsAsync(GetSettingsRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(new GetSettingsResponse { Success = true, Settings = Copy(settings) });

    public Task<SaveSettingsResponse> SaveSettingsAsync(SaveSettingsRequest request, CancellationToken cancellationToken = default)
    {
        // Stores a copy, so later edits to the caller's settings object do not change what
        // GetSettingsAsync returns.
        settings = Copy(request.Settings);
        return Task.FromResult(new SaveSettingsResponse { Success = true });
    }

    /// <summary>
    /// A known project's warning object is shared, not copied; an unknown project gets a new, empty
    /// warning.
    /// </summary>
    public Task<GetProjectWarningsResponse> GetProjectWarningsAsync(GetProjectWarningsRequest request, CancellationToken cancellationToken = default) =>
        Task.FromResult(new GetProjectWarningsResponse
        {
            Success = true,
            Warning = warnings.TryGetValue(request.ProjectId, out var warning) ? warning : new ProjectWarning(),
        });
}
