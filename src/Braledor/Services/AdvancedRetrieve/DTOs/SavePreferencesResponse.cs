/*
 * Reports whether saving preferences succeeded, with an ErrorMessage empty by default.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class SavePreferencesResponse
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
