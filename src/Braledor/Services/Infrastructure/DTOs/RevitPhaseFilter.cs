/*
 * Id and name of a phase filter, as providers list them.
 */
namespace Braledor.Services.Infrastructure.DTOs
{
    public class RevitPhaseFilter
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
    }
}
