/*
 * Renders the app's pages with bUnit against one AdvancedRetrieveService that runs the demo
 * provider. The test registers that service, its state service and the UI service as MauiProgram
 * does. Some tests change the demo model first with a direct RetrieveAsync and then check what a
 * rendered tab shows. Others drive StepSet or the wizard by clicking the buttons in .step-buttons.
 * One test points the service at an add-in endpoint that never answers, to watch the progress bar.
 * The last test builds the MAUI window from App with an immediate dispatcher.
 */
using System.Net;
using System.Net.Sockets;
using Braledor.Components;
using Braledor.Components.Layout;
using Braledor.Components.Pages.AdvancedRetrieve;
using Braledor.Components.Pages.AdvancedRetrieve.Tabs;
using Braledor.Components.Shared;
using Braledor.Services;
using Braledor.Services.AdvancedRetrieve;
using Braledor.Services.AdvancedRetrieve.DTOs;
using Braledor.Services.Infrastructure;
using Braledor.UIKit.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Dispatching;

namespace Braledor.Tests;

/// <summary>
/// The pages through the real components, state service and demo provider, joined as MauiProgram
/// joins them.
/// </summary>
public class PagesTests : BunitContext
{
    /// <summary>
    /// A new demo model for each test, since xUnit creates a fresh instance per test.
    /// </summary>
    private readonly AdvancedRetrieveService service = new(new AdvancedRetrieveDataSourceManager(), useDemoProvider: true);
    private readonly AdvancedRetrieveStateService state;

    public PagesTests()
    {
        // The state wraps the same service that is registered, so changes made through service are
        // seen by the rendered pages.
        state = new AdvancedRetrieveStateService(service);
        Services.AddSingleton<IAdvancedRetrieveService>(service);
        Services.AddSingleton(state);
        Services.AddSingleton<BraledorUiService>();
        // Loose mode answers unplanned JS interop calls with default values instead of failing the
        // render.
        JSInterop.Mode = JSRuntimeMode.Loose;
    }

    /// <summary>
    /// Wraps a tab component with no parameters as a wizard step.
    /// </summary>
    private static Step Tab<TTab>(string title) where TTab : IComponent =>
        new(title, builder => { builder.OpenComponent<TTab>(0); builder.CloseComponent(); });

    /// <summary>
    /// Adds the Summary as a second step, so that leaving the first step has somewhere to go.
    /// </summary>
    private IRenderedComponent<StepSet> RenderSteps(Step first) => Render<StepSet>(ps => ps.Add(s => s.Steps, new[] { first, Tab<Summary>("Report") }));

    /// <summary>
    /// Single requires exactly one button with that text, so a missing or repeated button fails the
    /// test.
    /// </summary>
    private static void Click(IRenderedComponent<StepSet> steps, string button) =>
        steps.FindAll(".step-buttons button").Single(b => b.TextContent == button).Click();

    [Fact]
    public async Task SingleRetrieveSchedulesPreselectThePreviousOnesAndCountAnEmptySelection()
    {
        var cut = Render<ScheduleSingleRetrieveTab>();
        // Waits for the schedules to load; "2001" is the selection held in the demo model's saved
        // preference.
        cut.WaitForAssertion(() => Assert.Equal(["2001"], state.SingleRetrieveSelectedScheduleIds));

        cut.Find(".select-all").Click();
        // Ordered before comparing, so only which ids are selected is checked, not the order of
        // selection.
        Assert.Equal(["2001", "2002", "2003"], state.SingleRetrieveSelectedScheduleIds.Order());
        cut.Find(".select-all").Click();
        Assert.Empty(state.SingleRetrieveSelectedScheduleIds);

        // The expected error count is checked only after the components have been disposed.
        await DisposeComponentsAsync();
        Assert.Equal(1, state.CurrentConfig.SingleRetrieveSchedule.ErrorCount);
    }

