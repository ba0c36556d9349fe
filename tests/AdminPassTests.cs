using System.Reflection;
using System.Windows.Forms;
using Synobex.Comms;
using Synobex.PELNELIO;
using Xunit;

namespace Synobex.Tests
{
    public class AdminPassTests
    {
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
            Assert.Equal(DialogResult.None, TryPassword(""));
            new Settings().SetSetting("Admin_Password", "s3cret");
            Assert.Equal(DialogResult.None, TryPassword("guess"));
            Assert.Equal(DialogResult.OK, TryPassword("s3cret"));
        }
    }
}
