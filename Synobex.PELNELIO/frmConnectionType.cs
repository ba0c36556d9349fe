/*
 * Asks the user to choose between a Bluetooth and a cable connection in a modal dialog. Each
 * button's Click handler records its choice in _ConnectionType. Both buttons carry
 * DialogResult.OK, so the dialog closes right after the click, and a caller using ShowDialog reads
 * the choice from ConnectionType once it returns. Texts and layout come from the form's resources
 * in InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Synobex.PELNELIO {
    /// <summary>
    /// Summary description for frmConnectionType.
    /// </summary>
    public class frmConnectionType : System.Windows.Forms.Form {

        #region Variables

        /// <summary>
        /// Written only by the two button handlers. If the dialog is closed another way, such as
        /// from the title bar, it keeps the enum's default value, and ConnectionType returns that
        /// even though no button was pressed.
        /// </summary>
        private Comms.ConnectionTypes _ConnectionType;
        /// <summary>
        /// Disposed in Dispose when not null; InitializeComponent never assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelConnectionType;
        private System.Windows.Forms.Button buttonBluetooth;
        private System.Windows.Forms.Button buttonCable;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the connection type selected.
        /// </summary>
        public Comms.ConnectionTypes ConnectionType {
            get { return _ConnectionType; }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public frmConnectionType() {
            // Creates the controls and wires both Click handlers, so it must run before the form
            // is shown.
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Initialise the form.
        /// </summary>
        private void frmConnectionType_Load(object sender, System.EventArgs e) {
        }

        /// <summary>
        /// Process the Bluetooth button click event.
        /// </summary>
        private void buttonBluetooth_Click(object sender, System.EventArgs e) {
            // Set while the click is handled, so the choice is in place by the time ShowDialog
            // returns OK.
            _ConnectionType = Comms.ConnectionTypes.Bluetooth;
        }

        /// <summary>
        /// Process the Cable button click event.
        /// </summary>
        private void buttonCable_Click(object sender, System.EventArgs e) {
            // Same timing as the Bluetooth handler.
            _ConnectionType = Comms.ConnectionTypes.Serial;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Owned components are released only on an explicit Dispose, not on the finalizer
            // path.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConnectionType));
            this.labelConnectionType = new System.Windows.Forms.Label();
            this.buttonBluetooth = new System.Windows.Forms.Button();
            this.buttonCable = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelConnectionType
            // 
            resources.ApplyResources(this.labelConnectionType, "labelConnectionType");
            this.labelConnectionType.Name = "labelConnectionType";
            // 
            // buttonBluetooth
            // 
            resources.ApplyResources(this.buttonBluetooth, "buttonBluetooth");
            this.buttonBluetooth.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonBluetooth.Name = "buttonBluetooth";
            this.buttonBluetooth.UseVisualStyleBackColor = true;
            this.buttonBluetooth.Click += new System.EventHandler(this.buttonBluetooth_Click);
            // 
            // buttonCable
            // 
            resources.ApplyResources(this.buttonCable, "buttonCable");
            this.buttonCable.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonCable.Name = "buttonCable";
            this.buttonCable.UseVisualStyleBackColor = true;
            this.buttonCable.Click += new System.EventHandler(this.buttonCable_Click);
            // 
            // frmConnectionType
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.buttonCable);
            this.Controls.Add(this.buttonBluetooth);
            this.Controls.Add(this.labelConnectionType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmConnectionType";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.frmConnectionType_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        #endregion

        #endregion
    }

}
