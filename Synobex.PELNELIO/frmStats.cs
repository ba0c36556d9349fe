/*
 * Counts, from the detector's own diagnostic stream, what happened since the window opened: the
 * detections (changes from an N- line to a D- line, starting from the clear state), the frames in
 * detection (D- lines) and the frames clear (N- lines). The lines arrive through OnReceivedCommand
 * on the connection's receive thread; the counts are kept under a lock and the labels are updated
 * on the window's thread through BeginInvoke, and once a second by a timer for the elapsed time.
 * The window subscribes when it loads and unsubscribes when it closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Synobex.Comms;

namespace Synobex.PELNELIO
{
    public class frmStats : Form
    {
        private Connection _con;

        private IContainer components;

        /// <summary>
        /// Guards the counts and the state, which the receive thread and the UI thread share.
        /// </summary>
        private readonly object _sync = new object();

        private int Detections;

        private int FramesInDetection;

        private int FramesClear;

        /// <summary>
        /// State of the last counted frame; false (clear) at the start, so a first D- line counts
        /// as a detection.
        /// </summary>
        private bool _inDetection;

        private DateTime _start = DateTime.Now;

        private Label labelDetectionsCaption;

        private Label labelDetections;

        private Label labelInDetectionCaption;

        private Label labelInDetection;

        private Label labelClearCaption;

        private Label labelClear;

        private Label labelElapsedCaption;

        private Label labelElapsed;

        private Button buttonReset;

        private Button buttonClose;

        private Timer timerElapsed;

        public frmStats(frmAdmin owner, Connection con)
        {
            this._con = con;
            this.InitializeComponent();
            base.Owner = owner;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.labelDetectionsCaption = new Label();
            this.labelDetections = new Label();
            this.labelInDetectionCaption = new Label();
            this.labelInDetection = new Label();
            this.labelClearCaption = new Label();
            this.labelClear = new Label();
            this.labelElapsedCaption = new Label();
            this.labelElapsed = new Label();
            this.buttonReset = new Button();
            this.buttonClose = new Button();
            this.timerElapsed = new Timer(this.components);
            base.SuspendLayout();
            this.AddRow(this.labelDetectionsCaption, this.labelDetections, "Detections:", 12);
            this.AddRow(this.labelInDetectionCaption, this.labelInDetection, "Frames in detection:", 40);
            this.AddRow(this.labelClearCaption, this.labelClear, "Frames clear:", 68);
            this.AddRow(this.labelElapsedCaption, this.labelElapsed, "Elapsed time:", 96);
            this.buttonReset.Location = new Point(92, 132);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new Size(75, 28);
            this.buttonReset.TabIndex = 0;
            this.buttonReset.Text = "&Reset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new EventHandler(this.buttonReset_Click);
            this.buttonClose.Location = new Point(173, 132);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(75, 28);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "&Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.buttonClose_Click);
            this.timerElapsed.Interval = 1000;
            this.timerElapsed.Tick += new EventHandler(this.timerElapsed_Tick);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(260, 172);
            base.Controls.Add(this.buttonReset);
            base.Controls.Add(this.buttonClose);
            this.Font = new Font("Calibri", 11f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmStats";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Detector Statistics";
            base.Load += new EventHandler(this.frmStats_Load);
            base.FormClosed += new FormClosedEventHandler(this.frmStats_FormClosed);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Places a caption and its right-aligned value label on one row.
        /// </summary>
        private void AddRow(Label caption, Label value, string text, int top)
        {
            caption.Location = new Point(12, top);
            caption.Size = new Size(150, 24);
            caption.Text = text;
            value.Font = new Font("Calibri", 11f, FontStyle.Bold, GraphicsUnit.Point, 0);
            value.Location = new Point(162, top);
            value.Size = new Size(86, 24);
            value.Text = "0";
            value.TextAlign = ContentAlignment.TopRight;
            base.Controls.Add(caption);
            base.Controls.Add(value);
        }

        private void frmStats_Load(object sender, EventArgs e)
        {
            this._start = DateTime.Now;
            this._con.OnReceivedCommand += this.ProcessLine;
            this.timerElapsed.Start();
            this.RefreshLabels();
        }

        private void frmStats_FormClosed(object sender, FormClosedEventArgs e)
        {
            this._con.OnReceivedCommand -= this.ProcessLine;
            this.timerElapsed.Stop();
        }

        /// <summary>
        /// Counts one stream line; runs on the receive thread. Lines other than D- and N- (for
        /// example the block rows of the other streams) are ignored.
        /// </summary>
        private void ProcessLine(string line)
        {
            if (line == null)
            {
                return;
            }
            line = line.Trim();
            lock (this._sync)
            {
                if (line.StartsWith("D-"))
                {
                    this.FramesInDetection++;
                    if (!this._inDetection)
                    {
                        this.Detections++;
                    }
                    this._inDetection = true;
                }
                else if (line.StartsWith("N-"))
                {
                    this.FramesClear++;
                    this._inDetection = false;
                }
                else
                {
                    return;
                }
            }
            this.RequestRefresh();
        }

        /// <summary>
        /// Queues RefreshLabels on the window's thread; does nothing before the window has a handle
        /// or after it has gone.
        /// </summary>
        private void RequestRefresh()
        {
            if (!base.IsHandleCreated || base.IsDisposed)
            {
                return;
            }
            try
            {
                base.BeginInvoke(new MethodInvoker(this.RefreshLabels));
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void RefreshLabels()
        {
            lock (this._sync)
            {
                this.labelDetections.Text = this.Detections.ToString();
                this.labelInDetection.Text = this.FramesInDetection.ToString();
                this.labelClear.Text = this.FramesClear.ToString();
            }
            TimeSpan elapsed = DateTime.Now - this._start;
            this.labelElapsed.Text = string.Format("{0:00}:{1:00}:{2:00}", (int)elapsed.TotalHours, elapsed.Minutes, elapsed.Seconds);
        }

        private void timerElapsed_Tick(object sender, EventArgs e)
        {
            this.RefreshLabels();
        }

        /// <summary>
        /// Starts counting afresh, as if the window had just opened.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            lock (this._sync)
            {
                this.Detections = 0;
                this.FramesInDetection = 0;
                this.FramesClear = 0;
                this._inDetection = false;
                this._start = DateTime.Now;
            }
            this.RefreshLabels();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            base.Close();
        }
    }
}
