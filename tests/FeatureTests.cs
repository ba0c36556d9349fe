/*
 * Runs each feature end to end through the program's own forms against the detector served by the
 * shared StandIns fixture. Private handlers are called by reflection, and modal windows are
 * answered by ModalAnswer. The constructor sets the detector back to its starting modes and
 * thresholds before every test, and tests that change other detector values set them back at their
 * end. detector.Ask sends a command straight to the detector and gives the reply line matching its
 * second argument, which lets each test check what the program wrote. Pump and PumpUntil keep the
 * WinForms message loop running while a test waits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Synobex.Comms;
using Synobex.PELNELIO;
using Synobex.PELNELIO.ZoneDisplay;
using Xunit;

namespace Synobex.Tests
{
    /// <summary>
    /// One test per feature, run through the program's own windows against the detector stand-in.
    /// </summary>
    [Collection("StandIns")]
    public class FeatureTests
    {
        private readonly StandIns detector;

        public FeatureTests(StandIns standIns)
        {
            detector = standIns;
            // Each test starts from the detector's Enhanced mode with its default thresholds.
            string[] settings = { "VMODE 1", "VMODE 1", "TMODE 0", "TMODE 0", "EMODE 1", "EMODE 1", "THRESH 8", "Threshold value 8", "RELEASE 4", "Release value 4" };
            // Pairs of command and expected reply; a missing reply fails the test before it
            // starts.
            for (int i = 0; i < settings.Length; i += 2)
                Assert.NotNull(detector.Ask(settings[i] + "\r", settings[i + 1]));
        }

        /// <summary>
        /// Runs milliseconds / 20 rounds of 20 ms with the message loop pumped, so the UI thread's
        /// timers and invokes run meanwhile; e.g. 500 gives 25 rounds, and under 20 does nothing.
        /// </summary>
        private static void Pump(int milliseconds)
        {
            for (int i = 0; i < milliseconds / 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Checks the condition before each round and once more at the end, so it returns the
        /// condition's value when time runs out; 3000 ms allows at most 150 rounds.
        /// </summary>
        private static bool PumpUntil(Func<bool> condition, int milliseconds)
        {
            for (int i = 0; i < milliseconds / 20 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        /// <summary>
        /// Opens the connected view as the startup window does and waits for its load.
        /// </summary>
        private frmView OpenView(out Connection con)
        {
            con = detector.Connect();
            // The new frmStartup is the window the view shows again on disconnect.
            frmView view = new frmView(new frmStartup(), con);
            view.Show();
            return view;
        }

        private static ZoneDisplayControl Zone(frmView view)
        {
            return Reflect.Get<ZoneDisplayControl>(view, "zoneDisplayControl");
        }

        /// <summary>
        /// Counts, as image downloads run, the bytes of the whole blocks that each image size needs
        /// ([0]) and the bytes received ([1]): the detector sends whole blocks, so a block asked
        /// for past the image shows as a difference.
        /// </summary>
        private static int[] CountImageBytes(Connection con)
        {
            int[] bytes = new int[2];
            // The hex size in each JPEGCOMPRESSCAMERA line is rounded up to whole 1024-byte
            // blocks: 0x1001 = 4097 gives (4097 + 1023) / 1024 = 5 blocks, 5120 bytes. Each image
            // in a run adds its own total.
            con.OnReceivedCommand += line => { if (line.StartsWith("JPEGCOMPRESSCAMERA")) bytes[0] += (Convert.ToInt32(line.Split(' ')[1], 16) + 1023) / 1024 * 1024; };
            // Every received byte counts, so the two totals match only when image blocks are the
            // only binary traffic while the handlers are attached.
            con.OnReceivedBytes += data => bytes[1] += data.Length;
            return bytes;
        }

        private string Row(int row)
        {
            // The reply "GETZONEROW r <hex>" split on spaces gives the row's 10 hex digits at [2],
            // one bit per column with column 0 lowest.
            return detector.Ask("GETZONEROW " + row + "\r", "GETZONEROW " + row).Split(' ')[2];
        }

        [Fact]
        public void SerialSearchFindsTheDetectorOnItsPtyOnly()
        {
            // A second pty whose far end only echoes answers otherwise and must not be listed.
            using (System.Diagnostics.Process echo = StandIns.Start("socat", "PTY,link=/dev/ttyUSB8,raw,echo=0 EXEC:cat"))
            {
                // socat makes the link some time after it starts, so this waits up to 3 s for it.
                PumpUntil(() => File.Exists("/dev/ttyUSB8"), 3000);
                Assert.Contains("/dev/ttyUSB8", System.IO.Ports.SerialPort.GetPortNames());
                ConnectionInitaliser initaliser = new ConnectionInitaliser();
                initaliser.ConnectionType = ConnectionTypes.Serial;
                bool complete = false;
                initaliser.OnSearchComplete += delegate { complete = true; };
                initaliser.SearchStart("PELNELIO");
                Assert.True(PumpUntil(() => complete, 60000));
                // The echo pty is stopped only after the search has finished, so every pass saw
                // it.
                StandIns.Stop(echo);

                // Without stopping at the first result a later pass may list the same port again.
                Assert.NotEmpty(initaliser.Detectors);
                Assert.All(initaliser.Detectors, found => Assert.Equal(StandIns.Pty, found.ConnectionInfo));
                Connection con = initaliser.Connect(initaliser.Detectors[0]);
                // A firmware version answer to WELNONEX shows the listed port reaches a live
                // detector.
                Assert.NotNull(con.WaitForCommand("WELNONEX\r", "Firmware Version"));
                con.Close();
            }
        }

        [Fact]
        public void EndingASerialSearchEarlyCompletesItOnceAndStopsItsTimer()
        {
            // With the detector's pty as the default port, a result can arrive quickly and
            // SearchEnd is then called on a search that has found something.
            new Settings().SetSetting("Default_Com_Port", StandIns.Pty);
            ConnectionInitaliser initaliser = new ConnectionInitaliser();
            initaliser.ConnectionType = ConnectionTypes.Serial;
            int completed = 0;
            bool found = false;
            initaliser.OnSearchComplete += delegate { completed++; };
            initaliser.OnSearchFound += delegate { found = true; };
            initaliser.SearchStart("PELNELIO");
            Assert.True(PumpUntil(() => found, 30000));
            initaliser.SearchEnd();
            // TimeoutTimer is a private Thread of the private SearchClass object; it must have
            // ended within 3 s of SearchEnd.
            Thread timer = Reflect.Get<Thread>(Reflect.Get<object>(initaliser, "SearchClass"), "TimeoutTimer");
            Assert.True(PumpUntil(() => !timer.IsAlive, 3000));
            // An extra second of pumping gives any late second completion time to arrive, which
            // the count of one would catch.
            Pump(1000);
            Assert.Equal(1, completed);
        }

        [Fact]
        public void BluetoothNameThatCannotBeReadKeepsTheScanNameAndClosesEachTry()
        {
            // A device that takes the link and never answers, counting the links it holds open.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // open counts links held at the moment and most records the highest count; each link's
            // thread reads until the client closes it, then decrements open.
            int open = 0, most = 0;
            new Thread(delegate ()
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        most = Math.Max(most, Interlocked.Increment(ref open));
                        new Thread(delegate ()
                        {
                            try
                            {
                                while (client.GetStream().Read(new byte[256], 0, 256) > 0) { }
                            }
                            catch (IOException) { }
                            Interlocked.Decrement(ref open);
                        }) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
            }) { IsBackground = true }.Start();
            string devices = Environment.GetEnvironmentVariable("SYNOBEX_BLUETOOTH");
            // The only device the Bluetooth stub will discover is this silent listener.
            Environment.SetEnvironmentVariable("SYNOBEX_BLUETOOTH", "PELNELIO-MUTE=127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            int tries = 0;
            try
            {
                ConnectionInitaliser initaliser = new ConnectionInitaliser();
                initaliser.ConnectionType = ConnectionTypes.Bluetooth;
                bool complete = false;
                initaliser.OnSearchComplete += delegate { complete = true; };
                // The Retry answer's condition is true only on its first check, and tries counts
                // the checks, so two means one Retry and then Cancel.
                using (new ModalAnswer().Answer("AT mode", "Retry", form => tries++ == 0).Answer("AT mode", "Cancel"))
                {
                    initaliser.SearchStart("PELNELIO");
                    Assert.True(PumpUntil(() => complete, 60000));
                }
                Assert.Equal(2, tries);
                // The name could not be read from the device, so the listed name is the one
                // discovery returned.
                Assert.Equal("PELNELIO-MUTE", initaliser.Detectors[0].FriendlyName);
                Assert.True(PumpUntil(() => open == 0, 3000));
                // Each try must close its link before the next opens: never more than one open at
                // once, and none left open at the end.
                Assert.Equal(1, most);
            }
            finally
            {
                Environment.SetEnvironmentVariable("SYNOBEX_BLUETOOTH", devices);
                listener.Stop();
            }
        }

        [Fact]
        public void BluetoothSearchListsTheProgrammedName()
        {
            ConnectionInitaliser initaliser = new ConnectionInitaliser();
            initaliser.ConnectionType = ConnectionTypes.Bluetooth;
            bool complete = false;
            initaliser.OnSearchComplete += delegate { complete = true; };
            initaliser.SearchStart("PELNELIO");
            Assert.True(PumpUntil(() => complete, 30000));

            Assert.Single(initaliser.Detectors);
            // AT+BTN? returns the programmed name in quotes; with the quotes trimmed it must equal
            // the listed name.
            Assert.Equal(detector.Ask("AT+BTN?\r", "\"").Trim('"'), initaliser.Detectors[0].FriendlyName);
            Assert.Equal(ConnectionTypes.Bluetooth, initaliser.Detectors[0].ConnectionType);
        }

        [Fact]
        public void ConnectedViewLoadsZoneAndImageThenRunsTheWalkTest()
        {
            Connection con;
            frmView view = OpenView(out con);
            ZoneDisplayControl zone = Zone(view);

            for (int r = 0; r < 30; r++)
            {
                // Each row's hex reply read as a 40-bit mask, bit c for column c: "FFFFFFFFFF"
                // would set all 40 columns of that row.
                ulong bits = ulong.Parse(Row(r), System.Globalization.NumberStyles.HexNumber);
                for (int c = 0; c < 40; c++)
                    Assert.Equal(((bits >> c) & 1) == 1, zone.ZoneBlocks[r, c]);
            }
            Assert.Equal(new Size(240, 320), zone.ZoneImage.Size);
            // With the walk test running, the view must report a detection within 20 s.
            Assert.True(PumpUntil(() => zone.ZoneInDetect, 20000));
            view.Close();
        }

        [Fact]
        public void RefreshImageDownloadsANewImage()
        {
            Connection con;
            frmView view = OpenView(out con);
            Image before = Zone(view).ZoneImage;
            int[] bytes = CountImageBytes(con);
            // The handler runs with null sender and arguments, and the new image is expected as
            // soon as the call returns.
            Reflect.Call(view, "toolStripButtonRefreshImage_Click", null, null);
            Assert.NotSame(before, Zone(view).ZoneImage);
            Assert.NotNull(Zone(view).ZoneImage);
            // Bytes received equal the whole-block total, so no block past the image's end was
            // asked for.
            Assert.Equal(bytes[0], bytes[1]);
            view.Close();
        }

        [Fact]
        public void ZonePointsNearTheEdgeAskAndStandardModeSwitchesTheDetector()
        {
            Connection con;
            frmView view = OpenView(out con);
            // The top points lie 5 pixels from the image's top edge, near enough to make the save
            // ask about the edge.
            Point[] nearEdge = { new Point(40, 5), new Point(300, 5), new Point(300, 200), new Point(40, 200) };
            using (ModalAnswer answer = new ModalAnswer().Answer("Zone Near Image Edge", "Cancel"))
            {
                Reflect.Call(view, "toolStripButtonEditZone_Click", null, null);
                Zone(view).ZonePoints = nearEdge;
                Reflect.Call(view, "toolStripButtonEditZone_Save_Click", null, null);
                // Cancel saves nothing: setup mode stays on and the detector keeps its earlier
                // crop zone, 005,033,...
                Assert.Single(answer.Seen);
            }
            Assert.True(Zone(view).ZoneSetupMode);
            Assert.Equal("GETCROPZ 005,033,218,049,218,178,005,198", detector.Ask("GETCROPZ\r", "GETCROPZ"));

            using (ModalAnswer answer = new ModalAnswer().Answer("Zone Near Image Edge", "No"))
            {
                Zone(view).ZonePoints = nearEdge;
                // Answering No saves the points exactly as drawn and ends setup mode.
                Reflect.Call(view, "toolStripButtonEditZone_Save_Click", null, null);
            }
            Assert.False(Zone(view).ZoneSetupMode);
            Assert.Equal("GETCROPZ 040,005,300,005,300,200,040,200", detector.Ask("GETCROPZ\r", "GETCROPZ"));
            // The save also put the detector in temporal mode with threshold 20 and release 10.
            Assert.Equal("Temporal mode 1", detector.Ask("MODE\r", "Temporal"));
            Assert.Equal("Threshold value 20", detector.Ask("THRESH\r", "Threshold"));
            Assert.Equal("Release value 10", detector.Ask("RELEASE\r", "Release"));
            Assert.Equal(frmView.DetectorMode.Temporal, view.CurrentDetectorMode);
            // Puts back the crop zone the detector had before this test.
            detector.Ask("SETCROPZ 005,033,218,049,218,178,005,198\r", "DONE");
            view.Close();
        }

        [Fact]
        public void ZoneBlocksArePaintedFittedResetAndSaved()
        {
            // Rows 0 and 1 cleared and row 3 filled give known starting values for the fit and the
            // paint below.
            detector.Ask("SETZONEROW 0 0000000000\r", "DONE");
            detector.Ask("SETZONEROW 1 0000000000\r", "DONE");
            detector.Ask("SETZONEROW 3 FFFFFFFFFF\r", "DONE");
            Connection con;
            frmView view = OpenView(out con);
            ZoneDisplayControl zone = Zone(view);
            Reflect.Call(view, "toolStripMenuItemEditZoneBlocks_Click", null, null);
            Assert.Equal(ZoneDisplayControl.EditMode.Blocks, zone.ZoneEditMode);
            bool[,] downloaded = (bool[,])zone.ZoneBlocks.Clone();

            Reflect.Call(view, "toolStripButtonFitBlocks_Click", null, null);
            // Fit must change row 3 away from the all-ones row the detector holds.
            Assert.NotEqual(Row(3), Hex(zone, 3));
            Reflect.Call(view, "toolStripButtonReset_Click", null, null);
            // Reset must bring back the blocks exactly as downloaded.
            Assert.Equal(downloaded, zone.ZoneBlocks);

            // Right button paints camera block (0, 0): screen block [39, 0] at the large size.
            MouseEventArgs right = new MouseEventArgs(MouseButtons.Right, 1, 8, 39 * 16 + 8, 0);
            // y = 39 * 16 + 8 = 632 is the centre of 16-pixel screen block 39, and x = 8 the
            // centre of block 0.
            Reflect.Call(zone, "ZoneDisplayControl_MouseDown", zone, right);
            Reflect.Call(zone, "ZoneDisplayControl_MouseUp", zone, right);
            Assert.True(zone.ZoneBlocks[0, 0]);

            Reflect.Call(view, "toolStripButtonEditZone_Save_Click", null, null);
            // After the save, every one of the 30 rows on the detector equals the control's row.
            for (int r = 0; r < 30; r++)
                Assert.Equal(Hex(zone, r), Row(r));
            // The small brush also paints the screen neighbours: camera blocks (0, 1) and (1, 0).
            Assert.Equal("0000000003", Row(0));
            // Row 1 reads 1 (column 0) and row 0 reads 3 (columns 0 and 1); both rows were cleared
            // first, so these bits come from the paint alone.
            Assert.Equal("0000000001", Row(1));
            view.Close();
        }

        private static string Hex(ZoneDisplayControl zone, int row)
        {
            // Builds the row from column 39 down to 0, so column 0 ends in the lowest bit as in
            // the detector's rows; only columns 0 and 1 set gives "0000000003".
            ulong bits = 0;
            for (int c = 39; c >= 0; c--)
                bits = (bits << 1) | (zone.ZoneBlocks[row, c] ? 1UL : 0UL);
            return bits.ToString("X10");
        }

        [Fact]
        public void DetectionBlocksFollowTheTargetInsideTheZoneOnly()
        {
            Connection con;
            frmView view = OpenView(out con);
            ZoneDisplayControl zone = Zone(view);
            Reflect.Call(view, "showDetectionBlocksToolStripMenuItem_Click", null, null);
            int seen = 0;
            // Samples about 3 s (150 rounds of 20 ms): every detected block must lie on a zone
            // block, and at least one must be seen in all.
            for (int i = 0; i < 150; i++)
            {
                Pump(20);
                for (int r = 0; r < 30; r++)
                    for (int c = 0; c < 40; c++)
                        if (zone.ZoneBlocksDetected[r, c])
                        {
                            seen++;
                            Assert.True(zone.ZoneBlocks[r, c]);
                        }
            }
            Assert.True(seen > 0);
            view.Close();
        }

        [Fact]
        public void SettingsAreReadChangedAndSavedAndReleaseAboveThresholdIsRefused()
        {
            Connection con;
            frmView view = OpenView(out con);
            frmSettings settings = new frmSettings(con, frmView.UserRights.Admin, view);
            settings.Show();
            // Hold time shows in seconds: 800 ms on the detector reads as 0.8.
            Assert.Equal("0.8", Reflect.Get<TextBox>(settings, "textHoldTimeValue").Text);
            // Admin rights show three tabs; user rights show two, checked further down.
            Assert.Equal(3, Reflect.Get<TabControl>(settings, "tabControl").TabPages.Count);

            // Release 9 above threshold 8 is refused: the message appears once, the dialog stays
            // open with None and the detector keeps release 4.
            Reflect.Get<TextBox>(settings, "textReleaseValue").Text = "9";
            using (ModalAnswer answer = new ModalAnswer().Answer("Release Value cannot be greater", "OK"))
            {
                Reflect.Call(settings, "buttonOk_Click", null, null);
                Assert.Single(answer.Seen);
            }
            Assert.Equal(DialogResult.None, settings.DialogResult);
            Assert.Equal("Release value 4", detector.Ask("RELEASE\r", "Release"));

            // Row 2 is filled on the detector so the later check shows the view's zone was written
            // over it.
            detector.Ask("SETZONEROW 2 FFFFFFFFFF\r", "DONE");
            Reflect.Call(settings, "checkBoxModeTemporal_MouseClick", null, null);
            // 2.5 s must reach the detector as 2500 ms.
            Reflect.Get<TextBox>(settings, "textHoldTimeValue").Text = "2.5";
            // A decimal release passes the box's check; the step to 1000 shows a group separator.
            Reflect.Get<TextBox>(settings, "textReleaseValue").Text = "3.5";
            Reflect.Get<TextBox>(settings, "textOnsetValue").Text = "999";
            // Onset 999 plus one step up is 1000, which must reach the detector as delay 1000 ms.
            Reflect.Call(settings, "buttonOnsetUp_Click", null, null);
            // The click at (185, 60) on the picture box is the choice checked below as camera625
            // value 1.
            Reflect.Call(settings, "pictureBox1_MouseClick", null, new MouseEventArgs(MouseButtons.Left, 1, 185, 60, 0));
            Reflect.Call(settings, "buttonOk_Click", null, null);
            Assert.Equal(DialogResult.OK, settings.DialogResult);
            Assert.Equal("Hold value 2500 ms", detector.Ask("HOLD\r", "Hold"));
            Assert.Equal("Delay value 1000 ms", detector.Ask("DELAY\r", "Delay"));
            Assert.Equal("Temporal mode 1", detector.Ask("MODE\r", "Temporal"));
            Assert.Equal("Threshold value 20", detector.Ask("THRESH\r", "Threshold"));
            Assert.Equal("camera625 value 1", detector.Ask("CAMERA625\r", "camera625"));
            // The mode change re-uploaded the view's zone over the changed row.
            Assert.Equal(Hex(Zone(view), 2), Row(2));

            frmSettings user = new frmSettings(con, frmView.UserRights.User, view);
            user.Show();
            Assert.Equal(2, Reflect.Get<TabControl>(user, "tabControl").TabPages.Count);
            user.Close();
            // Sets hold back to 800 ms, the 0.8 read at the start, and delay and camera625 to 100
            // and 2 for the tests that follow.
            detector.Ask("HOLD 800\r", "Hold");
            detector.Ask("DELAY 100\r", "Delay");
            detector.Ask("CAMERA625 2\r", "camera625");
            view.Close();
        }

        [Fact]
        public void RecalibrateRetuneAndFactoryDefaultsRunWithoutErrors()
        {
            Connection con;
            frmView view = OpenView(out con);
            // A changed hold of 3000 ms that factory defaults must turn back to 800.
            detector.Ask("HOLD 3000\r", "Hold");
            // Each expected window text is paired with its button; together they cover the
            // confirmations of all three actions.
            using (ModalAnswer answer = new ModalAnswer()
                .Answer("reset the current camera calibration", "OK")
                .Answer("Recalibrate", "OK")
                .Answer("Factory Defaults?", "Yes")
                .Answer("prompted to recalibrate", "OK")
                .Answer("Successfully Restored", "OK"))
            {
                Assert.True((bool)Reflect.Call(view, "Recalibrate"));
                Assert.True((bool)Reflect.Call(view, "Retune"));
                Reflect.Call(view, "RestoreFactoryDefaults");
                Assert.DoesNotContain(answer.Seen, text => text.Contains("Error"));
                Assert.Contains(answer.Seen, text => text.Contains("Successfully Restored"));
            }
            Assert.Equal("Hold value 800 ms", detector.Ask("HOLD\r", "Hold"));
            // The view must be enabled again once the actions are done.
            Assert.True(view.Enabled);
            view.Close();
        }

        [Fact]
        public void FirmwareUploadIsVerifiedAndAnEmptyFileRefused()
        {
            Connection con = detector.Connect();
            // GetTempFileName creates a zero-byte file, which serves as the empty firmware.
            string empty = Path.GetTempFileName();
            string firmware = Path.GetTempFileName();
            byte[] data = new byte[3000];
            // Seed 5 gives the same 3000 bytes on every run.
            new Random(5).NextBytes(data);
            File.WriteAllBytes(firmware, data);

            frmFirmwareUploader uploader = new frmFirmwareUploader(con);
            uploader.Show();
            using (ModalAnswer answer = new ModalAnswer().Answer("Firmware", "OK"))
            {
                Reflect.Get<TextBox>(uploader, "textBoxFile").Text = empty;
                Reflect.Call(uploader, "buttonUpload_Click", null, null);
                // The first window answered is the refusal, and its text mentions "empty".
                Assert.Contains("empty", answer.Seen[0]);
                Reflect.Get<TextBox>(uploader, "textBoxFile").Text = firmware;
                Reflect.Call(uploader, "buttonUpload_Click", null, null);
            }
            Assert.Contains("verified", Reflect.Get<Label>(uploader, "labelStatus").Text);
            uploader.Close();
            con.Close();
        }

        [Fact]
        public void BluetoothNameIsChangedAndAnEmptyNameRefused()
        {
            Connection con = detector.Connect();
            frmBluetoothName form = new frmBluetoothName(con);
            using (ModalAnswer answer = new ModalAnswer().Answer("Bluetooth", "OK"))
            {
                form.Show();
                Assert.Equal(detector.Ask("AT+BTN?\r", "\"").Trim('"'), Reflect.Get<Label>(form, "labelCurrentName").Text);
                // OK with no new name typed is refused, so the dialog stays at None.
                Reflect.Call(form, "buttonOK_Click", null, null);
                Assert.Equal(DialogResult.None, form.DialogResult);
                Reflect.Get<TextBox>(form, "textBoxNewName").Text = "PELNELIO-RENAMED-9";
                Reflect.Call(form, "buttonOK_Click", null, null);
            }
            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal("\"PELNELIO-RENAMED-9\"", detector.Ask("AT+BTN?\r", "\""));
            // Sets the name to PELNELIO-TEST-07 for the tests that follow.
            detector.Ask("AT+BTN=\"PELNELIO-TEST-07\"\r", "OK");
            // TYPE is acknowledged but not applied: every transfer goes out byte for byte, so a
            // TYPE A client gets no line-ending conversion as it would from a standard FTP server.
            form.Close();
            con.Close();
        }

        [Fact]
        public void ZoneImageIsSavedAsJpeg()
        {
            Connection con;
            frmView view = OpenView(out con);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            // The condition writes the path into the save dialog and returns true, so Save is
            // pressed with that file name.
            using (new ModalAnswer().Answer("", "Save", form => SetFileName(form, file)))
                Reflect.Call(view, "saveImageToolStripMenuItem_Click", null, null);
            using (Image saved = Image.FromFile(file))
                Assert.Equal(Zone(view).Size, saved.Size);
            view.Close();
        }

        private static bool SetFileName(Control form, string file)
        {
            // Walks the whole control tree; the exact type test skips classes derived from
            // ComboBox, and the method always returns true so it can serve as a ModalAnswer
            // condition.
            foreach (Control child in form.Controls)
            {
                // Mono's save dialog: the file name box is the plain combo box still empty.
                if (child.GetType() == typeof(ComboBox) && child.Text == "")
                    child.Text = file;
                SetFileName(child, file);
            }
            return true;
        }

        [Fact]
        public void AdvancedDiagnosticsOpenBehindThePasswordAndDriveTheDetector()
        {
            new Settings().SetSetting("Admin_Password", "pw");
            Connection con;
            frmView view = OpenView(out con);
            // The condition types "pw" into the password dialog's box before OK is pressed.
            using (new ModalAnswer().Answer("Advanced Diagnostics", "OK", form => { Reflect.Get<TextBox>(form, "textBoxPassword").Text = "pw"; return true; }))
                Reflect.Call(view, "advancedCommandsDiagnosticsToolStripMenuItem_Click", null, null);
            frmAdmin admin = Reflect.Get<frmAdmin>(view, "_frmAdmin");
            Assert.True(admin.Visible);

            Reflect.Get<CheckBox>(admin, "debugChkBx").Checked = true;
            // Checking the debug box must show the WinConsole window.
            Assert.True(WinConsole.Visible);
            Reflect.Get<TextBox>(admin, "cmdBx").Text = "THRESH 11";
            Reflect.Call(admin, "sendBtn_Click", null, null);
            // Half a second of pumping lets "THRESH 11" reach the detector before the check.
            Pump(500);
            Assert.Equal("Threshold value 11", detector.Ask("THRESH\r", "Threshold"));
            Reflect.Get<CheckBox>(admin, "debugChkBx").Checked = false;

            Reflect.Call(admin, "statisticsBtn_Click", null, null);
            // Four seconds of statistics must count at least 8 frames, clear and detecting
            // together.
            Pump(4000);
            frmStats stats = null;
            foreach (Form form in Application.OpenForms)
                if (form is frmStats) stats = (frmStats)form;
            Assert.True(Reflect.Get<int>(stats, "FramesInDetection") + Reflect.Get<int>(stats, "FramesClear") >= 8);
            stats.Close();

            Reflect.Call(admin, "quietBtn_Click", null, null);
            Image before = Zone(view).ZoneImage;
            int[] bytes = CountImageBytes(con);
            using (ModalAnswer answer = new ModalAnswer()
                .Answer("Crop Zone Setup", "OK", form => ModalAnswer.NotBusy(form) && Reflect.Get<ZoneDisplayControl>(form, "zoneDisplayControl_Camera2").ZoneImage != null)
                .Answer("Recommend using RECALIBRATE", "OK"))
            {
                Reflect.Call(admin, "imgRegBtn_Click", null, null);
                Assert.Contains(answer.Seen, text => text.Contains("RECALIBRATE"));
            }
            Assert.NotSame(before, Zone(view).ZoneImage);
            Assert.Equal(bytes[0], bytes[1]);
            // Each PASV listener serves exactly one LIST or RETR and is then closed, so every
            // transfer needs its own PASV first; a second transfer without one gets 425.
            Assert.Equal("GETCROPS 10,10,300,10,300,230,10,230,10,10,300,10,300,230,10,230", detector.Ask("GETCROPS\r", "GETCROPS"));

            using (ModalAnswer answer = new ModalAnswer().Answer("reset the current camera calibration", "OK").Answer("Recalibrate", "OK"))
            {
                Reflect.Call(admin, "coarseRefineBtn_Click", null, null);
                Reflect.Call(admin, "refineBtn_Click", null, null);
                Assert.DoesNotContain(answer.Seen, text => text.Contains("Error"));
            }
            admin.Close();
            view.Close();
        }

        [Fact]
        public void RefusingTheAdminPasswordManyTimesLeavesNoDialogForTheFinalizer()
        {
            new Settings().SetSetting("Admin_Password", "pw");
            Connection con = detector.Connect();
            HashSet<Form> dialogs = new HashSet<Form>();
            using (frmView view = new frmView(new frmStartup(), con))
            using (ModalAnswer answer = new ModalAnswer())
            {
                // Each round: OK refused, the message answered, then the dialog cancelled.
                answer.Answer("Incorrect password", "OK")
                    .Answer("Enter the admin password", "OK", form => answer.Seen.Count % 3 == 0 && dialogs.Add(form))
                    .Answer("Enter the admin password", "Cancel", form => answer.Seen.Count % 3 == 2);
                // On a round's first sight of the dialog Seen.Count is a multiple of 3, so OK is
                // pressed, and Add must succeed, so each round shows a new dialog. After the
                // refusal message the count is two past that and Cancel is pressed. Ten rounds
                // give 30 windows.
                for (int i = 0; i < 10; i++)
                    Reflect.Call(view, "advancedCommandsDiagnosticsToolStripMenuItem_Click", null, null);
                Assert.Equal(30, answer.Seen.Count);
            }
            con.Close();
            // The program dies when an undisposed dialog's finalizer throws; this test host
            // ignores finalizer exceptions, so the dialogs are checked to be disposed first.
            Assert.Equal(10, dialogs.Count);
            // All ten dialogs must already be disposed before any finalizer can run.
            Assert.All(dialogs, form => Assert.True(form.IsDisposed));
            dialogs.Clear();
            // Forcing a collection and waiting for finalizers makes the dialogs' finalizers run
            // within this test.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        [Fact]
        public void HelpAboutAndDisconnect()
        {
            Connection con = detector.Connect();
            frmStartup main = new frmStartup();
            frmView view = new frmView(main, con);
            view.Show();
            using (ModalAnswer answer = new ModalAnswer().Answer("About", "OK").Answer("Help", "Close"))
            {
                Reflect.Call(view, "aboutToolStripMenuItem_Click", null, null);
                Reflect.Call(view, "helpToolStripMenuItem1_Click", null, null);
                Assert.Contains(answer.Seen, text => text.Contains("Version 1.0.0.0"));
                Assert.Contains(answer.Seen, text => text.Contains("Edit Zone"));
            }
            Assert.False(main.Visible);
            Reflect.Call(view, "toolStripButtonDisconnect_Click", null, null);
            // Disconnect must show the startup window again and close the connection.
            Assert.True(main.Visible);
            Assert.False(con.IsConnected);
            main.Close();
        }
    }
}
