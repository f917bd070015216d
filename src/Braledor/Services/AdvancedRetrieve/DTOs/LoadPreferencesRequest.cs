/*
 * Carries the project id whose saved preferences are loaded; empty by default.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class LoadPreferencesRequest
    {
        public string BraledorProjectId { get; set; } = string.Empty;
    }
}
