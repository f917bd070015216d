/*
 * Wraps the full config to retrieve with, a default instance until assigned.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class RetrieveRequest
    {
        public AdvancedRetrieveConfig Config { get; set; } = new AdvancedRetrieveConfig();
    }
}
