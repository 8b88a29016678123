using System;
using System.Threading;
using System.Windows.Forms;

namespace ControlRoom
{
    /// <summary>
    /// The modal dialog shown while a worker thread uploads, verifies, downloads or searches.
    /// The worker reports with setMessage and ends the dialog with Close; Cancel aborts it.
    /// </summary>
    public class ProgressWindow : Form
    {
        public MainForm parent;

        private Thread worker;
        /// <summary>
        /// True while the dialog is visible. A Close that comes while it is false
        /// is kept in closePending and ends the dialog as soon as it is shown.
        /// </summary>
        private bool up;
        private bool closePending;
        private DialogResult pendingResult;
        private object closeLock = new object();

        private System.Windows.Forms.Label label_Message;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button button_Cancel;

        public ProgressWindow()
        {
            InitializeComponent();
        }

        public DialogResult ShowDialog(string title, string message, Thread worker)
        {
            this.worker = worker;
            this.Text = title;
            label_Message.Text = message;
            return ShowDialog(parent);
        }

        /// <summary>Called from worker threads.</summary>
        public void setMessage(string message)
        {
            if (parent != null && parent.InvokeRequired)
            {
                parent.BeginInvoke(new setMessageDelegate(setMessage), message);
                return;
            }
            label_Message.Text = message;
        }

        /// <summary>Called from worker threads; the dialog returns OK.</summary>
        public new void Close()
        {
            Close(DialogResult.OK);
        }

        /// <summary>Called from worker threads; the dialog returns the result given.</summary>
        public void Close(DialogResult result)
        {
            lock (closeLock)
            {
                if (!up)
                {
                    closePending = true;
                    pendingResult = result;
                    return;
                }
            }
            parent.BeginInvoke(new closeDelegate(closeDialog), result);
        }

        private void closeDialog(DialogResult result)
        {
            // A close that arrives after Cancel has ended the dialog is dropped.
            if (up)
            {
                DialogResult = result;
            }
        }

        private void ProgressWindow_VisibleChanged(object sender, EventArgs e)
        {
            lock (closeLock)
            {
                up = Visible;
                if (up && closePending)
                {
                    closePending = false;
                    // Posted, so it runs inside the dialog's own message loop.
                    BeginInvoke(new closeDelegate(closeDialog), pendingResult);
                }
            }
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            if (worker != null && worker.IsAlive)
            {
                worker.Abort();
            }
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.label_Message = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_Message
            // 
            this.label_Message.Location = new System.Drawing.Point(12, 12);
            this.label_Message.Name = "label_Message";
            this.label_Message.Size = new System.Drawing.Size(320, 36);
            this.label_Message.TabIndex = 0;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 52);
            this.progressBar1.MarqueeAnimationSpeed = 30;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(320, 20);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            // 
            // button_Cancel
            // 
            this.button_Cancel.Location = new System.Drawing.Point(257, 82);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 2;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // ProgressWindow
            // 
            this.ClientSize = new System.Drawing.Size(344, 115);
            this.ControlBox = false;
            this.Controls.Add(this.label_Message);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Progress";
            this.VisibleChanged += new System.EventHandler(this.ProgressWindow_VisibleChanged);
            this.ResumeLayout(false);
        }

        private delegate void setMessageDelegate(string message);
        private delegate void closeDelegate(DialogResult result);
    }
}
