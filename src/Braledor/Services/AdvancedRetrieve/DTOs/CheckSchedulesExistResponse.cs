/*
 * Reports whether two schedules exist, with their names, a parameter name and the model name;
 * Success and ErrorMessage carry the outcome, and every string starts empty.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class CheckSchedulesExistResponse
    {
        public bool MultiRetrieveScheduleExists { get; set; }
        public string MultiRetrieveScheduleName { get; set; } = string.Empty;
        public bool StaticScheduleExists { get; set; }
        public string StaticScheduleName { get; set; } = string.Empty;
        public string StaticScheduleParameterName { get; set; } = string.Empty;

        public string ModelName { get; set; } = string.Empty;

        public bool Success { get; set; }
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
