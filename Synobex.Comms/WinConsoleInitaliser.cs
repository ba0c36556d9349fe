/*
 * Offers one static Initalise call that sets WinConsole.Visible to false; it keeps no state and
 * can be called repeatedly.
 */
using System.IO.Ports;
using System.Windows.Forms;
using System.Security;

namespace Synobex.Comms
{
    // Переменные, функции тестирования - консоль Windows
    public static class WinConsoleInitaliser
    {
        public static void Initalise()
        {
            //Делаем консоль отладки невидимой
            WinConsole.Visible = false;
        }
    }
}
