/*
 * Changes the detector's Bluetooth name. When first shown it enters the Bluetooth module's command
 * mode (AT) and reads the current name (AT+BTN?). OK refuses an empty name, otherwise sets the new
 * one (AT+BTN="name"), reads it back and closes with DialogResult.OK. However the dialog closes,
 * ATO is sent once on the way out so the module leaves command mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Synobex.Comms;

namespace Synobex.PELNELIO
{
    public class frmBluetoothName : Form
    {
        private Connection _con;

        /// <summary>
        /// Set once ATO has been sent, so it goes out only once however the dialog closes.
        /// </summary>
        private bool _leftCommandMode;

        private Label labelCurrent;

        private Label labelCurrentName;

        private Label labelNew;

        private TextBox textBoxNewName;

        private Button buttonOK;

        private Button buttonCancel;

        /// <summary>
        /// The form only borrows the connection; nothing here opens or closes it.
        /// </summary>
        public frmBluetoothName(Connection con)
        {
            this._con = con;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelCurrent = new Label();
            this.labelCurrentName = new Label();
            this.labelNew = new Label();
            this.textBoxNewName = new TextBox();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            base.SuspendLayout();
            this.labelCurrent.AutoSize = true;
            this.labelCurrent.Location = new Point(12, 16);
            this.labelCurrent.Name = "labelCurrent";
            this.labelCurrent.TabIndex = 4;
            this.labelCurrent.Text = "Current name:";
            this.labelCurrentName.Font = new Font("Calibri", 11f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelCurrentName.Location = new Point(124, 16);
            this.labelCurrentName.Name = "labelCurrentName";
            this.labelCurrentName.Size = new Size(184, 22);
            this.labelCurrentName.TabIndex = 5;
            this.labelCurrentName.Text = "Reading...";
            this.labelCurrentName.UseMnemonic = false;
            this.labelNew.AutoSize = true;
            this.labelNew.Location = new Point(12, 50);
            this.labelNew.Name = "labelNew";
            this.labelNew.TabIndex = 3;
            this.labelNew.Text = "&New name:";
            this.textBoxNewName.Location = new Point(124, 47);
            this.textBoxNewName.Name = "textBoxNewName";
            this.textBoxNewName.Size = new Size(184, 26);
            this.textBoxNewName.TabIndex = 0;
            this.buttonOK.Enabled = false;
            this.buttonOK.Location = new Point(152, 88);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 28);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(233, 88);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 28);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            base.AcceptButton = this.buttonOK;
            base.CancelButton = this.buttonCancel;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(320, 128);
            base.Controls.Add(this.labelCurrent);
            base.Controls.Add(this.labelCurrentName);
            base.Controls.Add(this.labelNew);
            base.Controls.Add(this.textBoxNewName);
            base.Controls.Add(this.buttonOK);
            base.Controls.Add(this.buttonCancel);
            this.Font = new Font("Calibri", 11f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmBluetoothName";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Change Bluetooth Name";
            base.Shown += new EventHandler(this.frmBluetoothName_Shown);
            base.FormClosing += new FormClosingEventHandler(this.frmBluetoothName_FormClosing);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Asks the module for its name and returns it without the quotes, or null on no reply.
        /// </summary>
        private string ReadName()
        {
            string reply = this._con.WaitForCommand("AT+BTN?\r", "\"");
            // Outer spaces are trimmed first, then every leading and trailing quote, so a reply of
            // "Det1" followed by a line end gives Det1.
            return reply == null ? null : reply.Trim().Trim('"');
        }

        /// <summary>
        /// Runs after the dialog is on screen, so it shows while the replies are awaited.
        /// </summary>
        private void frmBluetoothName_Shown(object sender, EventArgs e)
        {
            // Stays null when AT gets no OK, so the name is then not asked for.
            string name = null;
            // OK stays disabled until the read is over, as the wait pumps messages.
            if (this._con.WaitForCommand("AT\r", "OK") != null)
            {
                name = this.ReadName();
            }
            // Enabled even when the read fails, so a new name can still be tried.
            this.buttonOK.Enabled = true;
            if (name == null)
            {
                this.labelCurrentName.Text = "(unknown)";
                MessageBox.Show(this, "Unable to read the Bluetooth name.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // Returning leaves the dialog open with the unknown name shown.
                return;
            }
            this.labelCurrentName.Text = name;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Trimming makes a name of only spaces count as empty, and the trimmed text is what is
            // sent.
            string name = this.textBoxNewName.Text.Trim();
            if (name.Length == 0)
            {
                MessageBox.Show(this, "Please enter a new Bluetooth name.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                this.textBoxNewName.Focus();
                return;
            }
            // The name goes between quotes, so Det2 sends AT+BTN="Det2" and a carriage return; a
            // reply without OK keeps the dialog open for another try.
            if (this._con.WaitForCommand("AT+BTN=\"" + name + "\"\r", "OK") == null)
            {
                MessageBox.Show(this, "Unable to set the Bluetooth name.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            string readBack = this.ReadName();
            // A failed read-back still closes with OK, since the set itself was acknowledged.
            if (readBack == null)
            {
                MessageBox.Show(this, "The name was sent but could not be read back.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                this.labelCurrentName.Text = readBack;
                MessageBox.Show(this, "The Bluetooth name is now \"" + readBack + "\".", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // Setting DialogResult closes the modal dialog, which raises FormClosing and so sends
            // ATO.
            base.DialogResult = DialogResult.OK;
        }

        private void frmBluetoothName_FormClosing(object sender, FormClosingEventArgs e)
        {
            // FormClosing runs for OK, Cancel, Escape and the close box alike, so this is the
            // single exit path.
            if (!this._leftCommandMode)
            {
                this._leftCommandMode = true;
                // Sent even if AT never got OK, and with Send rather than WaitForCommand, so
                // closing does not wait for a reply.
                this._con.Send("ATO\r");
            }
        }
    }
}
