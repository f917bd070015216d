/*
 * Tests for the advanced-retrieve service layer, run against the demo data provider and against
 * the add-in provider talking to a local endpoint. The service wraps whichever provider is
 * selected and raises a busy event around each call. The state service keeps the current config
 * and reads and writes preferences through that service. Several tests change the same endpoint
 * environment variable, so they only hold when run one after another.
 */
using Braledor.Services.AdvancedRetrieve;
using Braledor.Services.AdvancedRetrieve.DataProviders;
using Braledor.Services.AdvancedRetrieve.DTOs;
using Braledor.Services.Infrastructure;

// The add-in provider reads its endpoint from one process-wide environment variable.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Braledor.Tests;

public class ServicesTests
{
    /// <summary>
    /// Each call builds a new manager and service, so a data source switched in one test never
    /// carries into another.
    /// </summary>
    private static AdvancedRetrieveService DemoService() => new(new AdvancedRetrieveDataSourceManager(), useDemoProvider: true);

    /// <summary>
    /// A config that asks the sample model for everything: Level 1's six doors into Comments, and a
    /// new hardware set schedule and door schedule.
    /// </summary>
    private static AdvancedRetrieveConfig FullConfig() => new()
    {
        SingleRetrieveSchedule = { SelectedScheduleIds = ["2001"] },
        SingleRetrieveData = { SelectedParameter = new RevitParameter { Id = "1006", Name = "Comments" } },
        StaticSchedule = { ScheduleName = "Hardware Sets", ParameterName = "Set Number" },
        MultiRetrieveSchedule = { ScheduleName = "Braledor Doors", PhaseId = "3002", PhaseFilterId = "4001" },
    };

    [Fact]
    public async Task BusyIsRaisedAroundACallWhetherItSucceedsOrFails()
    {
        var service = DemoService();
        var seen = new List<(bool Busy, bool IsBusy)>();
        // The handler records the event argument together with IsBusy at the moment the event
        // fires, so the assertion also checks that the property is already updated when listeners
        // run.
        service.BusyStateChanged += busy => seen.Add((busy, service.IsBusy));

        await service.GetOpeningsCountAsync(new GetOpeningsCountRequest());
        // With no endpoint set, the Revit source cannot be reached, and the second call is
        // expected to throw InvalidOperationException.
        Environment.SetEnvironmentVariable(RevitAddinDataProvider.EndpointVariable, null);
        service.SetDataSource(AdvancedRetrieveDataSourceManager.Revit);
        await Assert.ThrowsAsync<InvalidOperationException>(() => service.GetOpeningsCountAsync(new GetOpeningsCountRequest()));

        // Each call yields one true then one false pair, and the failing call still ends with
        // false.
        Assert.Equal([(true, true), (false, false), (true, true), (false, false)], seen);
        Assert.False(service.IsBusy);
    }

    [Fact]
    public async Task DataSourceSwitchesByNameAndRefusesAnUnknownOne()
    {
        var service = new AdvancedRetrieveService(new AdvancedRetrieveDataSourceManager(), useDemoProvider: false);
        // A service built without the demo provider starts on the Revit source.
        Assert.Equal("Revit", service.GetCurrentDataSource());

        // Names match regardless of case, since "demo" selects the source reported as "Demo".
        service.SetDataSource("demo");
        // An unknown name throws ArgumentException and leaves the earlier choice in place, as the
        // next assertion shows.
        Assert.Throws<ArgumentException>(() => service.SetDataSource("Excel"));

        Assert.Equal("Demo", service.GetCurrentDataSource());
        Assert.Equal(12, (await service.GetOpeningsCountAsync(new GetOpeningsCountRequest())).Count);
    }

    [Fact]
    public async Task DemoRetrieveCountsTheSelectedDoorsAndCreatesTheSchedulesThatCheckThenReports()
    {
        var demo = new DemoAdvancedRetrieveDataProvider();
        // A fresh demo provider has no door schedule yet, so the later check shows that retrieving
        // created it.
        Assert.False((await demo.CheckSchedulesExistAsync(new())).MultiRetrieveScheduleExists);

        var result = (await demo.RetrieveAsync(new RetrieveRequest { Config = FullConfig() })).Result;

        // The full config yields six doors updated, five hardware sets of which two are
        // electrified, and one schedule of each kind created.
        Assert.Equal((6, 5, 2, 1, 1), (result.OpeningsUpdated, result.HardwareSetsRetrieved, result.ElectrifiedHardwareSets,
            result.HardwareSetSchedulesCreated, result.MultiRetrieveSchedulesCreated));
        Assert.Empty(result.Failures);
        var exist = await demo.CheckSchedulesExistAsync(new());
        Assert.Equal((true, "Braledor Doors", true, "Hardware Sets"),
            (exist.MultiRetrieveScheduleExists, exist.MultiRetrieveScheduleName, exist.StaticScheduleExists, exist.StaticScheduleName));
    }

