/*
 * Returns schedules grouped under group names, with Success and ErrorMessage; the group list
 * starts empty.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetSchedulesResponse
    {
        public bool Success { get; set; }
        public List<RevitScheduleGroup> ScheduleGroups { get; set; } = new List<RevitScheduleGroup>();
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
