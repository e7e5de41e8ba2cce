/*
 * Exercises the network helpers that find printers. A scan over loopback addresses must report
 * only the one address that has a listener on the probed port. Port checks and a search without a
 * base address must report nothing, and the adapter listing must include loopback.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using LayoutDesigner2_SDK;
using Xunit;

namespace LabelSdk.Tests
{
    public class NetworkSearchTests : SdkTest
    {
        /// <summary>
        /// Binding to port 0 lets the system pick an unused port; the listener is stopped at once
        /// so the test can reuse the number.
        /// </summary>
        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void SearchFindsOnlyTheLoopbackHostListeningOnThePort()
        {
            int port = FreePort();
            TcpListener printer = new TcpListener(IPAddress.Parse("127.0.0.77"), port);
            printer.Start();
            try
            {
                // 256 slots leave room for a hit on any of the scanned addresses; a null second
                // slot shows that exactly one slot was written.
                string[] table = new string[256];
                Stopwatch watch = Stopwatch.StartNew();
                int found = ClientData.search_sk1_ipaddress(IPAddress.Parse("127.0.0.1"), ref table, port);
                watch.Stop();
                Console.WriteLine("search_sk1_ipaddress over 127.0.0.1-254: " + watch.ElapsedMilliseconds + " ms");
                Assert.Equal(1, found);
                Assert.Equal("127.0.0.77", table[0]);
                Assert.Null(table[1]);
                // The time limit keeps a scan of 254 addresses from passing if it takes minutes.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(60));
            }
            finally
            {
                printer.Stop();
            }
        }

        [Fact]
        public void PortCheckFailsForClosedPortBadHostAndSearchWithoutAddress()
        {
            // A freshly freed port has no listener, and a host that cannot be parsed must also
            // give false rather than throw.
            Assert.False(ClientData.chk_port("127.0.0.1", FreePort()));
            Assert.False(ClientData.chk_port("not-an-address", FreePort()));
            string[] table = new string[256];
            Assert.Equal(0, ClientData.search_sk1_ipaddress(null, ref table, FreePort()));
        }

        [Fact]
        public void AdaptorSearchListsLoopbackWithItsAddress()
        {
            string[] names = new string[64];
            IPAddress[] ips = new IPAddress[64];
            int count = ClientData.search_sk1_adaptor(ref names, ref ips);
            Assert.InRange(count, 1, 64);
            // The loopback entry must lie within the reported count and be paired with a non-empty
            // adapter name at the same index.
            int lo = Array.IndexOf(ips, IPAddress.Loopback);
            Assert.InRange(lo, 0, count - 1);
            Assert.False(string.IsNullOrEmpty(names[lo]));
        }
    }
}
