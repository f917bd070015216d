/*
 * A command runs against an IApplication and reports its CommandResult.
 */
namespace OvtPlugin.Application.API.Abstract.Commands;

public interface ICommand
{
    CommandResult Execute(IApplication application);
}
