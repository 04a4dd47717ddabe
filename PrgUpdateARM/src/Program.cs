/*
 * Starts the ARM board's updater by running its Main form's message loop.
 */
using System;
using System.Windows.Forms;

namespace PrgUpdateARM
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Main());
        }
    }
}
