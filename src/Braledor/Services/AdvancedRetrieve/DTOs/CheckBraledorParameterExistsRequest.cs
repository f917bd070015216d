/*
 * Carries one parameter name to check; defaults to an empty string.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class CheckBraledorParameterExistsRequest
    {
        public string ParameterName { get; set; } = string.Empty;
    }
}
