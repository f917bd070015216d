namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    /// <summary>
    /// Carries no fields, since the project list needs no input from the caller.
    /// </summary>
    public class GetProjectsRequest
    {
    }
}
