/*
 * Returns one warning object, a fresh default instance until assigned, with Success and
 * ErrorMessage.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetProjectWarningsResponse
    {
        public bool Success { get; set; }
        public ProjectWarning Warning { get; set; } = new ProjectWarning();
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
