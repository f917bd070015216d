/*
 * Same fields as the all-parameters request: schedule ids and an IncludeAllParameters flag
 * defaulting to false.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetGroupedParametersRequest
    {
        public List<string> ScheduleIds { get; set; } = new List<string>();
        public bool IncludeAllParameters { get; set; } = false;
    }
}
