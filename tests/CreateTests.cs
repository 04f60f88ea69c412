/*
 * Drives the main window through creating a stick on E:, a folder in the fresh working folder that
 * DriveInfo.GetDrives reports as a removable drive, and checks what the stick holds afterwards.
 * Each test builds an App and hands Run a list of steps that the timer tries in turn. Once Run
 * returns and the window has closed, the test checks the files. The cases are a plain copy, format
 * and copy, cancel, a missing ZIP, and an extraction that outlasts the error dialog.
 */
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace StickBuilder.Tests
{
    public class CreateTests
    {
        /// <summary>
        /// Press finds a dialog by its title, so this must match the frmCopyFormat Text exactly,
        /// without the "?" its load adds to the question label.
        /// </summary>
        const string CopyQuestion = "Are you sure you want copy files to E:";

        /// <summary>
        /// A working folder with the chosen ZIP in ReleaseZIPs and a stick E: holding an old text
        /// file, a program and a folder.
        /// </summary>
        static App WithStick(string zipName)
        {
            // The registry always names USB-R-412.zip, so a different zipName makes the chosen ZIP
            // absent or replaced.
            App app = new App("USB-R-412.zip");
            // The path is relative because App's constructor has already made the new folder
            // current.
            App.Zip(Path.Combine("ReleaseZIPs", zipName), "firmware.bin", "version.txt");
            // Creating E:/logs also creates E:, which is what plugs the stick in before the window
            // loads.
            Directory.CreateDirectory("E:/logs");
            File.WriteAllText("E:/old.txt", "old");
            File.WriteAllText("E:/tool.exe", "tool");
            return app;
        }

        [Fact]
        public void PluggingAndPullingAStickUpdatesTheSpinner()
        {
            using (App app = new App("USB-R-412.zip"))
            {
                // The label is read while F: is still there, before the next step removes it.
                string plugged = null;
                // No E: exists here, so making F: takes the drive count from none to one.
                app.Run(
                    () => app.Get<Label>("lblCurrentVersion").Text == "412",
                    () => Directory.CreateDirectory("F:") != null,
                    () => app.Get<Button>("btnCreate").Text == "Create in F:",
                    () => { plugged = app.Get<Label>("lblSelectStick").Text; Directory.Delete("F:"); return true; },
                    () => app.Get<DomainUpDown>("dudStick").Text == "No Available Drives");
                Assert.Equal("1 Drive Connected. Drive letter shown here -->", plugged);
            }
        }

        [Fact]
        public void CopyKeepsProgramsAndZipsAndExtractsTheZip()
        {
            using (App app = WithStick("USB-R-412.zip"))
            {
                app.Run(
                    () => app.Click("btnCreate"),
                    () => App.Press(CopyQuestion, "Continue"),
                    () => App.Press("Copy Complete", "No"));
                // old.txt is expected gone, while tool.exe and the logs folder stay beside the
                // ZIP's two entries.
                Assert.Equal(new[] { "firmware.bin", "tool.exe", "version.txt" }, App.Files("E:"));
                Assert.True(Directory.Exists("E:/logs"));
            }
        }

        [Fact]
        public void FormatAndCopyLeavesOnlyTheZipsFiles()
        {
            // Only the SDC- name is in ReleaseZIPs: the chosen USB- name falls back to it.
            using (App app = WithStick("SDC-R-412.zip"))
            {
                // Checking radFormatCopy before the click changes the confirmation title, which
                // the next step waits for.
                app.Run(
                    () => { app.Get<RadioButton>("radFormatCopy").Checked = true; return app.Click("btnCreate"); },
                    () => App.Press("Format and copy files to E:", "Continue"),
                    () => App.Press("Copy Complete", "No"));
                Assert.Equal(new[] { "firmware.bin", "version.txt" }, App.Files("E:"));
                // Unlike a plain copy, format and copy leaves no folders on the stick.
                Assert.Empty(Directory.GetDirectories("E:"));
                // No formStick.bat may be left in the working folder once the format has run.
                Assert.False(File.Exists("formStick.bat"));
            }
        }

        [Fact]
        public void CopyPastTheTimeoutKeepsCreateOffUntilTheStickIsWritten()
        {
            // The chosen ZIP is a FIFO: extraction waits, as on a slow stick, until the ZIP is
            // written into it.
            using (App app = WithStick("real.zip"))
            {
                // mkfifo turns the chosen name into a named pipe, so reading it blocks until
                // something writes into it. Extraction therefore stalls until the fifth step
                // writes the real ZIP.
                Process.Start("mkfifo", "ReleaseZIPs/USB-R-412.zip").WaitForExit();
                app.Run(
                    () => app.Click("btnCreate"),
                    () => App.Press(CopyQuestion, "Continue"),
                    () => App.Press("USB stick Error", "OK"),
                    () => App.Open("USB stick Error") == null,
                    () =>
                    {
                        // The error dialog has come and gone, but extraction is still blocked, so
                        // Create must still be off.
                        Assert.False(app.Get<Button>("btnCreate").Enabled);
                        // Task.Run keeps the pipe write off the UI thread, where a blocking write
                        // would stall the timer that plays the user.
                        Task.Run(() => File.WriteAllBytes("ReleaseZIPs/USB-R-412.zip", File.ReadAllBytes("ReleaseZIPs/real.zip")));
                        return true;
                    },
                    () => app.Get<Button>("btnCreate").Enabled);
                // Run returns only after Create came back on, so by now the late extraction has
                // written the stick.
                Assert.Equal(new[] { "firmware.bin", "tool.exe", "version.txt" }, App.Files("E:"));
            }
        }

        [Fact]
        public void MissingZipIsReportedAndTheStickLeftAlone()
        {
            // Only USB-R-999.zip is written, so the chosen USB-R-412.zip is missing.
            using (App app = WithStick("USB-R-999.zip"))
            {
                app.Run(
                    () => app.Click("btnCreate"),
                    () => App.Press(CopyQuestion, "Continue"),
                    () => App.Press("Source File Missing Error", "OK"),
                    () => app.Get<Button>("btnCreate").Enabled);
                // Both files are still there, old.txt included: nothing was extracted or removed.
                Assert.Equal(new[] { "old.txt", "tool.exe" }, App.Files("E:"));
            }
        }

        [Fact]
        public void CancelLeavesTheStickAlone()
        {
            using (App app = WithStick("USB-R-412.zip"))
            {
                app.Run(
                    () => { app.Get<RadioButton>("radFormatCopy").Checked = true; return app.Click("btnCreate"); },
                    () => App.Press("Format and copy files to E:", "Cancel"),
                    () => app.Get<Button>("btnCreate").Enabled);
                Assert.Equal(new[] { "old.txt", "tool.exe" }, App.Files("E:"));
                Assert.True(Directory.Exists("E:/logs"));
            }
        }
    }
}
