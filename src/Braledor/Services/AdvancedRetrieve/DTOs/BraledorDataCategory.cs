/*
 * Names a category of data options and flags whether it is predefined; Options starts as an empty
 * list.
 */
using System.Collections.Generic;

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class BraledorDataCategory
    {
        public string Name { get; set; } = string.Empty;
        public bool IsPredefined { get; set; }
        public List<BraledorDataOption> Options { get; set; } = new List<BraledorDataOption>();
    }
}