    [Fact]
    public void PickingAParameterMakesItCurrentAndCreatingTheBraledorOneDisablesTheButton()
    {
        state.SelectSingleRetrieveSchedule("2001");
        var cut = Render<DataSingleRetrieveTab>();
        cut.WaitForAssertion(() => cut.Find(".accordion-header").Click());
        Assert.Equal(1, state.CurrentConfig.SingleRetrieveData.ErrorCount);

        // Waits because the parameter list fills after the accordion opens.
        cut.WaitForAssertion(() => cut.FindAll(".list-item").First(i => i.TextContent.Contains("Width")).Click());
        Assert.Equal("Width", cut.Find(".current-parameter-name").TextContent);
        Assert.Equal(0, state.CurrentConfig.SingleRetrieveData.ErrorCount);

        cut.Find(".create-parameter").Click();
        cut.WaitForAssertion(() => Assert.Contains("disabled", cut.Find(".create-parameter").ClassName));
    }

    [Fact]
    public async Task DoorScheduleTabWithAnExistingScheduleShowsTheNextSubStepAndBackReturns()
    {
        // Gives the model a created door schedule with a name, phase and phase filter, so the tab
        // opens on the choice between updating and creating.
        await service.RetrieveAsync(new RetrieveRequest { Config = { MultiRetrieveSchedule = { ScheduleName = "Doors", PhaseId = "3001", PhaseFilterId = "4001" } } });
        var steps = RenderSteps(Tab<ScheduleMultiRetrieveTab>("Door Schedule"));
        steps.WaitForAssertion(() => Assert.Contains("Create a new door schedule", steps.Markup));

        Click(steps, "Next");
        steps.WaitForAssertion(() => Assert.Contains("Phase Filter", steps.Markup));
        // The phase form is a sub-step within the tab, so StepSet stays on index 0.
        Assert.Equal(0, steps.Instance.CurrentIndex);

        Click(steps, "Back");
        Assert.Contains("Create a new door schedule", steps.Markup);
    }

    [Fact]
    public async Task HardwareSetScheduleTabShowsTheFormAndLeavingItBlankCountsTwoErrors()
    {
        // Creates a hardware-set schedule called "Sets", which the tab then offers to update by
        // name.
        await service.RetrieveAsync(new RetrieveRequest { Config = { StaticSchedule = { ScheduleName = "Sets", ParameterName = "Set" } } });
        var steps = RenderSteps(Tab<ScheduleStaticScheduleTab>("Hardware Set Schedule"));
        steps.WaitForAssertion(() => Assert.Contains("Update \"Sets\"", steps.Markup));

        Click(steps, "Next");
        steps.WaitForAssertion(() => Assert.NotEmpty(steps.FindAll(".static-schedule-setup")));
        Click(steps, "Back");
        Assert.Empty(steps.FindAll(".static-schedule-setup"));
        Click(steps, "Next");
        Click(steps, "Next");

        // The second Next leaves the blank form for the report; the blank schedule name and
        // parameter name count as two errors.
        Assert.Equal(1, steps.Instance.CurrentIndex);
        Assert.Equal(2, state.CurrentConfig.StaticSchedule.ErrorCount);
    }

    [Fact]
    public void WizardMovesBetweenStepsAndTheReportShowsTheRetrievedCounts()
    {
        var cut = Render<AdvancedRetrieveWizard>();
        cut.WaitForAssertion(() => Assert.Contains("Phase Filter", cut.Markup));
        // Sets Width (1003) as the retrieve target directly on the state, so the report has
        // openings to count.
        state.SetSingleRetrieveSelectedParameter(new RevitParameter { Id = "1003", Name = "Width" });

        var next = () => cut.FindAll(".step-buttons button").Single(b => b.TextContent == "Next").Click();
        next();
        cut.FindAll(".step-buttons button").Single(b => b.TextContent == "Back").Click();
        Assert.Contains("Phase Filter", cut.Markup);
        // Four more Nexts run the retrieve and reach the report.
        for (var i = 0; i < 4; i++) next();

        cut.WaitForAssertion(() => Assert.Contains("Number of openings updated", cut.Markup));
        var rows = cut.FindAll(".info-table tr").Select(r => r.TextContent.Trim()).ToList();
        // With schedule 2001 selected, the demo trace gives 5 sets, 2 electrified sets and 6
        // openings; each row's number precedes its label in the text.
        Assert.Equal(["Riverside Medical Center", "5Number of Hardware Sets retrieved", "2Number of Electrified Hardware Sets", "6Number of openings updated"], rows.Take(4));
    }

