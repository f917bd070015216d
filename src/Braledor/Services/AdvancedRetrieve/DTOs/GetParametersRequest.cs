/*
 * Schedule ids plus an IncludeAllParameters flag, the same shape as the other parameter requests.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetParametersRequest
    {
        public List<string> ScheduleIds { get; set; } = new List<string>();
        public bool IncludeAllParameters { get; set; } = false;
    }
}
