/*
 * A group name and the schedules under it; the schedule list starts empty.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class RevitScheduleGroup
    {
        public string GroupName { get; set; } = string.Empty;
        public List<RevitSchedule> Schedules { get; set; } = new List<RevitSchedule>();
    }
}
