using System;
using System.Windows.Forms;

namespace ControlRoom
{
    /// <summary>
    /// Shows a motor's web configuration page.
    /// </summary>
    public class BrowserWindow : Form
    {
        private System.Windows.Forms.WebBrowser webBrowser1;

        public BrowserWindow()
        {
            InitializeComponent();
        }

        public void openURL(string url)
        {
            this.Text = url;
            webBrowser1.Navigate(url);
            Show();
            Activate();
        }

        private void BrowserWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // MainForm keeps one BrowserWindow, so closing it by the user only hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void InitializeComponent()
        {
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.TabIndex = 0;
            // 
            // BrowserWindow
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.webBrowser1);
            this.Name = "BrowserWindow";
            this.Text = "Web Configuration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BrowserWindow_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
