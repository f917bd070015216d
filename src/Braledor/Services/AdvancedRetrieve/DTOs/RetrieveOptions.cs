namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    /// <summary>
    /// The main options of a retrieve; no option is offered yet, so it carries no fields.
    /// </summary>
    public class RetrieveOptions
    {
    }
}
