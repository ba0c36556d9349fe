/*
 * Shows the product name and the program version, read from the running assembly, with an OK
 * button that closes the dialog.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Synobex.PELNELIO
{
    /// <summary>
    /// Escape and Enter both press OK, since it is both the accept and the cancel button, so a
    /// modal ShowDialog always returns DialogResult.OK.
    /// </summary>
    public class frmAbout : Form
    {
        private Label labelProduct;

        private Label labelVersion;

        private Button buttonOK;

        public frmAbout()
        {
            this.InitializeComponent();
            this.labelProduct.Text = Application.ProductName;
            // The assembly Version prints as dotted numbers, so the label reads, for example,
            // Version 1.2.0.0.
            this.labelVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        private void InitializeComponent()
        {
            this.labelProduct = new Label();
            this.labelVersion = new Label();
            this.buttonOK = new Button();
            base.SuspendLayout();
            this.labelProduct.Font = new Font("Calibri", 14f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.labelProduct.Location = new Point(12, 16);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.Size = new Size(276, 28);
            this.labelProduct.TabIndex = 1;
            this.labelProduct.TextAlign = ContentAlignment.MiddleCenter;
            this.labelProduct.UseMnemonic = false;
            this.labelVersion.Location = new Point(12, 48);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new Size(276, 24);
            this.labelVersion.TabIndex = 2;
            this.labelVersion.TextAlign = ContentAlignment.MiddleCenter;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(112, 84);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 28);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            base.AcceptButton = this.buttonOK;
            base.CancelButton = this.buttonOK;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(300, 124);
            base.Controls.Add(this.labelProduct);
            base.Controls.Add(this.labelVersion);
            base.Controls.Add(this.buttonOK);
            this.Font = new Font("Calibri", 11f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "frmAbout";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About";
            base.ResumeLayout(false);
        }
    }
}
