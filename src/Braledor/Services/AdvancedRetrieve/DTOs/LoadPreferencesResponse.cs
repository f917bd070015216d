namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class LoadPreferencesResponse
    {
        public bool Success { get; set; }
        /// <summary>
        /// Null when the project has no saved preferences.
        /// </summary>
        public AdvancedRetrieveConfig? Config { get; set; }
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
