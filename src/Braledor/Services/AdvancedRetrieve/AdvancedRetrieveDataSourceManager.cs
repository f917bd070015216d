using Braledor.Services.AdvancedRetrieve.DataProviders;
using Braledor.Services.Infrastructure;

namespace Braledor.Services.AdvancedRetrieve;

/// <summary>
/// The named data sources, "Revit" (the add-in, the default) and "Demo" (the sample model), and
/// which one the service calls.
/// </summary>
public class AdvancedRetrieveDataSourceManager
{
    public const string Revit = "Revit";
    public const string Demo = "Demo";

    private readonly Dictionary<string, IAdvancedRetrieveDataProvider> dataSources = new()
    {
        [Revit] = new RevitAddinDataProvider(),
        [Demo] = new DemoAdvancedRetrieveDataProvider(),
    };

    public string CurrentDataSource { get; private set; } = Revit;

    public IAdvancedRetrieveDataProvider CurrentProvider => dataSources[CurrentDataSource];

    /// <summary>
    /// An unknown name throws and leaves the current source as it was.
    /// </summary>
    public void SetCurrentDataSource(string dataSource)
    {
        CurrentDataSource = dataSources.Keys.FirstOrDefault(k => k.Equals(dataSource, StringComparison.OrdinalIgnoreCase))
            ?? throw new ArgumentException($"Unknown data source '{dataSource}'.", nameof(dataSource));
    }
}
