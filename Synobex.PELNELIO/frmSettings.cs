/*
 * Reads the detector's firmware version and settings over the serial link into the dialog's
 * controls, lets the user change them, and writes them back. The Load event runs LoadSettings,
 * which sends one query per setting through the shared Connection, parses each reply, clamps the
 * times and fills the controls. It then removes tabs according to the user's rights and the
 * firmware version. OK runs SaveSettings, which checks release against threshold, then sends each
 * value back as a set command. Any failed exchange offers Retry, which restarts the whole sequence
 * from its first command. The picture box on the camera tab acts as a two-button camera selector.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Synobex.Comms;

namespace Synobex.PELNELIO
{
    public partial class frmSettings : Form
    {
        /// <summary>
        /// Serial connection shared with the owning view; every query and set command in this form
        /// goes through it.
        /// </summary>
        Connection con;
        frmView.UserRights access;
        /// <summary>
        /// Variance mode as read from the unit; SaveSettings compares the checkbox against it to
        /// decide whether to send mode commands.
        /// </summary>
        bool ModeVariance;
        bool ModeTemporal;
        /// <summary>
        /// 0 until LoadSettings reads the camera (only for firmware 5 and above), then 1 or 2;
        /// picture clicks change it and SaveSettings uploads it.
        /// </summary>
        int CameraSelected;
        /// <summary>
        /// Owning view; SaveSettings updates its detector mode and asks it to upload its zones when
        /// the mode changes.
        /// </summary>
        frmView _frmView;

        /// <summary>
        /// InitializeComponent must run before the tablet block, because the controls it scales and
        /// hooks are created there.
        /// </summary>
        public frmSettings(Connection _con, frmView.UserRights _access, frmView __frmView)
        {
            con = _con;
            access = _access;
            _frmView = __frmView;
            InitializeComponent();

            if (TabletUtils.isRunningOnTablet())
            {
                // Enlarges the form by half on tablets, e.g. a 400x300 form becomes 600x450.
                this.Size = new Size(Convert.ToInt32(this.Size.Width * 1.5f), Convert.ToInt32(this.Size.Height * 1.5f));
                // Only the form's direct children (the two buttons and the tab control) are scaled
                // and given a larger font; Scale also resizes and moves their child controls.
                foreach (Control ctrl in this.Controls)
                {
                    ctrl.Scale(new SizeF(1.5f, 1.5f));
                    ctrl.Font = new Font(ctrl.Font.Name, ctrl.Font.Size * 1.5f, ctrl.Font.Style);
                }

                // Hooks an on-screen keyboard prompt to each of the five numeric text boxes,
                // because tablets may have no physical keyboard.
                TabletUtils tabletutils = new TabletUtils();
                tabletutils.addOnScreenKeyboardPrompt(textHoldTimeValue);
                tabletutils.addOnScreenKeyboardPrompt(textPresenceTimeValue);
                tabletutils.addOnScreenKeyboardPrompt(textThreshValue);
                tabletutils.addOnScreenKeyboardPrompt(textReleaseValue);
                tabletutils.addOnScreenKeyboardPrompt(textOnsetValue);
            }

        }

        /// <summary>
        /// Queries each setting in a fixed order and stops at the first failure. Retry calls this
        /// method again from the firmware query, and Cancel returns false so the Load handler
        /// closes the form. Controls other than the current-camera label are only filled, and tabs
        /// only removed, once every reply has parsed, so a failure leaves the rest unchanged.
        /// </summary>
        private bool LoadSettings()
        {
            // The form stays disabled while the busy window is shown. Every failure path closes
            // the busy window and re-enables the form before it shows the message box.
            this.Enabled = false;
            frmBusy busy = new frmBusy(this, "PELNELIO - Synobex", "Downloading Settings...");
            busy.Show(this);

            string Result;

            // Each WaitForCommand call sends the command and passes the expected reply text; a
            // null or empty result means the exchange failed.
            Result = con.WaitForCommand("WELNONEX\r", "Firmware Version");
            if (Result == null || Result == "")
            {
                busy.Close();
                this.Enabled = true;
                DialogResult res;
                res = MessageBox.Show("Unable to read firmware version.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                if (res == DialogResult.Retry)
                    return (LoadSettings());
                else
                    return (false);
            }

            // 40-27    MI-116rev20  - IRIS II - Firmware Version 24-11-2009 15:52

            string[] resultTemp = Result.Split(' ');

            // Keeps the last space-separated token that contains "MI-116"; if there is none,
            // FirmwareVersion keeps its current value, which is 5 on a new form.
            string FilteredResult = "";
            foreach (string part in resultTemp)
            {
                if (part.Contains("MI-116"))
                {
                    FilteredResult = part;
                }
            }

            if (FilteredResult != "")
            {
                // Splits the token at the model name and reads digits from what follows it, e.g.
                // "MI-116-r6" gives "-r6" and "MI-116rev20" gives "rev20", then 6 or 20. If that
                // has no digits, GetNumbers returns "" and Convert throws; the empty catch then
                // keeps the previous version.
                string[] model = FilteredResult.Split(new string[] { "MI-116" }, StringSplitOptions.None);

                try
                {
                    FirmwareVersion = Convert.ToInt32(GetNumbers(model[model.Length - 1]));
                }
                catch { }
            }

            {
                // Camera selection exists only on firmware 5 and above; older units keep
                // CameraSelected at 0 and get the old-firmware camera tab instead.
                if (FirmwareVersion >= 5)
                {
                    Result = con.WaitForCommand("CAMERA625\r", "camera625 value");
                    if (Result == null || Result == "")
                    {
                        busy.Close();
                        this.Enabled = true;
                        DialogResult res;
                        res = MessageBox.Show("Unable to read camera setting.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                        if (res == DialogResult.Retry)
                            return (LoadSettings());
                        else
                            return (false);
                    }

                    // Drops the first ten characters of the reply and looks at the rest. Any '1'
                    // there means camera 1; anything else, including no digit at all, means camera
                    // 2.
                    string Cam625 = Result.Remove(0, 10);

                    if (Cam625.Contains("1"))
                    {
                        this.lblCurrentCam.Text = "Camera 1";
                        CameraSelected = 1;
                    }
                    else
                    {
                        this.lblCurrentCam.Text = "Camera 2";
                        CameraSelected = 2;
                    }

                }

                // The same MODE command is sent twice. This first exchange waits for the variance
                // reply, and the one below waits for the temporal reply.
                Result = con.WaitForCommand("MODE\r", "Variance mode");
                if (Result == null || Result == "")
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to read Variance mode.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (LoadSettings());
                    else
                        return (false);
                }

                // Any '0' anywhere in the reply counts as off. The same test decides the ASH and
                // LED flags below.
                if (Result.Contains("0"))
                {
                    ModeVariance = false;
                }
                else
                {
                    ModeVariance = true;
                }

                Result = con.WaitForCommand("MODE\r", "Temporal mode");
                if (Result == null || Result == "")
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to read Temporal mode.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (LoadSettings());
                    else
                        return (false);
                }

                // A temporal reply of off forces variance on, so at least one of the two modes is
                // always set after loading.
                if (Result.Contains("0"))
                {
                    ModeTemporal = false;
                    ModeVariance = true;
                }
                else
                {
                    ModeTemporal = true;
                }


                Result = con.WaitForCommand("SHADOW\r", "Shadow value");
                if (Result == null || Result == "")
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to read ASH mode.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (LoadSettings());
                    else
                        return (false);
                }

                bool ASH;

                if (Result.Contains("0"))
                    ASH = false;
                else
                    ASH = true;

                Result = con.WaitForCommand("LEDATNIGHT\r", "night value");
                if (Result == null || Result == "")
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to read LED setting.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (LoadSettings());
                    else
                        return (false);
                }

                bool DayNight;

                if (Result.Contains("0"))
                    DayNight = false;
                else
                    DayNight = true;


                // Hold, presence, threshold, release and delay replies have their label text and
                // any unit suffix stripped before integer parsing. A reply that does not parse as
                // an integer is treated the same as no reply.
                Result = con.WaitForCommand("HOLD\r", "Hold value");
                if (Result != null)
                {
                    Result = Result.Replace("Hold value", "").Trim();
                    Result = Result.Replace("ms", "").Trim();
                }
                int iHold;
                if (Result == null || Result == "" || !Int32.TryParse(Result, out iHold))
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to read Hold Time.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (LoadSettings());
                    else
                        return (false);
                }


                Result = con.WaitForCommand("PRESENCE\r", "Presence value");
                if (Result != null)
                {
                    Result = Result.Replace("Presence value", "").Trim();
                    Result = Result.Replace("secs", "").Trim();
                }
                int iPresence;
                if (Result == null || Result == "" || !Int32.TryParse(Result, out iPresence))
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to read Presence Time.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (LoadSettings());
                    else
                        return (false);
                }


                Result = con.WaitForCommand("THRESH\r", "Threshold value");
                if (Result != null)
                {
                    Result = Result.Replace("Threshold value", "").Trim();
                }

                int iThresh;
                if (Result == null || Result == "" || !Int32.TryParse(Result, out iThresh))
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to read Thresh.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (LoadSettings());
                    else
                        return (false);
                }

                Result = con.WaitForCommand("RELEASE\r", "Release value");
                if (Result != null)
                {
                    Result = Result.Replace("Release value", "").Trim();
                }
                int iRelease;
                if (Result == null || Result == "" || !Int32.TryParse(Result, out iRelease))
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to read Release.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (LoadSettings());
                    else
                        return (false);
                }

                Result = con.WaitForCommand("DELAY\r", "Delay value");
                if (Result != null)
                {
                    Result = Result.Replace("Delay value", "").Trim();
                    Result = Result.Replace("ms", "").Trim();
                }
                int iOnset;
                if (Result == null || Result == "" || !Int32.TryParse(Result, out iOnset))
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to read Delay.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (LoadSettings());
                    else
                        return (false);
                }

                // The unit reports hold in milliseconds and the box shows seconds, clamped to 0.5
                // to 5.0: 2500 shows as 2.5, 200 becomes 0.5 and 9000 becomes 5.0.
                decimal hold = (Convert.ToDecimal(iHold) / 1000);
                if (hold < 0.5m)
                    hold = 0.5m;
                else if (hold > 5.0m)
                    hold = 5.0m;
                // Presence is already in seconds; dividing by 1 only converts it to decimal. It is
                // clamped to 1 to 3600, the same range the counter buttons and validation use.
                decimal presence = (Convert.ToDecimal(iPresence) / 1);
                if (presence < 1m)
                    presence = 1;
                else if (presence > 3600m)
                    presence = 3600;


                textHoldTimeValue.Text = hold.ToString();
                textPresenceTimeValue.Text = presence.ToString();
                // ASH is only meaningful in temporal mode, so in variance mode the box is cleared
                // and, further down, disabled whatever the unit reported.
                if (ModeTemporal)
                    checkBoxASHMode.Checked = ASH;
                else
                    checkBoxASHMode.Checked = false;
                // Exactly one of the two LED boxes ends up checked; their CheckedChanged handlers
                // also keep them opposite.
                if (DayNight)
                {
                    cbDay.Checked = false;
                    cbDayNight.Checked = true;
                }
                else
                {
                    cbDayNight.Checked = false;
                    cbDay.Checked = true;
                }
                checkBoxModeTemporal.Checked = ModeTemporal;
                checkBoxModeVariance.Checked = ModeVariance;


                checkBoxASHMode.Enabled = ModeTemporal;

                textThreshValue.Text = iThresh.ToString();
                textOnsetValue.Text = iOnset.ToString();
                textReleaseValue.Text = iRelease.ToString();

                busy.Close();
                this.Focus();

                // TabPages indexes here are 0 General, 1 Camera, 2 Camera for old firmware and 3
                // Advanced. Advanced must be removed first: removing index 1 or 2 first would
                // shift the pages, and index 3 would then be out of range.
                if (access == frmView.UserRights.User)
                {
                    tabControl.TabPages.Remove(tabControl.TabPages[3]);
                }

                // Keeps only the camera tab that suits the firmware, e.g. version 4 loses the
                // picture-selector tab and version 5 loses the old-firmware tab.
                if (FirmwareVersion < 5)
                {
                    tabControl.TabPages.Remove(tabControl.TabPages[1]);
                }
                else
                {
                    tabControl.TabPages.Remove(tabControl.TabPages[2]);
                }

                this.Enabled = true;
                return (true);
            }
        }

        /// <summary>
        /// Returns only the digit characters of the input, in order, e.g. "a1b23" gives "123"; it
        /// returns an empty string when there are none.
        /// </summary>
        public string GetNumbers(string input)
        {
            System.Text.RegularExpressions.Regex isNumber = new System.Text.RegularExpressions.Regex("[0-9]+");

            System.Text.StringBuilder resultString = new System.Text.StringBuilder();

            // The regex is tested one character at a time, so it only ever matches a single digit.
            foreach (char c in input)
            {
                if (isNumber.IsMatch(c.ToString()))
                    resultString.Append(c);
            }

            return resultString.ToString();
        }

        /// <summary>
        /// Sends each setting but the mode, whether or not it changed, in a fixed order, and stops
        /// at the first failed exchange. Retry calls this method again from the top, so validation
        /// and every earlier command are repeated. Returns true only after the final ZDIAG has been
        /// sent.
        /// </summary>
        private bool SaveSettings()
        {
            // Release must not exceed threshold, e.g. threshold 8 with release 10 is refused, and
            // nothing is sent. Both boxes hold numbers that passed the Leave checks.
            if (Convert.ToDecimal(textReleaseValue.Text) > Convert.ToDecimal(textThreshValue.Text))
            {
                MessageBox.Show(this, "The Release Value cannot be greater than the Threshold value", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else
            {
                this.Enabled = false;
                frmBusy busy = new frmBusy(this, "PELNELIO - Synobex", "Uploading Settings...");
                
                busy.Show(this);
                this.Focus();

                // Converts hold seconds back to the unit's milliseconds, e.g. "2.5" gives 2500.
                int TimeHold = Convert.ToInt32((Convert.ToDecimal(textHoldTimeValue.Text) * Convert.ToDecimal(1000)));
                int TimePresence = Convert.ToInt32((Convert.ToDecimal(textPresenceTimeValue.Text) * Convert.ToDecimal(1)));
                int TimeOnset = Convert.ToInt32((Convert.ToDecimal(textOnsetValue.Text) * Convert.ToDecimal(1)));
                string ValThreshhold = textThreshValue.Text;
                string ValRelease = textReleaseValue.Text;

                bool ASH = checkBoxASHMode.Checked;
                bool ModeVariancechecked = checkBoxModeVariance.Checked;

                bool DayNight = cbDayNight.Checked;

                string Result;

                // Mode commands are sent only when the variance choice differs from the value read
                // at load. ModeVariance is not updated afterwards, so a Retry sends them again.
                if (ModeVariance != ModeVariancechecked)
                {
                    // Variance and temporal are always set as opposites of each other.
                    con.SetVarianceMode(ModeVariancechecked);
                    con.SetTemporalMode(!ModeVariancechecked);
                    con.SetEMode(ModeVariancechecked);//update for icr devices to send E 0 or E 1

                    // Keeps the owning view's mode in step with the unit, so that its zone upload
                    // matches the new mode.
                    if (ModeVariancechecked == false)
                    {
                        _frmView.CurrentDetectorMode = frmView.DetectorMode.Temporal;
                    }
                    else
                    {
                        _frmView.CurrentDetectorMode = frmView.DetectorMode.Variance;
                    }

                    _frmView.UploadZone();
                }

                // The expected reply includes the value just written, so the exchange only counts
                // as successful when the unit echoes the new setting; the LED and camera commands
                // below work the same way.
                if (ASH == true)
                {
                    Result = con.WaitForCommand("SHADOW 1\r", "Shadow value 1");
                }
                else
                {
                    Result = con.WaitForCommand("SHADOW 0\r", "Shadow value 0");
                }
                if (Result == null || Result == "")
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to set ASH mode.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (SaveSettings());
                    else
                        return (false);
                }

                if (DayNight == true)
                    Result = con.WaitForCommand("LEDATNIGHT 1\r", "night value 1");
                else
                    Result = con.WaitForCommand("LEDATNIGHT 0\r", "night value 0");

                if (Result == null || Result == "")
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to set LED configuration.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (SaveSettings());
                    else
                        return (false);
                }
                
                // Camera is written only on firmware 5 and above, matching the query in
                // LoadSettings. CameraSelected there is 1 or 2, and any value other than 1 sends
                // 2.
                if (FirmwareVersion >= 5)
                {
                    if (CameraSelected == 1)
                    {
                        Result = con.WaitForCommand("CAMERA625 1\r", "camera625 value 1");
                    }
                    else
                    {
                        Result = con.WaitForCommand("CAMERA625 2\r", "camera625 value 2");
                    }

                    if (Result == null || Result == "")
                    {
                        busy.Close();
                        this.Enabled = true;
                        DialogResult res;
                        res = MessageBox.Show("Unable to set Standard Mode Camera configuration.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                        if (res == DialogResult.Retry)
                            return (SaveSettings());
                        else
                            return (false);
                    }
                }

                // Hold, presence, threshold, release and delay are written as numbers appended to
                // their command words. Threshold and release are sent exactly as typed in their
                // boxes.
                Result = con.WaitForCommand("HOLD " + TimeHold.ToString() + "\r", "Hold value");
                if (Result == null || Result == "")
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to set Hold Time.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (SaveSettings());
                    else
                        return (false);
                }

                Result = con.WaitForCommand("PRESENCE " + TimePresence.ToString() + "\r", "Presence value");
                if (Result == null || Result == "")
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to set Presence Time.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (SaveSettings());
                    else
                        return (false);
                }


                Result = con.WaitForCommand("THRESH " + ValThreshhold + "\r", "Threshold value");
                if (Result == null || Result == "")
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to set Thresh.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (SaveSettings());
                    else
                        return (false);
                }


                Result = con.WaitForCommand("RELEASE " + ValRelease + "\r", "Release value");
                if (Result == null || Result == "")
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to set Release.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (SaveSettings());
                    else
                        return (false);
                }

                Result = con.WaitForCommand("DELAY " + TimeOnset + "\r", "Delay value");
                if (Result == null || Result == "")
                {
                    busy.Close();
                    this.Enabled = true;
                    DialogResult res;
                    res = MessageBox.Show("Unable to set Delay.", this.Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

                    if (res == DialogResult.Retry)
                        return (SaveSettings());
                    else
                        return (false);
                }

                // The busy window is closed and the form re-enabled before ZDIAG is sent. ZDIAG
                // goes out with Send, without waiting for a reply, so it cannot cause a Retry
                // prompt.
                busy.Close();
                this.Focus();
                this.Enabled = true;

                con.Send("ZDIAG\r");
                return (true);
            }
        }

        /// <summary>
        /// Settings are downloaded when the form loads; if the user cancels a failed read, the form
        /// closes without showing stale values.
        /// </summary>
        private void frmSettings_Load(object sender, EventArgs e)
        {
            if (!LoadSettings())
            {
                Close();
                return;
            }

        }

        /// <summary>
        /// On success, setting DialogResult closes the modal dialog with OK. On failure the dialog
        /// stays open with the user's edits intact.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (SaveSettings())
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Together with the temporal handler, makes the two mode boxes act like radio buttons:
        /// clicking an already checked box would clear it, so the handler checks it again. Choosing
        /// variance also clears and locks ASH, and loads preset values of threshold 8 and release
        /// 4.
        /// </summary>
        private void checkBoxModeVariance_MouseClick(object sender, MouseEventArgs e)
        {
            checkBoxModeVariance.Checked = true;
            checkBoxModeTemporal.Checked = false;

            checkBoxASHMode.Checked = false;
            checkBoxASHMode.Enabled = false;
            textThreshValue.Text = 8.ToString();
            textReleaseValue.Text = 4.ToString();
        }

        /// <summary>
        /// Choosing temporal enables ASH but leaves it unchecked, and loads preset values of
        /// threshold 20 and release 10; the presets keep release below threshold, as SaveSettings
        /// requires.
        /// </summary>
        private void checkBoxModeTemporal_MouseClick(object sender, MouseEventArgs e)
        {
            checkBoxModeTemporal.Checked = true;
            checkBoxASHMode.Enabled = true;
            checkBoxModeVariance.Checked = false;
            textThreshValue.Text = 20.ToString();
            textReleaseValue.Text = 10.ToString();
        }

        /// <summary>
        /// Keeps the two LED boxes opposite. Setting the other box raises its own handler, which
        /// writes this box's current value back; since nothing changes, no further events fire and
        /// there is no loop.
        /// </summary>
        private void cbDay_CheckedChanged(object sender, EventArgs e)
        {
            if (cbDay.Checked)
                cbDayNight.Checked = false;
            else
                cbDayNight.Checked = true;
        }

        private void cbDayNight_CheckedChanged(object sender, EventArgs e)
        {
            if (cbDayNight.Checked)
                cbDay.Checked = false;
            else
                cbDay.Checked = true;
        }

        #region Face Buttons

        /// <summary>
        /// Redraws both hot-spot outlines on a copy of the current image: red for the spot under
        /// the mouse, otherwise red for the selected camera, and white for the rest. Both
        /// rectangles are redrawn every time at the same positions, so earlier colours on the
        /// copied image are always painted over.
        /// </summary>
        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            Pen WhitePen = new Pen(Color.White);
            Pen RedPen = new Pen(Color.Red);

            // 2 means the mouse is over spot 1 and 1 means it is over spot 2, matching the camera
            // that a click on that spot selects.
            int hotSpotSelected = 0;

            Point mousePoint = new Point(e.X, e.Y);

            // The bounds are exclusive, so spot 1 covers X 17 to 43 and Y 54 to 80. For example,
            // (30,60) lies on spot 1 and (180,60) on spot 2.
            if ((mousePoint.X > HotSpotLocation1.X) && (mousePoint.X < (HotSpotLocation1.X + HotSpotSize.Width)))
            {
                if ((mousePoint.Y > HotSpotLocation1.Y) && (mousePoint.Y < (HotSpotLocation1.Y + HotSpotSize.Height)))
                {
                    hotSpotSelected = 2;
                }
            }
            else if ((mousePoint.X > HotSpotLocation2.X) && (mousePoint.X < (HotSpotLocation2.X + HotSpotSize.Width)))
            {
                if ((mousePoint.Y > HotSpotLocation2.Y) && (mousePoint.Y < (HotSpotLocation2.Y + HotSpotSize.Height)))
                {
                    hotSpotSelected = 1;
                }
            }

            Image img = (Image)pictureBox1.Image.Clone();
            Graphics g = Graphics.FromImage(img);

            if (hotSpotSelected == 2)
            {
                g.DrawRectangle(RedPen, new Rectangle(HotSpotLocation1, HotSpotSize));
                g.DrawRectangle(WhitePen, new Rectangle(HotSpotLocation2, HotSpotSize));
            }
            else if (hotSpotSelected == 1)
            {
                g.DrawRectangle(WhitePen, new Rectangle(HotSpotLocation1, HotSpotSize));
                g.DrawRectangle(RedPen, new Rectangle(HotSpotLocation2, HotSpotSize));
            }
            else
            {
                // With no hot spot under the mouse, the outlines show the current selection;
                // camera 2 lights spot 1 and camera 1 lights spot 2.
                if (CameraSelected == 0)
                {
                    g.DrawRectangle(WhitePen, new Rectangle(HotSpotLocation1, HotSpotSize));
                    g.DrawRectangle(WhitePen, new Rectangle(HotSpotLocation2, HotSpotSize));
                }
                else if (CameraSelected == 2)
                {
                    g.DrawRectangle(RedPen, new Rectangle(HotSpotLocation1, HotSpotSize));
                    g.DrawRectangle(WhitePen, new Rectangle(HotSpotLocation2, HotSpotSize));
                }
                else if (CameraSelected == 1)
                {
                    g.DrawRectangle(WhitePen, new Rectangle(HotSpotLocation1, HotSpotSize));
                    g.DrawRectangle(RedPen, new Rectangle(HotSpotLocation2, HotSpotSize));
                }
            }

            Image old = pictureBox1.Image;
            pictureBox1.Image = img;
            old.Dispose();

            g.Dispose();
            WhitePen.Dispose();
            RedPen.Dispose();
        }

        /// <summary>
        /// Restores the image from the original resource, so any hover outlines disappear and only
        /// the selected camera's spot is drawn in red. When no camera is selected, the plain image
        /// is shown.
        /// </summary>
        private void pictureBox1_MouseLeave(object sender, EventArgs e)
        {
            if (CameraSelected == 0)
            {
                pictureBox1.Image = Synobex.PELNELIO.Properties.Resources._640Face;
            }
            else if (CameraSelected == 1)
            {
                Pen redPen = new Pen(Color.Red);

                Image img = (Image)Synobex.PELNELIO.Properties.Resources._640Face.Clone();
                Graphics g = Graphics.FromImage(img);
                g.DrawRectangle(redPen, new Rectangle(HotSpotLocation2, HotSpotSize));

                pictureBox1.Image = img;

                g.Dispose();
                redPen.Dispose();
            }
            else if (CameraSelected == 2)
            {
                Pen redPen = new Pen(Color.Red);

                Image img = (Image)Synobex.PELNELIO.Properties.Resources._640Face.Clone();
                Graphics g = Graphics.FromImage(img);
                g.DrawRectangle(redPen, new Rectangle(HotSpotLocation1, HotSpotSize));

                pictureBox1.Image = img;

                g.Dispose();
                redPen.Dispose();
            }
        }

        /// <summary>
        /// Picks the camera from a click on a hot spot: spot 1 selects camera 2 and spot 2 selects
        /// camera 1. A click elsewhere keeps the current choice but still recolours the label.
        /// </summary>
        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            Point mousePoint = new Point(e.X, e.Y);

            if ((mousePoint.X > HotSpotLocation1.X) && (mousePoint.X < (HotSpotLocation1.X + HotSpotSize.Width)))
            {
                if ((mousePoint.Y > HotSpotLocation1.Y) && (mousePoint.Y < (HotSpotLocation1.Y + HotSpotSize.Height)))
                {
                    CameraSelected = 2;
                    lblNewCam.Text = "Camera 2";
                }
            }
            else if ((mousePoint.X > HotSpotLocation2.X) && (mousePoint.X < (HotSpotLocation2.X + HotSpotSize.Width)))
            {
                if ((mousePoint.Y > HotSpotLocation2.Y) && (mousePoint.Y < (HotSpotLocation2.Y + HotSpotSize.Height)))
                {
                    CameraSelected = 1;
                    lblNewCam.Text = "Camera 1";
                }
            }

            // The new-camera label turns red when it differs from the camera read from the unit,
            // e.g. current "Camera 1" and new "Camera 2".
            if (lblNewCam.Text != lblCurrentCam.Text)
                lblNewCam.ForeColor = Color.Red;
            else
                lblNewCam.ForeColor = Color.Black;
        }

        /// <summary>
        /// Redraws the camera picture for the current selection whenever a tab is selected; the
        /// mouse-leave handler ignores its arguments, so null is passed.
        /// </summary>
        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            pictureBox1_MouseLeave(sender, null);
        }

        #endregion

        #region Counter buttons

        /// <summary>
        /// Hold changes in 0.1 s steps within 0.5 to 5.0 and is shown with one decimal; the other
        /// counters use whole steps with their own bounds.
        /// </summary>
        private void buttonHoldTimeUp_Click(object sender, EventArgs e)
        {
            incrementCounterValue(textHoldTimeValue, 0.1f, 0.5f, 5.0f, "n1");
        }

        private void labelHoldTimeDown_Click(object sender, EventArgs e)
        {
            incrementCounterValue(textHoldTimeValue, -0.1f, 0.5f, 5.0f, "n1");
        }

        private void buttonPresenceTimeUp_Click(object sender, EventArgs e)
        {
            incrementCounterValue(textPresenceTimeValue, 1, 1, 3600, "n0");
        }

        private void buttonPresenceTimeDown_Click(object sender, EventArgs e)
        {
            incrementCounterValue(textPresenceTimeValue, -1, 1, 3600, "n0");
        }

        private void buttonThreshUp_Click(object sender, EventArgs e)
        {
            incrementCounterValue(textThreshValue, 1, 0, 100, "n0");
        }

        private void buttonThreshDown_Click(object sender, EventArgs e)
        {
            incrementCounterValue(textThreshValue, -1, 0, 100, "n0");
        }

        private void buttonReleaseUp_Click(object sender, EventArgs e)
        {
            incrementCounterValue(textReleaseValue, 1, 0, 100, "n0");
        }

        private void buttonReleaseDown_Click(object sender, EventArgs e)
        {
            incrementCounterValue(textReleaseValue, -1, 0, 100, "n0");
        }

        private void buttonOnsetUp_Click(object sender, EventArgs e)
        {
            incrementCounterValue(textOnsetValue, 1, 0, 10000, "n0");
        }

        private void buttonOnsetDown_Click(object sender, EventArgs e)
        {
            incrementCounterValue(textOnsetValue, -1, 0, 10000, "n0");
        }

        /// <summary>
        /// Steps the value only while it is strictly inside the bound it moves toward. For example,
        /// hold 5.0 with +0.1 stays 5.0, and 2.5 with +0.1 becomes 2.6. Formatting with n1 rounds
        /// away float noise such as 2.6000001. The n formats also add the culture's group
        /// separator, so 1000 shows as "1,000" in en-US.
        /// </summary>
        private void incrementCounterValue(Control counter, float step, float lower, float upper, string format)
        {
            float val;
            if (float.TryParse(counter.Text, out val))
            {
                if (step < 0)
                {
                    if (lower < val)
                    {
                        counter.Text = (val + step).ToString(format);
                    }

                }
                else
                {
                    if (val < upper)
                    {
                        counter.Text = (val + step).ToString(format);
                    }
                }

            }
            else
            {
                // Text that is not a number is replaced with the lower bound and is not stepped.
                counter.Text = lower.ToString();
                return;
            }

        }

        /// <summary>
        /// Each box is checked when focus leaves it, against the same range its counter buttons
        /// use.
        /// </summary>
        private void textHoldTimeValue_Leave(object sender, EventArgs e)
        {
            validateCounterEntry(textHoldTimeValue, 0.5f, 5.0f);
        }

        private void textPresenceTimeValue_Leave(object sender, EventArgs e)
        {
            validateCounterEntry(textPresenceTimeValue, 1f, 3600f);
        }

        private void textThreshValue_Leave(object sender, EventArgs e)
        {
            validateCounterEntry(textThreshValue, 0f, 100f);
        }

        private void textReleaseValue_Leave(object sender, EventArgs e)
        {
            validateCounterEntry(textReleaseValue, 0f, 100f);
        }

        private void textOnsetValue_Leave(object sender, EventArgs e)
        {
            validateCounterEntry(textOnsetValue, 0f, 10000f);
        }

        /// <summary>
        /// The bounds are inclusive. A number outside them is silently reset to the lower bound,
        /// e.g. a presence of 4000 becomes 1, while non-numeric text is reset to the lower bound
        /// and a message is shown.
        /// </summary>
        private void validateCounterEntry(Control counter, float lower, float upper)
        {
            float val;
            if (float.TryParse(counter.Text, out val))
            {
                if (val > upper || val < lower)
                {
                    counter.Text = lower.ToString();
                }
            }
            else
            {
                counter.Text = lower.ToString();
                MessageBox.Show("Value is outside bounds: " + lower.ToString() + " < value < " + upper.ToString());
                return;
            }
        }

        #endregion
    }
}
