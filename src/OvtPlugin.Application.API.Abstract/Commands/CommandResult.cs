/*
 * Command outcomes: Failed is -1, Succeeded 0, Cancelled 1.
 */
namespace OvtPlugin.Application.API.Abstract.Commands
{
    public enum CommandResult
    {
        Failed = -1, Succeeded, Cancelled
    }
}
