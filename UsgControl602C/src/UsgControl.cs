/*
 * A window for a USG602C device, driven through the obnoNix library. On construction it loads the
 * active port names into a drop-down list. Choosing a port opens the device, queries it, copies
 * its frequency, power, output and external-reference settings into the controls, then closes it.
 * Each control's change handler opens the shared device, assigns the one new value, calls the
 * matching Set method and closes it again. Failures are reported in error message boxes. After a
 * failed set or query the device is closed without checking the result.
 */
using System;
using System.Windows.Forms;
using System.Collections.ObjectModel;

using obnoNix;

namespace UsgControl_602C
{
    public partial class UsgControl : Form
    {
        /// <summary>
        /// Loads the names GetActivePorts returns into the port list. If it returns none, the list
        /// stays empty and nothing selects a port, so no device is opened.
        /// </summary>
        public UsgControl()
        {
            InitializeComponent();

            // Field initializers run before the constructor body, so the device already exists
            // here and the port list can be loaded before any handler runs.
            ports = device.GetActivePorts();
            
            // Names are added in the order returned. Setting SelectedIndex to 0 afterwards raises
            // SelectedIndexChanged, so the first port is opened and read while the form is still
            // being constructed.
            foreach(string port in ports)
            {
                ComboBox_Port.Items.Add(port);
            }
            
            //默认选取第一个设备
            if (ports.Count > 0) ComboBox_Port.SelectedIndex = 0;

        }


        /// <summary>
        /// Shared by every handler. Each handler assigns a property such as Frequency or Power,
        /// then calls the matching Set method with no arguments.
        /// </summary>
        private USG602C device = new USG602C();
        /// <summary>
        /// Replaced in the constructor by the collection GetActivePorts returns.
        /// </summary>
        private Collection<string> ports = new Collection<string>();

        /// <summary>
        /// Runs Open, QueryDevice, the read-back and Close, in that order. If Open fails, the
        /// controls keep their old values. If the query fails, the device is closed and the
        /// controls are left unchanged.
        /// </summary>
        private void ComboBox_Port_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The port list is a DropDownList, so Text is always one of the names returned by
            // GetActivePorts.
            device.PortName = ComboBox_Port.Text;
            if(!device.Open())
            {
                MessageBox.Show(
                    "Fail To Open Device.",
                    "USG602C",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            else if(!device.QueryDevice())
            {
                MessageBox.Show(
                   "Fail To Query Device.",
                   "USG602C",
                   MessageBoxButtons.OK,
                   MessageBoxIcon.Error);
                device.Close();
            }
            else
            {
                labStatus.Text = device.DeviceInfo + ";"+device.DeviceSN;
                // Each assignment below raises its control's change handler only when the value
                // differs. That handler then writes the same value back to the device.
                // NumericUpDown throws ArgumentOutOfRangeException if the device reports a value
                // outside the control's range. For frequency that range is 100,000,000 to
                // 6,000,000,000 (1705032704 + 1 × 2^32), and for power it is -70.00 to 15.00.
                numeric_Frquency.Value = device.Frequency;
                // The device holds power as a double and the control holds a decimal. It is
                // converted here and converted back in numeric_Power_ValueChanged.
                numeric_Power.Value = (decimal)device.Power;
                checkBox_Output.Checked = device.Output;
                checkBox_ExRef.Checked = device.ExtREF;

                // Close is checked only on this success path. The failed-query branch above closes
                // without checking the result.
                if(!device.Close())
                {
                    MessageBox.Show(
                    "Fail To Close Device.",
                    "USG602C",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Sends the new frequency, then asks the device whether it has locked. A failed set or an
        /// unlocked state is reported and the device is closed. In both cases the control keeps the
        /// value the user entered.
        /// </summary>
        private void numeric_Frquency_ValueChanged(object sender, EventArgs e)
        {
            if(!device.Open())
            {
                MessageBox.Show(
                    "Fail To Open Device.",
                    "USG602C",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            else
            {
                // The frequency control has no decimal places and a positive minimum, so the cast
                // to ulong loses nothing.
                device.Frequency = (ulong)numeric_Frquency.Value;
                if(!device.SetFrequency())
                {
                    MessageBox.Show(
                        "Fail To Set Frequency.",
                        "USG602C",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    device.Close();
                }
                else if(!device.QueryLockStatus())
                {
                    MessageBox.Show(
                        "Device Frequency Is NOT Locked.",
                        "USG602C",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    device.Close();
                }
                else if(!device.Close())
                {
                    MessageBox.Show(
                        "Fail To Close Device.",
                        "USG602C",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }


        }

        /// <summary>
        /// Follows the same open, set and close order as the frequency handler, without a lock
        /// check.
        /// </summary>
        private void numeric_Power_ValueChanged(object sender, EventArgs e)
        {
            if (!device.Open())
            {
                MessageBox.Show(
                    "Fail To Open Device.",
                    "USG602C",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            else
            {
                // The control allows two decimal places between -70.00 and 15.00, so each value in
                // that range is passed on as a double.
                device.Power = (double)numeric_Power.Value;
                if (!device.SetPower())
                {
                    MessageBox.Show(
                        "Fail To Set Power.",
                        "USG602C",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    device.Close();
                }
                else if (!device.Close())
                {
                    MessageBox.Show(
                        "Fail To Close Device.",
                        "USG602C",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// The device is turned on or off to match the check box, even when the change came from
        /// the read-back in ComboBox_Port_SelectedIndexChanged.
        /// </summary>
        private void checkBox_Output_CheckedChanged(object sender, EventArgs e)
        {
            if (!device.Open())
            {
                MessageBox.Show(
                    "Fail To Open Device.",
                    "USG602C",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            else
            {
                // The device is opened and closed around every single change, rather than held
                // open between commands.
                device.Output = checkBox_Output.Checked;
                if(!device.SetOutput())
                {
                    MessageBox.Show(
                        "Fail To Set Output.",
                        "USG602C",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    device.Close();
                }
                else if (!device.Close())
                {
                    MessageBox.Show(
                        "Fail To Close Device.",
                        "USG602C",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Sends the check box state as the external-reference setting, using the same open, set
        /// and close order as the other handlers.
        /// </summary>
        private void checkBox_ExRef_CheckedChanged(object sender, EventArgs e)
        {
            if (!device.Open())
            {
                MessageBox.Show(
                    "Fail To Open Device.",
                    "USG602C",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            else
            {
                // If Open fails above, this is never reached, and the check box shows a state the
                // device did not receive.
                device.ExtREF = checkBox_ExRef.Checked;
                if (!device.SetExtRef())
                {
                    MessageBox.Show(
                        "Fail To Set Ext Ref.",
                        "USG602C",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    device.Close();
                }
                else if (!device.Close())
                {
                    MessageBox.Show(
                        "Fail To Close Device.",
                        "USG602C",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }

        }
    }
}
