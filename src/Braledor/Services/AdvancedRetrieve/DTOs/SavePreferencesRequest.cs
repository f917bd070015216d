/*
 * Wraps the full config to save as preferences, a default instance until assigned.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class SavePreferencesRequest
    {
        public AdvancedRetrieveConfig Config { get; set; } = new AdvancedRetrieveConfig();
    }
}
