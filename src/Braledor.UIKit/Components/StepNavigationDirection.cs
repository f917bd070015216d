#pragma warning disable 1591
namespace Braledor.UIKit.Components
{
    /// <summary>
    /// Defines the direction of navigation within a step component.
    /// Used to specify whether the component should navigate to the next or previous step.
    /// </summary>
    public enum StepNavigationDirection
    {
        /// <summary>
        /// Navigates to the next step in sequence.
        /// This is the default navigation direction when moving forward through a step process.
        /// </summary>
        Next = 0,

        /// <summary>
        /// Navigates to the previous step in sequence.
        /// Used when users need to review or modify earlier steps.
        /// </summary>
        Back = 1
    }
}
#pragma warning restore 1591
