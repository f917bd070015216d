/*
 * Decides whether a command may run from services and application state.
 */
namespace OvtPlugin.Application.API.Abstract.Commands;

public interface ICommandAvailability
{
    bool IsCommandAvailable(IServiceProvider serviceProvider, IApplication applicationData);
}
