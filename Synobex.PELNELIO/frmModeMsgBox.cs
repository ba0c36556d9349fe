/*
 * Warns that the zone reaches close to the edges of the camera image, where Enhanced mode may not
 * detect reliably, and offers three ways on. Each button closes the dialog with its own result:
 * Yes keeps Enhanced mode, No switches to Standard mode and Cancel goes back to editing the zone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Synobex.PELNELIO
{
    /// <summary>
    /// Enter chooses Yes because buttonYes is the AcceptButton. Escape chooses Cancel because
    /// buttonCancel is the CancelButton.
    /// </summary>
    public class frmModeMsgBox : Form
    {
        private Label labelMessage;

        private Button buttonYes;

        private Button buttonNo;

        private Button buttonCancel;

        public frmModeMsgBox()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The caller reads the choice from the DialogResult that ShowDialog returns.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelMessage = new Label();
            this.buttonYes = new Button();
            this.buttonNo = new Button();
            this.buttonCancel = new Button();
            base.SuspendLayout();
            this.labelMessage.Location = new Point(12, 12);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new Size(396, 130);
            this.labelMessage.TabIndex = 3;
            this.labelMessage.Text = "Part of the zone is close to the edges of the camera image. Enhanced mode may not "
                + "detect reliably near the image edges.\r\n\r\n"
                + "Yes - keep Enhanced mode\r\n"
                + "No - switch to Standard mode\r\n"
                + "Cancel - go back to editing the zone";
            this.buttonYes.DialogResult = DialogResult.Yes;
            this.buttonYes.Location = new Point(168, 150);
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.Size = new Size(75, 28);
            this.buttonYes.TabIndex = 0;
            this.buttonYes.Text = "&Yes";
            this.buttonYes.UseVisualStyleBackColor = true;
            this.buttonNo.DialogResult = DialogResult.No;
            this.buttonNo.Location = new Point(251, 150);
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.Size = new Size(75, 28);
            this.buttonNo.TabIndex = 1;
            this.buttonNo.Text = "&No";
            this.buttonNo.UseVisualStyleBackColor = true;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(334, 150);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 28);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            base.AcceptButton = this.buttonYes;
            base.CancelButton = this.buttonCancel;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(420, 190);
            base.Controls.Add(this.labelMessage);
            base.Controls.Add(this.buttonYes);
            base.Controls.Add(this.buttonNo);
            base.Controls.Add(this.buttonCancel);
            this.Font = new Font("Calibri", 11f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmModeMsgBox";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Zone Near Image Edge";
            base.ResumeLayout(false);
        }
    }
}
