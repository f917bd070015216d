/*
 * Schedule ids to read parameters from, plus an IncludeAllParameters flag that defaults to false.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetAllParametersRequest
    {
        public List<string> ScheduleIds { get; set; } = new List<string>();
        public bool IncludeAllParameters { get; set; } = false;
    }
}
