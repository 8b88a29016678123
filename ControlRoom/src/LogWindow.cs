using System;
using System.Drawing;
using System.Windows.Forms;
using ObsaTia.Communication;

namespace ControlRoom
{
    /// <summary>
    /// Shows every line fed through ObsaTia.Utility.logUpdate. Each new log window takes the feed
    /// over, so a replaced window no longer receives it.
    /// </summary>
    public class LogWindow : TD.SandDock.DockableWindow
    {
        private System.Windows.Forms.TextBox logBox;

        public LogWindow()
        {
            InitializeComponent();
            // Worker threads feed the log from the start (the COM list does while MainForm
            // loads), so the handle is made here for them to marshal through.
            this.CreateHandle();
            ObsaTia.Utility.logUpdate = logUpdate;
        }

        /// <summary>Appends one line; called from worker threads too</summary>
        public void logUpdate(object sender, MessageEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new logUpdateDelegate(logUpdate), new object[] { sender, e });
                return;
            }

            logBox.AppendText(e.Message + Environment.NewLine);
        }

        public string getText()
        {
            return logBox.Text;
        }

        public void setText(string s)
        {
            logBox.Text = s;
        }

        private void InitializeComponent()
        {
            this.logBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // logBox
            // 
            this.logBox.BackColor = System.Drawing.SystemColors.Window;
            this.logBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logBox.Multiline = true;
            this.logBox.Name = "logBox";
            this.logBox.ReadOnly = true;
            this.logBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.logBox.TabIndex = 0;
            // 
            // LogWindow
            // 
            this.Controls.Add(this.logBox);
            this.Name = "LogWindow";
            this.Size = new System.Drawing.Size(600, 100);
            this.Text = "Log";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private delegate void logUpdateDelegate(object sender, MessageEventArgs e);
    }
}
