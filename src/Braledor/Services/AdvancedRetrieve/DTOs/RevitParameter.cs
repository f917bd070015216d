namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    /// <summary>
    /// A door parameter of the model; Id is the element id as a string.
    /// </summary>
    public class RevitParameter
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// The parameter's data type as shown to the user, such as Text or Length.
        /// </summary>
        public string ParameterType { get; set; } = string.Empty;
    }
}
