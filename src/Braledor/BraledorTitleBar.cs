using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Braledor;

/// <summary>
/// The window's title bar. A popup dims the page under its overlay, so the title bar dims with it
/// while one is shown.
/// </summary>
public class BraledorTitleBar : TitleBar
{
    private static readonly Color PopupOverlay = Color.FromRgba(20, 20, 20, 128);

    public bool PopupShown
    {
        get => BackgroundColor == PopupOverlay;
        set => BackgroundColor = value ? PopupOverlay : null;
    }
}
