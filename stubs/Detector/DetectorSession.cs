/*
 * Stand-in for the detector's command interpreter on one link (one TCP connection). Commands end
 * with CR (LF and empty lines are ignored, leading '!' wake-up pings are stripped); each reply line
 * ends with CR LF and is computed from the shared DetectorState. The diagnostic stream mode and
 * the JPEG settings and last compressed image belong to the connection. Writes go out whole under
 * a per-connection lock, so stream frames never interleave with replies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DetectorStandIn
{
    /// <summary>
    /// Answers each command line read by Run through Execute, while StreamLoop runs on a background
    /// thread and sends diagnostic frames whenever the shared target steps. Execute splits off the
    /// command word and argument, and either answers from the Formats table through Setting or
    /// dispatches by name; unknown commands and several malformed arguments get no reply. Shared
    /// values are read and changed only under state.Sync, while quality, blockSize and jpeg are
    /// touched only by the reading thread. FWUPLOADBLOCK reads its raw bytes from the same buffered
    /// input just after its command line, so the next ReadLine starts after them. When the peer
    /// closes or a read fails, Run clears open, which ends StreamLoop after its current wait of at
    /// most 500 ms.
    /// </summary>
    sealed class DetectorSession
    {
        private enum StreamMode { Quiet, Zone, Old, Temporal }

        /// <summary>
        /// Reply formats of the setting and mode commands; {0} is the current value.
        /// </summary>
        private static readonly Dictionary<string, string> Formats = new Dictionary<string, string>
        {
            { "VMODE", "VMODE {0}" }, { "TMODE", "TMODE {0}" }, { "EMODE", "EMODE {0}" }, { "HMODE", "HMODE {0}" },
            { "DMODE", "DMODE {0}" }, { "CMODE", "CMODE {0}" }, { "FMODE", "FMODE {0}" }, { "BMODE", "BMODE {0}" },
            { "HOLD", "Hold value {0} ms" }, { "PRESENCE", "Presence value {0} secs" }, { "THRESH", "Threshold value {0}" },
            { "RELEASE", "Release value {0}" }, { "DELAY", "Delay value {0} ms" }, { "SHADOW", "Shadow value {0}" },
            { "LEDATNIGHT", "LED at night value {0}" }, { "CAMERA625", "camera625 value {0}" }
        };

        private const int FirmwareBlockSize = 1024;

        private readonly TcpClient client;
        private readonly NetworkStream net;
        private readonly BufferedStream input;
        private readonly int port;
        private readonly DetectorState state;
        private readonly object writeLock = new object();
        private volatile StreamMode mode = StreamMode.Quiet;
        private volatile bool open = true;
        private int quality = 1;
        private int blockSize = 1024;
        private byte[] jpeg = new byte[0];

        public DetectorSession(TcpClient client, int port, DetectorState state)
        {
            this.client = client;
            this.port = port;
            this.state = state;
            net = client.GetStream();
            input = new BufferedStream(net);
        }

        /// <summary>
        /// Reads and answers commands until the peer closes; a second thread sends the stream.
        /// </summary>
        public void Run()
        {
            Thread streamer = new Thread(StreamLoop);
            streamer.IsBackground = true;
            streamer.Start();
            try
            {
                string line;
                while ((line = ReadLine()) != null)
                {
                    line = line.TrimStart('!').Trim();
                    if (line.Length == 0)
                    {
                        continue;
                    }
                    Console.WriteLine("[" + port + "] " + line);
                    Execute(line);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                open = false;
                client.Close();
                Console.WriteLine("[" + port + "] disconnected");
            }
        }

        #region Commands

        private void Execute(string line)
        {
            if (line.StartsWith("AT+BTN=", StringComparison.OrdinalIgnoreCase))
            {
                lock (state.Sync)
                {
                    state.BluetoothName = line.Substring(7).Trim().Trim('"');
                }
                Reply("OK");
                return;
            }
            string command = line;
            string arg = "";
            int space = line.IndexOf(' ');
            if (space > 0)
            {
                command = line.Substring(0, space);
                arg = line.Substring(space + 1).Trim();
            }
            command = command.ToUpperInvariant();

            string format;
            if (Formats.TryGetValue(command, out format))
            {
                Reply(string.Format(format, Setting(command, arg)));
                return;
            }
            int n;
            int[] numbers;
            string text;
            switch (command)
            {
                case "WELNONEX":
                    Reply(DetectorState.Banner, DetectorState.FirmwareLine);
                    break;
                case "QDIAG":
                    mode = StreamMode.Quiet;
                    Reply("Quiet diag Mode");
                    break;
                case "ZDIAG":
                    Reply("Total Zone diag Mode");
                    mode = StreamMode.Zone;
                    break;
                case "ODIAG":
                    Reply("Old percentage diag Mode");
                    mode = StreamMode.Old;
                    break;
                case "TDIAG":
                    Reply("Temporal diag Mode");
                    mode = StreamMode.Temporal;
                    break;
                case "MODE":
                    Reply("Variance mode " + Setting("VMODE", ""), "Temporal mode " + Setting("TMODE", ""));
                    break;
                case "GETCROPZ":
                    lock (state.Sync)
                    {
                        numbers = state.CropZone;
                    }
                    Reply("GETCROPZ " + string.Join(",", numbers.Select(v => v.ToString("D3"))));
                    break;
                case "SETCROPZ":
                    if ((numbers = Numbers(arg, 8)) != null)
                    {
                        lock (state.Sync)
                        {
                            state.CropZone = numbers;
                        }
                        Reply("SETCROPZ - DONE");
                    }
                    break;
                case "GETZONEROW":
                    if (int.TryParse(arg, out n) && n >= 0 && n < DetectorState.Rows)
                    {
                        lock (state.Sync)
                        {
                            text = state.ZoneRows[n].ToString("X10");
                        }
                        Reply("GETZONEROW " + n + " " + text);
                    }
                    break;
                case "SETZONEROW":
                    string[] parts = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    ulong mask;
                    if (parts.Length == 2 && int.TryParse(parts[0], out n) && n >= 0 && n < DetectorState.Rows
                        && ulong.TryParse(parts[1], NumberStyles.HexNumber, null, out mask))
                    {
                        lock (state.Sync)
                        {
                            state.ZoneRows[n] = mask & ((1UL << DetectorState.Columns) - 1);
                        }
                        Reply("SETZONEROW - DONE");
                    }
                    break;
                case "GETCROPS":
                    lock (state.Sync)
                    {
                        numbers = state.Crops;
                    }
                    Reply("GETCROPS " + string.Join(",", numbers));
                    break;
                case "SETCROPS":
                    if ((numbers = Numbers(arg, 16)) != null)
                    {
                        lock (state.Sync)
                        {
                            state.Crops = numbers;
                        }
                        Reply("SETCROPS - DONE");
                    }
                    break;
                case "JPEGSETQUALITY":
                    if (int.TryParse(arg, out n) && n >= 0)
                    {
                        quality = n;
                    }
                    Reply("JPEGSETQUALITY-QUALITY " + quality);
                    break;
                case "JPEGDOWNLOADBLOCKSIZE":
                    if (int.TryParse(arg, out n) && n > 0)
                    {
                        blockSize = n;
                    }
                    Reply("JPEGDOWNLOADBLOCKSIZE-SIZE " + blockSize);
                    break;
                case "JPEGCOMPRESSCAMERA":
                    jpeg = state.Render(arg == "2" ? 2 : 1, false, quality);
                    Reply("JPEGCOMPRESSCAMERA-SIZE " + jpeg.Length.ToString("X"));
                    break;
                case "JPEGCOMPRESSCAMERAWARPED":
                    jpeg = state.Render(1, true, quality);
                    Reply("JPEGCOMPRESSCAMERAWARPED-SIZE " + jpeg.Length.ToString("X"));
                    break;
                case "JPEGDOWNLOADBLOCK":
                    if (int.TryParse(arg, out n) && n >= 0)
                    {
                        byte[] block = new byte[blockSize];
                        long offset = (long)n * blockSize;
                        if (offset < jpeg.Length)
                        {
                            Buffer.BlockCopy(jpeg, (int)offset, block, 0, (int)Math.Min(blockSize, jpeg.Length - offset));
                        }
                        Write(block);
                    }
                    break;
                case "UNREFINE":
                    Reply("Coarse registration");
                    break;
                case "REFINE":
                    Thread.Sleep(2000);
                    Reply("REFINED");
                    break;
                case "RETUNE":
                case "SAVEREF":
                    Reply("DONE");
                    break;
                case "REBOOT":
                case "RESTART":
                    Reboot();
                    break;
                case "AT":
                case "ATO":
                    Reply("OK");
                    break;
                case "AT+BTN?":
                    lock (state.Sync)
                    {
                        text = state.BluetoothName;
                    }
                    Reply("\"" + text + "\"");
                    break;
                case "FWUPLOAD":
                    if (int.TryParse(arg, NumberStyles.HexNumber, null, out n) && n >= 0)
                    {
                        lock (state.Sync)
                        {
                            state.Firmware = new byte[n];
                            state.FirmwareBlocks = new bool[(n + FirmwareBlockSize - 1) / FirmwareBlockSize];
                        }
                        Reply("FWUPLOAD-SIZE " + n.ToString("X"));
                    }
                    break;
                case "FWUPLOADBLOCK":
                    UploadBlock(arg);
                    break;
                case "FWUPDATE":
                    Update();
                    break;
            }
        }

        /// <summary>
        /// Sets the named value when arg is a number, and returns the current value.
        /// </summary>
        private int Setting(string name, string arg)
        {
            int value;
            lock (state.Sync)
            {
                if (int.TryParse(arg, out value))
                {
                    state.Values[name] = value;
                }
                return state.Values[name];
            }
        }

        /// <summary>
        /// Parses exactly count comma-separated numbers (a trailing comma is allowed), else null.
        /// </summary>
        private static int[] Numbers(string arg, int count)
        {
            string[] parts = arg.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            int[] numbers = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!int.TryParse(parts[i].Trim(), out numbers[i]))
                {
                    return null;
                }
            }
            return numbers.Length == count ? numbers : null;
        }

        /// <summary>
        /// Reads the raw bytes of block n that follow its command line and stores them. The length
        /// is min(1024, size - n*1024); an unknown block takes no bytes and gets no reply.
        /// </summary>
        private void UploadBlock(string arg)
        {
            int n;
            int length = 0;
            lock (state.Sync)
            {
                if (int.TryParse(arg, out n) && state.Firmware != null && n >= 0 && n < state.FirmwareBlocks.Length)
                {
                    length = Math.Min(FirmwareBlockSize, state.Firmware.Length - n * FirmwareBlockSize);
                }
            }
            if (length <= 0)
            {
                return;
            }
            byte[] data = new byte[length];
            for (int got = 0, read; got < length; got += read)
            {
                if ((read = input.Read(data, got, length - got)) == 0)
                {
                    throw new IOException("Closed during a firmware block");
                }
            }
            lock (state.Sync)
            {
                if (state.Firmware != null && n < state.FirmwareBlocks.Length)
                {
                    Buffer.BlockCopy(data, 0, state.Firmware, n * FirmwareBlockSize, length);
                    state.FirmwareBlocks[n] = true;
                }
            }
            Reply("FWUPLOADBLOCK-DONE " + n);
        }

        /// <summary>
        /// With every block received, replies the 16-bit sum of the firmware bytes and reboots.
        /// </summary>
        private void Update()
        {
            int sum = 0;
            bool complete;
            lock (state.Sync)
            {
                complete = state.Firmware != null && state.FirmwareBlocks.All(b => b);
                if (complete)
                {
                    foreach (byte b in state.Firmware)
                    {
                        sum = (sum + b) & 0xFFFF;
                    }
                }
            }
            if (!complete)
            {
                Reply("FWUPDATE-ERROR");
                return;
            }
            Reply("FWUPDATE-DONE " + sum.ToString("X4"));
            Reboot();
        }

        private void Reboot()
        {
            mode = StreamMode.Quiet;
            Thread.Sleep(2000);
            Reply(DetectorState.Banner);
        }

        #endregion

        #region Link

        /// <summary>
        /// Returns the text up to the next CR without LFs, or null when the peer has closed.
        /// </summary>
        private string ReadLine()
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = input.ReadByte()) != '\r')
            {
                if (b < 0)
                {
                    return null;
                }
                if (b != '\n')
                {
                    line.Append((char)b);
                }
            }
            return line.ToString();
        }

        /// <summary>
        /// Sends a frame each time the target steps while a diagnostic mode is on.
        /// </summary>
        private void StreamLoop()
        {
            long seen = -1;
            while (open)
            {
                string frame = null;
                lock (state.Sync)
                {
                    if (state.Step == seen)
                    {
                        Monitor.Wait(state.Sync, 500);
                    }
                    if (state.Step != seen)
                    {
                        seen = state.Step;
                        StreamMode current = mode;
                        if (current != StreamMode.Quiet)
                        {
                            frame = state.Frame(current != StreamMode.Zone);
                        }
                    }
                }
                if (frame != null)
                {
                    try
                    {
                        Write(Encoding.ASCII.GetBytes(frame));
                    }
                    catch (Exception)
                    {
                        open = false;
                    }
                }
            }
        }

        private void Reply(params string[] lines)
        {
            Write(Encoding.ASCII.GetBytes(string.Concat(lines.Select(l => l + "\r\n"))));
        }

        private void Write(byte[] data)
        {
            lock (writeLock)
            {
                net.Write(data, 0, data.Length);
            }
        }

        #endregion
    }
}
