/*
 * A concrete class rather than an interface, exposing the active UI document read-only.
 */
namespace OvtPlugin.Application.API.Abstract.UI;
public class IUIApplication
{
    public IUIDocument ActiveUIDocument { get; }
}
