/*
 * Empty request body; fetching data options takes no input fields.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetBraledorDataOptionsRequest
    {
    }
}
