/*
 * Returns parameters split into groups instead of a flat list; the group list starts empty, beside
 * Success and ErrorMessage.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetGroupedParametersResponse
    {
        public bool Success { get; set; }
        public List<RevitParameterGroup> ParameterGroups { get; set; } = new List<RevitParameterGroup>();
        public string ErrorMessage { get; set; } = string.Empty;
    }
}
