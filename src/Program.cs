using System;
using System.Windows.Forms;


namespace VelvaVia
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Both calls must come before any window or control is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(MainWindow());
        }

        /// <summary>
        /// The program's window around cntMain, titled with the program's name and the control's
        /// Text. The control starts collapsed just below its progress bar; the window follows its
        /// size, so it grows while HelpWizard shows the install guide.
        /// </summary>
        internal static Form MainWindow()
        {
            cntMain main = new cntMain();
            // Just below the progress bar, whose lower edge is at 234 (219 + 15).
            main.Height = 240;
            Form window = new Form();
            window.Text = Application.ProductName + main.Text;
            window.AutoSize = true;
            window.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            window.Controls.Add(main);
            return window;
        }
    }
}
