namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class RevitSchedule
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Shown beside the name in the schedule lists.
        /// </summary>
        public string HelpText { get; set; } = string.Empty;
    }
}
