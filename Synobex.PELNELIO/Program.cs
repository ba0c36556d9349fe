/*
 * Starts the setup tool. It calls WinConsoleInitaliser.Initalise first, sets up visual styles,
 * then runs the startup form's message loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace Synobex.PELNELIO
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Synobex.Comms.WinConsoleInitaliser.Initalise();
      
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // An ObjectDisposedException leaving the message loop ends the application through
            // Application.Exit instead of propagating out of Main.
            try
            {
                Application.Run(new frmStartup());
            }
            catch (ObjectDisposedException)
            {
                Application.Exit();
            }
        }
    }
}
