using System.Diagnostics;

namespace Braledor.Services;

/// <summary>
/// What the pages ask of the window and the system around the web view.
/// </summary>
public class BraledorUiService
{
    /// <summary>
    /// Opens the URL in the system's browser: the shell opens it on Windows, xdg-open on Linux.
    /// </summary>
    public Task OpenUrlAsync(string url)
    {
        Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        return Task.CompletedTask;
    }

    /// <summary>
    /// Lets the title bar show that a popup covers the page; without a window there is nothing to
    /// update.
    /// </summary>
    public void UpdateTitleBar(bool popupShown)
    {
        if (Microsoft.Maui.Controls.Application.Current?.Windows.FirstOrDefault()?.TitleBar is BraledorTitleBar titleBar)
        {
            titleBar.PopupShown = popupShown;
        }
    }
}
