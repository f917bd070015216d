/*
 * Names a schedule and a parameter, both empty by default, with UpdatePreviouslyCreated and
 * Interacted flags starting false and ErrorCount starting at zero.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class StaticScheduleConfig
    {
        public string ScheduleName { get; set; } = string.Empty;
        public string ParameterName { get; set; } = string.Empty;

        public bool UpdatePreviouslyCreated { get; set; } = false;

        public bool Interacted { get; set; } = false;
        public int ErrorCount { get; set; } = 0;

    }
}
