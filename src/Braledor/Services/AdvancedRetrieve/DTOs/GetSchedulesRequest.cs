/*
 * Empty request body; listing schedules takes no input fields.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetSchedulesRequest
    {
    }
}
