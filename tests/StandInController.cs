/*
 * Runs HXPController.exe from the test output folder under mono in its own process, passing a port
 * from FreePort. It blocks until the process prints its first line, so a test connects only after
 * the process is listening. The assembly attribute turns off parallel test runs across the
 * assembly, since the tests change the process-wide default thread culture and the cross-thread
 * check flag.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts the stand-in controller from stubs/ in its own process on a free loopback port.
    /// </summary>
    public sealed class StandInController : IDisposable
    {
        public const string Address = "127.0.0.1";
        /// <summary>
        /// Chosen once per instance from a released loopback port, then handed to the process on
        /// its command line.
        /// </summary>
        public readonly int Port = FreePort();
        private readonly Process m_process;

        public StandInController()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HXPController.exe");
            m_process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Port)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Blocks until the process writes its first line. Null, which comes back when the
            // process exits without output, is turned into text that fails the check.
            string line = m_process.StandardOutput.ReadLine();
            Assert.Contains("listening", line ?? "exited");
        }

        /// <summary>A loopback port that nothing listens on.</summary>
        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The port is read while the listener holds it and then released, so nothing is bound
            // to it when it is returned.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // Kill is called only while the process still runs, since killing an exited process
            // throws.
            if (!m_process.HasExited)
                m_process.Kill();
            m_process.Dispose();
        }
    }
}
