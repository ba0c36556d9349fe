/*
 * Tablet helpers: detects a Windows tablet PC and starts the on-screen keyboard when a text box
 * that asked for it gets the focus there.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Synobex.PELNELIO
{
    public class TabletUtils
    {
        private const int SM_TABLETPC = 86;

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        /// <summary>
        /// True only on Windows when the system reports a tablet PC; false everywhere else.
        /// </summary>
        public static bool isRunningOnTablet()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return false;
            try
            {
                return GetSystemMetrics(SM_TABLETPC) != 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void addOnScreenKeyboardPrompt(TextBox box)
        {
            box.GotFocus += delegate
            {
                if (isRunningOnTablet())
                {
                    try
                    {
                        Process.Start("osk.exe");
                    }
                    catch (Exception)
                    {
                    }
                }
            };
        }
    }
}
