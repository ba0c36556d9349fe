using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Synobex.Comms;
using Synobex.PELNELIO;
using Xunit;

namespace Synobex.Tests
{
    /// <summary>
    /// The update check against the update server stand-in on 127.0.0.1.
    /// </summary>
    public sealed class UpdateTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own server folder.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// Update writes what it fetches into the folder of its own assembly, so the asserts read
        /// from there.
        /// </summary>
        private readonly string beside = Path.GetDirectoryName(typeof(Update).Assembly.Location);
        private readonly Process server;

        public UpdateTests()
        {
            Directory.CreateDirectory(Path.Combine(root, "640/installer"));
            Directory.CreateDirectory(Path.Combine(root, "640/files"));
            int port = StandIns.FreePort();
            server = StandIns.Start("mono", Path.Combine(StandIns.Root, "stubs/FtpServer/bin/Debug/net48/FtpServerStandIn.exe") + " " + root + " " + port);
            // Tries to connect up to 100 times, 100 ms apart (about ten seconds); if the server
            // never answers, the tests go on and fail on their own.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            // Replaces any earlier value, so update checks reach this server only.
            new Settings().SetSetting("Update_Server", "ftp://127.0.0.1:" + port + "/640/");
        }

        private static void Write(string file, string text, DateTime time)
        {
            File.WriteAllText(file, text);
            // The write time is stamped after writing, because writing would otherwise set it to
            // now.
            File.SetLastWriteTime(file, time);
        }

        private void Put(string folder, string name, string text, DateTime time)
        {
            Write(Path.Combine(root, "640", folder, name), text, time);
        }

        [Fact]
        public void ANewerPatchFileIsDownloadedBesideTheProgramAndAnOlderOneIsNot()
        {
            // The server copy is newer than the local one, so it replaces it.
            Put("files", "patch-newer.txt", "from server", DateTime.Now);
            Write(Path.Combine(beside, "patch-newer.txt"), "old copy", DateTime.Now.AddDays(-30));
            // The server copy is older than the local one, so the local one stays.
            Put("files", "patch-older.txt", "from server", DateTime.Now.AddDays(-60));
            Write(Path.Combine(beside, "patch-older.txt"), "own copy", DateTime.Now);
            // A name with a space that exists only on the server must still be fetched.
            Put("files", "patch two.txt", "new file", DateTime.Now);
            using (ModalAnswer answer = new ModalAnswer().Answer("Update Patch Installed Successfully", "OK"))
            {
                new Update(new frmStartup()).CheckForFileUpdate();
                // One success dialog is expected for the whole run, not one per fetched file.
                Assert.Single(answer.Seen);
            }
            Assert.Equal("from server", File.ReadAllText(Path.Combine(beside, "patch-newer.txt")));
            Assert.Equal("own copy", File.ReadAllText(Path.Combine(beside, "patch-older.txt")));
            Assert.Equal("new file", File.ReadAllText(Path.Combine(beside, "patch two.txt")));
        }

        [Fact]
        public void AVersionAboveTheProgramsOffersTheInstallerAndRunsItOnYesAndAnEqualOneDoesNot()
        {
            // The stub installer, served as Setup.msi, is expected to write install.log naming the
            // path it was run from.
            File.Copy(Path.Combine(StandIns.Root, "stubs/Installer/bin/Debug/net48/Setup.exe"), Path.Combine(root, "640/installer/Setup.msi"));
            Put("installer", "version.txt", "9.0.0.0", DateTime.Now);
            using (ModalAnswer answer = new ModalAnswer().Answer("New Synobex available", "No"))
            {
                Assert.False(new Update(new frmStartup()).CheckForSoftwareUpdate());
                Assert.Single(answer.Seen);
            }
            using (new ModalAnswer().Answer("New Synobex available", "Yes"))
                Assert.True(new Update(new frmStartup()).CheckForSoftwareUpdate());
            string log = Path.Combine(beside, "install.log");
            // The installer runs in a process of its own, so the log is polled for up to about ten
            // seconds.
            for (int i = 0; i < 100 && !File.Exists(log); i++)
                Thread.Sleep(100);
            Assert.Equal("installed " + Path.Combine(beside, "Setup.msi"), File.ReadAllText(log).Trim());

            // The installer leaves the server before it is fetched: nothing runs and the copy stays.
            File.Delete(log);
            long length = new FileInfo(Path.Combine(beside, "Setup.msi")).Length;
            // The ready callback deletes the installer from the server just before Yes is clicked,
            // so the download fails.
            using (new ModalAnswer().Answer("New Synobex available", "Yes", form => { File.Delete(Path.Combine(root, "640/installer/Setup.msi")); return true; }))
                Assert.False(new Update(new frmStartup()).CheckForSoftwareUpdate());
            // Gives an installer started by mistake time to write its log.
            Thread.Sleep(1000);
            Assert.False(File.Exists(log));
            Assert.Equal(length, new FileInfo(Path.Combine(beside, "Setup.msi")).Length);
            Put("installer", "version.txt", typeof(Update).Assembly.GetName().Version.ToString(), DateTime.Now);
            using (ModalAnswer answer = new ModalAnswer().Answer("New Synobex available", "No"))
            {
                Assert.False(new Update(new frmStartup()).CheckForSoftwareUpdate());
                // An equal version opens no dialog, so nothing is clicked.
                Assert.Empty(answer.Seen);
            }
            Put("installer", "version.txt", "", DateTime.Now);
            // No ModalAnswer is active here, so a dialog would block the test.
            Assert.False(new Update(new frmStartup()).CheckForSoftwareUpdate());
        }

        public void Dispose()
        {
            server.Kill();
            // File.Delete does not throw for a missing file, so names that a test never fetched
            // are fine.
            foreach (string name in new string[] { "patch-newer.txt", "patch-older.txt", "patch two.txt", "version.txt", "Setup.msi", "install.log" })
                File.Delete(Path.Combine(beside, name));
            Directory.Delete(root, true);
        }
    }
}
