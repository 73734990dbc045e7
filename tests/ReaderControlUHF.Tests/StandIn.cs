using System;
using System.IO;
using ReaderStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ReaderControlUHF.Tests
{
    /// <summary>
    /// Starts a fresh stand-in reader on a free loopback port with the shipped tags, and stops it.
    /// </summary>
    public class StandIn : IDisposable
    {
        public static readonly string Tags = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tags.txt");

        public StandInReader Reader;

        public StandIn(string model = "DWARFG2", string firmware = "0215")
        {
            Reader = new StandInReader(model, firmware, Tags);
            Reader.Start(0);
        }

        public int Port { get { return Reader.Port; } }

        public void Dispose()
        {
            Reader.Stop();
        }
    }
}
