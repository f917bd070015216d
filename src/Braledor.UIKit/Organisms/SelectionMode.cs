namespace Braledor.UIKit.Organisms
{
    /// <summary>
    /// Defines the possible selection modes for components that support selection.
    /// </summary>
    public enum SelectionMode
    {
        /// <summary>
        /// No selection is allowed or required.
        /// </summary>
        None,

        /// <summary>
        /// Only one item can be selected at a time.
        /// </summary>
        Single,

        /// <summary>
        /// Multiple items can be selected simultaneously.
        /// </summary>
        Multiple
    }
}
