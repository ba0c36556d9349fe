/*
 * Acts as a diagnostics panel over a Connection and its owning frmView. Text typed in the command
 * box is sent raw with a trailing carriage return. Other buttons either call back into frmView
 * (crop zone, settings, coarse and fine recalibration) or go through the connection. Closing the
 * panel first sends "ZDIAG\r" and then asks the view to hide it. Most handlers return focus to the
 * command box so the user can keep typing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Synobex.Comms;

namespace Synobex.PELNELIO
{
    /// <summary>
    /// Every handler that sends a command or calls the view uses _con or _frmView without a null
    /// check, so both constructor arguments must be non-null for the buttons and for closing to
    /// work.
    /// </summary>
    public class frmAdmin : Form
    {
        /// <summary>
        /// Carries every raw command; frmStats is given the same instance.
        /// </summary>
        private Connection _con;

        /// <summary>
        /// Target of the delegated actions; it is also told through HideAdminForm once the panel
        /// has closed.
        /// </summary>
        private frmView _frmView;

        private IContainer components = null;

        private Button imgRegBtn;

        private Button sendBtn;

        private GroupBox groupBox1;

        private CheckBox debugChkBx;

        private Button settingsBtn;

        private Button closeBtn;

        private TextBox cmdBx;

        private Button coarseRefineBtn;

        private Button refineBtn;

        private Button quietBtn;

        private GroupBox groupBox2;

        private GroupBox groupBox3;

        private Button statisticsBtn;

        public frmAdmin(frmView _newFrmView, Connection _newcon)
        {
            this._con = _newcon;
            this._frmView = _newFrmView;
            this.InitializeComponent();
            // This runs after InitializeComponent because cmdBx is only created there, and before
            // that the field is still null.
            TabletUtils tabletUtil = new TabletUtils();
            tabletUtil.addOnScreenKeyboardPrompt(this.cmdBx);
        }

        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the component container, while the base call runs
            // in every case.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control at fixed pixel positions scaled by DPI. groupBox2 and groupBox3 are
        /// captionless boxes 5 pixels high that draw horizontal dividers between the button groups.
        /// closeBtn carries DialogResult.Cancel, which closes the form by itself only when it is
        /// shown with ShowDialog, so its Click handler also calls Close.
        /// </summary>
        private void InitializeComponent()
        {
            this.imgRegBtn = new Button();
            this.cmdBx = new TextBox();
            this.sendBtn = new Button();
            this.groupBox1 = new GroupBox();
            this.debugChkBx = new CheckBox();
            this.settingsBtn = new Button();
            this.closeBtn = new Button();
            this.coarseRefineBtn = new Button();
            this.refineBtn = new Button();
            this.quietBtn = new Button();
            this.groupBox2 = new GroupBox();
            this.groupBox3 = new GroupBox();
            this.statisticsBtn = new Button();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.imgRegBtn.Font = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.imgRegBtn.Location = new Point(18, 171);
            this.imgRegBtn.Name = "imgRegBtn";
            this.imgRegBtn.Size = new Size(308, 31);
            this.imgRegBtn.TabIndex = 4;
            this.imgRegBtn.Text = "View &Image Registration (Crop Zone)";
            this.imgRegBtn.UseVisualStyleBackColor = true;
            this.imgRegBtn.Click += new EventHandler(this.imgRegBtn_Click);
            this.cmdBx.Location = new Point(6, 19);
            this.cmdBx.Name = "cmdBx";
            this.cmdBx.Size = new Size(227, 22);
            this.cmdBx.TabIndex = 0;
            this.cmdBx.KeyDown += new KeyEventHandler(this.cmdBx_KeyDown);
            this.sendBtn.Font = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.sendBtn.Location = new Point(239, 19);
            this.sendBtn.Name = "sendBtn";
            this.sendBtn.Size = new Size(75, 23);
            this.sendBtn.TabIndex = 1;
            this.sendBtn.Text = "S&end";
            this.sendBtn.UseVisualStyleBackColor = true;
            this.sendBtn.Click += new EventHandler(this.sendBtn_Click);
            this.groupBox1.Controls.Add(this.cmdBx);
            this.groupBox1.Controls.Add(this.sendBtn);
            this.groupBox1.Font = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.groupBox1.Location = new Point(12, 303);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(320, 57);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Command Prompt";
            this.debugChkBx.Appearance = Appearance.Button;
            this.debugChkBx.CheckAlign = ContentAlignment.MiddleCenter;
            this.debugChkBx.Font = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.debugChkBx.Location = new Point(18, 12);
            this.debugChkBx.Name = "debugChkBx";
            this.debugChkBx.Size = new Size(308, 31);
            this.debugChkBx.TabIndex = 3;
            this.debugChkBx.Text = "Show &Debug Terminal";
            this.debugChkBx.TextAlign = ContentAlignment.MiddleCenter;
            this.debugChkBx.UseVisualStyleBackColor = true;
            this.debugChkBx.CheckedChanged += new EventHandler(this.terminalChkBx_CheckedChanged);
            this.settingsBtn.Font = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.settingsBtn.Location = new Point(18, 134);
            this.settingsBtn.Name = "settingsBtn";
            this.settingsBtn.Size = new Size(308, 31);
            this.settingsBtn.TabIndex = 5;
            this.settingsBtn.Text = "View Detector &Settings";
            this.settingsBtn.UseVisualStyleBackColor = true;
            this.settingsBtn.Click += new EventHandler(this.settingsBtn_Click);
            this.closeBtn.DialogResult = DialogResult.Cancel;
            this.closeBtn.Font = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.closeBtn.Location = new Point(251, 365);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new Size(75, 24);
            this.closeBtn.TabIndex = 2;
            this.closeBtn.Text = "&Close";
            this.closeBtn.UseVisualStyleBackColor = true;
            this.closeBtn.Click += new EventHandler(this.closeBtn_Click);
            this.coarseRefineBtn.Font = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.coarseRefineBtn.Location = new Point(18, 219);
            this.coarseRefineBtn.Name = "coarseRefineBtn";
            this.coarseRefineBtn.Size = new Size(308, 31);
            this.coarseRefineBtn.TabIndex = 10;
            this.coarseRefineBtn.Text = "C&oarse Recalibrate (Unrefine)";
            this.coarseRefineBtn.UseVisualStyleBackColor = true;
            this.coarseRefineBtn.Click += new EventHandler(this.coarseRefineBtn_Click);
            this.refineBtn.Font = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.refineBtn.Location = new Point(18, 256);
            this.refineBtn.Name = "refineBtn";
            this.refineBtn.Size = new Size(308, 31);
            this.refineBtn.TabIndex = 11;
            this.refineBtn.Text = "&Fine Recalibrate (Refine)";
            this.refineBtn.UseVisualStyleBackColor = true;
            this.refineBtn.Click += new EventHandler(this.refineBtn_Click);
            this.quietBtn.Font = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.quietBtn.Location = new Point(18, 49);
            this.quietBtn.Name = "quietBtn";
            this.quietBtn.Size = new Size(308, 31);
            this.quietBtn.TabIndex = 12;
            this.quietBtn.Text = "&Quiet Diagnostics";
            this.quietBtn.UseVisualStyleBackColor = true;
            this.quietBtn.Click += new EventHandler(this.quietBtn_Click);
            this.groupBox2.Location = new Point(26, 86);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(300, 5);
            this.groupBox2.TabIndex = 13;
            this.groupBox2.TabStop = false;
            this.groupBox3.Location = new Point(26, 208);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(300, 5);
            this.groupBox3.TabIndex = 14;
            this.groupBox3.TabStop = false;
            this.statisticsBtn.Font = new Font("Calibri", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.statisticsBtn.Location = new Point(18, 97);
            this.statisticsBtn.Name = "statisticsBtn";
            this.statisticsBtn.Size = new Size(308, 31);
            this.statisticsBtn.TabIndex = 15;
            this.statisticsBtn.Text = "View Detector &Statistics";
            this.statisticsBtn.UseVisualStyleBackColor = true;
            this.statisticsBtn.Click += new EventHandler(this.statisticsBtn_Click);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(344, 397);
            base.Controls.Add(this.statisticsBtn);
            base.Controls.Add(this.groupBox3);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.quietBtn);
            base.Controls.Add(this.refineBtn);
            base.Controls.Add(this.coarseRefineBtn);
            base.Controls.Add(this.closeBtn);
            base.Controls.Add(this.settingsBtn);
            base.Controls.Add(this.debugChkBx);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.imgRegBtn);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmAdmin";
            base.ShowIcon = false;
            base.SizeGripStyle = SizeGripStyle.Hide;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Advanced Diagnostics";
            base.FormClosing += new FormClosingEventHandler(this.frmAdmin_FormClosing);
            base.FormClosed += new FormClosedEventHandler(this.frmAdmin_FormClosed);
            base.Load += new EventHandler(this.frmAdmin_Load);
            base.Click += new EventHandler(this.frmAdmin_Click);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            base.ResumeLayout(false);
        }

        private void frmAdmin_FormClosed(object sender, FormClosedEventArgs e)
        {
            this._frmView.HideAdminForm();
        }

        /// <summary>
        /// Runs on every close path, including the Close button, and always before FormClosed hides
        /// the panel.
        /// </summary>
        private void frmAdmin_FormClosing(object sender, FormClosingEventArgs e)
        {
            this._con.Send("ZDIAG\r");
        }

        private void frmAdmin_Load(object sender, EventArgs e)
        {
            this.cmdBx.Focus();
        }

        private void cmdBx_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData equals Keys.Return only when no modifier key is held, so Shift+Enter does
            // not send.
            if (e.KeyData == Keys.Return)
            {
                // PerformClick sends Enter through the same handler as the button, so both paths
                // append the carriage return, clear the box and refocus it.
                this.sendBtn.PerformClick();
            }
        }

        private void sendBtn_Click(object sender, EventArgs e)
        {
            // An input of "X" goes out as "X\r". An empty box still sends a bare "\r".
            this._con.Send(this.cmdBx.Text + "\r");
            // Clearing the box means pressing Enter again sends only a bare carriage return rather
            // than repeating the previous command.
            this.cmdBx.Text = "";
            this.cmdBx.Focus();
        }

        /// <summary>
        /// The checkbox is drawn as a toggle button, and its state is copied to
        /// DebugTerminalVisible.
        /// </summary>
        private void terminalChkBx_CheckedChanged(object sender, EventArgs e)
        {
            if (this.debugChkBx.Checked)
            {
                this._con.DebugTerminalVisible = true;
                // Focus is restored on both branches, so toggling the terminal does not leave
                // keyboard focus on the toggle button.
                this.cmdBx.Focus();
                return;
            }
            this._con.DebugTerminalVisible = false;
            this.cmdBx.Focus();
        }

        private void imgRegBtn_Click(object sender, EventArgs e)
        {
            // Reuses the view's menu handler directly; the sender and event arguments are passed
            // as null.
            this._frmView.cropZoneSetupToolStripMenuItem_Click(null, null);
            this.cmdBx.Focus();
        }

        private void settingsBtn_Click(object sender, EventArgs e)
        {
            // The Admin level is fixed here, so settings opened from this panel always open with
            // admin rights.
            this._frmView.ShowSettings(frmView.UserRights.Admin);
            this.cmdBx.Focus();
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void frmAdmin_Click(object sender, EventArgs e)
        {
            // Clicking an empty part of the panel, outside any control, puts the caret back in the
            // command box.
            this.cmdBx.Focus();
        }

        private void coarseRefineBtn_Click(object sender, EventArgs e)
        {
            // Unlike most other handlers, neither recalibration button returns focus to the
            // command box afterwards.
            this._frmView.Unrefine();
        }

        private void refineBtn_Click(object sender, EventArgs e)
        {
            this._frmView.Refine();
        }

        private void quietBtn_Click(object sender, EventArgs e)
        {
            // Unlike sendBtn, this goes through WaitForCommand and passes a caption along with the
            // command.
            this._con.WaitForCommand("QDIAG\r", "Quiet diag Mode");
        }

        private void statisticsBtn_Click(object sender, EventArgs e)
        {
            // Every click opens a new modeless stats window, so several can be open at once.
            frmStats f = new frmStats(this, this._con);
            f.Show();
        }
    }
}
