/*
 * Stand-in for Windows Installer, which this machine lacks. Served as Setup.msi by the update
 * server and started by Update.CheckForSoftwareUpdate after the download; Mono runs it as a managed
 * program. It installs nothing: it appends "installed <its own path>" to install.log beside itself,
 * prints the same line and ends.
 */
using System;
using System.IO;
using System.Reflection;

namespace InstallerStandIn
{
    public class Program
    {
        public static void Main()
        {
            string self = Assembly.GetExecutingAssembly().Location;
            string line = "installed " + self;
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(self), "install.log"), line + Environment.NewLine);
            Console.WriteLine(line);
        }
    }
}
