/*
 * Counts of what a retrieve produced, such as hardware sets, openings and schedules created or
 * updated, plus failure messages; every count starts at zero and the failure list starts empty.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class RetrieveResult
    {
        public int HardwareSetsRetrieved { get; set; }
        public int OpeningsUpdated { get; set; }
        public int HardwareSetSchedulesCreated { get; set; }
        public int HardwareSetSchedulesUpdated { get; set; }
        public int MultiRetrieveSchedulesCreated { get; set; }
        public int MultiRetrieveSchedulesUpdated { get; set; }
        public int ElectrifiedHardwareSets { get; set; }
        public List<string> Failures { get; set; } = new List<string>();
    }
}
