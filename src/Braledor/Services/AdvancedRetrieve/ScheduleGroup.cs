namespace Braledor.Services.AdvancedRetrieve;

/// <summary>
/// A group of schedules as the schedule tabs list it; IsExpanded is the tab's own view state.
/// </summary>
public class ScheduleGroup
{
    public string GroupName { get; set; } = string.Empty;
    public List<Schedule> Schedules { get; set; } = [];
    public bool IsExpanded { get; set; }
}

public class Schedule
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string HelpText { get; set; } = string.Empty;
}
