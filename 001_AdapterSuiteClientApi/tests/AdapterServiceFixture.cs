/*
 * Starts one Adapter Service host on the addresses in the client library's config file, shares it
 * with every test class of the "AdapterService" collection, and closes it when the collection
 * ends.
 */
using System;
using Xunit;

namespace AdapterSuite.ClientApi.Tests
{
    /// <summary>Hosts the Adapter Service stand-in on the addresses of the library's own config file.</summary>
    public class AdapterServiceFixture : IDisposable
    {
        public static readonly string ConfigFile = typeof(epRequestManager).Assembly.Location + ".config";

        public AdapterServiceFixture()
        {
            Service = new AdapterServiceStandIn.AdapterServiceStandIn(TimeSpan.FromSeconds(1));
            Service.Open(ConfigFile);
        }

        public AdapterServiceStandIn.AdapterServiceStandIn Service { get; }

        public void Dispose()
        {
            Service.Dispose();
        }
    }

    /// <summary>
    /// The classes of this collection run their tests one at a time.
    /// </summary>
    [CollectionDefinition("AdapterService")]
    public class AdapterServiceCollection : ICollectionFixture<AdapterServiceFixture>
    {
    }
}
