/*
 * Stand-in for the update FTP server that Update.cs reads with FtpWebRequest (ListDirectoryDetails
 * and DownloadFile, binary, passive mode). Serves <rootFolder> read-only on 127.0.0.1:<port> to the
 * user FTP_USER / FTP_PASSWORD. LIST gives a folder's files (no subfolders) in the MS-DOS style
 * "MM-dd-yy  hh:mmtt  size name". Only the commands FtpWebRequest sends are answered (USER, PASS,
 * OPTS, PWD, CWD, TYPE, PASV, LIST, RETR, QUIT); others get 502. Paths stay inside the root. Each
 * control connection runs on its own thread and every command (password hidden) is logged to stdout.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FtpServerStandIn
{
    /// <summary>
    /// Read-only FTP server for the update check.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Main accepts control connections forever and hands each to a Session, which reads CRLF
        /// lines, splits off the upper-cased command and its argument, and passes them to Handle
        /// until QUIT or the client closes. USER and PASS set the login state, and every other
        /// command needs it. PASV opens a loopback listener on a free port and reports the port as
        /// its high and low bytes. LIST and RETR then send through SendData, which accepts one data
        /// connection, writes the bytes, closes it and stops that listener. Combine and Local keep
        /// every path under Root.
        /// </summary>
        private static string Root;

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: FtpServerStandIn.exe <rootFolder> <port>");
                return 1;
            }
            Root = Path.GetFullPath(args[0]);
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[1]));
            listener.Start();
            Console.WriteLine("Serving " + Root + " on 127.0.0.1:" + args[1]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(() => new Session(client).Run());
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// One control connection.
        /// </summary>
        private class Session
        {
            private readonly TcpClient Client;
            private StreamWriter Writer;
            private string User;
            private bool LoggedIn;
            /// <summary>Current folder as a virtual path ("/" is the root).</summary>
            private string Cwd = "/";
            private TcpListener Passive;

            public Session(TcpClient client)
            {
                Client = client;
            }

            #region Commands

            public void Run()
            {
                string who = Client.Client.RemoteEndPoint.ToString();
                try
                {
                    using (Client)
                    using (NetworkStream stream = Client.GetStream())
                    {
                        StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                        Writer = new StreamWriter(stream, new UTF8Encoding(false));
                        Writer.NewLine = "\r\n";
                        Writer.AutoFlush = true;
                        Reply("220 Update server stand-in ready");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            int space = line.IndexOf(' ');
                            string cmd = (space < 0 ? line : line.Substring(0, space)).ToUpperInvariant();
                            string arg = space < 0 ? "" : line.Substring(space + 1);
                            Console.WriteLine(who + " " + (cmd == "PASS" ? "PASS ****" : line));
                            if (!Handle(cmd, arg))
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(who + " " + e.Message);
                }
                if (Passive != null)
                {
                    Passive.Stop();
                }
            }

            /// <summary>
            /// Answers one command; returns false after QUIT.
            /// </summary>
            private bool Handle(string cmd, string arg)
            {
                if (cmd == "QUIT")
                {
                    Reply("221 Bye");
                    return false;
                }
                if (cmd == "USER")
                {
                    User = arg;
                    LoggedIn = false;
                    Reply("331 Password required");
                    return true;
                }
                if (cmd == "PASS")
                {
                    LoggedIn = User == "FTP_USER" && arg == "FTP_PASSWORD";
                    Reply(LoggedIn ? "230 Logged in" : "530 Login incorrect");
                    return true;
                }
                if (!LoggedIn)
                {
                    Reply("530 Not logged in");
                    return true;
                }
                string path;
                switch (cmd)
                {
                    case "OPTS":
                        Reply("200 OK");
                        break;
                    case "PWD":
                        Reply("257 \"" + Cwd + "\" is current directory");
                        break;
                    case "CWD":
                        path = Combine(Cwd, arg);
                        if (path != null && Directory.Exists(Local(path)))
                        {
                            Cwd = path;
                            Reply("250 CWD OK");
                        }
                        else
                        {
                            Reply("550 No such folder");
                        }
                        break;
                    // TYPE ignores its argument, so files always go out byte for byte; a standard
                    // FTP server in ASCII type converts line endings instead.
                    case "TYPE":
                        Reply("200 Type set");
                        break;
                    case "PASV":
                        if (Passive != null)
                        {
                            Passive.Stop();
                        }
                        Passive = new TcpListener(IPAddress.Loopback, 0);
                        Passive.Start();
                        int port = ((IPEndPoint)Passive.LocalEndpoint).Port;
                        Reply("227 Entering Passive Mode (127,0,0,1," + (port >> 8) + "," + (port & 255) + ")");
                        break;
                    case "LIST":
                        path = Combine(Cwd, arg.StartsWith("-") ? "" : arg);
                        if (path == null || !Directory.Exists(Local(path)))
                        {
                            Reply("550 No such folder");
                            break;
                        }
                        StringBuilder list = new StringBuilder();
                        foreach (string file in Directory.GetFiles(Local(path)))
                        {
                            FileInfo info = new FileInfo(file);
                            list.Append(info.LastWriteTime.ToString("MM-dd-yy  hh:mmtt", CultureInfo.GetCultureInfo("en-US")));
                            list.Append("  " + info.Length + " " + info.Name + "\r\n");
                        }
                        SendData(Encoding.UTF8.GetBytes(list.ToString()));
                        break;
                    case "RETR":
                        path = Combine(Cwd, arg);
                        if (path == null || !File.Exists(Local(path)))
                        {
                            Reply("550 No such file");
                            break;
                        }
                        SendData(File.ReadAllBytes(Local(path)));
                        break;
                    default:
                        Reply("502 Command not implemented");
                        break;
                }
                return true;
            }

            #endregion

            #region Helpers

            private void Reply(string text)
            {
                Writer.WriteLine(text);
            }

            /// <summary>
            /// Sends data over the passive connection the client opened, between 150 and 226.
            /// </summary>
            private void SendData(byte[] data)
            {
                if (Passive == null)
                {
                    Reply("425 Use PASV first");
                    return;
                }
                Reply("150 Opening data connection");
                using (TcpClient dataClient = Passive.AcceptTcpClient())
                {
                    dataClient.GetStream().Write(data, 0, data.Length);
                }
                Passive.Stop();
                Passive = null;
                Reply("226 Transfer complete");
            }

            /// <summary>
            /// Resolves a client path against the current folder into a normalised virtual path,
            /// or null if it would leave the root.
            /// </summary>
            private static string Combine(string cwd, string arg)
            {
                string full = arg.StartsWith("/") ? arg : cwd + "/" + arg;
                List<string> kept = new List<string>();
                foreach (string part in full.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (part == "..")
                    {
                        if (kept.Count == 0)
                        {
                            return null;
                        }
                        kept.RemoveAt(kept.Count - 1);
                    }
                    else if (part != ".")
                    {
                        kept.Add(part);
                    }
                }
                return "/" + string.Join("/", kept);
            }

            /// <summary>
            /// Maps a virtual path to the local file system under the root.
            /// </summary>
            private static string Local(string path)
            {
                return Path.Combine(Root, path.TrimStart('/'));
            }

            #endregion
        }
    }
}
