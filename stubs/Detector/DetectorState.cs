/*
 * Stand-in for the detector's stored state: settings and modes, zone points and blocks, both
 * cameras' crop points, the Bluetooth name and the firmware upload buffer, shared by every
 * connection. A background thread walks a 3x3-block target across the 30x40 camera grid, one step
 * every 250 ms, and pulses Sync after each step; Frame and Render report where it is.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace DetectorStandIn
{
    /// <summary>
    /// One detector's state. Callers lock Sync around reads and writes.
    /// </summary>
    sealed class DetectorState
    {
        public const int Rows = 30;
        public const int Columns = 40;
        public const string Banner = "PELNELIO Stereo 640";
        public const string FirmwareLine = "40-27 MI-116-5 - Firmware Version 24-11-2009 15:52";

        public readonly object Sync = new object();

        /// <summary>
        /// Settings and modes keyed by the command that reads and sets them.
        /// </summary>
        public readonly Dictionary<string, int> Values = new Dictionary<string, int>
        {
            { "VMODE", 1 }, { "TMODE", 0 }, { "EMODE", 1 }, { "HMODE", 0 },
            { "DMODE", 1 }, { "CMODE", 0 }, { "FMODE", 1 }, { "BMODE", 1 },
            { "HOLD", 800 }, { "PRESENCE", 180 }, { "THRESH", 8 }, { "RELEASE", 4 }, { "DELAY", 100 },
            { "SHADOW", 0 }, { "LEDATNIGHT", 0 }, { "CAMERA625", 2 }
        };

        /// <summary>
        /// Zone outline as x,y for corners A to D.
        /// </summary>
        public int[] CropZone = { 5, 33, 218, 49, 218, 178, 5, 198 };
        /// <summary>
        /// Zone blocks, one 40-bit mask per camera row; bit c is column c.
        /// </summary>
        public readonly ulong[] ZoneRows = new ulong[Rows];
        /// <summary>
        /// Crop corners: x,y for A to D of camera 1, then of camera 2.
        /// </summary>
        public int[] Crops = { 10, 10, 300, 10, 300, 230, 10, 230, 10, 10, 300, 10, 300, 230, 10, 230 };
        public string BluetoothName = "PELNELIO-SITE-01";
        /// <summary>
        /// Firmware being uploaded, and which of its 1024-byte blocks have arrived.
        /// </summary>
        public byte[] Firmware;
        public bool[] FirmwareBlocks;

        /// <summary>
        /// Top-left block of the target, and the step count that Sync waiters compare.
        /// </summary>
        public int TargetRow = 12;
        public int TargetColumn = 0;
        public long Step;
        private int stepColumn = 1;
        private int stepRow = 1;

        public DetectorState()
        {
            // Default zone: rows 8 to 27, columns 6 to 33.
            for (int r = 8; r <= 27; r++)
            {
                ZoneRows[r] = ((1UL << 28) - 1) << 6;
            }
            Thread walker = new Thread(Walk);
            walker.IsBackground = true;
            walker.Start();
        }

        #region Target

        /// <summary>
        /// Moves the target one column a step; at a side it turns and drops (or climbs) three rows,
        /// turning back at the top and bottom.
        /// </summary>
        private void Walk()
        {
            while (true)
            {
                Thread.Sleep(250);
                lock (Sync)
                {
                    int column = TargetColumn + stepColumn;
                    if (column < 0 || column > Columns - 3)
                    {
                        stepColumn = -stepColumn;
                        int row = TargetRow + 3 * stepRow;
                        if (row < 0 || row > Rows - 3)
                        {
                            stepRow = -stepRow;
                            row = TargetRow + 3 * stepRow;
                        }
                        TargetRow = row;
                    }
                    else
                    {
                        TargetColumn = column;
                    }
                    Step++;
                    Monitor.PulseAll(Sync);
                }
            }
        }

        /// <summary>
        /// One diagnostic frame: "D-nn" (target blocks on the zone) or "N-00", then with rows 30
        /// lines of 40 tokens: X outside the zone, . clear, 5 under the target. Call inside Sync.
        /// </summary>
        public string Frame(bool withRows)
        {
            int hits = 0;
            StringBuilder rows = new StringBuilder();
            for (int r = 0; r < Rows; r++)
            {
                for (int c = 0; c < Columns; c++)
                {
                    bool zone = ((ZoneRows[r] >> c) & 1) != 0;
                    bool target = r >= TargetRow && r < TargetRow + 3 && c >= TargetColumn && c < TargetColumn + 3;
                    if (zone && target)
                    {
                        hits++;
                    }
                    rows.Append(c == 0 ? "" : " ").Append(!zone ? "X" : target ? "5" : ".");
                }
                rows.Append("\r\n");
            }
            string header = (hits > 0 ? "D-" + hits.ToString("D2") : "N-00") + "\r\n";
            return withRows ? header + rows : header;
        }

        #endregion

        #region Image

        /// <summary>
        /// Draws camera 1 or 2 (or the warped view) as a 320x240 scene with the target where it is,
        /// 8 pixels per block, and returns it as JPEG. Quality is the firmware level: 0 finest, each
        /// step 10 JPEG quality points lower.
        /// </summary>
        public byte[] Render(int camera, bool warped, int quality)
        {
            int row, column;
            lock (Sync)
            {
                row = TargetRow;
                column = TargetColumn;
            }
            bool second = camera == 2;
            // The second camera sees the scene shifted (stereo disparity) and in warmer light.
            int shift = second ? -10 : 0;
            using (Bitmap bmp = new Bitmap(320, 240))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(second ? Color.FromArgb(160, 145, 120) : Color.FromArgb(120, 140, 165));
                if (warped)
                {
                    g.Transform = new Matrix(1f, 0f, -0.3f, 1f, 36f, 0f);
                }
                using (Brush floor = new SolidBrush(second ? Color.FromArgb(95, 80, 60) : Color.FromArgb(70, 80, 95)))
                {
                    g.FillRectangle(floor, -40, 100, 400, 140);
                }
                using (Pen pen = new Pen(Color.FromArgb(40, 40, 40)))
                {
                    for (int x = -160; x <= 480; x += 40)
                    {
                        g.DrawLine(pen, 160 + shift, 100, x + shift, 240);
                    }
                }
                g.FillRectangle(Brushes.SaddleBrown, 200 + shift, 30, 50, 70);
                g.FillRectangle(Brushes.DarkSlateGray, 40 + shift, 60, 70, 40);
                int x0 = column * 8 + shift;
                int y0 = row * 8;
                g.FillEllipse(Brushes.Black, x0 + 7, y0, 10, 8);
                g.FillRectangle(Brushes.DarkRed, x0 + 4, y0 + 8, 16, 16);

                ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(e => e.FormatID == ImageFormat.Jpeg.Guid);
                EncoderParameters parameters = new EncoderParameters(1);
                parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(10, 95 - 10 * quality));
                using (MemoryStream mem = new MemoryStream())
                {
                    bmp.Save(mem, codec, parameters);
                    return mem.ToArray();
                }
            }
        }

        #endregion
    }
}
