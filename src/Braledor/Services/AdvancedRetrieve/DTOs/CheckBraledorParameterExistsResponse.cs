/*
 * Answer to whether the named Braledor parameter exists, with success and error details.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class CheckBraledorParameterExistsResponse
    {
        public bool Success { get; set; }
        public bool Exists { get; set; }
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
