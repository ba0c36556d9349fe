/*
 * Runs one session with a connected detector: it checks the link, reads the detector's mode,
 * downloads the zone outline and block grid, downloads a scene image, and then streams live
 * detection lines into the zone display. Every exchange goes through the shared Connection using
 * blocking WaitForCommand calls on the UI thread, with a busy window shown meanwhile. Most
 * operations first pause the detector's diagnostic stream with SetTestMode(false) and resume it
 * with SetTestMode(true) afterwards. Zone edits happen in the display control and are written back
 * by UploadZone. Incoming lines reach con_OnReceivedCommand, which may run off the UI thread and
 * so marshals its display updates through Invoke.
 */
using System;
using System.Threading;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.IO;
using Synobex.Comms;
using System.Text.RegularExpressions;


namespace Synobex.PELNELIO
{
    /// <summary>
    /// Main working window for a single detector connection; it owns the connection's event
    /// subscriptions from Load until FormClosing and shows the caller's form again when it closes.
    /// </summary>
    public class frmView : Form
    {
        /// <summary>
        /// Milliseconds to wait for the warped-image compression reply, and also for the banner
        /// after a plain reboot or restart.
        /// </summary>
        private const int TIMEOUT_IMAGE = 30000;
        /// <summary>
        /// Milliseconds allowed per attempt when switching diagnostic modes; the Load probe also
        /// sleeps this long between retries.
        /// </summary>
        private const int TIMEOUT_MODECHANGE = 1000;
        /// <summary>
        /// Milliseconds allowed for the coarse-registration reply after UNREFINE.
        /// </summary>
        private const int TIMEOUT_UNREFINE = 10000;
        /// <summary>
        /// Milliseconds allowed for SAVEREF, and also for RETUNE.
        /// </summary>
        private const int TIMEOUT_SAVEREF = 10000;

        /// <summary>
        /// Access level handed to the settings dialog; the settings menu item always opens it as
        /// User.
        /// </summary>
        public enum UserRights
        {
            User,
            Admin
        }
        /// <summary>
        /// Stays Unknown until GetDetectorMode runs; RefreshImage throws on Unknown, so the mode
        /// must be read before any image download.
        /// </summary>
        public enum DetectorMode
        {
            Variance,
            Temporal,
            Unknown
        };
        /// <summary>
        /// Used only by SetDetectorShutters to choose between the day and night commands.
        /// </summary>
        private enum ShutterMode
        {
            Day,
            Night
        };
        /// <summary>
        /// Set only by GetDetectorMode; it decides which diag stream, image command and
        /// block-generation rule are used everywhere else.
        /// </summary>
        public DetectorMode CurrentDetectorMode = DetectorMode.Unknown;
        /// <summary>
        /// Index of the next detection row to fill; it starts at -1 so row lines are ignored until
        /// the first D- or N- header of a frame arrives.
        /// </summary>
        private int CurrentBlocksRow = -1;
        /// <summary>
        /// Snapshot of the 30-row by 40-column block grid taken when block editing starts, copied
        /// back by the Reset button.
        /// </summary>
        private bool[,] zoneBlocks_ResetBtn = new bool[30, 40];
        /// <summary>
        /// Shared link to the detector; every command in this form goes through it, so only one
        /// exchange should be in flight at a time.
        /// </summary>
        private Connection con;
        /// <summary>
        /// Caller's form, hidden once the view has loaded and shown again when this form closes.
        /// </summary>
        private Form MainForm;
        /// <summary>
        /// True selects the large 480x640 zone display and larger status fonts; false selects
        /// 240x320.
        /// </summary>
        private bool FormDoubleSize;
        /// <summary>
        /// True while the zone-edit toolbar replaces the main toolbar; ChangeZoneSetupMode flips
        /// it.
        /// </summary>
        private bool EditingZoneMode;
        /// <summary>
        /// True while the mouse paints blocks rather than moving the zone corners.
        /// </summary>
        private bool EditingBlocks;
        /// <summary>
        /// Set only when the admin password dialog succeeds, so FormClosing closes it only if it
        /// was opened.
        /// </summary>
        private frmAdmin _frmAdmin = null;
        /// <summary>
        /// Builds the layout for tablet or desktop, then starts the detector's zone diagnostic
        /// stream; the connection must already be open because ZDIAG is sent here.
        /// </summary>
        public frmView(Form _MainForm, Connection _newcon)
        {
            this.Font = new Font("Calibri", 12.0F, FontStyle.Regular);
            con = _newcon;
            MainForm = _MainForm;
            InitializeComponent();

            // The edit toolbar only appears while editing the zone, so it starts hidden.
            toolStripEditZone.Visible = false;
            // I have added this for Tablet form size
            if (TabletUtils.isRunningOnTablet())
            {
                //New size details
                float FormControlsSiz = 2.0F;
                toolStripMain.ImageScalingSize = new Size(48, 48);

                toolStripButtonDisconnect.Image = global::Synobex.PELNELIO.Properties.Resources.Cross_big;
                toolStripButtonEditZone.Image = global::Synobex.PELNELIO.Properties.Resources.Pencil_big;
                toolStripButtonRecalibrate.Image = global::Synobex.PELNELIO.Properties.Resources.Hammer_Big;
                toolStripButtonRefine.Image = global::Synobex.PELNELIO.Properties.Resources.Star_big;
                toolStripButtonRefreshImage.Image = global::Synobex.PELNELIO.Properties.Resources.Refresh_big;
                toolStripEditZone.ImageScalingSize = new Size(48, 48);

                toolStripButtonEditZone_Save.Image = global::Synobex.PELNELIO.Properties.Resources.Save_big;
                toolStripButtonEditZone_Cancel.Image = global::Synobex.PELNELIO.Properties.Resources.Cancel_big;
                toolStripButtonFitBlocks.Image = global::Synobex.PELNELIO.Properties.Resources.Fit_big;
                toolStripButtonReset.Image = global::Synobex.PELNELIO.Properties.Resources.Reset_big;
                toolStripStatusLabel.Font = new Font("Calibri", 7.5f * FormControlsSiz, FontStyle.Bold);
                lblCamera.Font = new Font("Calibri", 7.5f * FormControlsSiz, FontStyle.Bold);
                menuStrip.Font = new Font(menuStrip.Font.Name,
                        9F * FormControlsSiz,
                        menuStrip.Font.Style);
                // Grows the window by 40% in width and 20% in height and makes that the minimum,
                // so a tablet window cannot shrink below its enlarged layout.
                this.Size = new Size(Convert.ToInt32(this.Size.Width * 1.4), Convert.ToInt32(this.Size.Height * 1.2));
                this.MinimumSize = this.Size;
                //Force Single size
                FormDoubleSize = false;
            }
            else
            {
                // Large display is chosen only when the primary screen's working area is at least
                // 1024 by 768.
                Rectangle workingRectangle = Screen.PrimaryScreen.WorkingArea;
                if (workingRectangle.Width >= 1024)
                {
                    if (workingRectangle.Height >= 768)
                    {
                        FormDoubleSize = true;
                    }
                }
                // This size is just over the 520x820 threshold that frmView_Resize checks, so the
                // resize it triggers leaves FormDoubleSize true.
                Size = new Size(521, 821);
                this.MinimumSize = new Size(290, 491);
            }
            // Must follow the FormDoubleSize decision, because it picks the display size from that
            // flag.
            scaleFormControls();
            // Starts the detector's whole-zone diagnostic stream; D- and N- lines then arrive
            // through con_OnReceivedCommand once Load subscribes.
            con.Send("ZDIAG" + "\r");
        }

        /// <summary>
        /// Sets the zone display's size class from FormDoubleSize and centres it in panelZone;
        /// frmView_Resize calls it again on every resize.
        /// </summary>
        private void scaleFormControls()
        {
            int imgHeight = 0, imgWidth = 0;

            if (FormDoubleSize)
            {
                imgHeight = 640; imgWidth = 480;
                zoneDisplayControl.ZoneSize = ZoneDisplay.ZoneDisplayControl.ZoneSizes.Double;
            }
            else
            {

                imgHeight = 320; imgWidth = 240;
                zoneDisplayControl.ZoneSize = ZoneDisplay.ZoneDisplayControl.ZoneSizes.Normal;
            }

            // Centres by half the spare space; for example a 264-pixel-wide panel and the
            // 240-pixel small display give an X offset of (264 - 240) / 2 = 12, and a
            // 325-pixel-high panel with 320 gives a Y offset of 2.
            zoneDisplayControl.Location = new Point(((this.panelZone.Width - imgWidth) / 2), ((this.panelZone.Height - imgHeight) / 2));
        }


