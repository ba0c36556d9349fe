/*
 * Shows a small fixed tool window with a spinner image and a message, placed over the middle of
 * the form it is given. The constructor keeps that form, builds the controls and then applies the
 * title and message it was passed. MessageText and TitleText write straight through to the label
 * and caption, so callers can change the text while the box is showing. Load centres the box on
 * the kept form, and both closing events hand focus back to it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Synobex.PELNELIO
{
    public class frmBusy : Form
    {
        private IContainer components = null;

        private PictureBox pictureBoxSpinner;

        public Label labelMessage;

        /// <summary>
        /// Needed by Load for centring and by the close handlers for refocusing; a null value makes
        /// Load throw.
        /// </summary>
        private Form _ParentForm;

        public string MessageText
        {
            get
            {
                return this.labelMessage.Text;
            }
            set
            {
                this.labelMessage.Text = value;
            }
        }

        public string TitleText
        {
            get
            {
                return this.Text;
            }
            set
            {
                this.Text = value;
            }
        }

        public frmBusy(Form ParentForm, string Title, string MessageText)
        {
            this._ParentForm = ParentForm;
            this.Font = new Font("Calibri", 12f, FontStyle.Regular);
            this.InitializeComponent();
            // Applied after InitializeComponent, which sets the defaults "Busy" and "Please
            // Wait..." and would otherwise overwrite the caller's text.
            this.Text = Title;
            this.labelMessage.Text = MessageText;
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmBusy));
            this.labelMessage = new Label();
            this.pictureBoxSpinner = new PictureBox();
            ((ISupportInitialize)this.pictureBoxSpinner).BeginInit();
            base.SuspendLayout();
            this.labelMessage.Font = new Font("Calibri", 20.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelMessage.Location = new Point(0, 62);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new Size(194, 85);
            this.labelMessage.TabIndex = 1;
            this.labelMessage.Text = "Please Wait...";
            this.labelMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.labelMessage.UseMnemonic = false;
            this.pictureBoxSpinner.Image = (Image)resources.GetObject("pictureBoxSpinner.Image");
            this.pictureBoxSpinner.Location = new Point(73, 13);
            this.pictureBoxSpinner.Name = "pictureBoxSpinner";
            this.pictureBoxSpinner.Size = new Size(48, 48);
            this.pictureBoxSpinner.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBoxSpinner.TabIndex = 0;
            this.pictureBoxSpinner.TabStop = false;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.BackColor = SystemColors.Control;
            base.ClientSize = new Size(194, 156);
            base.ControlBox = false;
            base.Controls.Add(this.labelMessage);
            base.Controls.Add(this.pictureBoxSpinner);
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmBusy";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.SizeGripStyle = SizeGripStyle.Hide;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Busy";
            base.Load += new EventHandler(this.frmBusy_Load);
            base.FormClosed += new FormClosedEventHandler(this.frmBusy_FormClosed);
            base.FormClosing += new FormClosingEventHandler(this.frmBusy_FormClosing);
            ((ISupportInitialize)this.pictureBoxSpinner).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void frmBusy_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Any exception is swallowed, so a disposed or missing parent cannot stop the box from
            // closing.
            try
            {
                this._ParentForm.Focus();
            }
            catch
            {
            }
        }

        private void frmBusy_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this._ParentForm.Focus();
            }
            catch
            {
            }
        }

        private void frmBusy_Load(object sender, EventArgs e)
        {
            // Centring is done by hand because CenterParent is only honoured by ShowDialog. For
            // example, a parent at Top 100 with Height 600 and a box of Height 190 gives 100 +
            // (300 - 95) = 305.
            base.Top = this._ParentForm.Top + (this._ParentForm.Height / 2 - base.Height / 2);
            base.Left = this._ParentForm.Left + (this._ParentForm.Width / 2 - base.Width / 2);
        }
    }
}
