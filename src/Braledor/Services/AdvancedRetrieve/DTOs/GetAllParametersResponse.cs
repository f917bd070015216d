/*
 * Flat list of parameters with a Success flag and ErrorMessage; the list starts empty, not null.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetAllParametersResponse
    {
        public bool Success { get; set; }
        public List<RevitParameter> Parameters { get; set; } = new List<RevitParameter>();
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
