/*
 * Empty request body; the openings count takes no input fields.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetOpeningsCountRequest
    {
    }
}
