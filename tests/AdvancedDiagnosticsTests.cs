/*
 * Checks two parts of the admin diagnostics through their private members. The first is how the
 * admin-password dialog answers an empty, wrong or right password against the stored
 * Admin_Password setting. The second is how the statistics form counts detections and frames from
 * device status lines. TryPassword fills the dialog's private text box and clicks its OK button
 * while a ModalAnswer is set to answer any window matching "password" with OK.
 */
using System.Reflection;
using System.Windows.Forms;
using Synobex.Comms;
using Synobex.PELNELIO;
using Xunit;

namespace Synobex.Tests
{
    public class AdvancedDiagnosticsTests
    {
        /// <summary>
        /// Returns the dialog's DialogResult after the OK click: None means the password was
        /// refused, OK that it was accepted.
        /// </summary>
        private static DialogResult TryPassword(string text)
        {
            using (frmAdminPass form = new frmAdminPass())
            using (ModalAnswer answer = new ModalAnswer().Answer("password", "OK"))
            {
                form.Show();
                ((TextBox)Field(form, "textBoxPassword")).Text = text;
                ((Button)Field(form, "buttonOK")).PerformClick();
                return form.DialogResult;
            }
        }

        private static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        [Fact]
        public void AdminPasswordIsRefusedWhenUnsetOrWrongAndAcceptedWhenRight()
        {
            new Settings().SetSetting("Admin_Password", "");
            // An empty stored password refuses even an empty entry.
            Assert.Equal(DialogResult.None, TryPassword(""));
            new Settings().SetSetting("Admin_Password", "s3cret");
            Assert.Equal(DialogResult.None, TryPassword("guess"));
            Assert.Equal(DialogResult.OK, TryPassword("s3cret"));
        }

        [Fact]
        public void StatisticsCountEachChangeFromClearToDetectionOnce()
        {
            using (frmStats stats = new frmStats(null, null))
            {
                // Traced: D-03 starts detection 1, D-04 continues it, the two N-00 lines are
                // clear, D-01 starts detection 2 and D-02 continues it, and the final N-00 is
                // clear. That gives 2 detections, 4 frames in detection and 3 clear frames; "X .
                // 5" counts in neither total.
                foreach (string line in new string[] { "D-03", "D-04", "N-00", "N-00", "D-01", "X . 5", "D-02", "N-00" })
                    Reflect.Call(stats, "ProcessLine", line);
                Assert.Equal(2, Reflect.Get<int>(stats, "Detections"));
                Assert.Equal(4, Reflect.Get<int>(stats, "FramesInDetection"));
                Assert.Equal(3, Reflect.Get<int>(stats, "FramesClear"));
            }
        }
    }
}
