/*
 * The main window. It lists the detectors found by a search and connects to the chosen one. Search
 * asks for the connection type, runs ConnectionInitaliser's search for "PELNELIO" with a busy box
 * shown, and lists each detector as it is found; the search events arrive on the search thread and
 * are marshalled to this window. Connect (or a double-click) opens the link and hands it to a new
 * frmView, which hides this window while it runs. On first show the software update check runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Synobex.Comms;

namespace Synobex.PELNELIO
{
    public class frmStartup : Form
    {
        private const string SearchString = "PELNELIO";

        /// <summary>
        /// The initaliser of the last search; Connect uses its connection type.
        /// </summary>
        private ConnectionInitaliser Initaliser;

        /// <summary>
        /// EndSearch closes this box, so it must be assigned before any search event can arrive.
        /// </summary>
        private frmBusy SearchBusy;

        /// <summary>
        /// InitializeComponent never creates this container, so it stays null and Dispose skips it.
        /// </summary>
        private IContainer components = null;

        private PictureBox pictureBoxLogo;

        private Label labelDetectors;

        private ListBox listBoxDetectors;

        private Button buttonSearch;

        private Button buttonConnect;

        public frmStartup()
        {
            // The controls inherit this 12 pt font because none of them sets a font of its own.
            this.Font = new Font("Calibri", 12f, FontStyle.Regular);
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A double-click on the list runs the same handler as the Connect button.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxLogo = new PictureBox();
            this.labelDetectors = new Label();
            this.listBoxDetectors = new ListBox();
            this.buttonSearch = new Button();
            this.buttonConnect = new Button();
            ((ISupportInitialize)this.pictureBoxLogo).BeginInit();
            base.SuspendLayout();
            this.pictureBoxLogo.Image = Properties.Resources.SynobexLogo;
            this.pictureBoxLogo.Location = new Point(12, 12);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new Size(360, 97);
            this.pictureBoxLogo.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBoxLogo.TabStop = false;
            this.labelDetectors.AutoSize = true;
            this.labelDetectors.Location = new Point(12, 118);
            this.labelDetectors.Name = "labelDetectors";
            this.labelDetectors.Text = "Detectors found:";
            this.listBoxDetectors.Location = new Point(12, 142);
            this.listBoxDetectors.Name = "listBoxDetectors";
            this.listBoxDetectors.Size = new Size(360, 124);
            this.listBoxDetectors.TabIndex = 0;
            this.listBoxDetectors.DoubleClick += new EventHandler(this.buttonConnect_Click);
            this.buttonSearch.Location = new Point(12, 276);
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Size = new Size(175, 36);
            this.buttonSearch.TabIndex = 1;
            this.buttonSearch.Text = "&Search";
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new EventHandler(this.buttonSearch_Click);
            this.buttonConnect.Location = new Point(197, 276);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new Size(175, 36);
            this.buttonConnect.TabIndex = 2;
            this.buttonConnect.Text = "&Connect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new EventHandler(this.buttonConnect_Click);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(384, 324);
            base.Controls.Add(this.pictureBoxLogo);
            base.Controls.Add(this.labelDetectors);
            base.Controls.Add(this.listBoxDetectors);
            base.Controls.Add(this.buttonSearch);
            base.Controls.Add(this.buttonConnect);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.Name = "frmStartup";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "640 Synobex";
            base.Shown += new EventHandler(this.frmStartup_Shown);
            ((ISupportInitialize)this.pictureBoxLogo).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void frmStartup_Shown(object sender, EventArgs e)
        {
            // Runs on Shown instead of in the constructor, so the window is already visible when
            // the check starts.
            new Update(this).CheckForSoftwareUpdateThread();
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            frmConnectionType frmType = new frmConnectionType();
            // If the type dialog is cancelled, nothing changes: the list and the previous
            // Initaliser stay as they were.
            if (frmType.ShowDialog(this) != DialogResult.OK)
                return;

            // Clears the list before the new initaliser is set, so every listed detector belongs
            // to the search whose Initaliser Connect will use.
            listBoxDetectors.Items.Clear();
            Initaliser = new ConnectionInitaliser();
            Initaliser.ConnectionType = frmType.ConnectionType;
            // A cable reaches one detector, so the serial search stops at the first answer.
            Initaliser.SearchTerminateAfterFirstResult = (frmType.ConnectionType == ConnectionTypes.Serial);
            Initaliser.OnSearchFound += new ConnectionInitaliser.SearchFound_EventHandler(Initaliser_OnSearchFound);
            Initaliser.OnSearchComplete += new ConnectionInitaliser.SearchComplete_EventHandler(Initaliser_OnSearchComplete);
            Initaliser.OnSearchStopped += new ConnectionInitaliser.SearchStopped_EventHandler(Initaliser_OnSearchStopped);
            Initaliser.OnSearchError += new ConnectionInitaliser.SearchError_EventHandler(Initaliser_OnSearchError);

            // Disabling the window stops Search and Connect from being pressed during the search.
            // Each end path goes through EndSearch, which enables the window again.
            this.Enabled = false;
            SearchBusy = new frmBusy(this, this.Text, "Searching...");
            SearchBusy.Show(this);
            // Starts the search last, after the handlers are attached and SearchBusy is set, so no
            // event is missed and EndSearch always has a busy box to close.
            Initaliser.SearchStart(SearchString);
        }

        private void Initaliser_OnSearchFound(Detector NewDetector)
        {
            // BeginInvoke moves the list change onto the UI thread without blocking the search
            // thread.
            this.BeginInvoke((MethodInvoker)delegate { listBoxDetectors.Items.Add(NewDetector); });
        }

        private void Initaliser_OnSearchComplete()
        {
            this.BeginInvoke((MethodInvoker)delegate
            {
                if (listBoxDetectors.Items.Count == 0)
                    EndSearch("No detectors were found.");
                else
                {
                    // Selecting the first entry lets Connect work straight away. For example, a
                    // serial search that stops at its first answer leaves exactly one entry,
                    // already selected.
                    listBoxDetectors.SelectedIndex = 0;
                    EndSearch(null);
                }
            });
        }

        private void Initaliser_OnSearchStopped()
        {
            // The stopped event is always reported with this fixed serial-port message.
            this.BeginInvoke((MethodInvoker)delegate { EndSearch("No serial ports were found on this computer."); });
        }

        private void Initaliser_OnSearchError(Exception e)
        {
            this.BeginInvoke((MethodInvoker)delegate { EndSearch("Search failed: " + e.Message); });
        }

        /// <summary>
        /// Closes the busy box, re-enables the window and shows the message when there is one.
        /// </summary>
        private void EndSearch(string Message)
        {
            SearchBusy.Close();
            this.Enabled = true;
            // Focus brings the window forward again once the busy box has closed.
            this.Focus();
            if (Message != null)
                MessageBox.Show(this, Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            // The `as` cast gives null when nothing is selected, and that case shows the prompt
            // below.
            Detector detector = listBoxDetectors.SelectedItem as Detector;
            if (detector == null)
            {
                MessageBox.Show(this, "Search for a detector and select it first.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Connection con;
            try
            {
                // Initaliser is set here because only a search puts items in the list.
                con = Initaliser.Connect(detector);
            }
            catch (Exception ex)
            {
                // On failure this window stays as it is, so the user can try another detector or
                // search again.
                MessageBox.Show(this, "Unable to connect to " + detector.FriendlyName + ":" + Environment.NewLine + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Passes this window to frmView together with the open connection.
            new frmView(this, con).Show();
        }
    }
}
