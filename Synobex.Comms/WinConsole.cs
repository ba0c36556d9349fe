/*
 * The debug console: one window with a read-only multi-line text box, created the first time it
 * is shown. Text written from the connections' receive threads is marshalled to the window's own
 * thread; text written before the window exists is not kept.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Synobex.Comms
{
    public static class WinConsole
    {
        private static Form ConsoleForm;
        private static TextBox ConsoleText;

        /// <summary>
        /// Shows or hides the console window; closing the window only hides it.
        /// </summary>
        public static bool Visible
        {
            get { return ConsoleForm != null && ConsoleForm.Visible; }
            set
            {
                if (ConsoleForm == null)
                {
                    if (!value)
                        return;
                    ConsoleText = new TextBox();
                    ConsoleText.Multiline = true;
                    ConsoleText.ReadOnly = true;
                    ConsoleText.ScrollBars = ScrollBars.Vertical;
                    ConsoleText.Dock = DockStyle.Fill;
                    ConsoleText.Font = new Font(FontFamily.GenericMonospace, 9f);
                    ConsoleForm = new Form();
                    ConsoleForm.Text = "Debug Terminal";
                    ConsoleForm.ClientSize = new Size(520, 360);
                    ConsoleForm.Controls.Add(ConsoleText);
                    ConsoleForm.FormClosing += delegate(object sender, FormClosingEventArgs e)
                    {
                        if (e.CloseReason == CloseReason.UserClosing)
                        {
                            e.Cancel = true;
                            ConsoleForm.Hide();
                        }
                    };
                }
                if (ConsoleForm.InvokeRequired)
                    ConsoleForm.BeginInvoke((MethodInvoker)delegate { ConsoleForm.Visible = value; });
                else
                    ConsoleForm.Visible = value;
            }
        }

        public static void Write(string Text)
        {
            TextBox box = ConsoleText;
            if (box == null || !box.IsHandleCreated)
                return;
            if (box.InvokeRequired)
                box.BeginInvoke((MethodInvoker)delegate { box.AppendText(Text); });
            else
                box.AppendText(Text);
        }
    }

    /// <summary>
    /// Echoes a connection's traffic to the debug console, marking each piece as sent or received.
    /// </summary>
    public class Terminal : IDisposable
    {
        public bool ConsoleVisible
        {
            get { return WinConsole.Visible; }
            set { WinConsole.Visible = value; }
        }

        public void SentData(string Data)
        {
            WinConsole.Write("TX> " + Data.TrimEnd('\r', '\n') + Environment.NewLine);
        }

        /// <summary>
        /// Marks each received line; a line split across two reads shows as two lines.
        /// </summary>
        public void ReceivedData(string Data)
        {
            foreach (string line in Data.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                WinConsole.Write("RX< " + line + Environment.NewLine);
        }

        public void Dispose()
        {
            ConsoleVisible = false;
        }
    }
}
