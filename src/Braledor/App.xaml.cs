/*
 * Starts the application and opens a window showing MainPage at 574 by 584, with the same values
 * as its maximum size and a custom title bar marked BETA.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Braledor;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();
    }

    protected override Window CreateWindow(IActivationState? activationState)
    {
        return new Window(new MainPage())
        {
            Title = "Advanced Retrieve",
            Width = 574,
            Height = 584,
            MaximumWidth = 574,
            MaximumHeight = 584,
            TitleBar = new BraledorTitleBar
            {
                Title = "Advanced Retrieve",
                Subtitle = "BETA"
            }
        };
    }
}
