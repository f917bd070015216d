/*
 * Wraps the settings to save; both flags start false.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class SaveSettingsRequest
    {
        public AdvancedRetrieveSettings Settings { get; set; } = new AdvancedRetrieveSettings();
    }
}
