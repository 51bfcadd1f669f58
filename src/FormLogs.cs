using System;
using System.Windows.Forms;

namespace hotkeytest
{
    public partial class FormLogs : Form
    {
        /// <summary>
        /// Form1 creates this window once and shows it again and again.
        /// </summary>
        public FormLogs()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds the path of a saved screenshot as the last line of the list.
        /// </summary>
        /// <param name="path"></param>
        public void AddLogs(string path)
        {
            listLogs.Items.Add(path);
        }

        /// <summary>
        /// Closing by the user only hides the window, so the next "Logs" click can show it again.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormLogs_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            this.Hide();
        }
    }
}