        /// <summary>
        /// Shows the error text; when the link is also down, the close is marshalled to the UI
        /// thread because the event may come from the connection's thread.
        /// </summary>
        private void con_OnConnectionError(Exception e)
        {
            // Detaching first means a burst of errors produces one message box instead of one per
            // error.
            con.OnConnectionError -= new Comms.Connection.ConnectionError_EventHandler(con_OnConnectionError);
            MessageBox.Show("An error has occured:" + Environment.NewLine + e.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Runs on the form's thread, so Close and the message box are not called from the
            // connection's thread.
            if (!con.IsConnected)
                this.Invoke((EventHandler)delegate { MessageBox.Show("Connection Lost.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning); Close(); });

            con.OnConnectionError -= new Comms.Connection.ConnectionError_EventHandler(con_OnConnectionError);
        }
        /// <summary>
        /// Returns 0 for an empty list or one holding no positive number, because the running
        /// maximum starts at 0; for [3, 9, -2] it returns 9.
        /// </summary>
        int FindLargestNumber(List<int> Numbers)
        {
            int largest = 0;
            foreach (int number in Numbers)
                if (number > largest)
                    largest = number;
            return largest;
        }

        /// <summary>
        /// Takes no action; RefreshImage reads raw image data from the connection's buffer rather
        /// than from this event.
        /// </summary>
        private void con_OnReceivedBytes(byte[] Data)
        {
        }

        /// <summary>
        /// Delegate shapes that let the two update methods below re-invoke themselves on the UI
        /// thread.
        /// </summary>
        private delegate void UpdateZoneBlocksHandler();
        private delegate void UpdateZoneInDetectHandler(bool value);

        /// <summary>
        /// Parses each text line from the detector: D- and N- lines set the zone's detect state and
        /// start a new frame, and the following lines fill the 30x40 detected-block grid row by
        /// row.
        /// </summary>
        private void con_OnReceivedCommand(string Command)
        {
            if (Command != "")
            {
                // A D- line marks the zone as in detection and an N- line as clear; any other line
                // leaves the state unchanged.
                if (Command.StartsWith("D-"))
                    UpdateZoneInDetect(true);
                else if (Command.StartsWith("N-"))
                    UpdateZoneInDetect(false);

                // Rows are parsed only while detect blocks are shown and the zone is not being
                // edited; otherwise the header sets the detect flag and rows are dropped.
                if (zoneDisplayControl.ZoneShowDetectBlocks && !zoneDisplayControl.ZoneSetupMode)
                {
                    if (Command.StartsWith("D-") || Command.StartsWith("N-"))
                    {
                        // Redraws from the grid as it currently stands and then restarts filling
                        // at row 0 for the frame that follows.
                        CurrentBlocksRow = 0;
                        UpdateZoneDetectBlocks();
                    }
                    else if (CurrentBlocksRow >= 0)
                    {
                        // Row lines are recognised by a first character of X, a dot or a digit;
                        // other text, such as command replies, is ignored.
                        if (Command.StartsWith("X") || Command.StartsWith(".") || char.IsNumber(Command[0]))
                        {
                            string[] split = Command.Trim().Split(new char[] { ' ' });
                            // Only lines of exactly 40 space-separated tokens are taken, and at
                            // most 30 per frame; for example "X . 3 ..." marks column 2 detected
                            // and columns 0 and 1 clear.
                            if (split.Length == 40 && CurrentBlocksRow < 30)
                            {
                                for (int i = 0; i < 40; i++)
                                    if (split[i] != "X" && split[i] != ".")
                                        zoneDisplayControl.ZoneBlocksDetected[CurrentBlocksRow, i] = true;
                                    else
                                        zoneDisplayControl.ZoneBlocksDetected[CurrentBlocksRow, i] = false;
                                CurrentBlocksRow++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Confirms with the user, writes a fixed list of setting values each retried up to four
        /// times, resets the outline and all block rows, unrefines and reboots, then reloads the
        /// mode, zone and image, and finishes with a refine. A failed step shows a warning and the
        /// sequence carries on.
        /// </summary>
        private void RestoreFactoryDefaults()
        {
            int detectorVersion = 5;
            // Any answer other than No goes ahead with the reset.
            DialogResult result = MessageBox.Show(this, "Are you sure you wish to revert to Factory Defaults?\nThis will reset all user settings including the Zone Points and Blocks.", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question); if (result == DialogResult.No) return;
            frmBusy frmBusy = new frmBusy(this, this.Text, "Resetting Detector...");
            int msTimeout = 2000;
            string checkString;
            int checkCount = 0;

            // The form stays disabled for the whole sequence and is re-enabled only at the end.
            this.Enabled = false;
            frmBusy.Show();
            frmBusy.Focus();

            frmBusy.MessageText = "Stopping Detector...";
            // Quiets the diagnostic stream first so setting replies are not mixed with streamed
            // detection lines.
            do
            {
                checkString = con.WaitForCommand("QDIAG" + "\r", "Quiet diag Mode", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error on QDIAG", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            checkString = null;
            checkCount = 0;

            // Reads the firmware line to decide below whether the camera-select setting exists; on
            // any parse failure detectorVersion stays 5.
            checkString = con.WaitForCommand("WELNONEX" + "\r", "Firmware Version");
            if (!(checkString == null || checkString == ""))
            {
                // The reply is split on spaces, the token holding the model marker is split at
                // "MI-116", and digits are kept from what follows; "MI-116-7b" gives version 7,
                // and no digits there make Convert throw and keep the default.
                string[] reply = checkString.Split(new char[] { ' ' });
                string detectorModel = string.Empty;
                foreach (String st in reply)
                    if (st.Contains("MI-116")) detectorModel = st;
                if (detectorModel != "") //not empty so convert it
                {
                    string[] fwVersion = detectorModel.Split(new string[] { "MI-116" }, StringSplitOptions.None);
                    try
                    {
                        string fw_numeral = GetNumbers(fwVersion[fwVersion.Length - 1]);
                        detectorVersion = Convert.ToInt32(fw_numeral);
                    }
                    catch { } //ignore errors default is treated as a MI-116-5 device
                }
            }

            checkString = null;
            checkCount = 0;

            // Each setting is sent with its value and is counted as done only when the echoed text
            // containing that value comes back within msTimeout (2 s).
            frmBusy.MessageText = "Resetting Hold Time...";
            frmBusy.Focus();
            do
            {
                checkString = con.WaitForCommand("HOLD 800" + "\r", "Hold value 800", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting HOLD value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            frmBusy.MessageText = "Resetting Presence...";
            frmBusy.Focus();
            do
            {
                checkString = con.WaitForCommand("PRESENCE 180" + "\r", "Presence value 180", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting PRESENCE value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            frmBusy.MessageText = "Resetting Threshold...";
            frmBusy.Focus();
            do
            {
                checkString = con.WaitForCommand("THRESH 8" + "\r", "Threshold value 8", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting THRESH value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            frmBusy.MessageText = "Resetting Release...";
            frmBusy.Focus();
            do
            {
                checkString = con.WaitForCommand("RELEASE 4" + "\r", "Release value 4", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting RELEASE value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            frmBusy.MessageText = "Resetting Call Time...";
            frmBusy.Focus();
            do
            {
                checkString = con.WaitForCommand("DELAY 100" + "\r", "Delay value 100", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting DELAY value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            frmBusy.MessageText = "Resetting Modes...";
            frmBusy.Focus();
            do
            {
                checkString = con.WaitForCommand("HMODE 0" + "\r", "HMODE 0", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting HMODE value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            do
            {
                checkString = con.WaitForCommand("VMODE 1" + "\r", "VMODE 1", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting VMODE value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            do
            {
                checkString = con.WaitForCommand("DMODE 1" + "\r", "DMODE 1", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting DMODE value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            do
            {
                checkString = con.WaitForCommand("CMODE 0" + "\r", "CMODE 0", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting CMODE value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            do
            {
                checkString = con.WaitForCommand("TMODE 0" + "\r", "TMODE 0", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting TMODE value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            do
            {
                checkString = con.WaitForCommand("FMODE 1" + "\r", "FMODE 1", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting FMODE value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            do
            {
                checkString = con.WaitForCommand("EMODE 1" + "\r", "EMODE 1", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting EMODE value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            do
            {
                checkString = con.WaitForCommand("BMODE 1" + "\r", "BMODE 1", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting BMODE value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            do
            {
                checkString = con.WaitForCommand("HMODE 0" + "\r", "HMODE 0", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting HMODE value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            do
            {
                checkString = con.WaitForCommand("SHADOW 0" + "\r", "Shadow value 0", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting SHADOW value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            // The camera-select setting is sent only to version 5 or later, the default when the
            // version cannot be read.
            if (detectorVersion >= 5)
            {
                //if Detector version is 5 or more, reset CAMERA625 to 2
                frmBusy.MessageText = "Setting Standard Camera...";
                frmBusy.Focus();
                do
                {
                    checkString = con.WaitForCommand("CAMERA625 2" + "\r", "camera625 value 2", msTimeout);
                    checkCount++;
                } while ((checkString == null) && (checkCount < 4)); //try 4 times
                if (checkString == null)
                    MessageBox.Show(this, "Error Setting CAMERA625 value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                checkString = null;
                checkCount = 0;
            }

            frmBusy.MessageText = "Resetting Zone...";
            frmBusy.Focus();
            do
            {
                // Restores a fixed four-corner outline as eight comma-separated coordinates, in
                // the same layout that GETCROPZ returns.
                checkString = con.WaitForCommand("SETCROPZ 005,033,218,049,218,178,005,198" + "\r", "DONE", msTimeout);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error Setting SETCROPS value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);


            checkString = null;
            checkCount = 0;

            frmBusy.MessageText = "Resetting Blocks...";
            frmBusy.Focus();
            // Each of the 30 rows is set to ten hex digits of F, meaning all 40 block bits on.
            for (int i = 0; i < 30; i++)
            {
                do
                {
                    checkString = con.WaitForCommand("SETZONEROW " + i + " " + "FFFFFFFFFF" + "" + "\r", "DONE", msTimeout);
                    checkCount++;
                } while ((checkString == null) && (checkCount < 4)); //try 4 times
                if (checkString == null)
                    MessageBox.Show(this, "Error Setting SETZONEROW value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                checkString = null;
                checkCount = 0;
            }

            frmBusy.MessageText = "Resetting Registration...";
            frmBusy.Focus();
            do
            {
                // Drops back to coarse registration, allowing TIMEOUT_UNREFINE per attempt.
                checkString = con.WaitForCommand("UNREFINE" + "\r", "Coarse registration", TIMEOUT_UNREFINE);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times
            if (checkString == null)
                MessageBox.Show(this, "Error on UNREFINE", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);


            checkString = null;
            checkCount = 0;

            frmBusy.MessageText = "Rebooting...";
            frmBusy.Focus();
            do
            {
                // The reboot is confirmed by the detector's identification banner, allowing up to
                // 60 s per attempt.
                checkString = con.WaitForCommand("REBOOT" + "\r", "PELNELIO", 60000);
                checkCount++;
            } while ((checkString == null) && (checkCount < 4)); //try 4 times

            if (checkString == null)
                MessageBox.Show(this, "Error REBOOTING", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            checkString = null;
            checkCount = 0;

            frmBusy.MessageText = "Getting Settings...";

            // After the reboot the mode is read again, which also pauses the diagnostic stream
            // through SetTestMode(false).
            GetDetectorMode();

            frmBusy.MessageText = "Downloading Zone...";
            DownloadZone();
            frmBusy.MessageText = "Resetting Blocks...";
            // Rebuilds the blocks from the downloaded outline with the above-ground rule and
            // writes them back, replacing the all-on rows set earlier.
            this.zoneDisplayControl.GenerateAboveGroundBlocksFromPoints();
            UploadZone();

            frmBusy.MessageText = "Refreshing Image...";
            RefreshImage();
            frmBusy.Hide();

            // The refine that follows needs an empty scene, hence the prompt before it starts.
            MessageBox.Show(this, "You will now be prompted to recalibrate the cameras\nPlease ensure the Zone area is clear before pressing OK\nThe Zone must remain clear for the first 10 seconds of this operation", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            //confirm all working by selecting calibration
            frmBusy.MessageText = "Refining...";
            frmBusy.Show();
            frmBusy.Focus();
            do
            {
                checkString = con.WaitForCommand("REFINE" + "\r", "REFINED", 60000);
                checkCount++;
            } while ((checkString == null) && (checkCount < 2)); //try 2 times
            if (checkString == null)
                MessageBox.Show(this, "Error on REFINE", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);


            checkString = null;
            checkCount = 0;

            // The busy window is closed and the form re-enabled before the final message whether
            // or not each step succeeded.
            frmBusy.Close();
            this.Enabled = true;

            MessageBox.Show(this, "Factory Defaults Successfully Restored", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Keeps only the digit characters of input in their order: "v12b3" gives "123", and input
        /// with no digits gives an empty string.
        /// </summary>
        public string GetNumbers(string input)
        {
            Regex regex = new Regex("[0-9]+");
            StringBuilder sb = new StringBuilder();
            foreach (char c in input)
            {
                if (regex.IsMatch(c.ToString()))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Asks the display to redraw the detected blocks, re-invoking itself on the control's
        /// thread when called from the connection's thread.
        /// </summary>
        private void UpdateZoneDetectBlocks()
        {
            if (zoneDisplayControl.InvokeRequired)
            {
                zoneDisplayControl.Invoke(new UpdateZoneBlocksHandler(UpdateZoneDetectBlocks));
                return;
            }
            zoneDisplayControl.UpdateDetectBlocks();
        }
        /// <summary>
        /// Skips the cross-thread call entirely when the state is unchanged, so repeated D- lines
        /// cost nothing.
        /// </summary>
        private void UpdateZoneInDetect(bool value)
        {
            if (value != zoneDisplayControl.ZoneInDetect)
            {
                if (zoneDisplayControl.InvokeRequired)
                {
                    zoneDisplayControl.Invoke(new UpdateZoneInDetectHandler(UpdateZoneInDetect), new object[] { value });
                    return;
                }
                zoneDisplayControl.ZoneInDetect = value;
            }
        }

        /// <summary>
        /// With value true, restarts the diagnostic stream that matches the mode and the
        /// show-blocks option; with false, quiets the stream and re-checks the detector. In
        /// Temporal mode it also reads which camera is active into lblCamera.
        /// </summary>
        private void SetTestMode(bool value)
        {
            // Restored at the end, so a caller that had already disabled the form keeps it
            // disabled.
            bool selfEnabled = this.Enabled;
            this.Enabled = false;
            frmBusy frmBusy = new frmBusy(this, this.Text, "Initialising Setup...");
            frmBusy.Show();
            this.Focus();
            // Each mode switch is attempted until it is acknowledged, up to five times: the loop
            // stops when counter reaches 0.
            int counter = 4;

            Font defaultFontLarge, defaultFontSmall;
            defaultFontLarge = new Font("Calibri", 12.0F, FontStyle.Bold);
            defaultFontSmall = new Font("Calibri", 7.5F, FontStyle.Bold);
            // Status text uses 12-point bold on the large display and 7.5-point bold on the small
            // one.
            Font statusFont = FormDoubleSize ? defaultFontLarge : defaultFontSmall;

            if (value)
            {
                // With detection blocks shown, Variance mode gets the ODIAG stream and Temporal
                // mode the TDIAG stream; these carry the per-block rows parsed in
                // con_OnReceivedCommand.
                if (zoneDisplayControl.ZoneShowDetectBlocks)
                {
                    switch (CurrentDetectorMode)
                    {
                        case DetectorMode.Variance:
                            toolStripStatusLabel.Font = statusFont;
                            toolStripStatusLabel.ForeColor = Color.Green;
                            toolStripStatusLabel.Text = "Walk Test Mode, Enhanced";
                            while (con.WaitForCommand("ODIAG" + "\r", "Old percentage diag Mode", TIMEOUT_MODECHANGE) == null && counter > 0)
                                counter--;
                            break;
                        case DetectorMode.Temporal:
                            toolStripStatusLabel.Font = statusFont;
                            toolStripStatusLabel.ForeColor = Color.Red;
                            toolStripStatusLabel.Text = "Walk Test Mode, Standard";
                            while (con.WaitForCommand("TDIAG" + "\r", "Temporal diag Mode", TIMEOUT_MODECHANGE) == null && counter > 0)
                                counter--;
                            break;
                    }
                }
                else
                {
                    // Without detection blocks, both modes use the whole-zone stream and differ
                    // only in the status text and colour.
                    switch (CurrentDetectorMode)
                    {
                        case DetectorMode.Variance:
                            toolStripStatusLabel.Font = statusFont;
                            toolStripStatusLabel.ForeColor = Color.Green;
                            toolStripStatusLabel.Text = "Walk Test Mode, Enhanced";
                            while (con.WaitForCommand("ZDIAG" + "\r", "Total Zone diag Mode", TIMEOUT_MODECHANGE) == null && counter > 0)
                                counter--;
                            break;
                        case DetectorMode.Temporal:
                            toolStripStatusLabel.Font = statusFont;
                            toolStripStatusLabel.ForeColor = Color.Red;
                            toolStripStatusLabel.Text = "Walk Test Mode, Standard";
                            while (con.WaitForCommand("ZDIAG" + "\r", "Total Zone diag Mode", TIMEOUT_MODECHANGE) == null && counter > 0)
                                counter--;
                            break;
                    }
                }
            }
            else
            {
                // Pausing sends QDIAG and then waits for the identification reply to WELNONEX, with a
                // fresh attempt count for each.
                toolStripStatusLabel.Text = "Walk Test Mode Paused";
                while (con.WaitForCommand("QDIAG" + "\r", "Quiet diag Mode", TIMEOUT_MODECHANGE) == null && counter > 0)
                    counter--;
                counter = 4;
                // Confirms the detector answers normally again after the stream is quiet.
                while (con.WaitForCommand("WELNONEX" + "\r", "PELNELIO", TIMEOUT_MODECHANGE) == null && counter > 0)
                    counter--;
            }
            // Only Temporal mode has a camera to report; every other mode blanks the label.
            if (CurrentDetectorMode == DetectorMode.Temporal)
            {
                int detectorVersion = 5;

                string checkString = con.WaitForCommand("WELNONEX" + "\r", "Firmware Version");
                if (!(checkString == null || checkString == ""))
                {
                    string[] reply = checkString.Split(new char[] { ' ' });
                    string detectorModel = string.Empty;
                    foreach (String st in reply)
                        if (st.Contains("MI-116")) detectorModel = st;
                    if (detectorModel != "") //not empty so convert it
                    {
                        string[] fwVersion = detectorModel.Split(new string[] { "MI-116" }, StringSplitOptions.None);
                        try
                        {
                            string fw_numeral = GetNumbers(fwVersion[fwVersion.Length - 1]);
                            detectorVersion = Convert.ToInt32(fw_numeral);
                        }
                        catch { } //ignore errors default is treated as a MI-116-5 device
                    }
                    if (detectorVersion >= 5)
                    {
                        checkString = con.WaitForCommand("CAMERA625" + "\r", "camera625 value");
                        if (checkString != null && checkString != "")
                        {
                            // Drops the first ten characters of the reply and looks for a 1 in
                            // what remains; any other remainder is shown as camera 2.
                            string twinValue = checkString.Remove(0, 10);
                            if (twinValue.Contains("1"))
                                lblCamera.Text = "Camera 1";
                            else
                                lblCamera.Text = "Camera 2";
                        }
                    }
                }
            }
            else { lblCamera.Text = ""; }
            frmBusy.Close();
            this.Focus();
            // Restores the state saved on entry rather than always re-enabling.
            this.Enabled = selfEnabled;
        }

        /// <summary>
        /// Reads the detector's mode and enables the recalibrate controls only in Variance mode; a
        /// reply containing 1 means Temporal, and any other reply, or none, means Variance.
        /// </summary>
        private void GetDetectorMode()
        {
            this.Focus();
            // Pauses the diagnostic stream before asking, so the MODE reply is not buried in
            // detection lines.
            SetTestMode(false);
            string reply = con.WaitForCommand("MODE" + "\r", "Temporal mode");
            // A missing reply falls through to Variance, so a silent detector is treated as
            // Variance.
            if (reply != null && reply.Contains("1"))
            {
                CurrentDetectorMode = DetectorMode.Temporal;
                refineToolStripMenuItem.Enabled = false;
                toolStripButtonRecalibrate.Enabled = false;
                toolStripButtonRecalibrate.ToolTipText = "Recalibrate - For 'Enhanced Mode' only";
            }
            else
            {
                CurrentDetectorMode = DetectorMode.Variance;
                refineToolStripMenuItem.Enabled = true;
                toolStripButtonRecalibrate.Enabled = true;
                toolStripButtonRecalibrate.ToolTipText = "Initialise detector for current environment";
            }
        }

        /// <summary>
        /// Sends the opposite shutter command first and then the wanted one, so the wanted command
        /// is the last one the detector received; if it is not acknowledged the method just
        /// returns.
        /// </summary>
        private void SetDetectorShutters(ShutterMode Shutters)
        {
            switch (Shutters)
            {
                case ShutterMode.Day:
                    // The reply to this first command is not checked.
                    con.WaitForCommand("NIGHT" + "\r", "Night mode selected");
                    if (con.WaitForCommand("DAY" + "\r", "Day mode selected") == null)
                        return;
                    break;
                case ShutterMode.Night:
                    con.WaitForCommand("DAY" + "\r", "Day mode selected");
                    if (con.WaitForCommand("NIGHT" + "\r", "Night mode selected") == null)
                        return;
                    break;
                default:
                    throw new Exception("Invalid shutter mode");
            }
        }

        /// <summary>
        /// Downloads the scene image in 1 KB blocks and shows it rotated in the zone display; it
        /// returns false if the user cancels after an error and retries by calling itself on Retry.
        /// </summary>
        private bool RefreshImage()
        {
            int blockSize = 1024;
            this.Focus();
            // The stream must be quiet before raw image blocks are read, otherwise detection lines
            // would be mixed into the image data.
            SetTestMode(false);
            Application.DoEvents();
            frmBusy frmBusy = new frmBusy(this, "640 Synobex", "Downloading Image...");
            frmBusy.Show(this);

            // Sets JPEG quality and download block size first; blockSize is reused below to split
            // the download.
            con.WaitForCommand("JPEGSETQUALITY" + " " + "1" + "\r", "JPEGSETQUALITY-QUALITY");
            con.WaitForCommand("JPEGDOWNLOADBLOCKSIZE" + " " + blockSize + "\r", "JPEGDOWNLOADBLOCKSIZE-SIZE");
            string ImageSize = "";
            // Variance mode downloads the warped image; Temporal mode downloads a single camera's
            // image chosen from the CAMERA625 reply.
            if (CurrentDetectorMode == DetectorMode.Variance)
            {
                ImageSize = con.WaitForCommand("JPEGCOMPRESSCAMERAWARPED" + " " + "1" + "\r", "JPEGCOMPRESSCAMERAWARPED-SIZE", TIMEOUT_IMAGE);
                if (string.IsNullOrEmpty(ImageSize))
                {
                    frmBusy.Close();
                    DialogResult result = MessageBox.Show("Error compressing image (Vmode).", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                    if (result == DialogResult.Retry)
                        return RefreshImage();
                    else
                        return false;
                }
                // Strips the reply tag, leaving only the hexadecimal byte count.
                ImageSize = ImageSize.Replace("JPEGCOMPRESSCAMERAWARPED-SIZE", "").Trim();
            }
            else if (CurrentDetectorMode == DetectorMode.Temporal)
            {
                // Same firmware parse as in RestoreFactoryDefaults; before version 5 camera 1 is
                // always used.
                int detectorVersion = 5;

                string checkString = con.WaitForCommand("WELNONEX" + "\r", "Firmware Version");
                if (!(checkString == null || checkString == ""))
                {
                    string[] reply = checkString.Split(new char[] { ' ' });
                    string detectorModel = string.Empty;
                    foreach (String st in reply)
                        if (st.Contains("MI-116")) detectorModel = st;
                    if (detectorModel != "") //not empty so convert it
                    {
                        string[] fwVersion = detectorModel.Split(new string[] { "MI-116" }, StringSplitOptions.None);
                        try
                        {
                            string fw_numeral = GetNumbers(fwVersion[fwVersion.Length - 1]);
                            detectorVersion = Convert.ToInt32(fw_numeral);
                        }
                        catch { } //ignore errors default is treated as a MI-116-5 device
                    }
                    if (detectorVersion >= 5)
                    {
                        checkString = con.WaitForCommand("CAMERA625" + "\r", "camera625 value");
                        if (checkString != null && checkString != "")
                        {
                            // Ten characters are dropped before looking for a 1, matching the
                            // parse in SetTestMode so the label and the camera used agree.
                            string twinValue = checkString.Remove(0, 10);
                            if (twinValue.Contains("1"))
                            {
                                lblCamera.Text = "Camera 1";
                                ImageSize = con.WaitForCommand("JPEGCOMPRESSCAMERA" + " " + "1" + "\r", "JPEGCOMPRESSCAMERA-SIZE", 5000);
                            }
                            else
                            {
                                lblCamera.Text = "Camera 2";
                                ImageSize = con.WaitForCommand("JPEGCOMPRESSCAMERA" + " " + "2" + "\r", "JPEGCOMPRESSCAMERA-SIZE", 5000);
                            }
                        }
                    }
                    else
                        ImageSize = con.WaitForCommand("JPEGCOMPRESSCAMERA" + " " + "1" + "\r", "JPEGCOMPRESSCAMERA-SIZE", 5000);
                }

                // An empty firmware reply leaves ImageSize empty, so it lands here as a
                // compression error.
                if (string.IsNullOrEmpty(ImageSize))
                {
                    frmBusy.Close();
                    DialogResult result = MessageBox.Show("Error compressing image (Tmode).", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                    if (result == DialogResult.Retry)
                        return RefreshImage();
                    else
                        return false;
                }
                ImageSize = ImageSize.Replace("JPEGCOMPRESSCAMERA-SIZE", "").Trim();
            }
            else
                throw new Exception("Unknown Detector Mode");

            // The size is parsed as hexadecimal and must be above 1; for example "1A2B" means 6699
            // bytes.
            int imageSize = 0;
            if (!int.TryParse(ImageSize,
                              System.Globalization.NumberStyles.HexNumber,
                              null,
                              out imageSize) || imageSize <= 1)
            {
                frmBusy.Close();
                DialogResult result = MessageBox.Show("Error compressing image (Size).", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Retry)
                    return RefreshImage();
                else
                    return false;
            }
            // Switches the connection to raw mode so block bytes collect in BufferBytes instead of
            // being split into lines; it is set back to Text once the loop ends.
            con.CurrentReceiveMode = Comms.Connection.ReceiveMode.Binary;

            // Rounded up to whole blocks: 6699 bytes with 1024-byte blocks gives 6 full blocks
            // plus 555 bytes, so loopCount is 7.
            int loopCount = imageSize / blockSize;
            if (imageSize % blockSize > 0) loopCount++;

            System.IO.MemoryStream image = new MemoryStream();
            int blockNo = 0;
            int errorCount = 0;
            bool quit = false;
            // Block numbers 0 through loopCount - 1 are requested in order; a block is retried
            // until it arrives, and five failures in a row end the download.
            while (blockNo < loopCount && !quit)
            {
                int timeout = 3000;
                int len = blockSize;
                // Only the last block, numbered loopCount - 1, is shortened to the remainder, 555
                // bytes in the example above.
                if (blockNo == loopCount - 1 && imageSize % blockSize > 0)
                    len = imageSize % blockSize;

                // Emptying the buffer first keeps BufferBytesCurrentPosition counting only the
                // block just requested.
                con.FlushReceiveBuffers();
                con.Send("JPEGDOWNLOADBLOCK" + " " + blockNo + "\r");
                // Waits up to 3000 polls of 10 ms, roughly 30 s, while DoEvents keeps the window
                // responsive.
                while (con.BufferBytesCurrentPosition < len && timeout > 0)
                {
                    timeout--;
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                // A positive timeout means len bytes are in the buffer; they are appended and the
                // error streak is cleared.
                if (timeout > 0)
                {
                    image.Write(con.BufferBytes, 0, len);
                    errorCount = 0;
                    blockNo++;
                }
                else
                {
                    // The same block number is requested again on the next pass.
                    errorCount++;
                    if (errorCount >= 5)
                        quit = true;
                }
            }
            // Back to line mode before any error dialog, so later commands parse normally.
            con.CurrentReceiveMode = Comms.Connection.ReceiveMode.Text;
            if (quit)
            {
                frmBusy.Close();
                DialogResult result = MessageBox.Show("Error downloading image.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Retry)
                    return RefreshImage();
                else
                    return false;
            }

            try
            {
                // Decoded from the collected bytes and turned 270 degrees.
                image.Position = 0;
                using (System.Drawing.Image decodedImage = System.Drawing.Image.FromStream(image))
                {
                    decodedImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    zoneDisplayControl.ZoneImage = null;
                    // The display gets a clone, because the decoded image is disposed when the
                    // using block ends.
                    zoneDisplayControl.ZoneImage = ((Bitmap)decodedImage.Clone());
                    zoneDisplayControl.Refresh();
                }
            }
            catch (ArgumentException)
            {
                frmBusy.Close();
                DialogResult result = MessageBox.Show("Error converting image.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Retry)
                    return RefreshImage();
                else
                    return false;
            }
            finally
            {
                // Runs on every path out of the try, including the retry call.
                image.Dispose();
            }

            frmBusy.Close();
            // The stream is resumed only after a successful download.
            SetTestMode(true);
            this.Focus();
            return true;
        }

        /// <summary>
        /// Reads the four outline points and the 30 block rows from the detector into the display,
        /// then leaves block-edit mode and resumes the stream; any failure offers Retry, which
        /// reruns the whole download.
        /// </summary>
        private bool DownloadZone()
        {
            bool[,] newZoneBlocks = new bool[30, 40];
            this.Focus();
            SetTestMode(false);
            frmBusy frmBusy = new frmBusy(this, "640 Synobex", "Downloading Zone...");
            frmBusy.Show(this);
            // The reply is expected as "GETCROPZ x,y,x,y,x,y,x,y".
            string temp = con.WaitForCommand("GETCROPZ" + "\r", "GETCROPZ");
            // Without Retry this returns false, and frmView_Load then closes the form.
            if (temp == null) { frmBusy.Close(); DialogResult result = MessageBox.Show("Error downloading zone points.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation); return result == DialogResult.Retry && DownloadZone(); }
            temp = temp.Replace("GETCROPZ ", "").Trim();
            // Exactly eight numbers are needed, one x and one y per corner; int.Parse below throws
            // on a non-numeric part.
            string[] split = temp.Split(new char[] { ',' });
            if (split.Length != 8) { frmBusy.Close(); DialogResult result = MessageBox.Show("Error downloading zone points.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation); return result == DialogResult.Retry && DownloadZone(); }
            int j = 0;
            Point[] pointsArray = new Point[4];
            for (int i = 0; i < 4; i++)
            {
                int x = int.Parse(split[j]);
                j++;
                int y = int.Parse(split[j]);
                j++;

                pointsArray[i] = new Point(x, y);
            }
            zoneDisplayControl.ZonePoints = pointsArray;

            // A single budget of 30 retries is shared by all rows; each failure steps i back so
            // the same row is asked for again.
            int errorCount = 30;
            for (int i = 0; i < 30; i++)
            {
                // The reply carries the row number and then its hex mask, for example "GETZONEROW
                // 3 00000000FF".
                string st = con.WaitForCommand("GETZONEROW " + i + "\r", "GETZONEROW " + i);
                if (st != null)
                {
                    st = st.Replace("GETZONEROW ", "").Trim();
                    // Removes the row number up to the first space, leaving the mask "00000000FF".
                    st = st.Remove(0, st.IndexOf(' ')).Trim();

                    // Parsed as a 64-bit value because a row holds 40 bits.
                    ulong row = ulong.Parse(st, System.Globalization.NumberStyles.HexNumber);
                    for (int ib = 0; ib < 40; ib++)
                    {
                        // Bit 0 maps to column 0: 0xFF sets columns 0 to 7 and clears columns 8 to
                        // 39.
                        if ((row & 1) > 0)
                            newZoneBlocks[i, ib] = true;
                        else
                            newZoneBlocks[i, ib] = false;
                        row >>= 1;
                    }
                }
                else
                {
                    if (errorCount > 0)
                    {
                        i--;
                        errorCount--;
                    }
                    else
                    {
                        frmBusy.Close(); DialogResult result = MessageBox.Show("Error downloading zone rows.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation); return result == DialogResult.Retry && DownloadZone();
                    }
                }
            }
            // The whole grid is replaced at once only after every row has been read, so a failure
            // leaves the previous blocks in place.
            zoneDisplayControl.ZoneBlocks = newZoneBlocks;
            zoneDisplayControl.UpdateGUIBlocks();
            // Leaves the control in point-editing mode, so an earlier block-edit session does not
            // carry over.
            SetEditModeBlocks(false);
            frmBusy.Close();
            this.Focus();
            // Resumes the diagnostic stream that DownloadZone paused on entry.
            SetTestMode(true);
            return true;
        }

        /// <summary>
        /// Writes the display's zone to the detector. When points are being edited it checks the
        /// margins, may switch the detector to Temporal mode, sends the outline and rebuilds the
        /// blocks; it then sends all 30 block rows. Any failure offers Retry, which reruns the
        /// whole upload.
        /// </summary>
        public bool UploadZone()
        {
            frmBusy frmBusy = new frmBusy(this, "640 Synobex", "Uploading Zone...");

            // Keeps each displayed corner within the limits enforced by CapZonePointGUI before
            // anything is checked or sent.
            for (int i = 0; i < 4; i++)
            {
                zoneDisplayControl._GUIPoints[i] = zoneDisplayControl.CapZonePointGUI(zoneDisplayControl._GUIPoints[i]);
            }

            // Outline checks and block regeneration run only in point-edit mode; in block-edit
            // mode the painted blocks are sent as they are.
            if (zoneDisplayControl.ZoneEditMode == ZoneDisplay.ZoneDisplayControl.EditMode.Points)
            {
                //check for logic move on Vmode - we warn because things may fail if the framerate will be affected
                //pixels must be more than 5% inside the frame
                bool notEven = false;
                for (int i = 0; i < 4; i++)
                {
                    // The margins are computed from the control size: for a 240 x 320 display the
                    // left limit is 240 / 100 * 5 = 10, the right limit 2.4 * 95 = 228 and the top
                    // limit 320 / 100 * 25 = 75.
                    int Xlimit = Convert.ToInt32(zoneDisplayControl.Width / 100 * 5);
                    if (zoneDisplayControl._GUIPoints[i].X < Xlimit) notEven = true;
                    Xlimit = Convert.ToInt32((zoneDisplayControl.Width / 100f) * 95);
                    if (zoneDisplayControl._GUIPoints[i].X > Xlimit) notEven = true;
                    int Ylimit = Convert.ToInt32(zoneDisplayControl.Height / 100 * 25);
                    if (zoneDisplayControl._GUIPoints[i].Y < Ylimit) notEven = true;
                }
                // The warning dialog appears only outside Temporal mode: Cancel stops the upload
                // and No switches the detector to Temporal mode before continuing.
                if (notEven && CurrentDetectorMode != DetectorMode.Temporal)
                {
                    frmModeMsgBox msgModeBox = new frmModeMsgBox();
                    DialogResult rest = msgModeBox.ShowDialog();
                    if (rest == DialogResult.Cancel) return false;
                    // Switches the detector's modes, reads the mode back and refreshes the image,
                    // so the block rule and image below follow the new mode.
                    if (rest == DialogResult.No)
                    {
                        frmBusy frmNewMode = new frmBusy(this, this.Text, "Initialising Mode...");
                        frmNewMode.Show();
                        con.SetVarianceMode(false);
                        con.SetTemporalMode(true);
                        con.SetEMode(false);
                        con.Send("THRESH 20\r");
                        con.Send("RELEASE 10\r");
                        GetDetectorMode();
                        frmNewMode.Text = "Refreshing Image...";
                        RefreshImage();
                        frmNewMode.Close();
                    }
                }
                this.Focus();
                SetTestMode(false);
                frmBusy.Show(this);
                //CONVERT POINTS
                string temp = "SETCROPZ " + zoneDisplayControl.ZonePoint_A.X + "," + zoneDisplayControl.ZonePoint_A.Y + "," + zoneDisplayControl.ZonePoint_B.X + "," +
                    zoneDisplayControl.ZonePoint_B.Y + "," + zoneDisplayControl.ZonePoint_C.X + "," + zoneDisplayControl.ZonePoint_C.Y + "," + zoneDisplayControl.ZonePoint_D.X + "," +
                    zoneDisplayControl.ZonePoint_D.Y + "\r";
                // Points are sent as A, B, C and D, each as x,y, in the same layout DownloadZone
                // reads.
                if (con.WaitForCommand(temp, "SETCROPZ - DONE") == null)
                {
                    frmBusy.Close();
                    DialogResult result = MessageBox.Show("Error uploading zone points.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                    return result == DialogResult.Retry && UploadZone();
                }
                // Temporal mode fills blocks from the outline directly; other modes use the
                // above-ground rule, the same split as the Fit Blocks button.
                if(CurrentDetectorMode == DetectorMode.Temporal)
                    zoneDisplayControl.GenerateBlocksFromPoints();
                else
                    zoneDisplayControl.GenerateAboveGroundBlocksFromPoints();
            }
            //CONVERT BLOCKS
            int errorCount = 30;
            frmBusy.MessageText = "Uploading Blocks...";
            if (!frmBusy.Visible)
                frmBusy.Show(this);
            // Rows are acknowledged one by one; a missing DONE steps i back and uses up one of the
            // 30 shared retries.
            for (int i = 0; i < 30; i++)
            {
                ulong row = 0;
                // Builds the mask from column 39 down, shifting after every column except the
                // last, so column j ends at bit j; columns 0 and 1 alone give 0x3.
                for (int j = 39; j >= 0; j--)
                {
                    if (zoneDisplayControl.ZoneBlocks[i, j])
                        row += 1;
                    if (j > 0) row <<= 1;
                }
                // Always ten hex digits, which covers the 40 bits: 0x3 becomes "0000000003".
                string t = row.ToString("X10");
                string temp = con.WaitForCommand("SETZONEROW " + i + " " + t + "\r", "DONE");
                if (temp == null && errorCount > 0) { i--; errorCount--; }
                else if (errorCount <= 0) { frmBusy.Close(); DialogResult result = MessageBox.Show("Error uploading zone rows.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation); return (result == DialogResult.Retry && UploadZone()); }
            }
            // In Temporal mode TMODE is turned off and back on, with up to four attempts at
            // turning it on, after the new zone is written.
            if (CurrentDetectorMode == DetectorMode.Temporal)
            {
                con.WaitForCommand("TMODE 0" + "\r", "TMODE 0");
                if (con.WaitForCommand("TMODE 1" + "\r", "TMODE 1") == null)
                {
                    //trying to avoid an issue with the refreshes being to quick
                    if (con.WaitForCommand("TMODE 1" + "\r", "TMODE 1") == null)
                    {
                        if (con.WaitForCommand("TMODE 1" + "\r", "TMODE 1") == null)
                            con.WaitForCommand("TMODE 1" + "\r", "TMODE 1");
                    }
                }
            }
            frmBusy.Close();
            SetTestMode(true);
            SetEditModeBlocks(false);
            this.Focus();
            return true;
        }

        /// <summary>
        /// Toggles between viewing and zone editing: entering hides the main toolbar and the
        /// Bluetooth and Tools menus; leaving restores them and rewrites the status text and camera
        /// label for the current mode.
        /// </summary>
        private void ChangeZoneSetupMode()
        {
            this.SuspendLayout();

            // EditingZoneMode true here means the form is leaving edit mode.
            if (EditingZoneMode)
            {
                this.zoneDisplayControl.Cursor = Cursors.Cross;
                bluetoothToolStripMenuItem.Enabled = true;
                toolsToolStripMenuItem.Enabled = true;
                EditingZoneMode = false;
                toolStripMain.Visible = true;
                toolStripEditZone.Visible = false;
                zoneDisplayControl.ZoneSetupMode = false;

                Font defaultFontLarge, defaultFontSmall;
                defaultFontLarge = new Font("Calibri", 12.0F, FontStyle.Bold);
                defaultFontSmall = new Font("Calibri", 7.5F, FontStyle.Bold);
                Font statusFont = FormDoubleSize ? defaultFontLarge : defaultFontSmall;

                // Temporal mode queries the firmware and CAMERA625 again to show the active
                // camera, as SetTestMode does.
                if (CurrentDetectorMode == DetectorMode.Temporal)
                {
                    toolStripStatusLabel.Font = statusFont;
                    toolStripStatusLabel.ForeColor = Color.Red;
                    toolStripStatusLabel.Text = "Walk Test Mode, Standard";
                    int detectorVersion = 5;

                    string checkString = con.WaitForCommand("WELNONEX" + "\r", "Firmware Version");
                    if (!(checkString == null || checkString == ""))
                    {
                        string[] reply = checkString.Split(new char[] { ' ' });
                        string detectorModel = string.Empty;
                        foreach (String st in reply)
                            if (st.Contains("MI-116")) detectorModel = st;
                        if (detectorModel != "") //not empty so convert it
                        {
                            string[] fwVersion = detectorModel.Split(new string[] { "MI-116" }, StringSplitOptions.None);
                            try
                            {
                                string fw_numeral = GetNumbers(fwVersion[fwVersion.Length - 1]);
                                detectorVersion = Convert.ToInt32(fw_numeral);
                            }
                            catch { } //ignore errors default is treated as a MI-116-5 device
                        }
                        if (detectorVersion >= 5)
                        {
                            checkString = con.WaitForCommand("CAMERA625" + "\r", "camera625 value");
                            if (checkString != null && checkString != "")
                            {
                                string twinValue = checkString.Remove(0, 10);
                                if (twinValue.Contains("1"))
                                    lblCamera.Text = "Camera 1";
                                else
                                    lblCamera.Text = "Camera 2";
                            }
                        }
                    }
                }
                else if (CurrentDetectorMode == DetectorMode.Variance)
                {
                    toolStripStatusLabel.Font = statusFont;
                    toolStripStatusLabel.ForeColor = Color.Green;
                    toolStripStatusLabel.Text = "Walk Test Mode, Enhanced";
                    lblCamera.Text = "";
                }
                else
                {
                    toolStripStatusLabel.Font = statusFont;
                    toolStripStatusLabel.Text = "Walk Test Mode";
                    lblCamera.Text = "";
                }
            }
            else
            {
                // Menus that would talk to the detector are disabled while the zone is being
                // edited.
                bluetoothToolStripMenuItem.Enabled = false;
                toolsToolStripMenuItem.Enabled = false;
                EditingZoneMode = true;
                toolStripEditZone.Visible = true;
                toolStripMain.Visible = false;
                zoneDisplayControl.ZoneSetupMode = true;
                toolStripStatusLabel.Text = "Zone Edit Mode";
            }
            this.ResumeLayout(true);
        }

        private void ChangeEditModeBlocks()
        {
            if (EditingBlocks)
            {
                SetEditModeBlocks(false);
            }
            else
            {
                SetEditModeBlocks(true);
            }
        }

        /// <summary>
        /// Switches the display between painting blocks and moving corner points, showing the Reset
        /// and Fit buttons only while painting.
        /// </summary>
        private void SetEditModeBlocks(bool value)
        {
            this.SuspendLayout();
            if (value)
            {
                EditingBlocks = true;
                toolStripButtonReset.Visible = true;
                toolStripButtonFitBlocks.Visible = true;
                zoneDisplayControl.ZoneEditMode = ZoneDisplay.ZoneDisplayControl.EditMode.Blocks;
                // The hint differs because tablets have no right mouse button.
                if (TabletUtils.isRunningOnTablet())
                    toolStripStatusLabel.Text = "Touch + Drag = Clear, Hold + Drag = Set";
                else
                    toolStripStatusLabel.Text = "Left Mouse = Clear, Right Mouse = Set";
                //Set Cursors
                if (FormDoubleSize)
                    zoneDisplayControl.Cursor = zoneDisplayControl.W_48x48;
                else
                    zoneDisplayControl.Cursor = zoneDisplayControl.W_24x24;
            }
            else
            {
                EditingBlocks = false;
                zoneDisplayControl.ZoneEditMode = ZoneDisplay.ZoneDisplayControl.EditMode.Points;
                toolStripButtonReset.Visible = false;
                toolStripButtonFitBlocks.Visible = false;
                toolStripStatusLabel.Text = "Zone Edit Mode";
                this.zoneDisplayControl.Cursor = System.Windows.Forms.Cursors.Cross;
            }
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Sends SAVEREF and waits up to TIMEOUT_SAVEREF for DONE; Retry reruns it, and Cancel
        /// re-enables the form and returns false.
        /// </summary>
        private bool SaveRef()
        {
            frmBusy frmBusy = new frmBusy(this, "640 Synobex", "Saving...");
            frmBusy.Show(this);
            if (con.WaitForCommand("SAVEREF" + "\r", "DONE", TIMEOUT_SAVEREF) == null)
            {
                DialogResult result = MessageBox.Show("Error Saving Info.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Retry)
                {
                    frmBusy.Close();
                    return SaveRef();
                }
                else
                {
                    frmBusy.Close();
                    this.Enabled = true;
                    this.Focus();
                    return false;
                }
            }
            else
            {
                frmBusy.Close();
                return true;
            }
        }

        /// <summary>
        /// Shows the confirmation dialog, disables the form and waits up to 60 s for REFINED; the
        /// form is re-enabled on every non-retry exit, and Retry calls Refine again, which shows
        /// the confirmation again.
        /// </summary>
        public bool Refine()
        {
            //Confirm that we want to start a Refine procedure - this allows for the sensor to be elsewhere when triggered...
            frmRecalibrateMsgBox frmRefineMsgBox = new frmRecalibrateMsgBox();
            frmRefineMsgBox.ShowDialog();
            this.Enabled = false;
            frmBusy frmBusy = new frmBusy(this, "640 Synobex", "Refining...");
            frmBusy.Show(this);
            if (con.WaitForCommand("REFINE" + "\r", "REFINED", 60000) == null)
            {
                DialogResult result = MessageBox.Show("Error Refining.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Retry)
                {
                    frmBusy.Close();
                    return Refine();
                }
                else
                {
                    frmBusy.Close();
                    this.Enabled = true;
                    this.Focus();
                    return false;
                }
            }
            else
            {
                frmBusy.Close();
                this.Enabled = true;
                this.Focus();
                return true;
            }
        }

        /// <summary>
        /// Sends RETUNE with the SAVEREF timeout and waits for DONE; Retry calls Retune again and
        /// the form is re-enabled on every other exit.
        /// </summary>
        private bool Retune()
        {
            this.Enabled = false;
            frmBusy frmBusy = new frmBusy(this, "640 Synobex", "Retuning...");
            frmBusy.Show(this);
            if (con.WaitForCommand("RETUNE" + "\r", "DONE", TIMEOUT_SAVEREF) == null)
            {
                DialogResult result = MessageBox.Show("Error Retuning.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Retry)
                {
                    frmBusy.Close();
                    return Retune();
                }
                else
                {
                    frmBusy.Close();
                    this.Enabled = true;
                    this.Focus();
                    return false;
                }
            }
            else
            {
                frmBusy.Close();
                this.Enabled = true;
                this.Focus();
                return true;
            }
        }

        #region Form Events

        /// <summary>
        /// Subscribes to the connection, probes the detector, reads the mode, zone and image in
        /// that order, and only then hides the main form; any failure closes this form instead.
        /// </summary>
        private void frmView_Load(object sender, EventArgs e)
        {
            //Connect events from connection
            con.OnReceivedCommand += new Comms.Connection.ReceivedCommand_EventHandler(con_OnReceivedCommand);
            con.OnReceivedBytes += new Comms.Connection.ReceivedBytes_EventHandler(con_OnReceivedBytes);
            con.OnConnectionError += new Comms.Connection.ConnectionError_EventHandler(con_OnConnectionError);

            //Check the type of connection
            if (this.con.ConnectedDetector.ConnectionType == ConnectionTypes.Bluetooth)
                bluetoothToolStripMenuItem.Visible = true;
            else
            {
                // Any connection type other than Bluetooth or Cable throws here, before the probe.
                if (this.con.ConnectedDetector.ConnectionType == ConnectionTypes.Serial)
                    bluetoothToolStripMenuItem.Visible = false;
                else
                    throw new Exception("Invalid Connection Type");
            }
            //Display working box
            frmBusy frmBusy1 = new frmBusy(this, "640 Synobex", "Checking Connection...");
            frmBusy1.Show(this);

            // Sends WELNONEX for up to six checks, with a bare carriage return and a one-second pause
            // between them; a count below zero afterwards is treated as no valid reply.
            int errorCount = 4;
            while (con.WaitForCommand("WELNONEX" + "\r", "PELNELIO") == null && errorCount >= 0)
            {
                if (!con.IsConnected)
                    break;
                con.Send("\r");
                Thread.Sleep(TIMEOUT_MODECHANGE);
                errorCount--;
            }
            // A dropped link is checked before the retry count, so it gets the distance-related
            // message.
            if (!con.IsConnected)
            {
                frmBusy1.Close();
                MessageBox.Show("Connection lost while trying to communicate with the detector. Please try and move closer to the detector and try again.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                Close();
                return;
            }
            else if (errorCount < 0)
            {
                // Runs when all checks failed on a live link; the message depends on whether the
                // link is cable or Bluetooth.
                frmBusy1.Close();

                if (con.ConnectedDetector.ConnectionType == ConnectionTypes.Serial)
                    MessageBox.Show("Invalid or no response from detector. Please ensure the cable is securely fixed into the detector.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else if (this.con.ConnectedDetector.ConnectionType == ConnectionTypes.Bluetooth)
                    MessageBox.Show("Invalid or no response from detector. Lack of Bluetooth signal strength or possible internal communications issue with detector.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);

                Close();
                return;
            }

            // The mode must be known before DownloadZone and RefreshImage, which both branch on
            // it.
            frmBusy1.MessageText = "Downloading Settings...";
            GetDetectorMode();
            frmBusy1.Close();
            MainForm.Focus();
            if (!DownloadZone())
            {
                Close();
                return;
            }
            MainForm.Focus();
            if (!RefreshImage())
            {
                Close();
                return;
            }
            // Hidden only once the zone and image loaded, so a failed load leaves the caller's
            // form visible.
            MainForm.Hide();

            // The four custom cursors are loaded from embedded resources; SetEditModeBlocks
            // chooses the 48 or 24 pixel white one by display size.
            Assembly assembly = Assembly.GetExecutingAssembly();

            using (Stream stream = assembly.GetManifestResourceStream("Synobex.PELNELIO.Resources.W_48x48.cur"))
                this.zoneDisplayControl.W_48x48 = new Cursor(stream);
            using (Stream stream = assembly.GetManifestResourceStream("Synobex.PELNELIO.Resources.B_48x48.cur"))
                this.zoneDisplayControl.B_48x48 = new Cursor(stream);
            using (Stream stream = assembly.GetManifestResourceStream("Synobex.PELNELIO.Resources.W_24x24.cur"))
                this.zoneDisplayControl.W_24x24 = new Cursor(stream);
            using (Stream stream = assembly.GetManifestResourceStream("Synobex.PELNELIO.Resources.B_24x24.cur"))
                this.zoneDisplayControl.B_24x24 = new Cursor(stream);
        }

        /// <summary>
        /// Quiets the stream, closes the connection, detaches the handlers and shows the caller's
        /// form again; errors during the quiet and close steps are swallowed so closing always
        /// completes.
        /// </summary>
        private void frmView_FormClosing(object sender, FormClosingEventArgs e)
        {
            frmBusy frmBusy = new frmBusy(this, "Closing Connection...", "Closing Connection...");
            frmBusy.Show();
            // Quieting before closing leaves the detector without an active diagnostic stream.
            try { con.WaitForCommand("QDIAG" + "\r", "Quiet diag mode"); }
            catch { }
            try { con.Close(); }
            catch { }
            //Disconnect events from connection
            con.OnReceivedCommand -= new Comms.Connection.ReceivedCommand_EventHandler(con_OnReceivedCommand);
            con.OnReceivedBytes -= new Comms.Connection.ReceivedBytes_EventHandler(con_OnReceivedBytes);
            con.OnConnectionError -= new Comms.Connection.ConnectionError_EventHandler(con_OnConnectionError);

            frmBusy.Close();

            // The admin window is only set after a correct password, so it is closed only if it
            // was opened.
            if (_frmAdmin != null)
            {
                try
                {
                    _frmAdmin.Close();
                }
                catch { }
            }
            // Restores the form hidden at the end of frmView_Load.
            MainForm.Show();
            MainForm.Refresh();
            MainForm.Focus();
        }

        /// <summary>
        /// The form is disabled during the download so no other command can start halfway through.
        /// </summary>
        private void toolStripButtonRefreshImage_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            RefreshImage();
            this.Enabled = true;
            this.Focus();
        }
        private void refreshImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolStripButtonRefreshImage_Click(null, null);
        }

        /// <summary>
        /// Loads a fresh copy of the zone before editing and saves it for Cancel to restore.
        /// </summary>
        private void toolStripButtonEditZone_Click(object sender, EventArgs e)
        {
            DownloadZone();
            // These copies are what the Cancel button writes back to the display.
            ZoneBlocks_Original = zoneDisplayControl.ZoneBlocks;
            ZonePoints_Original = zoneDisplayControl.ZonePoints;
            ChangeZoneSetupMode();
            this.Focus();
        }
        private void editZoneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            toolStripButtonEditZone_Click(null, null);
            this.Focus();
        }

        private void toolStripButtonRefine_Click(object sender, EventArgs e)
        {
            Retune();
            this.Focus();
        }

        /// <summary>
        /// Zone state captured when editing starts; they stay null until an edit has begun.
        /// </summary>
        private bool[,] ZoneBlocks_Original;
        private Point[] ZonePoints_Original;
        private void refineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Recalibrate();
            this.Focus();
        }

        /// <summary>
        /// Unrefines and then repeats Refine followed by Retune until a refine succeeds or the user
        /// declines another attempt; it returns true even when the user cancels the unrefine.
        /// </summary>
        private bool Recalibrate()
        {
            DialogResult result = DialogResult.Yes;
            bool outcome = false;
            if (Unrefine())
            {
                do
                {
                    outcome = Refine();

                    //Forcing a retry on refining in both V+T modes
                    if (!outcome)
                        result = MessageBox.Show(this, "The cameras are operating with a Coarse Alignment only" + "\n" + "Would you like to run the Fine Alignment?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                    // Retune runs after every refine attempt, whether it succeeded or not.
                    Retune();
                    this.Focus();
                } while (result != DialogResult.No && outcome == false);
            }

            return true;
        }

        private void toolStripButtonDisconnect_Click(object sender, EventArgs e)
        {
            Close();
        }
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Restores the saved outline and blocks locally without contacting the detector, returns
        /// to point mode and leaves editing.
        /// </summary>
        private void toolStripButtonEditZone_Cancel_Click(object sender, EventArgs e)
        {
            zoneDisplayControl.ZoneBlocks = ZoneBlocks_Original;
            zoneDisplayControl.ZonePoints = ZonePoints_Original;
            SetEditModeBlocks(false);
            ChangeZoneSetupMode();
            this.Focus();
        }
        /// <summary>
        /// Leaves edit mode only when the upload succeeded; after a cancelled upload the user stays
        /// in the editor.
        /// </summary>
        private void toolStripButtonEditZone_Save_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            if (UploadZone())
            {
                this.Enabled = true;
                this.Focus();
                ChangeZoneSetupMode();
            }
            this.Enabled = true;
            this.Focus();
        }
        /// <summary>
        /// Downloads the zone, enters zone editing and switches straight to block painting, saving
        /// the blocks for Cancel and for Reset.
        /// </summary>
        private void toolStripButtonEditZone_FineTune_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            DownloadZone();

            ZoneBlocks_Original = zoneDisplayControl.ZoneBlocks;
            ZonePoints_Original = zoneDisplayControl.ZonePoints;
            ChangeZoneSetupMode();
            ChangeEditModeBlocks();
            // Array.Copy works on a 2-D array as a flat run of elements, copying all 30 x 40 =
            // 1200 blocks.
            Array.Copy(zoneDisplayControl.ZoneBlocks, zoneBlocks_ResetBtn, zoneDisplayControl.ZoneBlocks.Length);
            this.Enabled = true;
            this.Focus();
        }
        private void toolStripButtonEditZone_Points_Click(object sender, EventArgs e)
        {
            ChangeEditModeBlocks();
            this.Focus();
        }
        #endregion

        private void firmwToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (frmFirmwareUploader frmFirmware = new frmFirmwareUploader(con))
                frmFirmware.ShowDialog(this);
        }

        /// <summary>
        /// Toggles the detection-block overlay and restarts the stream, since SetTestMode(true)
        /// chooses between the per-block and whole-zone streams from this flag.
        /// </summary>
        private void showDetectionBlocksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showDetectionBlocksToolStripMenuItem.Checked = !showDetectionBlocksToolStripMenuItem.Checked;
            zoneDisplayControl.ZoneShowDetectBlocks = showDetectionBlocksToolStripMenuItem.Checked;
            if (showDetectionBlocksToolStripMenuItem.Checked)
                SetTestMode(true);
            else
            {
                // Turning the overlay off pauses first so the detector leaves the per-block stream
                // before the whole-zone stream starts.
                SetTestMode(false);
                SetTestMode(true);
            }
            this.Focus();
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowSettings(UserRights.User);
        }

        /// <summary>
        /// Pauses the stream unless editing, opens the settings dialog, and after OK reloads the
        /// mode, downloading a new image only when the mode or the Temporal camera changed.
        /// </summary>
        public void ShowSettings(UserRights access)
        {
            if (!zoneDisplayControl.ZoneSetupMode)
                SetTestMode(false);

            // Remembered so a mode change made in the dialog can be detected afterwards.
            DetectorMode previousDetectorMode = CurrentDetectorMode;
            string currentCameraState = lblCamera.Text;

            DialogResult result;
            using (frmSettings frmSettings = new frmSettings(con, access, this))
                result = frmSettings.ShowDialog(this);

            if (!zoneDisplayControl.ZoneSetupMode)
                SetTestMode(true);
            if (result == DialogResult.OK)
            {
                // GetDetectorMode pauses the stream, and in Temporal mode that pause rewrites
                // lblCamera, which is what the comparison below relies on.
                GetDetectorMode();

                if (previousDetectorMode != CurrentDetectorMode)
                {
                    RefreshImage();
                }
                else
                {
                    // In Temporal mode a camera change needs a new image, since each camera gives
                    // a different picture.
                    if (CurrentDetectorMode == DetectorMode.Temporal)
                    {
                        if (currentCameraState != lblCamera.Text)
                        {
                            RefreshImage();
                        }
                        else
                        {
                            SetTestMode(true);
                            this.Focus();
                        }
                    }
                    else
                    {
                        SetTestMode(true);
                        this.Focus();
                    }
                }
            }
            else
            {
                SetTestMode(true);
                this.Focus();
            }
        }

        /// <summary>
        /// Pauses the stream unless editing, and downloads a new image only when the crop dialog
        /// returns OK.
        /// </summary>
        public void cropZoneSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!zoneDisplayControl.ZoneSetupMode)
                SetTestMode(false);
            frmCropSetup frmCropS = new frmCropSetup(con);
            if (frmCropS.ShowDialog(this) == DialogResult.OK)
            {
                RefreshImage();
            }
            if (!zoneDisplayControl.ZoneSetupMode)
                SetTestMode(true);
        }

        /// <summary>
        /// Pauses the stream around the Bluetooth name dialog unless the zone is being edited.
        /// </summary>
        private void changeBluetoothNameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!zoneDisplayControl.ZoneSetupMode)
                SetTestMode(false);
            using (frmBluetoothName frmName = new frmBluetoothName(con))
                frmName.ShowDialog(this);
            if (!zoneDisplayControl.ZoneSetupMode)
                SetTestMode(true);
        }

        private void statisticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("TODO: Statistics Form");
        }

        /// <summary>
        /// Asks before discarding the calibration, then waits for the coarse-registration reply;
        /// Retry calls Unrefine again, which asks again, and Cancel returns false.
        /// </summary>
        public bool Unrefine()
        {
            DialogResult result = MessageBox.Show(this, "This procedure will reset the current camera calibration." + "\r\r"
            + "Are you sure you wish to continue?", this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (result == DialogResult.Cancel)
                return false;
            this.Enabled = false;
            frmBusy frmBusy = new frmBusy(this, "640 Synobex", "Unrefining...");
            frmBusy.Show(this);
            if (con.WaitForCommand("UNREFINE" + "\r", "Coarse registration", TIMEOUT_UNREFINE) == null)
            {
                DialogResult result1 = MessageBox.Show("Error Unrefining.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                if (result1 == DialogResult.Retry)
                {
                    frmBusy.Close();
                    return Unrefine();
                }
                else
                {
                    frmBusy.Close();
                    this.Enabled = true;
                    this.Focus();
                    return false;
                }
            }
            else
            {
                frmBusy.Close();
                this.Enabled = true;
                this.Focus();
                return true;
            }
        }

        private void unrefineToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            Unrefine();
        }

        private void rebootToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Reboot();
        }
        /// <summary>
        /// Waits up to TIMEOUT_IMAGE for the detector's banner after REBOOT; Retry reruns it.
        /// </summary>
        private bool Reboot()
        {
            frmBusy frmBusy = new frmBusy(this, "640 Synobex", "Rebooting...");
            frmBusy.Show(this);
            frmBusy.MessageText = "Rebooting Detector...";

            if (con.WaitForCommand("REBOOT" + "\r", "PELNELIO Stereo", TIMEOUT_IMAGE) == null)
            {

                frmBusy.Close();
                DialogResult res = MessageBox.Show("Error rebooting detector.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                return (res == DialogResult.Retry && Reboot());
            }
            else
            {
                frmBusy.Close();
                return false;
            }
        }

        /// <summary>
        /// Same exchange as Reboot but with the RESTART command.
        /// </summary>
        private bool Restart()
        {
            frmBusy frmBusy = new frmBusy(this, "640 Synobex", "Restarting...");
            frmBusy.Show(this);
            frmBusy.MessageText = "Restarting Detector...";
            if (con.WaitForCommand("RESTART" + "\r", "PELNELIO Stereo", TIMEOUT_IMAGE) == null)
            {
                frmBusy.Close();
                DialogResult result = MessageBox.Show("Error restarting detector.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                return (result == DialogResult.Retry && Restart());
            }
            else
            {
                frmBusy.Close();
                return false;
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmAbout frmAbout = new frmAbout();
            frmAbout.ShowDialog();
        }

        /// <summary>
        /// A click only ever checks the item; the CheckedChanged handler then opens the admin flow.
        /// </summary>
        private void advancedCommandsDiagnosticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!advancedCommandsDiagnosticsToolStripMenuItem.Checked)
                advancedCommandsDiagnosticsToolStripMenuItem.Checked = true;
        }

        /// <summary>
        /// Keeps the item checked while the admin window is open and clears it if the password
        /// dialog is not accepted.
        /// </summary>
        public void ShowAdminForm()
        {
            advancedCommandsDiagnosticsToolStripMenuItem.Checked = true;
            DialogResult result;
            using (frmAdminPass frmAdminPass = new frmAdminPass())
                result = frmAdminPass.ShowDialog();
            if (result == DialogResult.OK)
            {
                _frmAdmin = new frmAdmin(this, con);
                _frmAdmin.Show();
            }
            else
                advancedCommandsDiagnosticsToolStripMenuItem.Checked = false;
        }

        /// <summary>
        /// Only clears the menu check; it does not close the admin window.
        /// </summary>
        public void HideAdminForm()
        {
            advancedCommandsDiagnosticsToolStripMenuItem.Checked = false;
        }

        /// <summary>
        /// Reacts only to becoming checked, so clearing the check does not reopen the form.
        /// </summary>
        private void advancedCommandsDiagnosticsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            if (advancedCommandsDiagnosticsToolStripMenuItem.Checked)
            {
                ShowAdminForm();
            }
        }

        private void rebootToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            RestoreFactoryDefaults();
        }

        private void saveImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            zoneDisplayControl.SaveImage();
        }

        private void retuneMenuItem_Click(object sender, EventArgs e)
        {
            Retune();
            this.Focus();
        }

        /// <summary>
        /// Rebuilds blocks from the current outline using the same per-mode rule as UploadZone;
        /// nothing is sent until Save.
        /// </summary>
        private void toolStripButtonFitBlocks_Click(object sender, EventArgs e)
        {
            if(CurrentDetectorMode == DetectorMode.Temporal)
            zoneDisplayControl.GenerateBlocksFromPoints();
            else
            zoneDisplayControl.GenerateAboveGroundBlocksFromPoints();
            zoneDisplayControl.Refresh();
        }

        /// <summary>
        /// Copies back the 1200 blocks saved when block editing began, then redraws.
        /// </summary>
        private void toolStripButtonReset_Click(object sender, EventArgs e)
        {
            Array.Copy(zoneBlocks_ResetBtn, zoneDisplayControl.ZoneBlocks, zoneBlocks_ResetBtn.Length);
            zoneDisplayControl.UpdateGUIBlocks();
            zoneDisplayControl.Refresh();
        }

        /// <summary>
        /// Same sequence as the edit-zone toolbar's block button: fresh download, snapshots for
        /// Cancel and Reset, then block painting.
        /// </summary>
        private void toolStripMenuItemEditZoneBlocks_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            DownloadZone();

            ZoneBlocks_Original = zoneDisplayControl.ZoneBlocks;
            ZonePoints_Original = zoneDisplayControl.ZonePoints;
            ChangeZoneSetupMode();
            ChangeEditModeBlocks();
            Array.Copy(zoneDisplayControl.ZoneBlocks, zoneBlocks_ResetBtn, zoneDisplayControl.ZoneBlocks.Length);
            this.Enabled = true;
            this.Focus();
        }

        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            frmHelp frmHlp = new frmHelp();
            frmHlp.ShowDialog();
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            Recalibrate();
            this.Focus();
        }

        /// <summary>
        /// Chooses the display size from the window size on every resize and re-centres the zone
        /// display.
        /// </summary>
        private void frmView_Resize(object sender, EventArgs e)
        {
            Size newSize = this.Size;
            // Both dimensions must exceed the limits: 521 x 821 selects the large display, while
            // 521 x 820 keeps the small one.
            if (newSize.Width > (520) && newSize.Height > (820))
                FormDoubleSize = true;
            else
                FormDoubleSize = false;
            this.scaleFormControls();
        }

        /// <summary>
        /// Disposes the designer components container before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-built layout; the zone control's initial corner points and size here are
        /// overwritten later by DownloadZone and scaleFormControls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmView));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bluetoothToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changeBluetoothNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editZoneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemEditZoneBlocks = new System.Windows.Forms.ToolStripMenuItem();
            this.retuneMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.showDetectionBlocksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statisticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.div3ToolStripMenuItem = new System.Windows.Forms.ToolStripSeparator();
            this.rebootToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firmwToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.advancedCommandsDiagnosticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonRefreshImage = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEditZone = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRecalibrate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRefine = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDisconnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripEditZone = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonEditZone_Save = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEditZone_Cancel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonFitBlocks = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReset = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripSpacer = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblCamera = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panelZone = new System.Windows.Forms.Panel();
            this.zoneDisplayControl = new Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl();
            this.menuStrip.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.toolStripEditZone.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.panelZone.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.bluetoothToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.menuStrip.Size = new System.Drawing.Size(264, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveImageToolStripMenuItem,
            this.toolStripSeparator5,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // saveImageToolStripMenuItem
            // 
            this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
            this.saveImageToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.saveImageToolStripMenuItem.Text = "&Save Current Zone Image...";
            this.saveImageToolStripMenuItem.Click += new System.EventHandler(this.saveImageToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(213, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(216, 22);
            this.exitToolStripMenuItem.Text = "&Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // bluetoothToolStripMenuItem
            // 
            this.bluetoothToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeBluetoothNameToolStripMenuItem});
            this.bluetoothToolStripMenuItem.Name = "bluetoothToolStripMenuItem";
            this.bluetoothToolStripMenuItem.Size = new System.Drawing.Size(71, 20);
            this.bluetoothToolStripMenuItem.Text = "&Bluetooth";
            // 
            // changeBluetoothNameToolStripMenuItem
            // 
            this.changeBluetoothNameToolStripMenuItem.Name = "changeBluetoothNameToolStripMenuItem";
            this.changeBluetoothNameToolStripMenuItem.Size = new System.Drawing.Size(205, 22);
            this.changeBluetoothNameToolStripMenuItem.Text = "&Change Bluetooth Name";
            this.changeBluetoothNameToolStripMenuItem.Click += new System.EventHandler(this.changeBluetoothNameToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.refreshImageToolStripMenuItem,
            this.editZoneToolStripMenuItem,
            this.toolStripMenuItemEditZoneBlocks,
            this.retuneMenuItem,
            this.toolStripSeparator6,
            this.showDetectionBlocksToolStripMenuItem,
            this.statisticsToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.div3ToolStripMenuItem,
            this.rebootToolStripMenuItem,
            this.refineToolStripMenuItem,
            this.firmwToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // refreshImageToolStripMenuItem
            // 
            this.refreshImageToolStripMenuItem.Name = "refreshImageToolStripMenuItem";
            this.refreshImageToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.refreshImageToolStripMenuItem.Text = "&Refresh Image";
            this.refreshImageToolStripMenuItem.Click += new System.EventHandler(this.refreshImageToolStripMenuItem_Click);
            // 
            // editZoneToolStripMenuItem
            // 
            this.editZoneToolStripMenuItem.Name = "editZoneToolStripMenuItem";
            this.editZoneToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.editZoneToolStripMenuItem.Text = "&Edit Zone";
            this.editZoneToolStripMenuItem.Click += new System.EventHandler(this.editZoneToolStripMenuItem_Click);
            // 
            // toolStripMenuItemEditZoneBlocks
            // 
            this.toolStripMenuItemEditZoneBlocks.Name = "toolStripMenuItemEditZoneBlocks";
            this.toolStripMenuItemEditZoneBlocks.Size = new System.Drawing.Size(201, 22);
            this.toolStripMenuItemEditZoneBlocks.Text = "Edit Zone &Blocks";
            this.toolStripMenuItemEditZoneBlocks.Click += new System.EventHandler(this.toolStripMenuItemEditZoneBlocks_Click);
            // 
            // retuneMenuItem
            // 
            this.retuneMenuItem.Name = "retuneMenuItem";
            this.retuneMenuItem.Size = new System.Drawing.Size(201, 22);
            this.retuneMenuItem.Text = "Re&tune Zone";
            this.retuneMenuItem.Click += new System.EventHandler(this.retuneMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(198, 6);
            // 
            // showDetectionBlocksToolStripMenuItem
            // 
            this.showDetectionBlocksToolStripMenuItem.Name = "showDetectionBlocksToolStripMenuItem";
            this.showDetectionBlocksToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.showDetectionBlocksToolStripMenuItem.Text = "Show Detection &Blocks";
            this.showDetectionBlocksToolStripMenuItem.Click += new System.EventHandler(this.showDetectionBlocksToolStripMenuItem_Click);
            // 
            // statisticsToolStripMenuItem
            // 
            this.statisticsToolStripMenuItem.Enabled = false;
            this.statisticsToolStripMenuItem.Name = "statisticsToolStripMenuItem";
            this.statisticsToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.statisticsToolStripMenuItem.Text = "S&tatistics";
            this.statisticsToolStripMenuItem.Visible = false;
            this.statisticsToolStripMenuItem.Click += new System.EventHandler(this.statisticsToolStripMenuItem_Click);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.settingsToolStripMenuItem.Text = "View &Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // div3ToolStripMenuItem
            // 
            this.div3ToolStripMenuItem.Name = "div3ToolStripMenuItem";
            this.div3ToolStripMenuItem.Size = new System.Drawing.Size(198, 6);
            // 
            // rebootToolStripMenuItem
            // 
            this.rebootToolStripMenuItem.Name = "rebootToolStripMenuItem";
            this.rebootToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.rebootToolStripMenuItem.Text = "Restore Factory Defaults";
            this.rebootToolStripMenuItem.Click += new System.EventHandler(this.rebootToolStripMenuItem_Click_1);
            // 
            // refineToolStripMenuItem
            // 
            this.refineToolStripMenuItem.Name = "refineToolStripMenuItem";
            this.refineToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.refineToolStripMenuItem.Text = "Rec&alibrate Cameras";
            this.refineToolStripMenuItem.Click += new System.EventHandler(this.refineToolStripMenuItem_Click);
            // 
            // firmwToolStripMenuItem
            // 
            this.firmwToolStripMenuItem.Name = "firmwToolStripMenuItem";
            this.firmwToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.firmwToolStripMenuItem.Text = "Upload &Firmware";
            this.firmwToolStripMenuItem.Click += new System.EventHandler(this.firmwToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.advancedCommandsDiagnosticsToolStripMenuItem,
            this.toolStripSeparator4,
            this.helpToolStripMenuItem1,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // advancedCommandsDiagnosticsToolStripMenuItem
            // 
            this.advancedCommandsDiagnosticsToolStripMenuItem.Name = "advancedCommandsDiagnosticsToolStripMenuItem";
            this.advancedCommandsDiagnosticsToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.advancedCommandsDiagnosticsToolStripMenuItem.Text = "Advanced &Diagnostics";
            this.advancedCommandsDiagnosticsToolStripMenuItem.CheckedChanged += new System.EventHandler(this.advancedCommandsDiagnosticsToolStripMenuItem_CheckedChanged);
            this.advancedCommandsDiagnosticsToolStripMenuItem.Click += new System.EventHandler(this.advancedCommandsDiagnosticsToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(188, 6);
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            this.helpToolStripMenuItem1.Size = new System.Drawing.Size(191, 22);
            this.helpToolStripMenuItem1.Text = "Help";
            this.helpToolStripMenuItem1.Click += new System.EventHandler(this.helpToolStripMenuItem1_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(191, 22);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // toolStripMain
            // 
            this.toolStripMain.AllowMerge = false;
            this.toolStripMain.Font = new System.Drawing.Font("Calibri", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.toolStripMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRefreshImage,
            this.toolStripSeparator1,
            this.toolStripButtonEditZone,
            this.toolStripButtonRecalibrate,
            this.toolStripButtonRefine,
            this.toolStripSeparator3,
            this.toolStripButtonDisconnect});
            this.toolStripMain.Location = new System.Drawing.Point(0, 24);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStripMain.Size = new System.Drawing.Size(264, 52);
            this.toolStripMain.Stretch = true;
            this.toolStripMain.TabIndex = 2;
            // 
            // toolStripButtonRefreshImage
            // 
            this.toolStripButtonRefreshImage.AutoToolTip = false;
            this.toolStripButtonRefreshImage.Font = new System.Drawing.Font("Calibri", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.toolStripButtonRefreshImage.Image = global::Synobex.PELNELIO.Properties.Resources.Refresh_small;
            this.toolStripButtonRefreshImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRefreshImage.Name = "toolStripButtonRefreshImage";
            this.toolStripButtonRefreshImage.Size = new System.Drawing.Size(47, 49);
            this.toolStripButtonRefreshImage.Text = "&Refresh";
            this.toolStripButtonRefreshImage.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonRefreshImage.ToolTipText = "Get the Latest Zone Image";
            this.toolStripButtonRefreshImage.Click += new System.EventHandler(this.toolStripButtonRefreshImage_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 52);
            // 
            // toolStripButtonEditZone
            // 
            this.toolStripButtonEditZone.Font = new System.Drawing.Font("Calibri", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.toolStripButtonEditZone.Image = global::Synobex.PELNELIO.Properties.Resources.Pencil_big;
            this.toolStripButtonEditZone.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditZone.Name = "toolStripButtonEditZone";
            this.toolStripButtonEditZone.Size = new System.Drawing.Size(54, 49);
            this.toolStripButtonEditZone.Text = "Edit &Zone";
            this.toolStripButtonEditZone.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonEditZone.ToolTipText = "Configure the Zone Boundary & Area Blocks";
            this.toolStripButtonEditZone.Click += new System.EventHandler(this.toolStripButtonEditZone_Click);
            // 
            // toolStripButtonRecalibrate
            // 
            this.toolStripButtonRecalibrate.Font = new System.Drawing.Font("Calibri", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.toolStripButtonRecalibrate.Image = global::Synobex.PELNELIO.Properties.Resources.Hammer_Big;
            this.toolStripButtonRecalibrate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRecalibrate.Name = "toolStripButtonRecalibrate";
            this.toolStripButtonRecalibrate.Size = new System.Drawing.Size(66, 49);
            this.toolStripButtonRecalibrate.Text = "Re&calibrate";
            this.toolStripButtonRecalibrate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonRecalibrate.ToolTipText = "Initialise detector for current environment";
            this.toolStripButtonRecalibrate.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripButtonRefine
            // 
            this.toolStripButtonRefine.Font = new System.Drawing.Font("Calibri", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.toolStripButtonRefine.Image = global::Synobex.PELNELIO.Properties.Resources.Star_small;
            this.toolStripButtonRefine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRefine.Name = "toolStripButtonRefine";
            this.toolStripButtonRefine.Size = new System.Drawing.Size(45, 49);
            this.toolStripButtonRefine.Text = "R&etune";
            this.toolStripButtonRefine.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonRefine.ToolTipText = "Zero-out Zone - uses the current state as the reference";
            this.toolStripButtonRefine.Click += new System.EventHandler(this.toolStripButtonRefine_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 52);
            // 
            // toolStripButtonDisconnect
            // 
            this.toolStripButtonDisconnect.Font = new System.Drawing.Font("Calibri", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.toolStripButtonDisconnect.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDisconnect.Image")));
            this.toolStripButtonDisconnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDisconnect.Name = "toolStripButtonDisconnect";
            this.toolStripButtonDisconnect.Size = new System.Drawing.Size(36, 49);
            this.toolStripButtonDisconnect.Text = "E&xit";
            this.toolStripButtonDisconnect.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonDisconnect.ToolTipText = "Close the Connection to this Detector";
            this.toolStripButtonDisconnect.Click += new System.EventHandler(this.toolStripButtonDisconnect_Click);
            // 
            // toolStripEditZone
            // 
            this.toolStripEditZone.AllowMerge = false;
            this.toolStripEditZone.Font = new System.Drawing.Font("Calibri", 9.75F);
            this.toolStripEditZone.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripEditZone.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStripEditZone.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonEditZone_Save,
            this.toolStripButtonEditZone_Cancel,
            this.toolStripSeparator2,
            this.toolStripButtonFitBlocks,
            this.toolStripButtonReset});
            this.toolStripEditZone.Location = new System.Drawing.Point(0, 76);
            this.toolStripEditZone.Name = "toolStripEditZone";
            this.toolStripEditZone.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStripEditZone.Size = new System.Drawing.Size(264, 52);
            this.toolStripEditZone.TabIndex = 4;
            // 
            // toolStripButtonEditZone_Save
            // 
            this.toolStripButtonEditZone_Save.Font = new System.Drawing.Font("Calibri", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.toolStripButtonEditZone_Save.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEditZone_Save.Image")));
            this.toolStripButtonEditZone_Save.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditZone_Save.Name = "toolStripButtonEditZone_Save";
            this.toolStripButtonEditZone_Save.Size = new System.Drawing.Size(36, 49);
            this.toolStripButtonEditZone_Save.Text = "&Save";
            this.toolStripButtonEditZone_Save.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonEditZone_Save.ToolTipText = "Save Changes to the Zone";
            this.toolStripButtonEditZone_Save.Click += new System.EventHandler(this.toolStripButtonEditZone_Save_Click);
            // 
            // toolStripButtonEditZone_Cancel
            // 
            this.toolStripButtonEditZone_Cancel.Font = new System.Drawing.Font("Calibri", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.toolStripButtonEditZone_Cancel.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonEditZone_Cancel.Image")));
            this.toolStripButtonEditZone_Cancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonEditZone_Cancel.Name = "toolStripButtonEditZone_Cancel";
            this.toolStripButtonEditZone_Cancel.Size = new System.Drawing.Size(43, 49);
            this.toolStripButtonEditZone_Cancel.Text = "&Cancel";
            this.toolStripButtonEditZone_Cancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonEditZone_Cancel.ToolTipText = "Cancel Changes to the Zone";
            this.toolStripButtonEditZone_Cancel.Click += new System.EventHandler(this.toolStripButtonEditZone_Cancel_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 52);
            // 
            // toolStripButtonFitBlocks
            // 
            this.toolStripButtonFitBlocks.Font = new System.Drawing.Font("Calibri", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.toolStripButtonFitBlocks.Image = global::Synobex.PELNELIO.Properties.Resources.Fit_big;
            this.toolStripButtonFitBlocks.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonFitBlocks.Name = "toolStripButtonFitBlocks";
            this.toolStripButtonFitBlocks.Size = new System.Drawing.Size(60, 49);
            this.toolStripButtonFitBlocks.Text = "&Fit to Zone";
            this.toolStripButtonFitBlocks.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonFitBlocks.ToolTipText = "Fit Blocks to Zone Boundary";
            this.toolStripButtonFitBlocks.Click += new System.EventHandler(this.toolStripButtonFitBlocks_Click);
            // 
            // toolStripButtonReset
            // 
            this.toolStripButtonReset.Font = new System.Drawing.Font("Calibri", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.toolStripButtonReset.Image = global::Synobex.PELNELIO.Properties.Resources.Reset_big;
            this.toolStripButtonReset.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonReset.Name = "toolStripButtonReset";
            this.toolStripButtonReset.Size = new System.Drawing.Size(38, 49);
            this.toolStripButtonReset.Text = "&Reset";
            this.toolStripButtonReset.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonReset.ToolTipText = "Reload Blocks from the detector";
            this.toolStripButtonReset.Click += new System.EventHandler(this.toolStripButtonReset_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Font = new System.Drawing.Font("Calibri", 9F);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripSpacer,
            this.lblCamera});
            this.statusStrip.Location = new System.Drawing.Point(0, 429);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.statusStrip.Size = new System.Drawing.Size(264, 24);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 5;
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Margin = new System.Windows.Forms.Padding(3, 3, 0, 2);
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(63, 19);
            this.toolStripStatusLabel.Text = "Test Mode";
            this.toolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripSpacer
            // 
            this.toolStripSpacer.AutoSize = false;
            this.toolStripSpacer.Name = "toolStripSpacer";
            this.toolStripSpacer.Size = new System.Drawing.Size(111, 19);
            this.toolStripSpacer.Spring = true;
            this.toolStripSpacer.Text = " ";
            // 
            // lblCamera
            // 
            this.lblCamera.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lblCamera.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Bold);
            this.lblCamera.ForeColor = System.Drawing.Color.Blue;
            this.lblCamera.Name = "lblCamera";
            this.lblCamera.Size = new System.Drawing.Size(72, 19);
            this.lblCamera.Text = "Camera 1";
            this.lblCamera.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelZone
            // 
            this.panelZone.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panelZone.Controls.Add(this.zoneDisplayControl);
            this.panelZone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelZone.Location = new System.Drawing.Point(0, 128);
            this.panelZone.Name = "panelZone";
            this.panelZone.Size = new System.Drawing.Size(264, 325);
            this.panelZone.TabIndex = 6;
            // 
            // zoneDisplayControl
            // 
            this.zoneDisplayControl.Cursor = System.Windows.Forms.Cursors.Cross;
            this.zoneDisplayControl.Location = new System.Drawing.Point(19, 0);
            this.zoneDisplayControl.Name = "zoneDisplayControl";
            this.zoneDisplayControl.Size = new System.Drawing.Size(240, 320);
            this.zoneDisplayControl.TabIndex = 3;
            this.zoneDisplayControl.ZoneBrushSize = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.BrushSize.Small;
            this.zoneDisplayControl.ZoneEditMode = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.EditMode.Points;
            this.zoneDisplayControl.ZoneImage = null;
            this.zoneDisplayControl.ZoneInDetect = false;
            this.zoneDisplayControl.ZonePoint_A = new System.Drawing.Point(100, 100);
            this.zoneDisplayControl.ZonePoint_B = new System.Drawing.Point(200, 100);
            this.zoneDisplayControl.ZonePoint_C = new System.Drawing.Point(200, 200);
            this.zoneDisplayControl.ZonePoint_D = new System.Drawing.Point(100, 200);
            this.zoneDisplayControl.ZonePoints = new System.Drawing.Point[] {
        new System.Drawing.Point(100, 100),
        new System.Drawing.Point(200, 100),
        new System.Drawing.Point(200, 200),
        new System.Drawing.Point(100, 200)};
            this.zoneDisplayControl.ZoneSetupMode = false;
            this.zoneDisplayControl.ZoneSetupType = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.ZoneType.WalkTest;
            this.zoneDisplayControl.ZoneShowDetectBlocks = false;
            this.zoneDisplayControl.ZoneSize = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.ZoneSizes.Normal;
            this.zoneDisplayControl.ZoneThrobbingInterval = 750;
            // 
            // frmView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(264, 453);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.panelZone);
            this.Controls.Add(this.toolStripEditZone);
            this.Controls.Add(this.toolStripMain);
            this.Controls.Add(this.menuStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new System.Drawing.Size(280, 491);
            this.Name = "frmView";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "640 Synobex";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmView_FormClosing);
            this.Load += new System.EventHandler(this.frmView_Load);
            this.Resize += new System.EventHandler(this.frmView_Resize);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.toolStripEditZone.ResumeLayout(false);
            this.toolStripEditZone.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panelZone.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Container for designer components such as the tooltip, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem refreshImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editZoneToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem refineToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statisticsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator div3ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem firmwToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefine;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefreshImage;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditZone;
        private System.Windows.Forms.ToolStripButton toolStripButtonDisconnect;
        private System.Windows.Forms.ToolStrip toolStripEditZone;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditZone_Save;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditZone_Cancel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripMenuItem bluetoothToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeBluetoothNameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem advancedCommandsDiagnosticsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showDetectionBlocksToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rebootToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripMenuItem saveImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        /// <summary>
        /// Shared zone display: it holds the outline, the block grids, the image and the edit modes
        /// that nearly every method reads or writes.
        /// </summary>
        private Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl zoneDisplayControl;
        private System.Windows.Forms.ToolStripMenuItem retuneMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripButtonFitBlocks;
        private System.Windows.Forms.ToolStripButton toolStripButtonReset;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemEditZoneBlocks;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem1;
        /// <summary>
        /// Shows the active camera in Temporal mode and is blank in every other mode.
        /// </summary>
        private System.Windows.Forms.ToolStripStatusLabel lblCamera;
        private System.Windows.Forms.ToolStripStatusLabel toolStripSpacer;
        private System.Windows.Forms.ToolStripButton toolStripButtonRecalibrate;
        private System.Windows.Forms.Panel panelZone;
    }
}
