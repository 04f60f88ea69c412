using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using VelvaVia;
using Xunit;

// One working folder, one registry and one set of windows: the tests take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace StickBuilder.Tests
{
    /// <summary>
    /// The program's window as Program.Main builds it, run in a fresh working folder with a
    /// chosen ZIP in the registry. A timer plays the user: each step is tried once a tick until
    /// it returns true. The registry values and the working folder are put back on Dispose.
    /// </summary>
    sealed class App : IDisposable
    {
        static readonly string[] values = { "SelectedZip", "ImportPath" };
        readonly object[] saved;
        readonly string oldFolder = Directory.GetCurrentDirectory();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "StickBuilderTest" + Guid.NewGuid().ToString("N"));
        public Form Window;

        public App(string selectedZip)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("StickBuilder"))
            {
                saved = values.Select(v => key.GetValue(v)).ToArray();
                Put(key, "SelectedZip", selectedZip);
            }
            Directory.CreateDirectory(Path.Combine(Folder, "ReleaseZIPs"));
            Directory.SetCurrentDirectory(Folder);
        }

        static void Put(RegistryKey key, string name, object value)
        {
            if (value == null)
                key.DeleteValue(name, false);
            else
                key.SetValue(name, value);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(oldFolder);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey("StickBuilder"))
                for (int i = 0; i < values.Length; i++)
                    Put(key, values[i], saved[i]);
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Writes a ZIP holding the named files, each holding its own name.
        /// </summary>
        public static void Zip(string path, params string[] files)
        {
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (string file in files)
                    using (StreamWriter w = new StreamWriter(zip.CreateEntry(file).Open()))
                        w.Write(file);
        }

        public static string[] Files(string folder)
        {
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToArray();
        }

        public cntMain Main
        {
            get { return (cntMain)Window.Controls[0]; }
        }

        public T Get<T>(string name) where T : Control
        {
            return (T)Window.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs the window on a thread of its own until the steps are done, then closes it.
        /// </summary>
        public void Run(params Func<bool>[] steps)
        {
            Exception failure = null;
            int next = 0;
            Thread ui = new Thread(() =>
            {
                DateTime deadline = DateTime.Now.AddSeconds(60);
                Window = Program.MainWindow();
                System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 100 };
                user.Tick += delegate
                {
                    try
                    {
                        if (failure != null || next == steps.Length)
                            Application.OpenForms[Application.OpenForms.Count - 1].Close();
                        else if (steps[next]())
                            next++;
                        else if (DateTime.Now > deadline)
                            throw new TimeoutException("Step " + next + " was never done; open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.Text)));
                    }
                    catch (Exception e)
                    {
                        // From here on each tick closes the topmost window, dialogs first.
                        failure = e;
                    }
                };
                user.Start();
                Application.Run(Window);
                user.Dispose();
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            if (!ui.Join(TimeSpan.FromSeconds(90)))
                throw new TimeoutException("The window did not close");
            if (failure != null)
                throw new Exception("Step " + next + " failed", failure);
            Assert.True(next == steps.Length, "The window closed before step " + next);
        }

        public static Form Open(string title)
        {
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Text == title);
        }

        /// <summary>
        /// Clicks the button once it is there and enabled. The click is posted, so a dialog it
        /// opens runs while the steps go on.
        /// </summary>
        static bool Post(Button button)
        {
            bool ready = button != null && button.Enabled;
            if (ready)
                button.BeginInvoke((Action)button.PerformClick);
            return ready;
        }

        /// <summary>
        /// Clicks the main window's button of that name.
        /// </summary>
        public bool Click(string name)
        {
            return Post(Get<Button>(name));
        }

        /// <summary>
        /// Clicks the button with that text in the open form with that title.
        /// </summary>
        public static bool Press(string title, string text)
        {
            Form form = Open(title);
            return form != null && Post(Descendants(form).OfType<Button>().FirstOrDefault(b => b.Text == text));
        }

        public static bool Close(string title)
        {
            Form form = Open(title);
            if (form != null)
                form.BeginInvoke((Action)form.Close);
            return form != null;
        }

        public static IEnumerable<Control> Descendants(Control root)
        {
            return root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
}
