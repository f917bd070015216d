/*
 * Outcome of a parameter creation; CreatedParameter is nullable and stays null unless assigned.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class CreateBraledorParameterResponse
    {
        public bool Success { get; set; }
        public RevitParameter? CreatedParameter { get; set; }
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
