using System;
using System.IO;
using System.Windows.Forms;

namespace VelvaVia
{
    /// <summary>
    /// Release Zip File Manager/Selector: lists the ZIPs in ReleaseZIPs under the current folder,
    /// imports more, and stores the chosen name in Helper.RegedSelectedZip.
    /// </summary>
    public partial class frmZipSelector : Form
    {
        string zipFolder = Path.Combine(Directory.GetCurrentDirectory(), "ReleaseZIPs");

        /// <param name="selectMode">True: the form selects a ZIP as well as managing them. Both
        /// callers pass true, the only mode there is.</param>
        public frmZipSelector(bool selectMode, CompanyType Company)
        {
            InitializeComponent();
            Text = Text + " - " + Company.ToString().Replace("CompanyType", "");
            ListZips();
        }

        /// <summary>
        /// Fills the list with the names of the ZIPs, the current choice selected.
        /// </summary>
        void ListZips()
        {
            lstZips.Items.Clear();
            if (Directory.Exists(zipFolder))
                foreach (string zip in Directory.GetFiles(zipFolder, "*.zip"))
                    lstZips.Items.Add(Path.GetFileName(zip));
            lstZips.SelectedIndex = lstZips.Items.IndexOf(Helper.RegedSelectedZip ?? "");
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            openFileDialog1.InitialDirectory = Helper.RegedImportPath;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string zip = openFileDialog1.FileName;
                Directory.CreateDirectory(zipFolder);
                File.Copy(zip, Path.Combine(zipFolder, Path.GetFileName(zip)), true);
                Helper.RegedImportPath = Path.GetDirectoryName(zip);
                ListZips();
            }
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // Only the name is stored: btnCreate_Click looks for it in ReleaseZIPs.
            if (lstZips.SelectedIndex >= 0)
                Helper.RegedSelectedZip = (string)lstZips.SelectedItem;
            Close();
        }
    }
}