    [Fact]
    public async Task DemoRetrieveListsWhatItCouldNotDo()
    {
        var config = FullConfig();
        config.SingleRetrieveData.SelectedParameter = null;
        config.SingleRetrieveSchedule.SelectedScheduleIds.Add("9999");
        config.StaticSchedule.UpdatePreviouslyCreated = true;

        var result = (await new DemoAdvancedRetrieveDataProvider().RetrieveAsync(new RetrieveRequest { Config = config })).Result;

        // With no parameter chosen, an unknown schedule id added and an update of earlier
        // schedules requested, three failures are expected. The door schedule is still created, so
        // one failing part does not stop the others.
        Assert.Equal(3, result.Failures.Count);
        Assert.Equal((0, 0, 1), (result.OpeningsUpdated, result.HardwareSetSchedulesUpdated, result.MultiRetrieveSchedulesCreated));
    }

    [Fact]
    public void SelectionsEditTheConfigsListsWithoutDuplicates()
    {
        var state = new AdvancedRetrieveStateService(DemoService());

        state.SelectSingleRetrieveSchedule("2001");
        // Selecting an id that is already selected adds nothing, which keeps the list free of
        // duplicates.
        state.SelectSingleRetrieveSchedule("2001");
        state.SelectSingleRetrieveSchedule("2002");
        state.DeselectSingleRetrieveSchedule("2001");
        state.SelectMultiRetrieveSchedule("2003");
        // Clearing multi-retrieve selections empties the list even after a selection was made.
        state.ClearAllMultiRetrieveSelections();

        Assert.Equal(["2002"], state.CurrentConfig.SingleRetrieveSchedule.SelectedScheduleIds);
        Assert.Empty(state.CurrentConfig.MultiRetrieveSchedule.SelectedScheduleIds);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task SettingsDecideWhetherPreferencesAreLoadedAtStartAndSavedBeforeRetrieve(bool setting)
    {
        var service = DemoService();
        await service.SaveSettingsAsync(new SaveSettingsRequest { Settings = { UseSavedPreferencesOnStartup = setting, SavePreferencesBeforeRetrieve = setting } });
        var state = new AdvancedRetrieveStateService(service);

        await state.InitializeAsync();
        // When the setting is on, start-up loads the demo's saved selection "2001". When it is
        // off, the state starts with nothing selected.
        Assert.Equal(setting ? ["2001"] : [], state.SingleRetrieveSelectedScheduleIds);
        state.ClearAllSingleRetrieveSelections();
        state.SelectSingleRetrieveSchedule("2002");
        // With the setting on, the new selection "2002" is saved before retrieving. With it off,
        // the stored preference stays "2001".
        await state.RetrieveAsync();

        // Preferences are looked up by the project id that InitializeAsync filled into the config.
        var saved = await service.LoadPreferencesAsync(new LoadPreferencesRequest { BraledorProjectId = state.CurrentConfig.BraledorProjectId });
        Assert.Equal("Riverside Medical Center", state.CurrentConfig.BraledorProjectName);
        Assert.Equal(setting ? ["2002"] : ["2001"], saved.Config!.SingleRetrieveSchedule.SelectedScheduleIds);
    }

    [Fact]
    public async Task AddinProviderRoundTripsThroughTheEndpointStandIn()
    {
        // Port 0 lets the endpoint pick a free port, so the real address is only known from Urls
        // after StartAsync.
        await using var endpoint = RevitAddinEndpoint.Create(["--urls", "http://127.0.0.1:0"], new DemoAdvancedRetrieveDataProvider());
        await endpoint.StartAsync();
        // The address is written to the variable before the provider is created and used.
        Environment.SetEnvironmentVariable(RevitAddinDataProvider.EndpointVariable, endpoint.Urls.First());
        var provider = new RevitAddinDataProvider();

        var groups = (await provider.GetSchedulesAsync(new GetSchedulesRequest())).ScheduleGroups;
        await provider.LogMetricAsync("usage", "AdvancedRetrieve", "Report", 2041);
        var result = (await provider.RetrieveAsync(new RetrieveRequest { Config = FullConfig() })).Result;

        // The first group name equals the demo's constant, which shows the schedule data came back
        // over HTTP.
        Assert.Equal(DemoAdvancedRetrieveDataProvider.PreviouslySelectedGroup, groups[0].GroupName);
        Assert.Equal(6, result.OpeningsUpdated);
        // The earlier retrieve made through the endpoint created the static schedule, so the check
        // now finds it.
        Assert.True((await provider.CheckSchedulesExistAsync(new CheckSchedulesExistRequest())).StaticScheduleExists);
    }
}
