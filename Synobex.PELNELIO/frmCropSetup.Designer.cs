namespace Synobex.PELNELIO
{
    partial class frmCropSetup
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCropSetup));
            this.groupBoxCamera1 = new System.Windows.Forms.GroupBox();
            this.zoneDisplayControl_Camera1 = new Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl();
            this.groupBoxCamera2 = new System.Windows.Forms.GroupBox();
            this.zoneDisplayControl_Camera2 = new Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonRefreshImages = new System.Windows.Forms.Button();
            this.groupBoxCamera1.SuspendLayout();
            this.groupBoxCamera2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxCamera1
            // 
            this.groupBoxCamera1.Controls.Add(this.zoneDisplayControl_Camera1);
            resources.ApplyResources(this.groupBoxCamera1, "groupBoxCamera1");
            this.groupBoxCamera1.Name = "groupBoxCamera1";
            this.groupBoxCamera1.TabStop = false;
            // 
            // zoneDisplayControl_Camera1
            // 
            this.zoneDisplayControl_Camera1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.zoneDisplayControl_Camera1.Cursor = System.Windows.Forms.Cursors.Cross;
            resources.ApplyResources(this.zoneDisplayControl_Camera1, "zoneDisplayControl_Camera1");
            this.zoneDisplayControl_Camera1.Name = "zoneDisplayControl_Camera1";
            this.zoneDisplayControl_Camera1.ZoneBrushSize = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.BrushSize.Small;
            this.zoneDisplayControl_Camera1.ZoneEditMode = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.EditMode.Points;
            this.zoneDisplayControl_Camera1.ZoneImage = null;
            this.zoneDisplayControl_Camera1.ZoneInDetect = false;
            this.zoneDisplayControl_Camera1.ZonePoint_A = new System.Drawing.Point(100, 100);
            this.zoneDisplayControl_Camera1.ZonePoint_B = new System.Drawing.Point(200, 100);
            this.zoneDisplayControl_Camera1.ZonePoint_C = new System.Drawing.Point(200, 200);
            this.zoneDisplayControl_Camera1.ZonePoint_D = new System.Drawing.Point(100, 200);
            this.zoneDisplayControl_Camera1.ZonePoints = new System.Drawing.Point[] {
        new System.Drawing.Point(100, 100),
        new System.Drawing.Point(200, 100),
        new System.Drawing.Point(200, 200),
        new System.Drawing.Point(100, 200)};
            this.zoneDisplayControl_Camera1.ZoneSetupMode = true;
            this.zoneDisplayControl_Camera1.ZoneSetupType = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.ZoneType.ImageRegistration;
            this.zoneDisplayControl_Camera1.ZoneShowDetectBlocks = false;
            this.zoneDisplayControl_Camera1.ZoneSize = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.ZoneSizes.Double;
            this.zoneDisplayControl_Camera1.ZoneThrobbingInterval = 1000;
            // 
            // groupBoxCamera2
            // 
            resources.ApplyResources(this.groupBoxCamera2, "groupBoxCamera2");
            this.groupBoxCamera2.Controls.Add(this.zoneDisplayControl_Camera2);
            this.groupBoxCamera2.Name = "groupBoxCamera2";
            this.groupBoxCamera2.TabStop = false;
            // 
            // zoneDisplayControl_Camera2
            // 
            this.zoneDisplayControl_Camera2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.zoneDisplayControl_Camera2.Cursor = System.Windows.Forms.Cursors.Cross;
            resources.ApplyResources(this.zoneDisplayControl_Camera2, "zoneDisplayControl_Camera2");
            this.zoneDisplayControl_Camera2.Name = "zoneDisplayControl_Camera2";
            this.zoneDisplayControl_Camera2.ZoneBrushSize = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.BrushSize.Small;
            this.zoneDisplayControl_Camera2.ZoneEditMode = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.EditMode.Points;
            this.zoneDisplayControl_Camera2.ZoneImage = null;
            this.zoneDisplayControl_Camera2.ZoneInDetect = false;
            this.zoneDisplayControl_Camera2.ZonePoint_A = new System.Drawing.Point(100, 100);
            this.zoneDisplayControl_Camera2.ZonePoint_B = new System.Drawing.Point(200, 100);
            this.zoneDisplayControl_Camera2.ZonePoint_C = new System.Drawing.Point(200, 200);
            this.zoneDisplayControl_Camera2.ZonePoint_D = new System.Drawing.Point(100, 200);
            this.zoneDisplayControl_Camera2.ZonePoints = new System.Drawing.Point[] {
        new System.Drawing.Point(100, 100),
        new System.Drawing.Point(200, 100),
        new System.Drawing.Point(200, 200),
        new System.Drawing.Point(100, 200)};
            this.zoneDisplayControl_Camera2.ZoneSetupMode = true;
            this.zoneDisplayControl_Camera2.ZoneSetupType = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.ZoneType.ImageRegistration;
            this.zoneDisplayControl_Camera2.ZoneShowDetectBlocks = false;
            this.zoneDisplayControl_Camera2.ZoneSize = Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl.ZoneSizes.Double;
            this.zoneDisplayControl_Camera2.ZoneThrobbingInterval = 1000;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonRefreshImages
            // 
            resources.ApplyResources(this.buttonRefreshImages, "buttonRefreshImages");
            this.buttonRefreshImages.Name = "buttonRefreshImages";
            this.buttonRefreshImages.UseVisualStyleBackColor = true;
            this.buttonRefreshImages.Click += new System.EventHandler(this.buttonRefreshImages_Click);
            // 
            // frmCropSetup
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonRefreshImages);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBoxCamera2);
            this.Controls.Add(this.groupBoxCamera1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmCropSetup";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.frmCropSetup_Load);
            this.groupBoxCamera1.ResumeLayout(false);
            this.groupBoxCamera2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxCamera1;
        private Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl zoneDisplayControl_Camera1;
        private System.Windows.Forms.GroupBox groupBoxCamera2;
        private Synobex.PELNELIO.ZoneDisplay.ZoneDisplayControl zoneDisplayControl_Camera2;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonRefreshImages;
    }
}
