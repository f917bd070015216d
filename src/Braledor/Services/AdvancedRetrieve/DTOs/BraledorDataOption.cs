namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    /// <summary>
    /// One piece of Braledor data that a retrieve can write, within a BraledorDataCategory.
    /// </summary>
    public class BraledorDataOption
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
    }
}
