/*
 * Holds the selected data options and a detail level, plus an Interacted flag and ErrorCount that
 * start at false and zero.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class MultiRetrieveDataConfig
    {
        public List<BraledorDataOption> SelectedOptions { get; set; } = new List<BraledorDataOption>();
        public DetailLevel DetailLevel { get; set; }

        public bool Interacted { get; set; } = false;
        public int ErrorCount { get; set; } = 0;

    }
}
