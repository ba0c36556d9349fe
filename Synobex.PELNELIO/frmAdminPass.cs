/*
 * Asks for the admin password before the advanced diagnostics open. OK closes the dialog with
 * DialogResult.OK only when the text equals the Admin_Password setting; when that setting is unset
 * or the text is wrong a message explains why and the dialog stays open. Cancel closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Synobex.Comms;

namespace Synobex.PELNELIO
{
    public class frmAdminPass : Form
    {
        private Label labelPassword;

        private TextBox textBoxPassword;

        private Button buttonOK;

        private Button buttonCancel;

        public frmAdminPass()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelPassword = new Label();
            this.textBoxPassword = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            base.SuspendLayout();
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new Point(12, 14);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.TabIndex = 3;
            this.labelPassword.Text = "Enter the admin password:";
            this.textBoxPassword.Location = new Point(12, 40);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.Size = new Size(256, 26);
            this.textBoxPassword.TabIndex = 0;
            this.textBoxPassword.UseSystemPasswordChar = true;
            // No DialogResult here: the click handler decides whether the dialog may close.
            this.buttonOK.Location = new Point(112, 78);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 28);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(193, 78);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 28);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            base.AcceptButton = this.buttonOK;
            base.CancelButton = this.buttonCancel;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(280, 118);
            base.Controls.Add(this.labelPassword);
            base.Controls.Add(this.textBoxPassword);
            base.Controls.Add(this.buttonOK);
            base.Controls.Add(this.buttonCancel);
            this.Font = new Font("Calibri", 11f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmAdminPass";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Advanced Diagnostics";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// True only when an admin password is set and the box holds exactly that text. Shows no
        /// message; the click handler does that.
        /// </summary>
        private bool CheckPassword()
        {
            string password = new Settings().GetSetting("Admin_Password");
            return !string.IsNullOrEmpty(password) && this.textBoxPassword.Text == password;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this.CheckPassword())
            {
                base.DialogResult = DialogResult.OK;
                return;
            }
            string message = string.IsNullOrEmpty(new Settings().GetSetting("Admin_Password"))
                ? "No admin password is set."
                : "Incorrect password.";
            MessageBox.Show(this, message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            this.textBoxPassword.SelectAll();
            this.textBoxPassword.Focus();
        }
    }
}
