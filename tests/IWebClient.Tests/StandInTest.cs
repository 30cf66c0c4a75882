/*
 * Base of the tests: a fresh stand-in server on a free localhost port, and APPDATA and USERPROFILE
 * in a new temporary folder whose user servers.xml is the one of stubs/ pointed at that port.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using IWebClient.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IWebClient.Tests
{
    public abstract class StandInTest : IDisposable
    {
        protected const string AppID = "DEMO-APP";
        protected readonly string home = Path.Combine(Path.GetTempPath(), "iwebclient-test-" + Guid.NewGuid().ToString("N"));
        protected readonly int port;
        private readonly StandInServer server;

        protected StandInTest()
        {
            Environment.SetEnvironmentVariable("APPDATA", home);
            Environment.SetEnvironmentVariable("USERPROFILE", home);
            Directory.CreateDirectory(Path.GetDirectoryName(UserFile));
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new StandInServer(port);
            WriteUserServers(50);
        }

        protected string UserFile
        {
            get { return Path.Combine(home, "I-Web", "IWebClient", "servers.xml"); }
        }

        /// <summary>
        /// The user servers.xml of stubs/ pointed at this test's server, with this wait between tries.
        /// </summary>
        protected void WriteUserServers(int retryWaitMilliseconds)
        {
            string xml = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "servers.xml"))
                .Replace("localhost:8931", "localhost:" + port)
                .Replace("<RetryWaitMilliseconds>2000<", "<RetryWaitMilliseconds>" + retryWaitMilliseconds + "<");
            File.WriteAllText(UserFile, xml);
        }

        protected static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(home, true);
        }
    }
}
