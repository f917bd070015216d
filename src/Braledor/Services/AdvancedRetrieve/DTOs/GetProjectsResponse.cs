using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class GetProjectsResponse
    {
        public bool Success { get; set; }
        /// <summary>
        /// Starts as an empty list, so a failed lookup still yields a non-null list.
        /// </summary>
        public List<BraledorProject> Projects { get; set; } = new List<BraledorProject>();
        public string ErrorMessage { get; set; } = string.Empty;
    }

    /// <summary>
    /// A Braledor project as AdvancedRetrieveConfig keeps it: id and name.
    /// </summary>
    public class BraledorProject
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
    }
}
