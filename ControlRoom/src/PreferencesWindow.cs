/*
 * Loads the saved delay into the text box each time the window becomes visible. On OK it checks
 * the entry, stores and saves it in the user settings, passes it to the owning MainForm through
 * setSendDelay, and closes by setting DialogResult. Cancel closes through its own DialogResult and
 * changes nothing.
 */
using System;
using System.Windows.Forms;

namespace ControlRoom
{
    /// <summary>
    /// Edits CMLTransferDelay, the milliseconds between the lines sent to a motor. OK saves it and
    /// applies it to the open connection.
    /// </summary>
    public class PreferencesWindow : Form
    {
        /// <summary>
        /// The MainForm that applies a new delay to its open connection.
        /// </summary>
        private MainForm parent;

        private System.Windows.Forms.Label label_TransferDelay;
        private System.Windows.Forms.TextBox textBox_TransferDelay;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;

        public PreferencesWindow(MainForm p)
        {
            InitializeComponent();
            parent = p;
        }

        private void PreferencesWindow_VisibleChanged(object sender, EventArgs e)
        {
            // The window is made once and shown again, so each showing starts from the saved value.
            if (Visible)
            {
                textBox_TransferDelay.Text = ControlRoom.Properties.Settings.Default.CMLTransferDelay.ToString();
            }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            int delay;
            // Rejects text that is not an integer and any negative value; zero passes, so "0"
            // means no delay between lines.
            if (!int.TryParse(textBox_TransferDelay.Text, out delay) || delay < 0)
            {
                MessageBox.Show("The transfer delay must be a whole number of milliseconds.", "Preferences");
                return;
            }

            ControlRoom.Properties.Settings.Default.CMLTransferDelay = delay;
            ControlRoom.Properties.Settings.Default.Save();
            parent.setSendDelay(delay);
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.label_TransferDelay = new System.Windows.Forms.Label();
            this.textBox_TransferDelay = new System.Windows.Forms.TextBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_TransferDelay
            // 
            this.label_TransferDelay.Location = new System.Drawing.Point(12, 15);
            this.label_TransferDelay.Name = "label_TransferDelay";
            this.label_TransferDelay.Size = new System.Drawing.Size(210, 20);
            this.label_TransferDelay.TabIndex = 0;
            this.label_TransferDelay.Text = "CML transfer delay (ms per line):";
            // 
            // textBox_TransferDelay
            // 
            this.textBox_TransferDelay.Location = new System.Drawing.Point(228, 12);
            this.textBox_TransferDelay.Name = "textBox_TransferDelay";
            this.textBox_TransferDelay.Size = new System.Drawing.Size(80, 20);
            this.textBox_TransferDelay.TabIndex = 1;
            // 
            // button_OK
            // 
            this.button_OK.Location = new System.Drawing.Point(152, 48);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 2;
            this.button_OK.Text = "OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(233, 48);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 23);
            this.button_Cancel.TabIndex = 3;
            this.button_Cancel.Text = "Cancel";
            // 
            // PreferencesWindow
            // 
            this.AcceptButton = this.button_OK;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(320, 83);
            this.Controls.Add(this.label_TransferDelay);
            this.Controls.Add(this.textBox_TransferDelay);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreferencesWindow";
            this.ShowInTaskbar = false;
            this.Text = "Preferences";
            this.VisibleChanged += new System.EventHandler(this.PreferencesWindow_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
