/*
 * bUnit tests for three UI kit components, each rendered through BunitContext. A step set lets an
 * OnNavigating handler cancel a move, and disposes the content of the step it leaves. An accordion
 * item turns checkbox clicks into a requested next state unless disabled, and shows its template
 * only once expanded. Tooltip tests read the CSS strings the component builds for height,
 * placement and hover visibility.
 */
using Braledor.UIKit.Components;
using Braledor.UIKit.Organisms;
using Microsoft.AspNetCore.Components;
using static Braledor.UIKit.Components.Checkbox;
using static Braledor.UIKit.Components.Tooltips;

namespace Braledor.Tests;

public class UIKitTests : BunitContext
{
    /// <summary>
    /// Step content that records its disposal, as the tabs validate in Dispose.
    /// </summary>
    private class Probe : ComponentBase, IDisposable
    {
        [Parameter] public string Name { get; set; } = "";
        /// <summary>
        /// The list is static and shared by every Probe in this class. Only the step set test reads
        /// it, and it expects the list to start empty.
        /// </summary>
        public static List<string> Disposed { get; } = [];
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder) => builder.AddContent(0, Name);
        public void Dispose() => Disposed.Add(Name);
    }

    /// <summary>
    /// The step renders a Probe named after itself, so the body text and the disposal record both
    /// show which step is on screen.
    /// </summary>
    private static Step ProbeStep(string name) =>
        new(name, builder => { builder.OpenComponent<Probe>(0); builder.AddComponentParameter(1, "Name", name); builder.CloseComponent(); });

    [Fact]
    public void StepSetStaysWhenHandledAndMovesAndDisposesTheStepLeftOtherwise()
    {
        var cut = Render<StepSet>(ps => ps.Add(s => s.Steps, new[] { ProbeStep("one"), ProbeStep("two") }));
        var directions = new List<StepNavigationDirection>();
        // Setting Handled cancels the move, so the first click must leave step one in place and
        // dispose nothing.
        cut.Instance.OnNavigating = EventCallback.Factory.Create<StepNavigatingEventArgs>(this, e => { directions.Add(e.Direction); e.Handled = true; });

        // The second button is the forward button, as the recorded Next direction shows.
        cut.FindAll("button")[1].Click();
        Assert.Contains("one", cut.Find(".step-body").TextContent);
        Assert.Empty(Probe.Disposed);

        // Once the callback is cleared, the move goes ahead and step one's Probe is disposed as it
        // leaves the render tree.
        cut.Instance.OnNavigating = default;
        cut.FindAll("button")[1].Click();
        Assert.Contains("two", cut.Find(".step-body").TextContent);
        Assert.Equal(["one"], Probe.Disposed);
        // Only the first click was seen by a handler, so exactly one direction is recorded.
        Assert.Equal([StepNavigationDirection.Next], directions);
    }

    /// <summary>
    /// Unchecked and indeterminate both ask for Checked, and Checked asks for Unchecked. When
    /// GetDisabledAsync returns true, no event is raised, so the result stays null.
    /// </summary>
    [Theory]
    [InlineData(CheckboxState.Unchecked, false, CheckboxState.Checked)]
    [InlineData(CheckboxState.Indeterminate, false, CheckboxState.Checked)]
    [InlineData(CheckboxState.Checked, false, CheckboxState.Unchecked)]
    [InlineData(CheckboxState.Checked, true, null)]
    public void AccordionCheckboxAsksForTheNextStateUnlessDisabled(CheckboxState shown, bool disabled, CheckboxState? expected)
    {
        CheckboxState? raised = null;
        var cut = Render<AccordionItem<string>>(ps => ps
            .Add(a => a.Item, "group")
            .Add(a => a.SelectionMode, SelectionMode.Multiple)
            .Add(a => a.IsSelectable, true)
            .Add(a => a.CheckboxState, shown)
            .Add(a => a.GetDisabledAsync, _ => Task.FromResult(disabled))
            .Add(a => a.OnSelectionChanged, e => raised = e.CheckboxState));

        cut.Find(".accordion-check").Click();

        Assert.Equal(expected, raised);
    }

    [Fact]
    public void AccordionShowsItsTemplateOnlyWhenExpanded()
    {
        bool? expanded = null;
        var cut = Render<AccordionItem<string>>(ps => ps
            .Add(a => a.Item, "group")
            .Add(a => a.IsExpandedChanged, value => expanded = value)
            .Add(a => a.ItemTemplate, item => $"inside {item}"));
        // A collapsed item renders no template content.
        Assert.DoesNotContain("inside group", cut.Markup);

        // Clicking the header raises IsExpandedChanged with true and renders the template for the
        // item.
        cut.Find(".accordion-header").Click();

        Assert.True(expanded);
        Assert.Contains("inside group", cut.Markup);
    }

    [Theory]
    [InlineData("a\nb\nc", "height: calc(24px + 2 * 16px);")]
    [InlineData("one line", "height: 24px;")]
    public void TooltipHeightGrowsPerLineBreak(string text, string height)
    {
        var cut = Render<Tooltips>(ps => ps.Add(t => t.Text, text));
        // The height comes first in CssStyle and the placement comes last, which lets each test
        // check one end of the string.
        Assert.StartsWith(height, cut.Instance.CssStyle);
    }

    [Theory]
    [InlineData(TooltipVerticalAlignment.Top, TooltipHorizontalAlignment.Center, "bottom: calc(100% + 12px); left: 50%; transform: translateX(-50%);")]
    [InlineData(TooltipVerticalAlignment.Bottom, TooltipHorizontalAlignment.Left, "top: calc(100% + 12px); left: 0;")]
    [InlineData(TooltipVerticalAlignment.None, TooltipHorizontalAlignment.Right, "top: calc(100% + 12px); right: 0;")]
    public void TooltipPlacesTopAboveAndTheRestBelow(TooltipVerticalAlignment vertical, TooltipHorizontalAlignment horizontal, string placement)
    {
        var cut = Render<Tooltips>(ps => ps.Add(t => t.VerticalAlignment, vertical).Add(t => t.HorizontalAlignment, horizontal));
        Assert.EndsWith(placement, cut.Instance.CssStyle);
    }

    [Fact]
    public void TooltipEnteredFromBelowShowsAboveAndLeavingRestoresTheAlignment()
    {
        var cut = Render<Tooltips>(ps => ps.Add(t => t.VerticalAlignment, TooltipVerticalAlignment.None));

        // Entering the trigger switches the box to display flex.
        cut.Find(".tooltip-trigger").MouseEnter();
        Assert.Equal("display: flex;", cut.Instance.CssStyleDisplayBox);
        // Entering the bottom-left region switches the alignment to Top and makes the tooltip
        // fully opaque.
        cut.Find(".bottom-left").MouseEnter();
        Assert.Equal(TooltipVerticalAlignment.Top, cut.Instance.VerticalAlignment);
        Assert.Contains("opacity: 1;", cut.Instance.CssStyle);

        // Leaving the trigger restores the original None alignment and drops the opacity rule.
        cut.Find(".tooltip-trigger").MouseLeave();
        Assert.Equal(TooltipVerticalAlignment.None, cut.Instance.VerticalAlignment);
        Assert.DoesNotContain("opacity", cut.Instance.CssStyle);
    }
}
