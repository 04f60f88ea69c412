/*
 * Checks what the main window shows and does as it loads. This covers the version read from the
 * chosen ZIP's name, the window title, the selector that opens when no ZIP is chosen, the copying
 * of ZIPs from a Server folder into ReleaseZIPs, and the product radio buttons rewriting the
 * instructions.
 */
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using VelvaVia;
using Xunit;

namespace StickBuilder.Tests
{
    public class StartTests
    {
        [Fact]
        public void WindowShowsTheChosenZipsVersion()
        {
            using (App app = new App("USB-R-412.zip"))
            {
                string version = null;
                // The step waits until the label leaves "Finding", so the version is read only
                // after the load has looked for the ZIP.
                app.Run(() => (version = app.Get<Label>("lblCurrentVersion").Text) != "Finding");
                Assert.Equal("412", version);
                Assert.StartsWith("StickBuilder ", app.Window.Text);
                Assert.EndsWith(" Beta", app.Window.Text);
            }
        }

        [Fact]
        public void WithNoZipChosenTheLoadOpensTheSelectorAndCreateStaysOff()
        {
            // A null name deletes SelectedZip through App.Put, so no ZIP is chosen.
            using (App app = new App(null))
            {
                // A stick is plugged in, so Create being off comes from the missing choice and not
                // from a missing drive.
                Directory.CreateDirectory("E:");
                bool create = true;
                app.Run(
                    () => App.Close("Release Zip File Manager/Selector - Soltenex"),
                    () => app.Get<Label>("lblCurrentVersion").Text == cntMain.NOTHING_SO_PICK,
                    () => { create = app.Get<Button>("btnCreate").Enabled; return true; });
                Assert.False(create);
            }
        }

        [Fact]
        public void LoadCopiesTheZipsThatReleaseZipsLacksFromTheServer()
        {
            using (App app = new App("USB-R-412.zip"))
            {
                Directory.CreateDirectory("Server");
                App.Zip("Server/USB-R-500.zip", "new.bin");
                // Server holds both a ZIP that ReleaseZIPs lacks and a different ZIP under the
                // name ReleaseZIPs already has.
                App.Zip("Server/USB-R-412.zip", "new.bin");
                App.Zip("ReleaseZIPs/USB-R-412.zip", "old.bin");
                app.Run(() => app.Get<Label>("lblCurrentVersion").Text == "412");
                Assert.Equal(new[] { "USB-R-412.zip", "USB-R-500.zip" }, App.Files("ReleaseZIPs"));
                // The local ZIP is not replaced: its only entry is still old.bin.
                using (ZipArchive kept = ZipFile.OpenRead("ReleaseZIPs/USB-R-412.zip"))
                    Assert.Equal("old.bin", kept.Entries[0].Name);
            }
        }

        [Fact]
        public void ProductRadioButtonsSwapTheProductNameInTheInstructions()
        {
            using (App app = new App("USB-R-412.zip"))
            {
                string original = null, agility = null, synergy = null;
                app.Run(
                    () => { original = app.Get<TextBox>("txInstructions").Text; return true; },
                    () => { app.Get<RadioButton>("radAgility").PerformClick(); return true; },
                    () => { agility = app.Get<TextBox>("txInstructions").Text; return true; },
                    () => { app.Get<RadioButton>("radSynergy").PerformClick(); return true; },
                    () => { synergy = app.Get<TextBox>("txInstructions").Text; return true; });
                Assert.Contains("synergy", original);
                // radAgility changes every "synergy" in the text to "agility" and nothing else,
                // and radSynergy then restores the original exactly.
                Assert.Equal(original.Replace("synergy", "agility"), agility);
                Assert.Equal(original, synergy);
            }
        }
    }
}
