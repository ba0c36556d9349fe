/*
 * Updates the program from an FTP server in two stages: a new installer when the server reports a
 * higher version, and otherwise individual files that are newer or missing in the executable's
 * folder. CheckForSoftwareUpdate lists the installer folder, downloads version.txt and compares
 * its first line with the running assembly's version. If the server is newer, it offers each .msi
 * file, and when the user accepts, it downloads and starts that file and returns true so the
 * caller can exit. Otherwise it goes on to CheckForFileUpdate, which compares the file listing
 * with local timestamps and sizes. Both stages share the server paths set in the constructor and
 * send every request through GetFilesDetailList or Download, and Download writes only to paths
 * that GetPathInFolder keeps inside the target folder.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Globalization;

using Synobex.Comms;
using System.Diagnostics;

namespace Synobex.PELNELIO
{
    public class Update
    {
        private frmStartup ParentForm;

        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        StringCollection Files = new StringCollection();
        string FtpServerInstaller = "ftp://203.0.113.10:21/640/installer/";
        string FtpServerFiles = "ftp://203.0.113.10:21/640/files/";
        /// <summary>
        /// These credentials are attached to every listing and download request.
        /// </summary>
        string ftpUserID = "FTP_USER";
        string ftpPassword = "FTP_PASSWORD";

        public Update(frmStartup caller)
        {
            ParentForm = caller;
            // The Update_Server setting, e.g. ftp://127.0.0.1:2121/640/, replaces the fixed address.
            string server = new Settings().GetSetting("Update_Server");
            // A missing or empty setting keeps the default paths. The value is joined directly to
            // the folder names, so it needs a trailing slash to form a valid folder path.
            if (!string.IsNullOrEmpty(server))
            {
                FtpServerInstaller = server + "installer/";
                FtpServerFiles = server + "files/";
            }
        }

        private bool IsConnectedToInternet()
        {
            int Desc;
            // The connection flags returned in Desc are ignored; only the true or false result
            // matters.
            return InternetGetConnectedState(out Desc, 0);
        }
        public void CheckForSoftwareUpdateThread()
        {
            // True comes back only when an installer was downloaded and started, so the running
            // program must close for it to replace files.
            if (CheckForSoftwareUpdate())
            {
                // Check if .exe was updated, in which case must exit
                Application.Exit();
            }
        }
        public bool CheckForSoftwareUpdate()
        {
            if (IsConnectedToInternet())
            {
                StringCollection InstallerFileList = new StringCollection();
                // Any listing failure returns null, which also skips the file update stage below.
                string[] installerlistfolder = GetFilesDetailList(FtpServerInstaller);

                if (installerlistfolder != null)
                {
                    foreach (string file in installerlistfolder)
                    {
                        char[] delim = { ' ' };
                        string[] newfilelist = file.Split(delim, StringSplitOptions.RemoveEmptyEntries);
                        // Listing lines are read as "date time size name" with dashes in the date.
                        // For example, "03-15-21 10:42AM 1200 a b.dll" becomes "03/15/21" and
                        // "10:42 AM" for en-US parsing.
                        string fileDate = newfilelist[0].Replace('-', '/');
                        string fileTime = newfilelist[1].Insert(newfilelist[1].Length - 2, " ");
                        string fileSize = newfilelist[2];
                        string fileName = newfilelist[3];

                        // Tokens after the fourth belong to a file name that contains spaces.
                        // Rejoining them with single spaces turns runs of spaces into one.
                        if (newfilelist.Length > 4)
                        {
                            for (int i = 4; i < newfilelist.Length; i++)
                            {
                                fileName += " " + newfilelist[i];
                            }
                        }

                        CultureInfo culture = new CultureInfo("en-US");
                        // A line that isn't in this form throws here, and the exception leaves the
                        // method because it has no catch.
                        DateTime ftpDate = DateTime.Parse(fileDate + " " + fileTime, culture);
                        InstallerFileList.Add(fileName);
                    }

                    // Set when a version.txt on the server holds a higher version than the running
                    // assembly.
                    bool firstInstall = false;
                    foreach (string data in InstallerFileList)
                    {
                        if (data == "version.txt")
                        {
                            string currentDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                            // If version.txt can't be fetched, no comparison is made and no
                            // installer is offered.
                            if (!Download(FtpServerInstaller, currentDirectory, data))
                            {
                                continue;
                            }
                            // Reads the copy just written beside the executable; only its first
                            // line is used.
                            TextReader tr = new StreamReader(Path.Combine(currentDirectory, data));
                            Version serverversion;
                            bool validVersion = Version.TryParse(tr.ReadLine(), out serverversion);
                            tr.Close();
                            Version clientversion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

                            if (validVersion && serverversion > clientversion)
                            {
                                firstInstall = true;
                            }
                        }
                    }

                    if (firstInstall)
                    {
                        foreach (string installerFile in InstallerFileList)
                        {
                            // Any name containing ".msi" qualifies. Each one gets its own prompt,
                            // and answering No moves on to the next.
                            if (installerFile.Contains(".msi"))
                            {
                                string currentDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                                if (MessageBox.Show("New Synobex available, would you like to upgrade?", "640 Synobex",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    //showing the busy form must go through parent form otherwise it has no ownership over login form
                                    frmBusy frmbusy = new frmBusy(ParentForm,"640 Synobex","Downloading Update, please wait...");
                                    // The busy form stays visible during the download because
                                    // Download calls DoEvents, which lets it repaint.
                                    frmbusy.TopMost = true;
                                    frmbusy.Show();
                                    bool downloaded = Download(FtpServerInstaller, currentDirectory, installerFile);
                                    frmbusy.Close();
                                    // Resolves the path again; a name that resolves outside the
                                    // folder yields null and nothing is started.
                                    string installerPath = GetPathInFolder(currentDirectory, installerFile);
                                    if (downloaded && installerPath != null)
                                    {
                                        Process.Start(installerPath);
                                        // Returning here skips the file update stage, since the
                                        // installer takes over.
                                        return true;
                                    }
                                }
                            }
                        }
                    }

                    // Reached when the server is not newer, no .msi exists, the user declined, or
                    // a download failed.
                    CheckForFileUpdate();
                }
            }

            return false;
        }

        public bool CheckForFileUpdate()
        {
            if (IsConnectedToInternet())
            {
                string currentDirectory = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

                // Directory.GetFiles returns full paths; the loop below overwrites each entry with
                // its bare file name.
                string[] currentfiles = Directory.GetFiles(currentDirectory);
                string[] updatelistfolder = GetFilesDetailList(FtpServerFiles);
                int count = 0;

                foreach (string currentfile in currentfiles)
                {
                    currentfiles[count] = currentfile.Substring(currentfile.LastIndexOf("\\") + 1);
                    count++;
                }

                StringCollection UpdateFileList = new StringCollection();

                if (updatelistfolder != null)
                {
                    foreach (string file in updatelistfolder)
                    {
                        char[] delim = { ' ' };
                        string[] newfilelist = file.Split(delim, StringSplitOptions.RemoveEmptyEntries);
                        string fileDate = newfilelist[0].Replace('-', '/');
                        string fileTime = newfilelist[1].Insert(newfilelist[1].Length-2, " ");
                        string fileSize = newfilelist[2];
                        string fileName = "";

                        // Joins every token from the fourth on; a line with fewer tokens leaves
                        // the name empty.
                        for (int i = 3; i < newfilelist.Length; i++)
                        {
                            fileName += (i > 3 ? " " : "") + newfilelist[i];
                        }

                        {
                             CultureInfo culture = new CultureInfo("en-US");
                             DateTime ftpDate = DateTime.Parse(fileDate + " " + fileTime, culture);

                             Boolean fileExists = false;
                             foreach (string currentfile in currentfiles)
                             {
                                 FileInfo file_info = new FileInfo(Path.Combine(currentDirectory, currentfile));
                                 // Matching is exact and case-sensitive.
                                 if (file_info.Name == fileName)
                                 {
                                     fileExists = true;
                                     // Downloads when the local copy is older, or has the same
                                     // time but is smaller. For example, both at 10:42 AM with
                                     // 1000 bytes locally and 1200 on the server triggers a
                                     // download. A written file takes the current time, so later
                                     // runs skip it until the server time is later still.
                                     if (file_info.LastWriteTime < ftpDate || (file_info.LastWriteTime == ftpDate && Int64.Parse(fileSize) > file_info.Length))
                                     {
                                        frmBusy frmbusy = new frmBusy(ParentForm, "640 Synobex", "Downloading Updates, please wait...");
                                        frmbusy.TopMost = true;
                                        frmbusy.Show();
                                        if (Download(FtpServerFiles, currentDirectory, fileName))
                                            UpdateFileList.Add(fileName);
                                        frmbusy.Close();                                        
                                    }
                                 }
                             }

                             // Adding a new file
                            if(!fileExists)
                            {
                                frmBusy frmbusy = new frmBusy(ParentForm, "640 Synobex", "Downloading Updates, please wait...");
                                frmbusy.TopMost = true;
                                frmbusy.Show();

                                if (Download(FtpServerFiles, currentDirectory, fileName))
                                    UpdateFileList.Add(fileName);
                                frmbusy.Close();
                            }
                        }
                    }
                    // The message appears only if at least one download succeeded.
                    if (UpdateFileList.Count > 0)
                    {
                            MessageBox.Show("Update Patch Installed Successfully", "640 Synobex", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            UpdateFileList.Clear();
                    }
                }
            }

            // Always false; success is reported only through the message box.
            return false;
        }

        private string[] GetFilesDetailList(string FtpServerPath)
        {
            try
            {
                StringBuilder result = new StringBuilder();
                FtpWebRequest ftp = (FtpWebRequest)WebRequest.Create(new Uri(FtpServerPath));
                ftp.Credentials = new NetworkCredential(ftpUserID, ftpPassword);

                ftp.Method = WebRequestMethods.Ftp.ListDirectoryDetails; //select method to recieve directory listing

                using (WebResponse response = ftp.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    string line = reader.ReadLine();

                    while (line != null)
                    {
                        // Lines are joined with newlines, then the final newline is removed so the
                        // split gives no empty trailing entry.
                        result.Append(line);
                        result.Append("\n");
                        line = reader.ReadLine();
                    }

                    // An empty listing has no newline, so LastIndexOf gives -1, Remove throws, and
                    // the catch returns null.
                    result.Remove(result.ToString().LastIndexOf("\n"), 1);
                    return result.ToString().Split('\n');
                }
            }
            catch (Exception)
            {
                // Any network, login or parsing error is reported as null.
                return null;
            }
        }

        private static string GetPathInFolder(string folder, string fileName)
        {
            try
            {
                string basePath = Path.GetFullPath(folder);
                // The trailing separator keeps a sibling folder, such as "app2" next to "app",
                // from passing the prefix test.
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    basePath += Path.DirectorySeparatorChar;
                }
                // GetFullPath resolves ".." segments, so "..\x.dll" lands outside the base and
                // fails the check below. A rooted fileName replaces the base entirely in
                // Path.Combine.
                string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
                // The length test rejects names that resolve to the folder itself, such as an
                // empty name.
                if (fullPath.Length > basePath.Length && fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                {
                    return fullPath;
                }
            }
            catch (Exception)
            {
            }
            // Also reached when the path holds invalid characters, which GetFullPath rejects by
            // throwing.
            return null;
        }

        /// <summary>
        /// Fetches the file into memory and writes it over the local copy only once it has all
        /// arrived, so a failed download leaves the local file as it was and returns false.
        /// </summary>
        private bool Download(string FtpServerPath, string filePath, string fileName)
        {
            try
            {
                // The path is checked before any network request, so an outside name never opens a
                // connection.
                string localPath = GetPathInFolder(filePath, fileName);
                if (localPath == null)
                {
                    return false;
                }

                // The whole file is held in memory until the transfer ends.
                MemoryStream outputStream = new MemoryStream();

                // The file name is appended to the folder URL, which needs its trailing slash.
                FtpWebRequest ftp = (FtpWebRequest)WebRequest.Create(new Uri(FtpServerPath + fileName));
                ftp.Method = WebRequestMethods.Ftp.DownloadFile;
                // Binary mode keeps executables and installers byte for byte.
                ftp.UseBinary = true;
                ftp.Credentials = new NetworkCredential(ftpUserID, ftpPassword);

                using (FtpWebResponse response = (FtpWebResponse)ftp.GetResponse())
                {
                    Stream ftpStream = response.GetResponseStream();
                    long cl = response.ContentLength;
                    int bufferSize = 2048;
                    int readCount;
                    byte[] buffer = new byte[bufferSize];

                    readCount = ftpStream.Read(buffer, 0, bufferSize);
                    while (readCount > 0)
                    {
                        // Pumps pending window messages on each chunk so the busy form and main
                        // window keep repainting during the download.
                        Application.DoEvents();
                        outputStream.Write(buffer, 0, readCount);
                        readCount = ftpStream.Read(buffer, 0, bufferSize);
                    }

                    ftpStream.Close();
                }
                File.WriteAllBytes(localPath, outputStream.ToArray());
                return true;
            }
            catch (Exception)
            {
                // Any failure, including a write error on a file in use, gives false.
                return false;
            }
        }
    }
}
