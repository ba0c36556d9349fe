/*
 * Uploads a firmware file to the detector. Upload quiets the diagnostic stream (QDIAG), announces
 * the size (FWUPLOAD <hex size>), sends the file in 1024-byte blocks (FWUPLOADBLOCK n followed by
 * the block's bytes, each answered by FWUPLOADBLOCK-DONE n) and then asks the detector to apply it
 * (FWUPDATE). The detector answers with the 16-bit sum of the bytes it received, which is checked
 * against the file's own sum. The stream is resumed with ZDIAG afterwards, whatever the outcome.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Synobex.Comms;

namespace Synobex.PELNELIO
{
    /// <summary>
    /// Browse fills the path box, and Upload checks that the file exists, is readable and is not
    /// empty, then locks the form with SetUploading while Upload runs the exchange on the UI thread
    /// and returns one message for the status label and a message box. WaitForLine reads replies
    /// that come without a new command being sent. FormClosing uses the shared _uploading flag so
    /// the user cannot close the form mid-transfer.
    /// </summary>
    public class frmFirmwareUploader : Form
    {
        /// <summary>
        /// Bytes per FWUPLOADBLOCK; only the last block is shorter.
        /// </summary>
        private const int BlockSize = 1024;

        /// <summary>
        /// Passed in by the caller; this form sends every command and reads every reply through it.
        /// </summary>
        private Connection _con;

        /// <summary>
        /// True while an upload runs; the waits pump messages, so closing is refused meanwhile.
        /// </summary>
        private bool _uploading;

        private Label labelFile;

        private TextBox textBoxFile;

        private Button buttonBrowse;

        private Button buttonUpload;

        private ProgressBar progressBar;

        private Label labelStatus;

        private Button buttonClose;

        public frmFirmwareUploader(Connection con)
        {
            this._con = con;
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labelFile = new Label();
            this.textBoxFile = new TextBox();
            this.buttonBrowse = new Button();
            this.buttonUpload = new Button();
            this.progressBar = new ProgressBar();
            this.labelStatus = new Label();
            this.buttonClose = new Button();
            base.SuspendLayout();
            this.labelFile.AutoSize = true;
            this.labelFile.Location = new Point(12, 14);
            this.labelFile.Name = "labelFile";
            this.labelFile.TabIndex = 5;
            this.labelFile.Text = "Firmware &file:";
            this.textBoxFile.Location = new Point(12, 36);
            this.textBoxFile.Name = "textBoxFile";
            this.textBoxFile.Size = new Size(330, 26);
            this.textBoxFile.TabIndex = 0;
            this.buttonBrowse.Location = new Point(350, 35);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new Size(82, 28);
            this.buttonBrowse.TabIndex = 1;
            this.buttonBrowse.Text = "&Browse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            this.progressBar.Location = new Point(12, 76);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(420, 22);
            this.progressBar.TabIndex = 6;
            this.labelStatus.Location = new Point(12, 104);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new Size(420, 40);
            this.labelStatus.TabIndex = 7;
            this.labelStatus.Text = "Choose a firmware file and press Upload.";
            this.labelStatus.UseMnemonic = false;
            this.buttonUpload.Location = new Point(276, 150);
            this.buttonUpload.Name = "buttonUpload";
            this.buttonUpload.Size = new Size(75, 28);
            this.buttonUpload.TabIndex = 2;
            this.buttonUpload.Text = "&Upload";
            this.buttonUpload.UseVisualStyleBackColor = true;
            this.buttonUpload.Click += new EventHandler(this.buttonUpload_Click);
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(357, 150);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(75, 28);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = "&Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            base.CancelButton = this.buttonClose;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(444, 190);
            base.Controls.Add(this.labelFile);
            base.Controls.Add(this.textBoxFile);
            base.Controls.Add(this.buttonBrowse);
            base.Controls.Add(this.progressBar);
            base.Controls.Add(this.labelStatus);
            base.Controls.Add(this.buttonUpload);
            base.Controls.Add(this.buttonClose);
            this.Font = new Font("Calibri", 11f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmFirmwareUploader";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Upload Firmware";
            base.FormClosing += new FormClosingEventHandler(this.frmFirmwareUploader_FormClosing);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Choose Firmware File";
                dialog.Filter = "All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.textBoxFile.Text = dialog.FileName;
                }
            }
        }

        private void buttonUpload_Click(object sender, EventArgs e)
        {
            string path = this.textBoxFile.Text.Trim();
            // A blank or whitespace-only path is refused the same way as one that does not exist.
            if (path.Length == 0 || !File.Exists(path))
            {
                MessageBox.Show(this, "Please choose an existing firmware file.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            byte[] data;
            try
            {
                data = File.ReadAllBytes(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Unable to read the file: " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            if (data.Length == 0)
            {
                MessageBox.Show(this, "The firmware file is empty.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // ZDIAG goes out before the controls are re-enabled, so the user cannot close the form
            // or start another upload before the stream is resumed.
            this.SetUploading(true);
            string result = this.Upload(data);
            this._con.Send("ZDIAG\r");
            this.SetUploading(false);
            this.labelStatus.Text = result;
            MessageBox.Show(this, result, this.Text);
        }

        /// <summary>
        /// Runs the whole exchange and returns the text that reports its outcome.
        /// </summary>
        private string Upload(byte[] data)
        {
            this.labelStatus.Text = "Preparing the detector...";
            this.progressBar.Value = 0;
            // Every reply here is matched as a text line in BufferCommands, so line mode is set
            // even if the connection was left in Binary mode.
            this._con.CurrentReceiveMode = Connection.ReceiveMode.Text;
            if (this._con.WaitForCommand("QDIAG\r", "Quiet diag Mode") == null)
            {
                return "Upload failed: the detector did not reply.";
            }
            // The size is sent as uppercase hex, so a 2500-byte file is announced as FWUPLOAD 9C4.
            if (this._con.WaitForCommand("FWUPLOAD " + data.Length.ToString("X") + "\r", "FWUPLOAD-SIZE") == null)
            {
                return "Upload failed: the detector did not accept the firmware size.";
            }
            // Rounds up. For example, 2500 bytes gives (2500 + 1023) / 1024 = 3 blocks, and the
            // last one carries 2500 - 2048 = 452 bytes.
            int blocks = (data.Length + BlockSize - 1) / BlockSize;
            this.progressBar.Maximum = blocks;
            for (int n = 0; n < blocks; n++)
            {
                // Header and bytes go out in one write. Send flushes the received lines before
                // writing, and the reply can only come after the bytes, so it cannot be lost.
                int length = Math.Min(BlockSize, data.Length - n * BlockSize);
                byte[] header = Encoding.ASCII.GetBytes("FWUPLOADBLOCK " + n + "\r");
                byte[] packet = new byte[header.Length + length];
                Buffer.BlockCopy(header, 0, packet, 0, header.Length);
                Buffer.BlockCopy(data, n * BlockSize, packet, header.Length, length);
                this._con.Send(packet);
                if (this.WaitForLine("FWUPLOADBLOCK-DONE " + n, this._con.DefaultTimeout) == null)
                {
                    // The block number in the message counts from 1, although the protocol numbers
                    // blocks from 0.
                    return "Upload failed: block " + (n + 1) + " of " + blocks + " was not confirmed.";
                }
                this.progressBar.Value = n + 1;
                this.labelStatus.Text = "Uploading block " + (n + 1) + " of " + blocks + "...";
            }
            this.labelStatus.Text = "Updating the firmware...";
            string reply = this._con.WaitForCommand("FWUPDATE\r", "FWUPDATE-", 10000);
            if (reply == null)
            {
                return "Firmware update failed: the detector did not reply.";
            }
            int index = reply.IndexOf("FWUPDATE-DONE ");
            int detectorSum;
            // The 14 characters of FWUPDATE-DONE and its space are skipped, and the rest must
            // parse as hex. A reply without that text, or with an unreadable sum, counts as an
            // error reported by the detector.
            if (index < 0 || !int.TryParse(reply.Substring(index + 14).Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out detectorSum))
            {
                return "Firmware update failed: the detector reported an error.";
            }
            // The detector restarts after FWUPDATE-DONE; its banner is awaited before ZDIAG.
            this.labelStatus.Text = "Waiting for the detector to restart...";
            // The result is ignored; the checksum comparison follows whether the banner arrives or
            // the 10 seconds run out.
            this.WaitForLine("PELNELIO", 10000);
            int fileSum = 0;
            foreach (byte b in data)
            {
                fileSum += b;
            }
            // Keeps only the low 16 bits to match the detector's sum. For example, bytes totalling
            // 0x12345 compare as 0x2345.
            fileSum &= 0xFFFF;
            if (detectorSum != fileSum)
            {
                // X4 pads both sums to four hex digits, so they line up when read side by side.
                return "Checksum mismatch: the detector reported " + detectorSum.ToString("X4") + ", the file sums to " + fileSum.ToString("X4") + ".";
            }
            return "Firmware uploaded, checksum " + fileSum.ToString("X4") + " verified.";
        }

        /// <summary>
        /// Like Connection.WaitForCommand but sends nothing and flushes nothing: returns the first
        /// received line containing Match, or null after TimeoutMs, pumping messages meanwhile.
        /// </summary>
        private string WaitForLine(string Match, int TimeoutMs)
        {
            // Polls TimeoutMs / 10 times with a sleep of at least 10 ms each, so 10000 gives 1000
            // polls. A timeout under 10 returns null at once.
            for (int i = TimeoutMs / 10; i > 0; i--)
            {
                // Every queued line is dequeued on each poll, so lines that do not match are
                // discarded rather than left for later reads.
                while (this._con.BufferCommands.Count > 0)
                {
                    string line = this._con.BufferCommands.Dequeue();
                    if (line != null && line.Contains(Match))
                    {
                        return line;
                    }
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return null;
        }

        private void SetUploading(bool uploading)
        {
            this._uploading = uploading;
            this.textBoxFile.Enabled = !uploading;
            this.buttonBrowse.Enabled = !uploading;
            this.buttonUpload.Enabled = !uploading;
            this.buttonClose.Enabled = !uploading;
            this.Cursor = uploading ? Cursors.WaitCursor : Cursors.Default;
        }

        private void frmFirmwareUploader_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only closes started by the user are cancelled, and only while _uploading is set;
            // other close reasons go ahead.
            if (this._uploading && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
        }
    }
}
