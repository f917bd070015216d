/*
 * Returns the phase filters with a Success flag and ErrorMessage; the filter list starts empty
 * rather than null.
 */
using Braledor.Services.Infrastructure.DTOs;
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetPhaseFiltersResponse
    {
        public bool Success { get; set; }
        public List<RevitPhaseFilter> PhaseFilters { get; set; } = new List<RevitPhaseFilter>();
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
