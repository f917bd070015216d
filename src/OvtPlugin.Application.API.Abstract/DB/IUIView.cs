/*
 * An open view window, tied to its view by id, that can be closed.
 */
namespace OvtPlugin.Application.API.Abstract.DB
{
    public interface IUIView
    {
        int ViewId { get; }
        void Close();
    }
}
