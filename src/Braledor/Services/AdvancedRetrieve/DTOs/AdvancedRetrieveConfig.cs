/*
 * Holds the full set of choices for one advanced retrieve: project id and name, model name, main
 * options and five section configs. Every string starts empty and every nested config starts as a
 * fresh default instance, so a newly built object has no null members unless a caller assigns
 * null.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class AdvancedRetrieveConfig
    {
        // Braledor Project selection
        public string BraledorProjectId { get; set; } = string.Empty;
        public string BraledorProjectName { get; set; } = string.Empty;

        // Revit Model selection
        public string ModelName { get; set; } = string.Empty;

        // Main options
        public RetrieveOptions Options { get; set; } = new RetrieveOptions();

        // Hardware schedule section
        public MultiRetrieveScheduleConfig MultiRetrieveSchedule { get; set; } = new MultiRetrieveScheduleConfig();
        public StaticScheduleConfig StaticSchedule { get; set; } = new StaticScheduleConfig();

        // Schedule data section
        public SingleRetrieveScheduleConfig SingleRetrieveSchedule { get; set; } = new SingleRetrieveScheduleConfig();
        public MultiRetrieveDataConfig MultiRetrieveData { get; set; } = new MultiRetrieveDataConfig();
        public SingleRetrieveDataConfig SingleRetrieveData { get; set; } = new SingleRetrieveDataConfig();
    }
}
