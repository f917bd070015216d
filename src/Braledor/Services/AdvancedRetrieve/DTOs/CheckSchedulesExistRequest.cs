/*
 * Empty request body; the check takes no input fields.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class CheckSchedulesExistRequest
    {
    }
}
