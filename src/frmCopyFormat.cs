using System;
using System.Windows.Forms;

namespace VelvaVia
{
    /// <summary>
    /// Asks before a stick is written. btnCreate_Click sets Text to the question and Drive to the
    /// stick, and reads Continue after ShowDialog.
    /// </summary>
    public partial class frmCopyFormat : Form
    {
        public frmCopyFormat()
        {
            InitializeComponent();
        }

        public string Drive
        {
            get { return lblDrive.Text; }
            set { lblDrive.Text = value; }
        }

        /// <summary>
        /// True only after Continue. Cancel and closing the window leave the stick alone.
        /// </summary>
        public bool Continue
        {
            get { return DialogResult == DialogResult.OK; }
        }

        private void frmCopyFormat_Load(object sender, EventArgs e)
        {
            lblQuestion.Text = Text + "?";
        }
    }
}
