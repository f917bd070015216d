/*
 * A UI document over an IDocument, with a nullable, settable ActiveView and its open view windows.
 */
using OvtPlugin.Application.API.Abstract.DB;

namespace OvtPlugin.Application.API.Abstract.UI;

public interface IUIDocument
{
    IDocument Document { get; }
    IView? ActiveView { get; set; }
    IList<IUIView> GetOpenUIViews();
}
