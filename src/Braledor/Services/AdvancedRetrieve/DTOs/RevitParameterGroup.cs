/*
 * A named parameter group split into visible and not visible lists, with an IsExpanded flag that
 * starts false; both lists start empty.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class RevitParameterGroup
    {
        public string GroupName { get; set; } = string.Empty;
        public List<RevitParameter> VisibleParameters { get; set; } = new List<RevitParameter>();
        public List<RevitParameter> NotVisibleParameters { get; set; } = new List<RevitParameter>();
        public bool IsExpanded { get; set; } = false;
    }
}
