/*
 * Project information as an element. Every descriptive field, IssueDate included, is a settable
 * string, so dates are neither parsed nor checked here.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public interface IProjectInfo : IElement
    {
        string OrganizationDescription { get; set; }
        string OrganizationName { get; set; }
        string BuildingName { get; set; }
        string Author { get; set; }
        string Number { get; set; }
        string Address { get; set; }
        string ClientName { get; set; }
        string Status { get; set; }
        string IssueDate { get; set; }
    }
}
