/*
 * Drives the ZIP selector that btnSelect opens. One test imports a ZIP through the file dialog and
 * chooses it; the other closes the selector without choosing. The tests check the copy in
 * ReleaseZIPs, the registry values ImportPath and SelectedZip, and the version label the main
 * window shows afterwards.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace StickBuilder.Tests
{
    public class ZipSelectorTests
    {
        /// <summary>
        /// This is the selector's title with the default company appended, as the frmZipSelector
        /// constructor builds it.
        /// </summary>
        const string Selector = "Release Zip File Manager/Selector - Soltenex";

        static ListBox Zips()
        {
            // Zips looks the list up again each time, so it works only while the selector is open.
            return App.Descendants(App.Open(Selector)).OfType<ListBox>().Single();
        }

        [Fact]
        public void ImportedZipIsCopiedAndCanBeSelected()
        {
            // The chosen USB-R-100.zip is not in ReleaseZIPs here, so the selector starts with
            // nothing marked.
            using (App app = new App("USB-R-100.zip"))
            {
                // Downloads lies outside ReleaseZIPs, so the ZIP only reaches the list if the
                // import copies it.
                string downloads = Path.Combine(app.Folder, "Downloads");
                Directory.CreateDirectory(downloads);
                App.Zip(Path.Combine(downloads, "USB-R-412.zip"), "firmware.bin");
                // The folder looked at last time, where the file dialog opens.
                Registry.SetValue("HKEY_CURRENT_USER\\StickBuilder", "ImportPath", app.Folder);
                app.Run(
                    () => app.Click("btnSelect"),
                    () => App.Press(Selector, "Import Zip..."),
                    () =>
                    {
                        // The file dialog: the file's path typed into its name box, then Open.
                        Form dialog = App.Open("Import a release ZIP");
                        if (dialog == null)
                            return false;
                        // Single requires exactly one editable combo box in the file dialog.
                        App.Descendants(dialog).OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = Path.Combine(downloads, "USB-R-412.zip");
                        return App.Press("Import a release ZIP", "Open");
                    },
                    () => Zips().Items.Contains("USB-R-412.zip"),
                    () => { Zips().SelectedItem = "USB-R-412.zip"; return App.Press(Selector, "Select"); },
                    () => app.Get<Label>("lblCurrentVersion").Text == "412");
                Assert.True(File.Exists("ReleaseZIPs/USB-R-412.zip"));
                // The import stores the folder the file came from, not the file's own path.
                Assert.Equal(downloads, Registry.GetValue("HKEY_CURRENT_USER\\StickBuilder", "ImportPath", null));
                // Select stores only the file name, and btnCreate_Click looks for that name in
                // ReleaseZIPs.
                Assert.Equal("USB-R-412.zip", Registry.GetValue("HKEY_CURRENT_USER\\StickBuilder", "SelectedZip", null));
            }
        }

        [Fact]
        public void ClosingTheSelectorKeepsTheChoice()
        {
            using (App app = new App("USB-R-100.zip"))
            {
                // Both ZIPs exist, and USB-R-100.zip is the chosen one.
                App.Zip("ReleaseZIPs/USB-R-100.zip", "firmware.bin");
                App.Zip("ReleaseZIPs/USB-R-412.zip", "firmware.bin");
                string marked = null;
                app.Run(
                    () => app.Click("btnSelect"),
                    () => App.Open(Selector) != null,
                    () => { marked = (string)Zips().SelectedItem; Zips().SelectedItem = "USB-R-412.zip"; return App.Close(Selector); },
                    () => App.Open(Selector) == null && app.Get<Label>("lblCurrentVersion").Text == "100");
                Assert.Equal("USB-R-100.zip", marked);
                // Only Select writes the registry, so closing leaves USB-R-100.zip chosen and the
                // label at 100.
                Assert.Equal("USB-R-100.zip", Registry.GetValue("HKEY_CURRENT_USER\\StickBuilder", "SelectedZip", null));
            }
        }
    }
}
