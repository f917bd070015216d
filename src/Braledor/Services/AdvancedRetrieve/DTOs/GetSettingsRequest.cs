/*
 * Empty request body; reading settings takes no input fields.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetSettingsRequest
    {
    }
}
