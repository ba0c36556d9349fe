/*
 * Asks the user to keep the zone clear while the detector recalibrates. OK closes the dialog with
 * DialogResult.OK and the caller then starts the recalibration.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Synobex.PELNELIO
{
    /// <summary>
    /// No CancelButton is set, so Escape does nothing here. Closing with the title bar gives
    /// DialogResult.Cancel instead of OK.
    /// </summary>
    public class frmRecalibrateMsgBox : Form
    {
        private Label labelMessage;

        private Button buttonOK;

        public frmRecalibrateMsgBox()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.buttonOK = new Button();
            base.SuspendLayout();
            this.labelMessage.Location = new Point(12, 12);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new Size(356, 110);
            this.labelMessage.TabIndex = 1;
            this.labelMessage.Text = "The detector is about to recalibrate its cameras.\r\n\r\n"
                + "Please keep the zone area clear of people and moving objects until recalibration "
                + "has finished. Press OK to start.";
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(293, 130);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 28);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            base.AcceptButton = this.buttonOK;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(380, 170);
            base.Controls.Add(this.labelMessage);
            base.Controls.Add(this.buttonOK);
            this.Font = new Font("Calibri", 11f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmRecalibrateMsgBox";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Recalibrate";
            base.ResumeLayout(false);
        }
    }
}
