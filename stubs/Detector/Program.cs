/*
 * Stand-in for the two-camera zone detector: plays one detector over TCP on 127.0.0.1 in place of
 * the serial cable or Bluetooth link. Usage: mono DetectorStandIn.exe [--name BLUETOOTHNAME] PORT [PORT...]
 * Every port given leads to the same detector (one DetectorState); each accepted connection is
 * served on its own thread by a DetectorSession, which echoes each command line to stdout.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DetectorStandIn
{
    static class Program
    {
        static int Main(string[] args)
        {
            DetectorState state = new DetectorState();
            List<int> ports = new List<int>();
            int port;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--name" && i + 1 < args.Length)
                {
                    state.BluetoothName = args[++i];
                }
                else if (int.TryParse(args[i], out port))
                {
                    ports.Add(port);
                }
            }
            if (ports.Count == 0)
            {
                Console.Error.WriteLine("usage: DetectorStandIn.exe [--name BLUETOOTHNAME] PORT [PORT...]");
                return 1;
            }

            // The accept threads are foreground threads, so they keep the process running.
            foreach (int p in ports)
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, p);
                listener.Start();
                Console.WriteLine("Detector listening on 127.0.0.1:" + p);
                int listenPort = p;
                new Thread(() => Accept(listener, listenPort, state)).Start();
            }
            return 0;
        }

        /// <summary>
        /// Serves each accepted connection on its own background thread.
        /// </summary>
        private static void Accept(TcpListener listener, int port, DetectorState state)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                Console.WriteLine("[" + port + "] connected");
                Thread thread = new Thread(new DetectorSession(client, port, state).Run);
                thread.IsBackground = true;
                thread.Start();
            }
        }
    }
}
