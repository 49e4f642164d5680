using System;
using System.Diagnostics;
using System.IO;
using Xunit;

using obnoNix;

// Two USG602C objects on one port at the same time interleave their commands.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UsgControl_602C.Tests
{
    /// <summary>
    /// A further device stand-in (stubs/usg602c.py) beside the one the test command runs under.
    /// </summary>
    sealed class StandIn : IDisposable
    {
        public static readonly string MainPort = Environment.GetEnvironmentVariable("USG602C_PORT");
        public readonly string Port;
        readonly Process process;

        public StandIn(string options)
        {
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/usg602c.py");
            process = Process.Start(new ProcessStartInfo("python3", script + " " + options)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            });
            Port = process.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            process.StandardInput.Close();
            process.WaitForExit();
        }

        public static USG602C Open(string port)
        {
            USG602C device = new USG602C();
            device.DisplayErrorMessage = false;
            device.PortName = port;
            Assert.True(device.Open());
            return device;
        }

        /// <summary>
        /// Asks the stand-in on port through a USG602C of its own and returns its answer.
        /// </summary>
        public static string Ask(string port, string cmd)
        {
            USG602C device = Open(port);
            bool success;
            string answer = device.Write(cmd, out success).TrimEnd();
            device.Close();
            return answer;
        }
    }
}
