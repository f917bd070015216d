/*
 * Reports whether saving settings succeeded, with an ErrorMessage empty by default.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class SaveSettingsResponse
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
