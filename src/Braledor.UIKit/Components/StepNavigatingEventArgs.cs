namespace Braledor.UIKit.Components;

/// <summary>
/// Passed to StepSet.OnNavigating before a move; a handler that sets Handled keeps the step.
/// </summary>
public class StepNavigatingEventArgs
{
    public StepNavigationDirection Direction { get; set; }
    public bool Handled { get; set; }
}
