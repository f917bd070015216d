/*
 * Empty request body; listing phase filters takes no input fields.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetPhaseFiltersRequest
    {
    }
}
