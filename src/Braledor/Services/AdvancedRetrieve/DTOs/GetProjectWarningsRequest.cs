/*
 * Carries the project id whose warnings are requested; empty by default.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetProjectWarningsRequest
    {
        public string ProjectId { get; set; } = string.Empty;
    }
}
