using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xunit;

using obnoNix;

namespace UsgControl_602C.Tests
{
    public class USG602CTests
    {
        [Fact]
        public void DiscoveryKeepsPortNameOrderAndMatchesPidAndRevision()
        {
            using (StandIn first = new StandIn(""), second = new StandIn(""),
                other = new StandIn("--pid 0bbb"), revision = new StandIn("--rev 0203"))
            {
                string[] ours = { StandIn.MainPort, first.Port, second.Port };
                // GetActivePorts must keep the order of SerialPort.GetPortNames and list only
                // ports whose device has the default PID and revision.
                Assert.Equal(SerialPort.GetPortNames().Where(ours.Contains), new USG602C().GetActivePorts());
                Assert.False(new USG602C().CheckPort(revision.Port));
                // Passing a PID makes the constructor pick the port whose device reports that PID.
                USG602C device = new USG602C("0bbb");
                Assert.Equal(other.Port, device.PortName);
                Assert.Equal(new[] { other.Port }, device.GetActivePorts());
            }
        }

        [Fact]
        public void OpenFailsOnAStoppedDeviceAndCloseWhenNotOpenSucceeds()
        {
            StandIn stopped = new StandIn("");
            stopped.Dispose();
            USG602C device = new USG602C();
            device.DisplayErrorMessage = false;
            device.PortName = stopped.Port;
            Assert.False(device.Open());
            Assert.True(device.Close());
        }

        [Fact]
        public async Task WriteReturnsTheAnswerAndReportsFailures()
        {
            USG602C device = StandIn.Open(StandIn.MainPort);
            bool success;
            device.Write("freq", "1500000000", out success);
            Assert.True(success);
            device.Write("freq", "x1", out success);
            Assert.False(success);
            // The rejected value leaves the frequency that was set earlier in place.
            Assert.Equal("1500000000", device.Write("freq?", out success).TrimEnd());
            Assert.True(success);

            // A zero-padded 128-byte block carrying a command must get the same answer as that
            // command sent as a string.
            byte[] block = new byte[128];
            Encoding.ASCII.GetBytes("freq?").CopyTo(block, 0);
            Assert.Equal("1500000000", device.Write(block, out success).TrimEnd());
            Assert.True(success);
            device.Write(new byte[5], out success);
            Assert.False(success);

            device.TimeOut = 200;
            bool[] answered = { true, true };
            Task writes = Task.Run(() => { device.Write("", out answered[0]); device.Write(new byte[128], out answered[1]); });
            // With a 200 ms timeout, both unanswered writes must report failure within the
            // five-second guard instead of hanging.
            Assert.Same(writes, await Task.WhenAny(writes, Task.Delay(5000)));
            Assert.Equal(new[] { false, false }, answered);
            device.Retry = false;
            device.Write("", out success);
            Assert.False(success);
            device.Close();
        }

        [Fact]
        public void SettingsReachTheDeviceAndLockFollowsTheReference()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German culture writes a decimal comma, so this checks that a power of -33.25 reaches
            // the device whatever the culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (StandIn standIn = new StandIn("--no-ref --split --sn SN42"))
                {
                    USG602C device = StandIn.Open(standIn.Port);
                    device.Frequency = 4200000000;
                    device.Power = -33.25;
                    device.Output = true;
                    device.ExtREF = true;
                    Assert.True(device.SetFrequency());
                    Assert.True(device.SetPower());
                    Assert.True(device.SetOutput());
                    Assert.True(device.SetExtRef());
                    Assert.False(device.QueryLockStatus());
                    device.Close();

                    USG602C reader = StandIn.Open(standIn.Port);
                    Assert.True(reader.QueryDevice());
                    Assert.Equal("SN42", reader.DeviceSN);
                    Assert.Equal(4200000000UL, reader.Frequency);
                    Assert.Equal(-33.25, reader.Power);
                    Assert.True(reader.Output);
                    Assert.True(reader.ExtREF);
                    reader.ExtREF = false;
                    Assert.True(reader.SetExtRef());
                    Assert.True(reader.QueryLockStatus());
                    reader.Close();
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
