/*
 * Outcome of a retrieve: Success, ErrorMessage and a result that starts as an empty default.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class RetrieveResponse
    {
        public bool Success { get; set; }
        public RetrieveResult Result { get; set; } = new RetrieveResult();
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
