namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetOpeningsCountResponse
    {
        public bool Success { get; set; }
        /// <summary>
        /// Door openings in the model.
        /// </summary>
        public int Count { get; set; }
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
