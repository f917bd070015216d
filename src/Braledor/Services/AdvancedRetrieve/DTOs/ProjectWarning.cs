namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class ProjectWarning
    {
        /// <summary>
        /// None, the default, means the project has no warning.
        /// </summary>
        public ProjectWarningType Type { get; set; }
        public string Message { get; set; } = string.Empty;
    }
}
