/*
 * Runs MainForm on a single-threaded apartment thread until the form closes.
 */
using System;
using System.Windows.Forms;

namespace ManilaToday
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
