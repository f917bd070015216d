// See RevitAddinEndpoint.cs: a stand-in for the add-in's endpoint, answering from the sample model.
using Braledor.Services.AdvancedRetrieve.DataProviders;

RevitAddinEndpoint.Create(args, new DemoAdvancedRetrieveDataProvider()).Run();
