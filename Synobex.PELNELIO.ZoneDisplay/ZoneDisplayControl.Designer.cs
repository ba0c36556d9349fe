namespace Synobex.PELNELIO.ZoneDisplay
{
    partial class ZoneDisplayControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Timer timerZoneThrob;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerZoneThrob = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerZoneThrob
            // 
            this.timerZoneThrob.Interval = 1000;
            this.timerZoneThrob.Tick += new System.EventHandler(this.timerZoneThrob_Tick);
            // 
            // ZoneDisplayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "ZoneDisplayControl";
            this.Size = new System.Drawing.Size(240, 320);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ZoneDisplayControl_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ZoneDisplayControl_MouseMove);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ZoneDisplayControl_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ZoneDisplayControl_MouseUp);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
