/*
 * Returns the phases with a Success flag and ErrorMessage; the phase list starts empty, not null.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetPhasesResponse
    {
        public bool Success { get; set; }
        public List<RevitPhase> Phases { get; set; } = new List<RevitPhase>();
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
