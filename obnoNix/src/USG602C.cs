/*
 * Drives a serial-over-USB instrument whose port is located by matching registry entries for a
 * fixed VID, a given PID and a fixed serial suffix against the system's port names. The
 * constructor picks the first matching port without opening it, and Open must succeed before any
 * Write reaches the device. The reply-reading Write overloads first discard pending input, send
 * the command, then poll until a reply ends in a newline or a timeout passes. Failures come back
 * through an out flag and, when DisplayErrorMessage is set, a message box. QueryDevice fills the
 * public fields from the device, and each Set method sends one field and compares the echoed reply
 * with it.
 */
using System;
using System.IO.Ports;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Threading;
using System.Globalization;

namespace obnoNix
{
    public class USG602C
    {
        /// <summary>
        /// The one port object that every method reads and writes; its baud rate is set in the
        /// constructor and its name by AllocateDefaultPort or PortName.
        /// </summary>
        SerialPort serPort = new SerialPort();
        String VID = "2047";
        /// <summary>
        /// Joined with VID in CheckPort to form the registry key name "VID_" + VID + "&amp;PID_" +
        /// PID.
        /// </summary>
        string PID { get; set; }
        /// <summary>
        /// Compared with the last '_'-separated part of an instance's first HardwareID entry in
        /// CheckPort.
        /// </summary>
        String Serial = "0202";
        public string DeviceInfo = string.Empty;
        public string DeviceSN = string.Empty;
        /// <summary>
        /// Holds the last value read by QueryDevice, or the value to send with SetFrequency; the
        /// other public setting fields work the same way.
        /// </summary>
        public UInt64 Frequency = 6000000000;
        public double Power = -50;
        public bool Output;
        public bool ExtREF;
        public string PortName
        {
            get { return serPort.PortName; }
            set { serPort.PortName = value; }
        }
        public bool IsOpen { get { return serPort.IsOpen; } }
        /// <summary>
        /// Milliseconds, compared against Environment.TickCount differences; only the Write(cmd,
        /// out) and byte-array overloads use it, while Write(cmd, parm) counts loop passes instead.
        /// </summary>
        public int TimeOut { get; set; }
        public bool Retry { get; set; }
        public bool DisplayErrorMessage { get; set; }
        /// <summary>
        /// Scans the registry while constructing, because AllocateDefaultPort runs here; the port
        /// is named but left closed.
        /// </summary>
        public USG602C(string pid)
        {
            serPort.BaudRate = 115200;
            this.TimeOut = 2000;
            this.Retry = true;
            this.DisplayErrorMessage = true;
            this.PID = pid;
            this.AllocateDefaultPort();
        }
        public USG602C()
            : this("0aad")
        {
        }
        /// <summary>
        /// Takes the first match in the order that GetPortNames returns. With no match the name
        /// becomes "NoPort", and a later Open then fails and returns false.
        /// </summary>
        public bool AllocateDefaultPort()
        {
            Collection<string> activeports = GetActivePorts();
            if (activeports.Count > 0)
            {
                serPort.PortName = activeports[0];
                return true;
            }
            else
            {
                serPort.PortName = "NoPort";
                return false;
            }
        }
        /// <summary>
        /// Returns true at once if already open; any exception from opening is turned into false.
        /// </summary>
        public bool Open()
        {
            if (this.IsOpen)
                return true;
            try
            {
                serPort.Open();
                return true;
            }
            catch (Exception ex)
            {
                if (DisplayErrorMessage == true)
                {
                    MessageBox.Show(ex.ToString(), "Port",MessageBoxButtons.OK, MessageBoxIcon.Warning);                   
                }
                return false;
            }
        }
        public bool Close()
        {
            if (!this.IsOpen)
                return true;
            try
            {
                serPort.Close();
                return true;
            }
            catch (Exception ex)
            {
                if (DisplayErrorMessage == true)
                {
                    MessageBox.Show(ex.ToString(), "Port", MessageBoxButtons.OK, MessageBoxIcon.Warning);      
                }
                return false;
            }
        }
        /// <summary>
        /// Sends without waiting for a reply, so any answer stays in the input buffer until the
        /// next reply-reading Write discards it.
        /// </summary>
        public void Write(string cmd)
        {
            try
            {
                serPort.WriteLine(cmd + "\n");
            }
            catch (Exception ex)
            {
                if (DisplayErrorMessage == true)
                {
                    MessageBox.Show(ex.ToString(), "Fail To Write USB Port", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// Spins with no timeout until some bytes arrive, then returns only what is buffered at
        /// that moment, which may be part of a reply.
        /// </summary>
        void Read(out Byte[] buffer)
        {
            while (serPort.BytesToRead == 0)
            {
            }
            buffer = new byte[serPort.BytesToRead];
            serPort.Read(buffer, 0, buffer.Length);
        }
        /// <summary>
        /// Success needs a newline-ended reply that contains parm as text; for example, sending
        /// "freq" with "6000000000" succeeds only if the reply includes "6000000000".
        /// </summary>
        public string Write(string cmd, string parm, out bool success)
        {
            String s = String.Empty;

            try
            {
                // Stale bytes are dropped so that the text read below belongs to this command's
                // reply.
                if (serPort.BytesToRead > 0)
                    serPort.ReadExisting();
                serPort.WriteLine(cmd + " " + parm + "\n");
                int tick = 0;
                // The reply is read until its line ending arrives.
                while (serPort.BytesToRead == 0 || !(s += serPort.ReadExisting()).EndsWith("\n"))
                {
                    // tick counts loop passes of about 2 ms each, so the limit of 5000 allows
                    // roughly ten seconds or more before giving up.
                    tick ++;
                    if (tick > 5000)
                        break;
                      Thread.Sleep(2);
                }
                // On timeout the partial text gathered so far is still returned, with success
                // false.
                if (tick > 5000 )
                {
                    success = false;
                    return s;
                }
                else
                {
                    if(s.Contains(parm))
                        success = true;
                    else
                        success = false;
                    return s;
                }
            }
            catch (Exception ex)
            {
                if (DisplayErrorMessage == true)
                {
                    MessageBox.Show(ex.ToString(), "Fail To Write USB Port", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                success = false;
                return string.Empty;
            }
        }
        /// <summary>
        /// With TimeOut 2000 and Retry true, a silent device gets the command twice and fails after
        /// about 4000 ms; with Retry false it fails after about 2000 ms.
        /// </summary>
        public string Write(string cmd, out bool success)
        {
            String s = String.Empty;

            try
            {
                if (serPort.BytesToRead > 0)
                    serPort.ReadExisting();
                serPort.WriteLine(cmd + "\n");
                bool retry = Retry;
                int tick = Environment.TickCount;
                // The reply is read until its line ending arrives. When Retry is true, the command
                // is sent once more on the first timeout, and a second timeout fails.
                while (serPort.BytesToRead == 0 || !(s += serPort.ReadExisting()).EndsWith("\n"))
                {
                    if (Environment.TickCount - tick > this.TimeOut)
                    {
                        if (retry == true)
                        {
                            serPort.WriteLine(cmd + "\n");
                            tick = Environment.TickCount;
                            retry = false;
                        }
                        else
                        {
                            // Caught by this method's own handler, so a timeout ends as an empty
                            // string with success false.
                            throw new ArgumentOutOfRangeException("Time Out");
                        }
                    }
                    Thread.Sleep(1);
                }
                success = true;
                return s;
            }
            catch (Exception ex)
            {
                if (DisplayErrorMessage == true)
                {
                    MessageBox.Show(ex.ToString(), "Fail To Write USB Port", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                success = false;
                return string.Empty;
            }
        }
        /// <summary>
        /// Always sends the first 128 bytes of data, so data shorter than that makes
        /// SerialPort.Write throw, which lands in the handler below. The reply is whatever is
        /// buffered when the first bytes arrive, with no wait for a line ending.
        /// </summary>
        public string Write(Byte[] data, out bool success)
        {
            String s = String.Empty;

            try
            {
                if (serPort.BytesToRead > 0)
                    serPort.ReadExisting();
                serPort.Write(data, 0, 128);
                bool retry = Retry;
                int tick = Environment.TickCount;
                while (serPort.BytesToRead == 0)
                {
                    if (Environment.TickCount - tick > this.TimeOut)
                    {
                        if (retry == true)
                        {
                            serPort.Write(data, 0, 128);
                            tick = Environment.TickCount;
                            retry = false;
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException("Time Out");
                        }
                    }
                    Thread.Sleep(1);
                }
                s = serPort.ReadExisting();
                success = true;
                return s;
            }
            catch (Exception ex)
            {
                if (DisplayErrorMessage == true)
                {
                    MessageBox.Show(ex.ToString(), "Fail To Write USB Port", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                success = false;
                return string.Empty;
            }
        }
        /// <summary>
        /// Same flow as the 128-byte overload, but sends data from start for len bytes.
        /// </summary>
        string Write(Byte[] data,int start, int len, out bool success)
        {
            String s = String.Empty;
            try
            {
                if (serPort.BytesToRead > 0)
                    serPort.ReadExisting();
                serPort.Write(data, start, len);
                bool retry = Retry;
                int tick = Environment.TickCount;
                while (serPort.BytesToRead == 0)
                {
                    if (Environment.TickCount - tick > this.TimeOut)
                    {
                        if (retry == true)
                        {
                            serPort.Write(data, start, len);
                            tick = Environment.TickCount;
                            retry = false;
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException("Time Out");
                        }
                    }
                    Thread.Sleep(1);
                }
                s = serPort.ReadExisting();
                success = true;
                return s;
            }
            catch (Exception ex)
            {
                if (DisplayErrorMessage == true)
                {
                    MessageBox.Show(ex.ToString(), "Fail To Write USB Port", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                success = false;
                return string.Empty;
            }
        }

        /// <summary>
        /// Each port name is passed to CheckPort, so the registry is searched once per port.
        /// </summary>
        public Collection<string> GetActivePorts()
        {
            string[] ports = SerialPort.GetPortNames();
            Collection<string> active_ports = new Collection<string>();
            for (int i = 0; i < ports.Length; i++)
            {
                if (CheckPort(ports[i]))
                {
                    active_ports.Add(ports[i]);
                }
            }
            return active_ports;
        }
        /// <summary>
        /// Walks every instance subkey under the USB key for this VID and PID; a port matches when
        /// its FriendlyName holds the same port name and its first HardwareID ends in Serial. A
        /// missing key gives false, and any exception ends the scan, returning whatever was found
        /// before it.
        /// </summary>
        public bool CheckPort(string portname)
        {
            bool keyisfind = false;
            RegistryKey keyhkml;
            int start = 0;
            int end = 0;
            string vidpid = "VID_" + VID + "&PID_" + PID;
            try
            {
                keyhkml = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\" + vidpid);
                if (keyhkml == null)
                {
                    return false;
                }
                string[] subkey = keyhkml.GetSubKeyNames();
                foreach (string key in subkey)
                {
                    // The parent key is reopened on each pass because keyhkml was replaced by the
                    // child key on the previous pass.
                    keyhkml = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\" + vidpid);
                    keyhkml = keyhkml.OpenSubKey(key);
                    string friendlyname = Convert.ToString(keyhkml.GetValue("FriendlyName"));
                    // The port name is taken from between the last pair of parentheses in
                    // FriendlyName. For example, "Device (COM5)" yields "COM5". A key without
                    // them is skipped.
                    start = friendlyname.LastIndexOf('(') + 1;
                    end = friendlyname.LastIndexOf(')');
                    // With no '(' start is 0, and with no ')' end is -1, so "Device" gives end -1
                    // less than start 0.
                    if (end < start)
                        continue;
                    string comport = friendlyname.Substring(start, end - start);
                    string[] hardwareid = (string[])keyhkml.GetValue("HardwareID");
                    if (comport == portname)
                    {
                        // For example, a first HardwareID of "A_B_0202" splits so that the last
                        // part is "0202", which equals Serial.
                        string[] ss = hardwareid[0].Split('_');
                        string mID = ss[ss.Length - 1];                    
                            if (mID == Serial)
                            {
                                keyisfind = true;    
                            }
                    }
                }
            }
            catch { }
            return keyisfind;
        }
        /// <summary>
        /// Queries run in a fixed order and stop at the first failure, showing a message box
        /// whatever DisplayErrorMessage says. Fields already updated keep their new values, and a
        /// reply that cannot be parsed throws out of this method, since no handler surrounds the
        /// conversions.
        /// </summary>
        public bool QueryDevice()
        {
            bool success = false;
            // Only the text replies are trimmed; the numeric ones keep their newline, which the
            // integer parses accept as trailing white space.
            DeviceInfo = Write("*idn?", out success).TrimEnd(); 
            if (!success)
            {
                MessageBox.Show("Fail To Query Device Info", "USG602C",MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Short pauses separate the queries.
            System.Threading.Thread.Sleep(2);

            DeviceSN = Write("sn?", out success).TrimEnd();
            if (!success)
            {
                MessageBox.Show("Fail To Query Device Info", "USG602C", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                return false;
            }
            System.Threading.Thread.Sleep(2);

            string f = Write("freq?", out success);
            if (!success)
            {
                MessageBox.Show("Fail To Query Device Info", "USG602C",MessageBoxButtons.OK, MessageBoxIcon.Error); 
                return false;
            }
            Frequency = Convert.ToUInt64(f);

            System.Threading.Thread.Sleep(2);

            string p = Write("powr?", out success);
            if (!success)
            {
                MessageBox.Show("Fail To Query Device Info", "USG602C", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                return false;
            }
            Power = Convert.ToDouble(p, CultureInfo.InvariantCulture);

            System.Threading.Thread.Sleep(2);

            string o = Write("outp?", out success);
            if (!success)
            {
                MessageBox.Show("Fail To Query Device Info", "USG602C", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Only a reply of exactly 1 sets true; 0 or any other integer sets false.
            Output = Convert.ToInt32(o) == 1 ? true : false;

            System.Threading.Thread.Sleep(2);

            string r = Write("refe?", out success);
            if (!success)
            {
                MessageBox.Show("Fail To Query Device Info", "USG602C", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                return false;
            }
            ExtREF = Convert.ToInt32(r) == 1 ? true : false; 

            System.Threading.Thread.Sleep(2);

            return true;
        }
        /// <summary>
        /// Write has already checked that the reply contains the value; the whole reply must also
        /// parse to exactly the same number, and extra text in it makes the parse throw to the
        /// caller.
        /// </summary>
        public bool SetFrequency()
        {
            bool success = false;
            string f = Write("freq", this.Frequency.ToString(), out success); 
            if (!success)
            {
                return false;
            }
            if (Convert.ToUInt64(f) == this.Frequency)
                return true;
            else
                return false;
        }
        public bool SetPower()
        {
            bool success = false;
            // Power is formatted and parsed with a '.' decimal point, whatever the culture. The
            // comparison is exact, so the device has to echo the value with identical precision.
            string p = Write("powr", this.Power.ToString(CultureInfo.InvariantCulture), out success); 
            if (!success)
            {
                return false;
            }
            if (Convert.ToDouble(p, CultureInfo.InvariantCulture) == this.Power)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Sends "1" or "0" and succeeds when the reply parses to 1 for true, or to any other
        /// integer for false.
        /// </summary>
        public bool SetOutput()
        {
            bool success = false;
            string p = Write("outp", this.Output ? "1" : "0", out success); 
            if (!success)
            {
                return false;
            }
            if ((Convert.ToInt32(p) == 1) == this.Output)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Works like SetOutput, with ExtREF in place of Output.
        /// </summary>
        public bool SetExtRef()
        {
            bool success = false;
            string p = Write("refe", this.ExtREF ? "1" : "0", out success); 
            if (!success)
            {
                return false;
            }
            if ((Convert.ToInt32(p) == 1) == this.ExtREF)
                return true;
            else
                return false;
        }
        /// <summary>
        /// True only when the reply parses to 1; a failed Write gives false, and an unparsable
        /// reply throws to the caller.
        /// </summary>
        public bool QueryLockStatus()
        {
            bool success = false;
            string p = Write("lock?", out success);
            if (!success)
            {
                return false;
            }
            if (Convert.ToInt32(p) != 1)
                return false;
            else
                return true;
        }
    }
}
