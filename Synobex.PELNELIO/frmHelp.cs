/*
 * Shows short usage notes for the program's features in a read-only text box, with a Close button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Synobex.PELNELIO
{
    /// <summary>
    /// Shows the fixed HelpText and closes from its one button. The Close button carries
    /// DialogResult.Cancel and is both the AcceptButton and the CancelButton, so Enter, Escape and
    /// a click all end a ShowDialog call with Cancel.
    /// </summary>
    public class frmHelp : Form
    {
        /// <summary>
        /// Multiline and read-only with a vertical scroll bar, so the long text can be scrolled but
        /// not edited. The paragraphs in HelpText are split with \r\n, which a multiline TextBox
        /// needs to start a new line.
        /// </summary>
        private TextBox textBoxHelp;

        /// <summary>
        /// TabIndex 0 puts this button first in the tab order, ahead of the text box (TabIndex 1),
        /// so it takes focus when the window opens.
        /// </summary>
        private Button buttonClose;

        /// <summary>
        /// One paragraph per feature, in the order a user meets them.
        /// </summary>
        private const string HelpText =
            "CONNECTING\r\n"
            + "Press Search on the start window and choose Bluetooth or Cable. Pick a detector from the list "
            + "and press Connect (or double-click it).\r\n\r\n"
            + "WALK TEST\r\n"
            + "Once connected the camera image and zone are shown. Walk through the area: the zone outline "
            + "throbs while the detector runs and the zone fills red when it detects. Tools > Show Detection "
            + "Blocks shows which blocks see the target.\r\n\r\n"
            + "REFRESH IMAGE\r\n"
            + "Press Refresh (or Tools > Refresh Image) to download a new camera image.\r\n\r\n"
            + "EDITING THE ZONE\r\n"
            + "Press Edit Zone and drag the four corner points, then press Save to send the zone to the "
            + "detector or Cancel to keep the old one. If the zone comes close to the image edges you are "
            + "asked whether to keep Enhanced mode or switch to Standard mode.\r\n"
            + "Tools > Edit Zone Blocks lets you paint single blocks: the left mouse button clears, the "
            + "right button sets. Fit to Zone fills the blocks from the outline and Reset undoes your "
            + "changes. Press Save when done.\r\n\r\n"
            + "SETTINGS\r\n"
            + "Tools > View Settings reads every setting from the detector. Change them and save; a mode "
            + "change sends the zone again.\r\n\r\n"
            + "RECALIBRATE AND RETUNE\r\n"
            + "Recalibrate lines the two cameras up again; keep the zone area clear while it runs. Retune "
            + "re-learns the empty zone after changes to the scene. Tools > Restore Factory Defaults resets "
            + "the detector.\r\n\r\n"
            + "SAVING THE IMAGE\r\n"
            + "File > Save Current Zone Image saves the image with the zone as a JPEG file.\r\n\r\n"
            + "FIRMWARE AND BLUETOOTH NAME\r\n"
            + "Tools > Upload Firmware sends a new firmware file to the detector. Bluetooth > Change "
            + "Bluetooth Name renames a detector connected over Bluetooth.\r\n\r\n"
            + "ADVANCED DIAGNOSTICS\r\n"
            + "Help > Advanced Diagnostics asks for the admin password and opens the debug terminal, quiet "
            + "diagnostics, detector statistics, crop zone setup, admin settings, coarse and fine "
            + "recalibration and a command prompt.\r\n\r\n"
            + "EXIT\r\n"
            + "Press Exit (or File > Exit) to disconnect and close the detector view.";

        /// <summary>
        /// No arguments, since the help text is fixed at compile time.
        /// </summary>
        public frmHelp()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Builds both controls between SuspendLayout and ResumeLayout so layout runs once at the
        /// end. AutoScaleMode.Dpi with 96 DPI dimensions means the pixel sizes here are 96 DPI
        /// sizes that get scaled on larger DPI settings. The form font is set after the controls
        /// are added, and both controls inherit it because neither sets its own. FixedDialog with
        /// no minimise or maximise box keeps the 480 by 422 layout fixed, and CenterParent places
        /// the window over its owner when it is shown as a dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxHelp = new TextBox();
            this.buttonClose = new Button();
            base.SuspendLayout();
            this.textBoxHelp.BackColor = SystemColors.Window;
            this.textBoxHelp.Location = new Point(12, 12);
            this.textBoxHelp.Multiline = true;
            this.textBoxHelp.Name = "textBoxHelp";
            this.textBoxHelp.ReadOnly = true;
            this.textBoxHelp.ScrollBars = ScrollBars.Vertical;
            this.textBoxHelp.Size = new Size(456, 360);
            this.textBoxHelp.TabIndex = 1;
            this.textBoxHelp.Text = HelpText;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(393, 382);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(75, 28);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "&Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            base.AcceptButton = this.buttonClose;
            base.CancelButton = this.buttonClose;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(480, 422);
            base.Controls.Add(this.textBoxHelp);
            base.Controls.Add(this.buttonClose);
            this.Font = new Font("Calibri", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmHelp";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Help";
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
