/*
 * Runs a UsgControl window in the Windows Forms message loop with visual styles enabled.
 */
using System;
using System.Windows.Forms;

namespace UsgControl_602C
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new UsgControl());
        }
    }
}
