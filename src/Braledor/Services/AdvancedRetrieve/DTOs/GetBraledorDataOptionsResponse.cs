using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    /// <summary>
    /// Returns data options grouped into categories, with Success and ErrorMessage; the category
    /// list starts empty.
    /// </summary>
    public class GetBraledorDataOptionsResponse
    {
        public bool Success { get; set; }
        public List<BraledorDataCategory> DataCategories { get; set; } = new List<BraledorDataCategory>();
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