    [Fact]
    public async Task LayoutShowsTheProgressBarOnlyWhileTheServiceIsBusy()
    {
        // Port 0 takes a free port. The listener accepts connections into its backlog but never
        // answers, so the call stays pending.
        var silentAddin = new TcpListener(IPAddress.Loopback, 0);
        silentAddin.Start();
        Environment.SetEnvironmentVariable(RevitAddinDataProvider.EndpointVariable, $"http://{silentAddin.LocalEndpoint}");
        // The Revit provider reads the variable on each call, so setting it first is enough.
        service.SetDataSource(AdvancedRetrieveDataSourceManager.Revit);
        var cut = Render<MainLayout>(ps => ps.Add(l => l.Body, "body"));
        Assert.Empty(cut.FindAll(".progress-bar-loading"));

        var call = service.GetOpeningsCountAsync(new GetOpeningsCountRequest());
        cut.WaitForAssertion(() => Assert.Single(cut.FindAll(".progress-bar-loading")));
        // Stopping the listener drops the pending connection, so the call fails and the bar should
        // go away.
        silentAddin.Stop();

        // ThrowsAnyAsync, because the exception type depends on how the connection is dropped.
        await Assert.ThrowsAnyAsync<Exception>(() => call);
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".progress-bar-loading")));
    }

    private class Failing : ComponentBase
    {
        protected override void OnInitialized() => throw new InvalidOperationException("The model is gone.");
    }

    [Fact]
    public void ErrorBoundaryShowsAFailingChildsMessageAndHidesItBehindAButton()
    {
        // The boundary shows the exception's message in an h1; its button toggles between hiding
        // and showing that message.
        var cut = Render<MainErrorBoundary>(ps => ps.AddChildContent<Failing>());
        Assert.Equal("The model is gone.", cut.Find("h1").TextContent);

        cut.Find("button").Click();
        Assert.Empty(cut.FindAll("h1"));
        cut.Find("button").Click();

        Assert.Equal("The model is gone.", cut.Find("h1").TextContent);
    }

    [Fact]
    public void RoutesShowTheNotFoundTextAtAnUnknownAddress()
    {
        // Navigation happens before Routes renders, so the router starts at the unknown address.
        Services.GetRequiredService<NavigationManager>().NavigateTo("/nowhere");
        var cut = Render<Routes>();
        Assert.Contains("Sorry, there's nothing at this address.", cut.Markup);
    }

    /// <summary>
    /// MAUI's controls ask for a dispatcher, which a platform gives; this one runs each call at once.
    /// </summary>
    private class ImmediateDispatcher : IDispatcher, IDispatcherProvider
    {
        public bool IsDispatchRequired => false;
        public bool Dispatch(Action action) { action(); return true; }
        public bool DispatchDelayed(TimeSpan delay, Action action) => Dispatch(action);
        /// <summary>
        /// No timers are offered, so any control that asks for one fails the test.
        /// </summary>
        public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
        public IDispatcher GetForCurrentThread() => this;
    }

    [Fact]
    public void AppOpensItsFixedSizeWindowWithTheBetaTitleBarAndRoutesInTheWebView()
    {
        // Set before App is constructed, because the MAUI controls ask for a dispatcher when they
        // are created.
        DispatcherProvider.SetCurrent(new ImmediateDispatcher());

        // CreateWindow is reached through IApplication and given no activation state.
        var window = ((Microsoft.Maui.IApplication)new App()).CreateWindow(null!);

        var (w, page) = ((Microsoft.Maui.Controls.Window)window, ((Microsoft.Maui.Controls.Window)window).Page);
        // Width and height equal their maximums, so the window stays at 574 by 584.
        Assert.Equal(("Advanced Retrieve", 574d, 584d, 574d, 584d), (w.Title, w.Width, w.Height, w.MaximumWidth, w.MaximumHeight));
        Assert.Equal("BETA", Assert.IsType<BraledorTitleBar>(w.TitleBar).Subtitle);
        var root = Assert.Single(Assert.IsType<BlazorWebView>(Assert.IsType<MainPage>(page).Content).RootComponents);
        Assert.Equal(("#app", typeof(Routes)), (root.Selector, root.ComponentType));
    }
}
