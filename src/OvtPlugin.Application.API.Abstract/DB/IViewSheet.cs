/*
 * A sheet view whose SheetNumber can be read and changed.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public interface IViewSheet : IView
    {
        string SheetNumber { get; set; }
    }
}
