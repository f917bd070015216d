/*
 * Returns parameter groups, not a flat list, with Success and ErrorMessage; the group list starts
 * empty.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetParametersResponse
    {
        public bool Success { get; set; }
        public List<RevitParameterGroup> ParameterGroups { get; set; } = new List<RevitParameterGroup>();
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
