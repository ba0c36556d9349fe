/*
 * Edits the crop zones of both cameras over the serial Connection passed in by the caller. On load
 * it downloads a JPEG still from camera 1 and then camera 2 in fixed-size blocks, and shows each
 * one rotated in its zone display control. It then reads sixteen numbers from the GETCROPS reply
 * into the two controls' corner points. OK sends the edited corners back with SETCROPS and closes
 * the form if that succeeds. Every wait blocks the UI thread while pumping events, and every
 * failure offers Retry, which re-runs the whole step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Threading;
using Synobex.Comms;

namespace Synobex.PELNELIO
{
    public partial class frmCropSetup : Form
    {
        #region Constants

        private const int TIMEOUT_IMAGE = 30000;
        private const int TIMEOUT_REBOOT = 90000;
        private const int TIMEOUT_REFINE = 60000;
        /// <summary>
        /// Passed as the reply timeout for the SETCROPS upload.
        /// </summary>
        private const int TIMEOUT_MEMORY = 5000;

        #endregion

        #region private fields

        /// <summary>
        /// The form switches this connection to Binary receive mode during a block download
        /// and back to Text afterwards.
        /// </summary>
        private Connection con;
        /// <summary>
        /// Set once in the constructor, and true only when the primary screen's working area is at
        /// least 1024 wide and 768 high.
        /// </summary>
        private bool FormDoubleSize;

        #endregion

        #region public contructors

        public frmCropSetup(Connection _con)
        {
            con = _con;

            InitializeComponent();

            // Chooses the double-size zone displays only for a working area of at least 1024×768.
            // For example, 1280×720 fails the height test and gets the compact 545×430 layout.
            System.Drawing.Rectangle BoundsRect = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
            if (BoundsRect.Width >= 1024)
            {
                if (BoundsRect.Height >= 768)
                {
                    FormDoubleSize = true;
                }
            }

            if (FormDoubleSize == true)
            {
                zoneDisplayControl_Camera1.ZoneSize = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.ZoneSizes.Double;
                zoneDisplayControl_Camera2.ZoneSize = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.ZoneSizes.Double;
            }
            else
            {
                Size = new System.Drawing.Size(545, 430);
                zoneDisplayControl_Camera1.ZoneSize = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.ZoneSizes.Normal;
                zoneDisplayControl_Camera2.ZoneSize = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.ZoneSizes.Normal;
                // In the compact layout each group is 252×345, and the second group is placed 10
                // pixels to the right of the first.
                groupBoxCamera1.Size = new Size(252, 345);
                groupBoxCamera2.Size = new Size(252, 345);
                groupBoxCamera2.Left = groupBoxCamera1.Left + groupBoxCamera1.Width + 10;
            }
        }
		
		#endregion

		#region private methods

        /// <summary>
        /// Both images are fetched before the crop points. If the user cancels any step, the form
        /// closes and the remaining steps are skipped.
        /// </summary>
        private void frmCropSetup_Load(object sender, EventArgs e)
        {
            if (RefreshImage(true, 1) == false) { Close(); return; }
            if (RefreshImage(true, 2) == false) { Close(); return; }
            if (GetCropPoints(true) == false) Close();
        }

        /// <summary>
        /// Returns true once the image is shown. Returns false only when the user picks Cancel
        /// after a failure. Retry calls this method again with the same arguments.
        /// </summary>
        private bool RefreshImage(bool ShowBusy, int CameraNum)
        {
            // This block size is announced to the unit with JPEGDOWNLOADBLOCKSIZE and also sets
            // how many bytes each block read waits for.
            int BufferSize = 1024;

            frmBusy frm = new frmBusy(this, "640 Synobex", "Downloading Camera " + CameraNum.ToString() + "...");
            // The busy form is always created, but it is shown and later closed only when ShowBusy
            // is true.
            if (ShowBusy == true) frm.Show(this);

            con.WaitForCommand("JPEGSETQUALITY 1\r", "JPEGSETQUALITY-QUALITY");
            con.WaitForCommand("JPEGDOWNLOADBLOCKSIZE " + BufferSize + "\r", "JPEGDOWNLOADBLOCKSIZE-SIZE");

            //compress camera
            string Response;
            // The reply carries the compressed size in hexadecimal after the
            // JPEGCOMPRESSCAMERA-SIZE tag. A null reply is handled as a compression failure.
            Response = con.WaitForCommand("JPEGCOMPRESSCAMERA " + CameraNum.ToString() + "\r", "JPEGCOMPRESSCAMERA-SIZE", 10000);
            if (Response == null)
            {
                if (ShowBusy == true) frm.Close();

                DialogResult res = MessageBox.Show("Error compressing image.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                if (res == DialogResult.Retry)
                {
                    return RefreshImage(ShowBusy, CameraNum);
                }
                else
                {
                    return false;
                }
            }

            Response = Response.Replace("JPEGCOMPRESSCAMERA-SIZE", "").Trim();

            int Size = 0;
            // A size that fails hex parsing, or is 0 or 1, is treated as a failed compression. For
            // example, the reply text 9C4 parses to 2500 bytes.
            if (int.TryParse(Response, System.Globalization.NumberStyles.HexNumber, null, out Size) == false || Size <= 1)
            {
                if (ShowBusy == true) frm.Close();

                DialogResult res = MessageBox.Show("Error compressing image.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                if (res == DialogResult.Retry)
                {
                    return RefreshImage(ShowBusy, CameraNum);
                }
                else
                {
                    return false;
                }
            }

            // Raw byte reception fills BufferBytes with image data. Line mode is restored after
            // the loop on both success and error.
            con.CurrentReceiveMode = Connection.ReceiveMode.Binary;

            // Rounds up. For example, 2500 bytes with 1024-byte blocks gives 2 full blocks plus a
            // remainder of 452, so Blocks becomes 3.
            int Blocks = Size / BufferSize;
            if (Size % BufferSize > 0) Blocks++;

            MemoryStream mem = new MemoryStream();

            int i = 0;
            int Tries = 0;
            bool Error = false;
            // Each pass requests block i and then either appends it and moves on, or counts a
            // timeout. Five timeouts in a row on the same block stop the download with Error set,
            // and Tries resets after every good block.
            while (i < Blocks && Error == false)
            {
                // 3000 polls of at least 10 ms each give a block roughly 30 seconds or more before
                // it counts as a timeout.
                int TimeOut = 3000;
                int LocalBlockSize = BufferSize;
                // When Size is not a multiple of the block size, the last block, index Blocks - 1,
                // waits for and keeps only Size % BufferSize bytes.
                if (i == Blocks - 1 && Size % BufferSize > 0)
                {
                    LocalBlockSize = Size % BufferSize;
                }

                // Clearing leftovers makes BufferBytesCurrentPosition count only the bytes
                // received for this request.
                con.FlushReceiveBuffers();
                con.Send("JPEGDOWNLOADBLOCK " + i + "\r");

                while (con.BufferBytesCurrentPosition < LocalBlockSize && TimeOut > 0)
                {
                    TimeOut--;
                    // DoEvents keeps the busy form and this window painting during the wait.
                    Application.DoEvents();
                    Thread.Sleep(10);
                }

                if (TimeOut > 0)
                {
                    // Only the first LocalBlockSize bytes of the buffer are appended, and any
                    // extra bytes received are dropped.
                    mem.Write(con.BufferBytes, 0, LocalBlockSize);
                    Tries = 0;
                    i++;
                }
                else
                {
                    Tries++;
                    if (Tries >= 5) Error = true;
                }
            }

            // Empties the raw buffer before returning to line mode, so leftover image bytes are
            // not read as part of a reply line.
            con.FlushReceiveBuffers();
            con.CurrentReceiveMode = Connection.ReceiveMode.Text;

            if (Error == true)
            {
                if (ShowBusy == true) frm.Close();
                DialogResult res = MessageBox.Show("Error downloading image.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                if (res == DialogResult.Retry)
                {
                    return RefreshImage(ShowBusy, CameraNum);
                }
                else
                {
                    return false;
                }
            }

            Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl zoneDisplayControlToUse;

            // Only cameras 1 and 2 have a display control, and any other number throws.
            if (CameraNum == 1)
            {
                zoneDisplayControlToUse = zoneDisplayControl_Camera1;
            }
            else if (CameraNum == 2)
            {
                zoneDisplayControlToUse = zoneDisplayControl_Camera2;
            }
            else
            {
                throw new Exception("Invalid Camera Specified");
            }

            try
            {
                using (mem)
                {
                    mem.Position = 0;
                    // Image.FromStream throws ArgumentException when the bytes are not a readable
                    // image, and the catch below reports that as a conversion failure.
                    using (System.Drawing.Image NewImage = Image.FromStream(mem))
                    {
                        // Turns the frame a quarter turn, 270 degrees clockwise, before display.
                        NewImage.RotateFlip(RotateFlipType.Rotate270FlipNone);

                        zoneDisplayControlToUse.ZoneImage = null; //Gotta do this lest we run out of memory (clearly GDI+ is leaking despite proper disposing)

                        // A clone is stored because NewImage and its stream are disposed when the
                        // using blocks end.
                        zoneDisplayControlToUse.ZoneImage = (Image)NewImage.Clone();
                        zoneDisplayControlToUse.Refresh();
                    }
                }
            }
            catch (ArgumentException)
            {
                if (ShowBusy == true) frm.Close();
                DialogResult res = MessageBox.Show("Error converting image.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                if (res == DialogResult.Retry)
                {
                    return RefreshImage(ShowBusy, CameraNum);
                }
                else
                {
                    return false;
                }
            }

            if (ShowBusy == true) frm.Close();

            this.Focus();
            return true;
        }

        /// <summary>
        /// Loads both cameras' four corners from one GETCROPS reply into the zone displays. Retry
        /// after any failure fetches again from the start.
        /// </summary>
        private bool GetCropPoints(bool ShowBusy)
        {
            frmBusy frm = new frmBusy(this, "640 Synobex", "Downloading Crop Points...");

            if (ShowBusy == true) frm.Show(this);

            con.FlushReceiveBuffers();
            // The reply to WELNONEX is not checked before GETCROPS is sent.
            con.WaitForCommand("WELNONEX\r", "640");
            string Response = con.WaitForCommand("GETCROPS\r", "GETCROPS");
            if (Response == null || Response.Contains("GETCROPS") == false)
            {
                if (ShowBusy == true) frm.Close();
                DialogResult res = MessageBox.Show("Error downloading crop settings.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                if (res == DialogResult.Retry)
                {
                    return GetCropPoints(ShowBusy);
                }
                else
                {
                    return false;
                }
            }

            Response = Response.Replace("GETCROPS", "").Trim();
            // The reply must split into exactly 16 parts: X,Y for corners 0 to 3 of camera 1, then
            // the same for camera 2. For example, a reply starting 10,20,300,20 puts camera 1
            // corner 0 at (10,20) and corner 1 at (300,20).
            string[] ResponseParts = Response.Split(',');
            if (ResponseParts.Length != 16)
            {
                if (ShowBusy == true) frm.Close();
                DialogResult res = MessageBox.Show("Error downloading crop points.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                if (res == DialogResult.Retry)
                {
                    return GetCropPoints(ShowBusy);
                }
                else
                {
                    return false;
                }
            }

            // index walks the 16 parts in X,Y pairs across both loops and ends at 16.
            int index = 0;
            Point[] CameraOnePoints = new Point[4];
            Point[] CameraTwoPoints = new Point[4];

            //camera one
            for (int i = 0; i < 4; i++)
            {
                int X_Loc = int.Parse(ResponseParts[index]);
                index++;
                int Y_Loc = int.Parse(ResponseParts[index]);
                index++;

                CameraOnePoints[i] = new Point(X_Loc, Y_Loc);
            }

            //camera two
            for (int i = 0; i < 4; i++)
            {
                int X_Loc = int.Parse(ResponseParts[index]);
                index++;
                int Y_Loc = int.Parse(ResponseParts[index]);
                index++;

                CameraTwoPoints[i] = new Point(X_Loc, Y_Loc);
            }

            zoneDisplayControl_Camera1.ZonePoints = CameraOnePoints;
            zoneDisplayControl_Camera2.ZonePoints = CameraTwoPoints;

            if (ShowBusy == true) frm.Close();

            this.Focus();
            return true;
        }

        /// <summary>
        /// Sends corners A to D of camera 1, then A to D of camera 2, as X,Y pairs. This is the
        /// same order GetCropPoints reads them in. The upload then waits for the SETCROPS - DONE
        /// reply, and Retry resends the whole command.
        /// </summary>
        private bool SetCropPoints()
        {
            frmBusy frm = new frmBusy(this, "640 Synobex", "Uploading Crop Points...");
            frm.Show(this);

            string NewPoints = "SETCROPS ";
            NewPoints += zoneDisplayControl_Camera1.ZonePoint_A.X + "," + zoneDisplayControl_Camera1.ZonePoint_A.Y + ",";
            NewPoints += zoneDisplayControl_Camera1.ZonePoint_B.X + "," + zoneDisplayControl_Camera1.ZonePoint_B.Y + ",";
            NewPoints += zoneDisplayControl_Camera1.ZonePoint_C.X + "," + zoneDisplayControl_Camera1.ZonePoint_C.Y + ",";
            NewPoints += zoneDisplayControl_Camera1.ZonePoint_D.X + "," + zoneDisplayControl_Camera1.ZonePoint_D.Y + ",";
            NewPoints += zoneDisplayControl_Camera2.ZonePoint_A.X + "," + zoneDisplayControl_Camera2.ZonePoint_A.Y + ",";
            NewPoints += zoneDisplayControl_Camera2.ZonePoint_B.X + "," + zoneDisplayControl_Camera2.ZonePoint_B.Y + ",";
            NewPoints += zoneDisplayControl_Camera2.ZonePoint_C.X + "," + zoneDisplayControl_Camera2.ZonePoint_C.Y + ",";
            NewPoints += zoneDisplayControl_Camera2.ZonePoint_D.X + "," + zoneDisplayControl_Camera2.ZonePoint_D.Y + ",";
            // A trailing comma follows the last Y value, just before the carriage return.
            NewPoints += "\r";

            string Response = con.WaitForCommand(NewPoints, "SETCROPS - DONE", TIMEOUT_MEMORY);
            if (Response == null)
            {
                frm.Close();
                DialogResult res = MessageBox.Show("Error uploading crop points.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                if (res == DialogResult.Retry)
                {
                    return SetCropPoints();
                }
                else
                {
                    return false;
                }
            }

            // The advice box appears while the busy form is still open. ZDIAG is sent afterwards
            // without waiting for any reply.
            MessageBox.Show(this, "Recommend using RECALIBRATE after changing the Crop Zone", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);

            frm.Close();
            this.Focus();

            con.Send("ZDIAG\r");

            return true;
        }
		
		#endregion

        private void buttonCancel_Click(object sender, EventArgs e)
        {

        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Disabling the form blocks further clicks and edits while the upload runs. The form
            // closes only on success; otherwise it is enabled again.
            this.Enabled = false;

            if (SetCropPoints() == true)
            {
                DialogResult = DialogResult.OK;
            }

            this.Enabled = true;
        }

        private void buttonRefreshImages_Click(object sender, EventArgs e)
        {
            // Downloads both images again with busy forms shown. The edited crop points are kept,
            // and failures are ignored once the user has cancelled.
            RefreshImage(true, 1);
            RefreshImage(true, 2);
        }

    }
}
