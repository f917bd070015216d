/*
 * Settings for the multi-retrieve schedule section: chosen schedule ids, a schedule name, an
 * update flag, and a phase and phase filter each kept as both id and name. Strings start empty,
 * flags false and ErrorCount zero.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class MultiRetrieveScheduleConfig
    {
        public List<string> SelectedScheduleIds { get; set; } = new List<string>();

        public bool UpdatePreviouslyCreated { get; set; } = false;

        public string ScheduleName { get; set; } = string.Empty;

        public string PhaseId { get; set; } = string.Empty;
        public string PhaseName { get; set; } = string.Empty;
        public string PhaseFilterId { get; set; } = string.Empty;
        public string PhaseFilterName { get; set; } = string.Empty;

        public bool Interacted { get; set; } = false;
        public int ErrorCount { get; set; } = 0;
    }
}
