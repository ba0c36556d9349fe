namespace Synobex.PELNELIO
{
    partial class frmSettings
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private int FirmwareVersion = 5;
        private System.Drawing.Size HotSpotSize = new System.Drawing.Size(28, 28);
        private System.Drawing.Point HotSpotLocation1 = new System.Drawing.Point(16, 53);
        private System.Drawing.Point HotSpotLocation2 = new System.Drawing.Point(175, 53);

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSettings));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tabPageAdvanced = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.textOnsetValue = new System.Windows.Forms.TextBox();
            this.textReleaseValue = new System.Windows.Forms.TextBox();
            this.textThreshValue = new System.Windows.Forms.TextBox();
            this.buttonOnsetDown = new System.Windows.Forms.Button();
            this.buttonOnsetUp = new System.Windows.Forms.Button();
            this.buttonReleaseDown = new System.Windows.Forms.Button();
            this.buttonReleaseUp = new System.Windows.Forms.Button();
            this.buttonThreshDown = new System.Windows.Forms.Button();
            this.buttonThreshUp = new System.Windows.Forms.Button();
            this.labelOnsetMs = new System.Windows.Forms.Label();
            this.labelOnset = new System.Windows.Forms.Label();
            this.labelThreshBlocks = new System.Windows.Forms.Label();
            this.labelReleaseMs = new System.Windows.Forms.Label();
            this.labelRelease = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelThresh = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.gbLED = new System.Windows.Forms.GroupBox();
            this.cbDayNight = new System.Windows.Forms.CheckBox();
            this.cbDay = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.textPresenceTimeValue = new System.Windows.Forms.TextBox();
            this.textHoldTimeValue = new System.Windows.Forms.TextBox();
            this.buttonPresenceTimeDown = new System.Windows.Forms.Button();
            this.buttonPresenceTimeUp = new System.Windows.Forms.Button();
            this.labelHoldTimeDown = new System.Windows.Forms.Button();
            this.buttonHoldTimeUp = new System.Windows.Forms.Button();
            this.labelPresenceTimeMinutes = new System.Windows.Forms.Label();
            this.labelPresenceTime = new System.Windows.Forms.Label();
            this.labelHoldTimeSeconds = new System.Windows.Forms.Label();
            this.labelHoldTime = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxASHMode = new System.Windows.Forms.CheckBox();
            this.checkBoxModeTemporal = new System.Windows.Forms.CheckBox();
            this.checkBoxModeVariance = new System.Windows.Forms.CheckBox();
            this.tabPageCamera = new System.Windows.Forms.TabPage();
            this.lblNewCam = new System.Windows.Forms.Label();
            this.lblCurrentCam = new System.Windows.Forms.Label();
            this.lblNewCamTitle = new System.Windows.Forms.Label();
            this.lblCurCamTitle = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.tabPageCameraOldFirmware = new System.Windows.Forms.TabPage();
            this.label6 = new System.Windows.Forms.Label();
            this.richTextBox2 = new System.Windows.Forms.RichTextBox();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.toolTipSettings = new System.Windows.Forms.ToolTip(this.components);
            this.tabPageAdvanced.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.gbLED.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPageCamera.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPageCameraOldFirmware.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.Controls.Add(this.groupBox3);
            resources.ApplyResources(this.tabPageAdvanced, "tabPageAdvanced");
            this.tabPageAdvanced.Name = "tabPageAdvanced";
            this.tabPageAdvanced.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.textOnsetValue);
            this.groupBox3.Controls.Add(this.textReleaseValue);
            this.groupBox3.Controls.Add(this.textThreshValue);
            this.groupBox3.Controls.Add(this.buttonOnsetDown);
            this.groupBox3.Controls.Add(this.buttonOnsetUp);
            this.groupBox3.Controls.Add(this.buttonReleaseDown);
            this.groupBox3.Controls.Add(this.buttonReleaseUp);
            this.groupBox3.Controls.Add(this.buttonThreshDown);
            this.groupBox3.Controls.Add(this.buttonThreshUp);
            this.groupBox3.Controls.Add(this.labelOnsetMs);
            this.groupBox3.Controls.Add(this.labelOnset);
            this.groupBox3.Controls.Add(this.labelThreshBlocks);
            this.groupBox3.Controls.Add(this.labelReleaseMs);
            this.groupBox3.Controls.Add(this.labelRelease);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.labelThresh);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // textOnsetValue
            // 
            resources.ApplyResources(this.textOnsetValue, "textOnsetValue");
            this.textOnsetValue.Name = "textOnsetValue";
            this.textOnsetValue.Leave += new System.EventHandler(this.textOnsetValue_Leave);
            // 
            // textReleaseValue
            // 
            resources.ApplyResources(this.textReleaseValue, "textReleaseValue");
            this.textReleaseValue.Name = "textReleaseValue";
            this.textReleaseValue.Leave += new System.EventHandler(this.textReleaseValue_Leave);
            // 
            // textThreshValue
            // 
            resources.ApplyResources(this.textThreshValue, "textThreshValue");
            this.textThreshValue.Name = "textThreshValue";
            this.textThreshValue.Leave += new System.EventHandler(this.textThreshValue_Leave);
            // 
            // buttonOnsetDown
            // 
            resources.ApplyResources(this.buttonOnsetDown, "buttonOnsetDown");
            this.buttonOnsetDown.Name = "buttonOnsetDown";
            this.buttonOnsetDown.UseVisualStyleBackColor = true;
            this.buttonOnsetDown.Click += new System.EventHandler(this.buttonOnsetDown_Click);
            // 
            // buttonOnsetUp
            // 
            resources.ApplyResources(this.buttonOnsetUp, "buttonOnsetUp");
            this.buttonOnsetUp.Name = "buttonOnsetUp";
            this.buttonOnsetUp.UseVisualStyleBackColor = true;
            this.buttonOnsetUp.Click += new System.EventHandler(this.buttonOnsetUp_Click);
            // 
            // buttonReleaseDown
            // 
            resources.ApplyResources(this.buttonReleaseDown, "buttonReleaseDown");
            this.buttonReleaseDown.Name = "buttonReleaseDown";
            this.buttonReleaseDown.UseVisualStyleBackColor = true;
            this.buttonReleaseDown.Click += new System.EventHandler(this.buttonReleaseDown_Click);
            // 
            // buttonReleaseUp
            // 
            resources.ApplyResources(this.buttonReleaseUp, "buttonReleaseUp");
            this.buttonReleaseUp.Name = "buttonReleaseUp";
            this.buttonReleaseUp.UseVisualStyleBackColor = true;
            this.buttonReleaseUp.Click += new System.EventHandler(this.buttonReleaseUp_Click);
            // 
            // buttonThreshDown
            // 
            resources.ApplyResources(this.buttonThreshDown, "buttonThreshDown");
            this.buttonThreshDown.Name = "buttonThreshDown";
            this.buttonThreshDown.UseVisualStyleBackColor = true;
            this.buttonThreshDown.Click += new System.EventHandler(this.buttonThreshDown_Click);
            // 
            // buttonThreshUp
            // 
            resources.ApplyResources(this.buttonThreshUp, "buttonThreshUp");
            this.buttonThreshUp.Name = "buttonThreshUp";
            this.buttonThreshUp.UseVisualStyleBackColor = true;
            this.buttonThreshUp.Click += new System.EventHandler(this.buttonThreshUp_Click);
            // 
            // labelOnsetMs
            // 
            resources.ApplyResources(this.labelOnsetMs, "labelOnsetMs");
            this.labelOnsetMs.Name = "labelOnsetMs";
            // 
            // labelOnset
            // 
            resources.ApplyResources(this.labelOnset, "labelOnset");
            this.labelOnset.Name = "labelOnset";
            // 
            // labelThreshBlocks
            // 
            resources.ApplyResources(this.labelThreshBlocks, "labelThreshBlocks");
            this.labelThreshBlocks.Name = "labelThreshBlocks";
            // 
            // labelReleaseMs
            // 
            resources.ApplyResources(this.labelReleaseMs, "labelReleaseMs");
            this.labelReleaseMs.Name = "labelReleaseMs";
            // 
            // labelRelease
            // 
            resources.ApplyResources(this.labelRelease, "labelRelease");
            this.labelRelease.Name = "labelRelease";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelThresh
            // 
            resources.ApplyResources(this.labelThresh, "labelThresh");
            this.labelThresh.Name = "labelThresh";
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageGeneral);
            this.tabControl.Controls.Add(this.tabPageCamera);
            this.tabControl.Controls.Add(this.tabPageCameraOldFirmware);
            this.tabControl.Controls.Add(this.tabPageAdvanced);
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.gbLED);
            this.tabPageGeneral.Controls.Add(this.groupBox2);
            this.tabPageGeneral.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // gbLED
            // 
            this.gbLED.Controls.Add(this.cbDayNight);
            this.gbLED.Controls.Add(this.cbDay);
            resources.ApplyResources(this.gbLED, "gbLED");
            this.gbLED.Name = "gbLED";
            this.gbLED.TabStop = false;
            // 
            // cbDayNight
            // 
            resources.ApplyResources(this.cbDayNight, "cbDayNight");
            this.cbDayNight.Name = "cbDayNight";
            this.cbDayNight.UseVisualStyleBackColor = true;
            this.cbDayNight.CheckedChanged += new System.EventHandler(this.cbDayNight_CheckedChanged);
            // 
            // cbDay
            // 
            resources.ApplyResources(this.cbDay, "cbDay");
            this.cbDay.Name = "cbDay";
            this.cbDay.UseVisualStyleBackColor = true;
            this.cbDay.CheckedChanged += new System.EventHandler(this.cbDay_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.textPresenceTimeValue);
            this.groupBox2.Controls.Add(this.textHoldTimeValue);
            this.groupBox2.Controls.Add(this.buttonPresenceTimeDown);
            this.groupBox2.Controls.Add(this.buttonHoldTimeUp);
            this.groupBox2.Controls.Add(this.labelHoldTimeDown);
            this.groupBox2.Controls.Add(this.buttonPresenceTimeUp);
            this.groupBox2.Controls.Add(this.labelPresenceTimeMinutes);
            this.groupBox2.Controls.Add(this.labelPresenceTime);
            this.groupBox2.Controls.Add(this.labelHoldTimeSeconds);
            this.groupBox2.Controls.Add(this.labelHoldTime);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // textPresenceTimeValue
            // 
            resources.ApplyResources(this.textPresenceTimeValue, "textPresenceTimeValue");
            this.textPresenceTimeValue.Name = "textPresenceTimeValue";
            this.textPresenceTimeValue.Leave += new System.EventHandler(this.textPresenceTimeValue_Leave);
            // 
            // textHoldTimeValue
            // 
            resources.ApplyResources(this.textHoldTimeValue, "textHoldTimeValue");
            this.textHoldTimeValue.Name = "textHoldTimeValue";
            this.textHoldTimeValue.Leave += new System.EventHandler(this.textHoldTimeValue_Leave);
            // 
            // buttonPresenceTimeDown
            // 
            resources.ApplyResources(this.buttonPresenceTimeDown, "buttonPresenceTimeDown");
            this.buttonPresenceTimeDown.Name = "buttonPresenceTimeDown";
            this.buttonPresenceTimeDown.UseVisualStyleBackColor = true;
            this.buttonPresenceTimeDown.Click += new System.EventHandler(this.buttonPresenceTimeDown_Click);
            // 
            // buttonPresenceTimeUp
            // 
            resources.ApplyResources(this.buttonPresenceTimeUp, "buttonPresenceTimeUp");
            this.buttonPresenceTimeUp.Name = "buttonPresenceTimeUp";
            this.buttonPresenceTimeUp.UseVisualStyleBackColor = true;
            this.buttonPresenceTimeUp.Click += new System.EventHandler(this.buttonPresenceTimeUp_Click);
            // 
            // labelHoldTimeDown
            // 
            resources.ApplyResources(this.labelHoldTimeDown, "labelHoldTimeDown");
            this.labelHoldTimeDown.Name = "labelHoldTimeDown";
            this.labelHoldTimeDown.UseVisualStyleBackColor = true;
            this.labelHoldTimeDown.Click += new System.EventHandler(this.labelHoldTimeDown_Click);
            // 
            // buttonHoldTimeUp
            // 
            resources.ApplyResources(this.buttonHoldTimeUp, "buttonHoldTimeUp");
            this.buttonHoldTimeUp.Name = "buttonHoldTimeUp";
            this.buttonHoldTimeUp.UseVisualStyleBackColor = true;
            this.buttonHoldTimeUp.Click += new System.EventHandler(this.buttonHoldTimeUp_Click);
            // 
            // labelPresenceTimeMinutes
            // 
            resources.ApplyResources(this.labelPresenceTimeMinutes, "labelPresenceTimeMinutes");
            this.labelPresenceTimeMinutes.Name = "labelPresenceTimeMinutes";
            // 
            // labelPresenceTime
            // 
            resources.ApplyResources(this.labelPresenceTime, "labelPresenceTime");
            this.labelPresenceTime.Name = "labelPresenceTime";
            // 
            // labelHoldTimeSeconds
            // 
            resources.ApplyResources(this.labelHoldTimeSeconds, "labelHoldTimeSeconds");
            this.labelHoldTimeSeconds.Name = "labelHoldTimeSeconds";
            // 
            // labelHoldTime
            // 
            resources.ApplyResources(this.labelHoldTime, "labelHoldTime");
            this.labelHoldTime.Name = "labelHoldTime";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxASHMode);
            this.groupBox1.Controls.Add(this.checkBoxModeTemporal);
            this.groupBox1.Controls.Add(this.checkBoxModeVariance);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // checkBoxASHMode
            // 
            resources.ApplyResources(this.checkBoxASHMode, "checkBoxASHMode");
            this.checkBoxASHMode.Name = "checkBoxASHMode";
            this.toolTipSettings.SetToolTip(this.checkBoxASHMode, resources.GetString("checkBoxASHMode.ToolTip"));
            this.checkBoxASHMode.UseVisualStyleBackColor = true;
            // 
            // checkBoxModeTemporal
            // 
            resources.ApplyResources(this.checkBoxModeTemporal, "checkBoxModeTemporal");
            this.checkBoxModeTemporal.Name = "checkBoxModeTemporal";
            this.toolTipSettings.SetToolTip(this.checkBoxModeTemporal, resources.GetString("checkBoxModeTemporal.ToolTip"));
            this.checkBoxModeTemporal.UseVisualStyleBackColor = true;
            this.checkBoxModeTemporal.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxModeTemporal_MouseClick);
            // 
            // checkBoxModeVariance
            // 
            resources.ApplyResources(this.checkBoxModeVariance, "checkBoxModeVariance");
            this.checkBoxModeVariance.Name = "checkBoxModeVariance";
            this.toolTipSettings.SetToolTip(this.checkBoxModeVariance, resources.GetString("checkBoxModeVariance.ToolTip"));
            this.checkBoxModeVariance.UseVisualStyleBackColor = true;
            this.checkBoxModeVariance.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxModeVariance_MouseClick);
            // 
            // tabPageCamera
            // 
            this.tabPageCamera.Controls.Add(this.lblNewCam);
            this.tabPageCamera.Controls.Add(this.lblCurrentCam);
            this.tabPageCamera.Controls.Add(this.lblNewCamTitle);
            this.tabPageCamera.Controls.Add(this.lblCurCamTitle);
            this.tabPageCamera.Controls.Add(this.label2);
            this.tabPageCamera.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.tabPageCamera, "tabPageCamera");
            this.tabPageCamera.Name = "tabPageCamera";
            this.tabPageCamera.UseVisualStyleBackColor = true;
            // 
            // lblNewCam
            // 
            resources.ApplyResources(this.lblNewCam, "lblNewCam");
            this.lblNewCam.Name = "lblNewCam";
            // 
            // lblCurrentCam
            // 
            resources.ApplyResources(this.lblCurrentCam, "lblCurrentCam");
            this.lblCurrentCam.Name = "lblCurrentCam";
            // 
            // lblNewCamTitle
            // 
            resources.ApplyResources(this.lblNewCamTitle, "lblNewCamTitle");
            this.lblNewCamTitle.Name = "lblNewCamTitle";
            // 
            // lblCurCamTitle
            // 
            resources.ApplyResources(this.lblCurCamTitle, "lblCurCamTitle");
            this.lblCurCamTitle.Name = "lblCurCamTitle";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Synobex.PELNELIO.Properties.Resources._640Face;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseClick);
            this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            // 
            // tabPageCameraOldFirmware
            // 
            this.tabPageCameraOldFirmware.Controls.Add(this.label6);
            this.tabPageCameraOldFirmware.Controls.Add(this.richTextBox2);
            this.tabPageCameraOldFirmware.Controls.Add(this.richTextBox1);
            this.tabPageCameraOldFirmware.Controls.Add(this.label5);
            resources.ApplyResources(this.tabPageCameraOldFirmware, "tabPageCameraOldFirmware");
            this.tabPageCameraOldFirmware.Name = "tabPageCameraOldFirmware";
            this.tabPageCameraOldFirmware.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // richTextBox2
            // 
            this.richTextBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.richTextBox2, "richTextBox2");
            this.richTextBox2.Name = "richTextBox2";
            // 
            // richTextBox1
            // 
            this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.Name = "richTextBox1";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.Black;
            this.label5.Name = "label5";
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            resources.ApplyResources(this.checkBox2, "checkBox2");
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.UseVisualStyleBackColor = true;
            // 
            // checkBox3
            // 
            resources.ApplyResources(this.checkBox3, "checkBox3");
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // toolTipSettings
            // 
            this.toolTipSettings.AutomaticDelay = 200;
            this.toolTipSettings.AutoPopDelay = 10000;
            this.toolTipSettings.InitialDelay = 200;
            this.toolTipSettings.ReshowDelay = 40;
            // 
            // frmSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.frmSettings_Load);
            this.tabPageAdvanced.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.gbLED.ResumeLayout(false);
            this.gbLED.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPageCamera.ResumeLayout(false);
            this.tabPageCamera.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPageCameraOldFirmware.ResumeLayout(false);
            this.tabPageCameraOldFirmware.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TabPage tabPageAdvanced;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelThresh;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.Label labelReleaseMs;
        private System.Windows.Forms.Label labelRelease;
        private System.Windows.Forms.Label labelOnsetMs;
        private System.Windows.Forms.Label labelOnset;
        private System.Windows.Forms.Label labelThreshBlocks;
        private System.Windows.Forms.ToolTip toolTipSettings;
        private System.Windows.Forms.TabPage tabPageCamera;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblNewCamTitle;
        private System.Windows.Forms.Label lblCurCamTitle;
        private System.Windows.Forms.Label lblNewCam;
        private System.Windows.Forms.Label lblCurrentCam;
        private System.Windows.Forms.TabPage tabPageCameraOldFirmware;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RichTextBox richTextBox2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button buttonOnsetDown;
        private System.Windows.Forms.Button buttonOnsetUp;
        private System.Windows.Forms.Button buttonReleaseDown;
        private System.Windows.Forms.Button buttonReleaseUp;
        private System.Windows.Forms.Button buttonThreshDown;
        private System.Windows.Forms.Button buttonThreshUp;
        private System.Windows.Forms.TextBox textThreshValue;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.GroupBox gbLED;
        private System.Windows.Forms.CheckBox cbDayNight;
        private System.Windows.Forms.CheckBox cbDay;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox textPresenceTimeValue;
        private System.Windows.Forms.TextBox textHoldTimeValue;
        private System.Windows.Forms.Button buttonPresenceTimeDown;
        private System.Windows.Forms.Button buttonPresenceTimeUp;
        private System.Windows.Forms.Button labelHoldTimeDown;
        private System.Windows.Forms.Button buttonHoldTimeUp;
        private System.Windows.Forms.Label labelPresenceTimeMinutes;
        private System.Windows.Forms.Label labelPresenceTime;
        private System.Windows.Forms.Label labelHoldTimeSeconds;
        private System.Windows.Forms.Label labelHoldTime;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBoxASHMode;
        private System.Windows.Forms.CheckBox checkBoxModeTemporal;
        private System.Windows.Forms.CheckBox checkBoxModeVariance;
        private System.Windows.Forms.TextBox textReleaseValue;
        private System.Windows.Forms.TextBox textOnsetValue;
    }
}
