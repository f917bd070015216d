/*
 * Holds the selected schedule ids, starting empty, plus an Interacted flag and an ErrorCount
 * starting at zero.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{ 
    public class SingleRetrieveScheduleConfig
    {
        public List<string> SelectedScheduleIds { get; set; } = new List<string>();

        public bool Interacted { get; set; } = false;
        public int ErrorCount { get; set; } = 0;
    }
}
