/*
 * Computes inline CSS and hover state for a tooltip component that takes its text, child content
 * and alignments as parameters. Mouse enter shows the hover boxes and snapshots the alignments
 * once. Moving over the top or bottom box activates the tooltip and hides the boxes; if the saved
 * vertical alignment is None, it places the tooltip on the side away from that box. Mouse leave
 * after activation, or any mouse down, restores the snapshot and clears the flags. CssStyle reads
 * all this state, so its output changes after each handler runs.
 */
using Microsoft.AspNetCore.Components;
using System.Linq;

namespace Braledor.UIKit.Components
{
    public partial class Tooltips
    {
        [Parameter]
        public string Text { get; set; } = "This is tooltip.";

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public TooltipHorizontalAlignment HorizontalAlignment { get; set; }

        [Parameter]
        public TooltipVerticalAlignment VerticalAlignment { get; set; }

        /// <summary>
        /// Switches CssStyleDisplayBox between flex and none.
        /// </summary>
        public bool DisplayBoxes { get; set; }
        public bool TooltipActivated { get; set; }

        /// <summary>
        /// Alignments as they were at the first mouse enter, restored on leave or mouse down.
        /// </summary>
        private TooltipHorizontalAlignment OriginalHorizontalAlignment;
        private TooltipVerticalAlignment OriginalVerticalAlignment;
        /// <summary>
        /// Stops later SaveState calls from overwriting the snapshot with an already flipped
        /// alignment.
        /// </summary>
        private bool _stateSaved;

        public enum TooltipHorizontalAlignment
        {
            Center,
            Left,
            Right
        }

        public enum TooltipVerticalAlignment
        {
            None,
            Top,
            Bottom,
            Side
        }

        public string CssStyleDisplayBox
        {
            get
            {
                if (DisplayBoxes)
                {
                    return "display: flex;";
                }
                else
                {
                    return "display: none;";
                }
            }
        }

        public string CssStyle
        {
            get 
            {
                var css = string.Empty;

                // Height grows 16px per newline: "a\nb\nc" has 2, giving calc(24px + 2 * 16px),
                // which is 56px.
                var number = string.IsNullOrEmpty(Text) ? 0 : Text.Count(c => c == '\n');

                if (number > 0)
                {
                    css += $"height: calc(24px + {number} * 16px);";
                }
                else
                {
                    css += "height: 24px;";
                }

                // Only Top places the box above; None, Bottom and Side all sit 12px below.
                if (VerticalAlignment == TooltipVerticalAlignment.Top)
                {
                    css += "bottom: calc(100% + 12px);";
                }
                else
                {
                    css += "top: calc(100% + 12px);";
                }

                if (HorizontalAlignment == TooltipHorizontalAlignment.Center)
                {
                    css += " left: 50%; transform: translateX(-50%);";
                }
                else if (HorizontalAlignment == TooltipHorizontalAlignment.Left)
                {
                    css += " left: 0;";
                }
                else
                {
                    css += " right: 0;";
                }

                // Opacity is emitted only when activated, fading over 0.3s after a 1s delay.
                if (TooltipActivated)
                {                    
                    css += $"opacity: 1; transition: opacity 0.3s ease; transition-delay: 1s;";
                }

                return css; 
            }
        }

        /// <summary>
        /// Unlike OnMouseLeave, resets even when the tooltip was never activated.
        /// </summary>
        private void OnMouseDown()
        {
            VerticalAlignment = OriginalVerticalAlignment;
            HorizontalAlignment = OriginalHorizontalAlignment;
            _stateSaved = false;
            DisplayBoxes = false;
            TooltipActivated = false;
        }

        private void OnMouseEnter()
        {
            DisplayBoxes = true;
            SaveState();
        }

        private void MouseOverTop()
        {
            TooltipActivated = true;
            DisplayBoxes = false;

            // A pointer over the top box with no set alignment shows the tooltip below.
            if (OriginalVerticalAlignment == TooltipVerticalAlignment.None)
            {
                VerticalAlignment = TooltipVerticalAlignment.Bottom;
            }
        }

        private void MouseOverBottom()
        {
            TooltipActivated = true;
            DisplayBoxes = false;

            if (OriginalVerticalAlignment == TooltipVerticalAlignment.None)
            {
                VerticalAlignment = TooltipVerticalAlignment.Top;
            }
        }

        private void SaveState()
        {
            if (!_stateSaved)
            {
                OriginalVerticalAlignment = VerticalAlignment;
                OriginalHorizontalAlignment = HorizontalAlignment;
                _stateSaved = true;
            }
        }
        private void OnMouseLeave()
        {
            // Leaving before activation keeps the snapshot and the boxes as they are.
            if (TooltipActivated)
            {
                VerticalAlignment = OriginalVerticalAlignment;
                HorizontalAlignment = OriginalHorizontalAlignment;
                _stateSaved = false;
                DisplayBoxes = false;
                TooltipActivated = false;
            }
        }
    }
}
