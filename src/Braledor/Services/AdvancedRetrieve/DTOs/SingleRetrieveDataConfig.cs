/*
 * Holds one selected parameter, null until assigned, plus Interacted and ErrorCount tracking.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class SingleRetrieveDataConfig
    {
        public RevitParameter? SelectedParameter { get; set; }

        public bool Interacted { get; set; } = false;
        public int ErrorCount { get; set; } = 0;
    }
}
