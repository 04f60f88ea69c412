using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace VelvaVia
{
    public partial class cntMain : UserControl
    {
        /// <summary>
        /// Handed from btnCreate_Click to bgwExtract_DoWork. The UI thread sets them before
        /// RunWorkerAsync, and the worker clears BW_Running as its last step.
        /// </summary>
        string BW_source;
        string BW_dest;
        bool BW_Running;
        bool BW_Error;
        /// <summary>
        /// Sentinel text in lblCurrentVersion. Create is enabled by comparing the label against
        /// this string, so the string itself carries the "no ZIP chosen" state.
        /// </summary>
        public const string NOTHING_SO_PICK = "Pick -->";
        public CompanyType Company;

        public cntMain()
        {
            InitializeComponent();

            Version Version = Assembly.GetExecutingAssembly().GetName().Version;
            Text = Text + string.Format(" {0} Beta", Version);
        }

        /// <summary>
        /// Starts at -1 so the first scan differs from any real count, including 0. That first
        /// rebuild clears the designer's placeholder "A:" and "B:" items.
        /// </summary>
        int stick_count = -1;

        private void FileCompleted(object sender, AsyncCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Makes the startup work in cntMain_Shown run only once.
        /// </summary>
        bool loadCompleted = false;

        //------------------------------------------------------
        //	NetworkLikelyAvailable
        //
        // Determine if the connection to the internet is available
        //------------------------------------------------------
        private bool NetworkLikelyAvailable()
        {
            // This only checks that some interface reports its link as Up; no host is contacted.
            return NetworkInterface.GetAllNetworkInterfaces().Any(x => x.OperationalStatus == OperationalStatus.Up);
        }

        //------------------------------------------------------
        //	GetLatestZIP
        //
        // Call to get the latest ZIP file, uses ZIPSelect form
        //------------------------------------------------------
        private void GetLatestZIP()
        {
            // Modal. Callers reread the selection with LoadLatestVersion afterwards.
            frmZipSelector zip = new frmZipSelector(true,Company);
            zip.ShowDialog();
        }
 
        //------------------------------------------------------
        //	CopyFromServer
        //------------------------------------------------------
        private void CopyFromServer()
        {
            // The server's folder comes from the program's .config file; empty means no server.
            string sServer = System.Configuration.ConfigurationManager.AppSettings["ReleaseServerFolder"];
            if (NetworkLikelyAvailable() && !string.IsNullOrEmpty(sServer) && Directory.Exists(sServer))
            {
                string sLocal = Path.Combine(Directory.GetCurrentDirectory(), "ReleaseZIPs");
                Directory.CreateDirectory(sLocal);
                // Only ZIPs that ReleaseZIPs lacks are copied; those already there stay as they are.
                foreach (string sZip in Directory.GetFiles(sServer, "*.zip"))
                {
                    string sDest = Path.Combine(sLocal, Path.GetFileName(sZip));
                    if (!File.Exists(sDest))
                        File.Copy(sZip, sDest);
                }
            }

            // Shows the current choice, so that cntMain_Shown opens the selector when there is none.
            LoadLatestVersion();
        }

        //------------------------------------------------------
        //
        //	LoadLatestVersion
        //
        //	If the ini file is empty then NOTHING_SO_PICK shown,
        //  otherwise the version found in the ini file is shown
        //
        //  N.B Create button pressure down until valid option chosen
        //------------------------------------------------------
        private void LoadLatestVersion()
        {
            try
            {
                // The version is the text before the first dot, after its last dash:
                // "USB-R-412.zip" gives "412", while "USB-R-4.1.zip" gives "4". A null name throws
                // here and falls to the catch.
                if (Helper.RegedSelectedZip.ToUpper().Contains(".ZIP"))
                    lblCurrentVersion.Text = Helper.RegedSelectedZip.Split('.')[0].Split('-').Last();
                else
                    lblCurrentVersion.Text = NOTHING_SO_PICK;
            }
            catch
            {
                lblCurrentVersion.Text = NOTHING_SO_PICK;
            }

            if (lblCurrentVersion.Text == NOTHING_SO_PICK)
                btnCreate.Enabled = false;

            // This assignment decides. Create needs a chosen ZIP and at least one stick;
            // stick_count is -1 before the first scan, which keeps it off.
            btnCreate.Enabled = (lblCurrentVersion.Text != NOTHING_SO_PICK && stick_count > 0);
        }

        //------------------------------------------------------
        //
        //	LookForUSBSticks
        //
        // Get a list of USB sticks connected to the PC
        // True returned if at least one is plugged in.
        //------------------------------------------------------
        private bool LookForUSBSticks()
        {
            // Every drive Windows reports as Removable counts, not only USB sticks.
            DriveInfo[] allDrives = DriveInfo.GetDrives();

            int iStickcount = 0;
            foreach (DriveInfo d in allDrives)
                if (d.DriveType == DriveType.Removable)
                    iStickcount++;

            // The list is rebuilt only when the count changes, so the spinner choice survives each
            // poll. Returns true only after a rebuild that found sticks, and false both for none
            // and for no change.
            if (iStickcount != stick_count)
            {
                dudStick.Items.Clear();
                foreach (DriveInfo d in allDrives)
                {
                    if (d.DriveType == DriveType.Removable)
                    {
                        // "E:\" becomes "E:". The format step's regex expects this form.
                        dudStick.Items.Add(d.Name.Substring(0, 2));
                    }
                }

                stick_count = dudStick.Items.Count;
                if (stick_count == 0)
                {
                    dudStick.Text = "No Available Drives";
                    lblSelectStick.Text = "No Drive(s) Connected, insert into USB port";
                    btnCreate.Enabled = false;
                    return false;
                }
                else
                {
                    lblSelectStick.Text = stick_count + " Drive" + ((stick_count > 1) ? "s Connected. Select using spinner here -->" : " Connected. Drive letter shown here -->");
                    // Selecting an item raises SelectedItemChanged, which sets the Create button
                    // text.
                    dudStick.SelectedIndex = 0;
                    return true;
                }
            }
            else
                return false;
        }
        //------------------------------------------------------
        //
        //	tmrTicker_Tick
        //
        //	Monitor sticks by polling.
        //	N.B This is not correscore for USB connection from 
        //  Viper!!!
        //------------------------------------------------------
        private void tmrTicker_Tick(object sender, EventArgs e)
        {
            // Runs every 1000 ms. It is stopped during Create so the list cannot be rebuilt
            // mid-write.
            LookForUSBSticks();
        }

        //------------------------------------------------------
        //	 btnCreate_Click
        //
        // Format a stick and copy files to it forform.
        //------------------------------------------------------
        private void btnCreate_Click(object sender, EventArgs e)
        {
            bool bError = false;
            // The ticker and spinner are frozen so the target drive cannot change while writing.
            // All three are re-enabled after the if, on both the cancel and finish paths.
            tmrTicker.Enabled = false;
            btnCreate.Enabled = false;
            dudStick.Enabled = false;
            frmCopyFormat fmCF = new frmCopyFormat();
            fmCF.Text = (radFormatCopy.Checked ? "Format and copy files to " : "Are you sure you want copy files to ") + dudStick.Text;
            fmCF.Drive = dudStick.Text;
            fmCF.ShowDialog();
            if (fmCF.Continue)
            {
                tmrProgress.Enabled = true;
                Cursor.Current = Cursors.WaitCursor;
                lblWaitForExtracting.Visible = true;
                //Create each file then write lines of commands
                string sWhere = dudStick.Text;

                // Only a bare drive letter such as "E:" is passed into the format command line.
                if (radFormatCopy.Checked && Regex.IsMatch(sWhere, "^[A-Za-z]:$"))
                {
                    string sFormFile = "formStick.bat";
                    StreamWriter sw = File.CreateText(sFormFile);
                    // /Y skips confirmation and /Q does a quick format.
                    sw.WriteLine("format " + sWhere + " /Y /Q /fs:FAT32");
                    sw.WriteLine("soltenex FS");

                    sw.Close();
                    //Process the list of commands
                    Process proc = new Process();
                    proc.StartInfo.FileName = sFormFile;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    proc.Start();
                    tmrProgress.Enabled = true;
                    // DoEvents keeps painting and tmrProgress running while format runs. Create is
                    // disabled, so this cannot re-enter.
                    while (!proc.HasExited)
                    {
                        Application.DoEvents();
                    }
                    proc.Dispose();

                    File.Delete(sFormFile);
                }

                //------------------------------------------------
                //  Now try and copy the file form Synergy
                //  to the selected stick
                //------------------------------------------------
                string sSource = Directory.GetCurrentDirectory() + "\\ReleaseZIPs\\" + Helper.RegedSelectedZip;
                if (!File.Exists(sSource))
                {
                    // Falls back to the SDC- name: "USB-R-412.zip" becomes "SDC-R-412.zip".
                    string sOtherName = Helper.RegedSelectedZip.Replace("USB-", "SDC-");
                    string sOtherSource = Directory.GetCurrentDirectory() + "\\ReleaseZIPs\\" + sOtherName;

                    if (!File.Exists(sOtherSource))
                    {
                        MessageBox.Show(Helper.RegedSelectedZip + "\r\nOr\r\n" + sOtherName + "\r\nDo not exist\r\nSelect another ZIP file by selecting \"Manage Zips\"",
                            "Source File Missing Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        bError = true;
                    }

                    // When neither file exists, bError keeps this path from being used.
                    sSource = sOtherSource;
                }

                if (!bError)
                {
                    //------------------------------------------------
                    //  Now delete all the detination fles in
                    //  preamtion of copy new update file
                    //------------------------------------------------
                    progressBar1.Value = 50;
                    DirectoryInfo di = new DirectoryInfo(sWhere);
                    // Only top-level files are handled, and .exe and .zip files are kept.
                    // Read-only is cleared first because deleting a read-only file fails; per-file
                    // failures are ignored.
                    foreach (FileInfo file in di.GetFiles())
                    {
                        try
                        {
                            FileAttributes attributes = file.Attributes;
                            attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
                            File.SetAttributes(file.FullName, attributes);
                            if (file.Extension.ToLower() != ".exe" && file.Extension.ToLower() != ".zip")
                                file.Delete();
                        }
                        catch { };
                        Application.DoEvents();
                    }

                    //------------------------------------------------
                    //  Now copy and new update file by 
                    //  extracting from the ZIP archive
                    //------------------------------------------------
                    BW_source = sSource;
                    BW_dest = sWhere;
                    BW_Running = true;
                    // Sleep blocks the UI thread, so tmrProgress does not tick here. The bar moves
                    // only in this loop.
                    bgwExtract.RunWorkerAsync();
                    while (BW_Running)
                    {
                        Thread.Sleep(500);
                        // From 50, one step per 500 ms reaches 100 after 50 steps, about 25 s,
                        // which counts as a timeout. The worker is not cancelled; BW_Error
                        // suppresses the guide prompt, and the wait below goes on until it ends.
                        if (progressBar1.Value < 100)
                            progressBar1.Value += 1;
                        else
                        {
                            MessageBox.Show(sSource + "Taking to long to copy!\r\nIs it seated correctly?",
                                "USB stick Error",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            BW_Error = true;
                            break;
                        }
                    }
                    // After a timeout the worker is still writing to the stick, so Create, the
                    // ticker and the spinner stay off until it is done.
                    while (BW_Running)
                        Application.DoEvents();
                    bgwExtract.Dispose();

                    lblWaitForExtracting.Visible = false;
                    Cursor.Current = Cursors.Default;
                    tmrProgress.Enabled = false;
                    progressBar1.Value = 0;

                    //------------------------------------------------
                    //  Offer a help screen to guide user
                    //  To move update from stick to unit being updated
                    //------------------------------------------------
                    if (!BW_Error)
                    {
                        // The guide is offered only when extraction and move both succeeded.
                        if (MessageBox.Show("Your Stick is now ready to install.\r\nWould you like to be guided through\r\nthe rest of the installation", "Copy Complete", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                            HelpWizard(true, Helper.Device == DeviceType.DevAgility);
                    }
                }
            }
            btnCreate.Enabled = (lblCurrentVersion.Text != NOTHING_SO_PICK && stick_count > 0);
            tmrTicker.Enabled = true;
            dudStick.Enabled = true;

        }

        //------------------------------------------------------
        //
        //	RemoveAttribute
        //
        // Clear the read only fkag for the file
        //------------------------------------------------------
        private static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            // ReadOnly|Archive (0x21) & ~ReadOnly (0x1) gives Archive (0x20); other flags are
            // kept.
            return attributes & ~attributesToRemove;
        }

        //------------------------------------------------------
        //
        //	dudStick_SelectedItemChanged
        //
        // Monitor drop down for USB sticks
        //------------------------------------------------------
        private void dudStick_SelectedItemChanged(object sender, EventArgs e)
        {
            if (dudStick.Items.Count == 0)
            {
                btnCreate.Text = "Create";
                btnCreate.Enabled = false;
            }
            else
            {
                btnCreate.Text = "Create in " + dudStick.Text;
                // Items exist only after a rebuild that found sticks, so just the ZIP choice is
                // checked.
                btnCreate.Enabled = (lblCurrentVersion.Text != NOTHING_SO_PICK);
            }

        }
        //------------------------------------------------------
        //
        //	cntMain_Shown
        //
        // Call on first show for formm
        //------------------------------------------------------
        private void cntMain_Shown(object sender, EventArgs e)
        {
            Application.DoEvents();
            if (!loadCompleted)
            {
                tmrProgress.Enabled = true;
                Cursor.Current = Cursors.WaitCursor;
                CopyFromServer();

                if (lblCurrentVersion.Text == NOTHING_SO_PICK)
                    GetLatestZIP();
                // Runs after any pick so the label shows the chosen version.
                LoadLatestVersion();

                // stick_count is -1 until here, so this scan always rebuilds the list.
                LookForUSBSticks();

                loadCompleted = true;
                Cursor.Current = Cursors.Default;
                lblLoadingPleaseWait.Visible = false;
                tmrProgress.Enabled = false;
                progressBar1.Value = 0;
                // Recomputed last, because the spinner handler set Enabled from the label alone.
                btnCreate.Enabled = (lblCurrentVersion.Text != NOTHING_SO_PICK && stick_count > 0);
                dudStick.Enabled = true;
            }

        }

        private void tmrProgress_Tick(object sender, EventArgs e)
        {
            // Capped below Maximum (100), since a larger Value throws.
            if (progressBar1.Value < 99)
                progressBar1.Value += 1;
        }
        //------------------------------------------------------
        //
        //	HelpWizard
        //
        // Start wizard or close help wizard
        //------------------------------------------------------
        int hideHelpSize;
        void HelpWizard(bool show, bool Agility)
        {
            if (show)
            {
                // Restored when the wizard closes, so close it only after a show.
                hideHelpSize = Height;
                // 550 reaches past the help picture, whose lower edge is at 506 (250 + 256).
                Height = 550;
                helpPos = 0;
                ShowHelpItem(helpPos);
                btnHelpNext.Text = "Next>";
                btnHelpLast.Enabled = false;
            }
            else
            {
                Height = hideHelpSize;
            }
        }

        //------------------------------------------------------
        //
        //	ShowHelpItem
        //
        // Switch the boolean of the elements in the wizards
        // To show the selected item
        //------------------------------------------------------
        int helpPos = 0;

        //SGY Instructions
        List<string> SGYhelpInstructions = new List<string>()
        {
            "Open the front of the synergy Unit.",
            "Find the stick insertion point above the display.\r\nMake sure it is the correct way up and push home.\r\nBE CAREFULL!\r\nIf force is required then the stick maybe the wrong way up\r\nToo much force can damage the memory stick or the synergy!",
            "From the status screen select \"HOME\".",
            "Then from the HOME screen select \"Device\".",
            "Select the top \"Upgrade Firmwire\" option on this Device screen to enter the upgrade screen.",
            "Check that the upgrade version looks correct and press \"Start Upgrade\".",
            "WARNING\r\nIf you switch off the synergy before the upgrade is complete you could damage the unit.",
            "This active screen will show.",
            "Followed by the 3 white screens for #1 #2 #3\r\nThis will take a few minutes."
        };

        //AGY Instructions
        List<string> AGYhelpInstructions = new List<string>()
        {
            "Insert memory stick into the USB port on top left side of the agility front panel.\r\nMake sure it is the correct way round and push home.\r\nBE CAREFULL!\r\nIf force is required then the stick maybe the wrong way up\r\nToo much force can damage the memory stick or the agility!",
            "Power cycle the device\r\nIf the sticks contents is has a different version\r\nThe upgade will proceed.\n\n\rN.B Pressing the middle button will force an upgrade even if versions are the same.\n\rWARNING\r\nIf you switch off the agility before the upgrade is complete you could damage the unit.",
            "The device will boot normally.",
            "It will show the device rating...",
            "When the home screen is showing\n\rthe upgrade is complete",
            "Should not show this message"
        };


        /// <summary>
        /// The same index selects the text and the picture. For Stellar, SGY step 0 uses image 9
        /// but keeps text 0.
        /// </summary>
        private void ShowHelpItem(int item)
        {
            int iPic = item;

            if (Helper.Device == DeviceType.DevAgility)
            {
                pictureBox2.Image = imageListAGY.Images[iPic];
                txtHelp.Text = AGYhelpInstructions[item];
            }
            else
            {
                if ((Company == CompanyType.CompanyTypeStellar) && (iPic == 0))
                    iPic = 9;
                 
                txtHelp.Text = SGYhelpInstructions[item];
                pictureBox2.Image = imageList1.Images[iPic];
            }

            // Brand names come from case-sensitive replaces, so step texts must spell "agility"
            // and "synergy" in lower case. Soltenex keeps the base wording. Keep these names in
            // step with SgyName and AgyName.
            switch (Company)
            {
                case CompanyType.CompanyTypeGaldadex:
                    txtHelp.Text = txtHelp.Text.Replace("agility", "VMX-agility");
                    txtHelp.Text = txtHelp.Text.Replace("synergy", "VMX-synergy");
                    break;
                case CompanyType.CompanyTypeStellar:
                    txtHelp.Text = txtHelp.Text.Replace("agility", "SR35");
                    txtHelp.Text = txtHelp.Text.Replace("synergy", "SR55");
                    break;
            }
        }

        //------------------------------------------------------
        //
        //	btnHelpNext_Click
        //
        // Monitor wizard buttons and will close wizard at the end.
        //------------------------------------------------------
        private void btnHelpNext_Click(object sender, EventArgs e)
        {

            // SGY: 10 images give total 9, so steps 0-8 match the 9 texts, and image 9 is kept for
            // Stellar. AGY: 5 images give steps 0-4, so the sixth text is never shown.
            int total = imageList1.Images.Count-1;
            if (Helper.Device == DeviceType.DevAgility)
                total = imageListAGY.Images.Count;

            if (helpPos < (total - 1))  //AGY need one less item pic as destroyed no. 4.3
            {
                ShowHelpItem(++helpPos);
                btnHelpLast.Enabled = helpPos > 0;
                btnHelpNext.Text = (helpPos < total - 1) ? "Next>" : "Finish";
            }
            else
            {
                // Collapses the wizard. Answering No ends the application.
                HelpWizard(false, false);
                if (MessageBox.Show("Process Complete\nWould you like to create another Stick?", "Install Complete", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
                    Application.Exit();
            }
        }

        private void btnHelpLast_Click(object sender, EventArgs e)
        {
            if (helpPos > 0)
            {
                ShowHelpItem(--helpPos);
                btnHelpLast.Enabled = helpPos > 0;
                btnHelpNext.Text = "Next>";
            }
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            frmZipSelector zip = new frmZipSelector(true,Company);
            zip.ShowDialog();
            LoadLatestVersion(); //Get whatever updated
        }

        private void bgwExtract_DoWork(object sender, DoWorkEventArgs e)
        {
            bool Extracted = false;

            //------------------------------------------------------
            //
            //	 extract the files to a subfolder titled t_zip
            //
            //------------------------------------------------------
            // "E:\t_zip\" on Windows. The separator is the system's, since Mono does not map a
            // backslash in a path that starts with a drive letter.
            string tempFolder = BW_dest + Path.DirectorySeparatorChar + "t_zip" + Path.DirectorySeparatorChar;

            // Reset per run. The UI reads it only after BW_Running clears.
            BW_Error = false;
            try
            {
                // Removes a folder left by an earlier run, whose files would make extraction fail.
                if (Directory.Exists(tempFolder))
                    Directory.Delete(tempFolder, true);

                //Perform extraction
                System.IO.Compression.ZipFile.ExtractToDirectory(BW_source, tempFolder);
                Extracted = true;
            }
            catch (System.Exception myError)
            {
                MessageBox.Show("ZIP Extract Error\n" + myError.Message,
                    "Files Extraction Error",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                BW_Error = true;
            }

            if (Extracted)
            {
                //------------------------------------------------------
                //
                //	Move the files to the USB stick and then delete the
                //	Sub directory and exit from the new t_zip subfolder.
                //
                //------------------------------------------------------
                try
                {
                    // Only top-level archive entries reach the stick. Subfolders are removed with
                    // the temp folder.
                    string[] foundFiles = Directory.GetFiles(tempFolder);
                    foreach (string file in foundFiles)
                    {
                        string filenName = Path.GetFileName(file);
                        string destFile = Path.Combine(BW_dest, filenName);
                        // Move fails if the target exists. Delete does nothing when the file is
                        // missing.
                        File.Delete(destFile);
                        File.Move(file, destFile);
                    }
                }
                catch (Exception Myerror)
                {
                    MessageBox.Show("Extracted files will not copy\r\nTo " + BW_dest + "\r\nDetail\r\n" + Myerror.Message,
                        "Files Extraction Error");
                    BW_Error = true;
                }

                // Runs after a move failure too, so partly moved files stay and the rest are
                // removed. The moved files are on the stick by now, so a folder left behind is
                // reported but does not stop the guide.
                try
                {
                    Directory.Delete(tempFolder, true);
                }
                catch (Exception Myerror)
                {
                    MessageBox.Show("Temporary folder will not delete\r\n" + tempFolder + "\r\nDetail\r\n" + Myerror.Message,
                        "Files Extraction Error");
                }
            }

            // Must stay last: btnCreate_Click waits on this.
            BW_Running = false;
        }

        /// <summary>
        /// Must match the names used in ShowHelpItem. Any other company gives "??".
        /// </summary>
        string SgyName
        {
            get
            {
                string MIIname = "??";
                switch (Company)
                {
                    case CompanyType.CompanyTypeSoltenex:
                        MIIname = "synergy";
                        break;
                    case CompanyType.CompanyTypeGaldadex:
                        MIIname = "VMX-synergy";
                        break;
                    case CompanyType.CompanyTypeStellar:
                        MIIname = "SR55";
                        break;
                }

                return MIIname;
            }
        }

        string AgyName
        {
            get
            {
                string MIIname = "??";
                switch (Company)
                {
                    case CompanyType.CompanyTypeSoltenex:
                        MIIname = "agility";
                        break;
                    case CompanyType.CompanyTypeGaldadex:
                        MIIname = "VMX-agility";
                        break;
                    case CompanyType.CompanyTypeStellar:
                        MIIname = "SR35";
                        break;
                }
                return MIIname;
            }
        }

        void radSynergy_CheckedChanged(object sender, EventArgs e)
        {

            // Swaps the product word in the instruction text. A "??" name leaves the text
            // unchanged.
            txInstructions.Text = txInstructions.Text.Replace(AgyName, SgyName);

        }

        void radAgility_CheckedChanged(object sender, EventArgs e)
        {
            txInstructions.Text = txInstructions.Text.Replace(SgyName, AgyName);
        }
    }
}
