/*
 * Returns the settings, a default instance with both flags false until assigned, plus Success and
 * ErrorMessage.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetSettingsResponse
    {
        public bool Success { get; set; }
        public AdvancedRetrieveSettings Settings { get; set; } = new AdvancedRetrieveSettings();
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
