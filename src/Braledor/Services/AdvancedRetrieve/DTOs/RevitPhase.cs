/*
 * A model phase as the phase list returns it: id and name.
 */
namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    public class RevitPhase
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
    }
}
