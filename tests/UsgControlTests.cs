using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace UsgControl_602C.Tests
{
    public class UsgControlTests
    {
        static readonly string Port = StandIn.MainPort;

        static T Control<T>(UsgControl form, string name)
        {
            // Reads a non-public instance field by name; a renamed field makes GetField return
            // null and the call throw.
            return (T)typeof(UsgControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void StartSelectsTheDeviceAndLoadsItsState()
        {
            // Each setting goes through its own short connection, so the form starts from known
            // values.
            StandIn.Ask(Port, "freq 3100000000");
            StandIn.Ask(Port, "powr -20.5");
            StandIn.Ask(Port, "outp 1");
            StandIn.Ask(Port, "refe 1");
            using (UsgControl form = new UsgControl())
            {
                ToolStripComboBox ports = Control<ToolStripComboBox>(form, "ComboBox_Port");
                Assert.Equal(new object[] { Port }, ports.Items.Cast<object>());
                Assert.Equal(Port, ports.Text);
                // The status label joins the identity answer and the serial-number answer with a
                // semicolon.
                Assert.Equal(StandIn.Ask(Port, "*idn?") + ";" + StandIn.Ask(Port, "sn?"),
                    Control<ToolStripStatusLabel>(form, "labStatus").Text);
                Assert.Equal(3100000000m, Control<NumericUpDown>(form, "numeric_Frquency").Value);
                Assert.Equal(-20.5m, Control<NumericUpDown>(form, "numeric_Power").Value);
                Assert.True(Control<CheckBox>(form, "checkBox_Output").Checked);
                Assert.True(Control<CheckBox>(form, "checkBox_ExRef").Checked);
            }
        }

        [Fact]
        public void FreqBoxSetsTheFrequency()
        {
            StandIn.Ask(Port, "freq 2000000000");
            using (UsgControl form = new UsgControl())
            {
                // Setting Value raises the box's change handling, which is expected to send the
                // new frequency to the device.
                Control<NumericUpDown>(form, "numeric_Frquency").Value = 4500000000m;
            }
            Assert.Equal("4500000000", StandIn.Ask(Port, "freq?"));
        }

        [Fact]
        public void PowerBoxSetsThePower()
        {
            StandIn.Ask(Port, "powr -10");
            using (UsgControl form = new UsgControl())
            {
                Control<NumericUpDown>(form, "numeric_Power").Value = -12.34m;
            }
            Assert.Equal("-12.34", StandIn.Ask(Port, "powr?"));
        }

        [Fact]
        public void OutputBoxSwitchesTheOutput()
        {
            StandIn.Ask(Port, "outp 0");
            using (UsgControl form = new UsgControl())
            {
                Control<CheckBox>(form, "checkBox_Output").Checked = true;
            }
            Assert.Equal("1", StandIn.Ask(Port, "outp?"));
        }

        [Fact]
        public void ExtRefBoxSwitchesTheReference()
        {
            StandIn.Ask(Port, "refe 1");
            using (UsgControl form = new UsgControl())
            {
                Control<CheckBox>(form, "checkBox_ExRef").Checked = false;
            }
            Assert.Equal("0", StandIn.Ask(Port, "refe?"));
        }
    }
}
