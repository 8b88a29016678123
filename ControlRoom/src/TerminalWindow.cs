/*
 * Shows the motor connection's text in a read-only box and sends each typed line to it. Incoming
 * messages arrive through dataReceived, which may be called off the UI thread. In that case it
 * re-posts itself to the UI thread with BeginInvoke before appending. Pressing Enter in the input
 * box passes the line to parent.motorCom.send, so parent must be set before the first Enter. The
 * remaining methods read, replace, clear, resize or export the terminal text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ObsaTia.Communication;

namespace ControlRoom
{
    /// <summary>
    /// Shows what the motor sends and sends each line typed into the bottom box when Enter is
    /// pressed.
    /// </summary>
    public class TerminalWindow : TD.SandDock.DockableWindow
    {
        public MainForm parent;

        private System.Windows.Forms.TextBox terminalBox;
        private System.Windows.Forms.TextBox inputBox;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;

        public TerminalWindow()
        {
            InitializeComponent();
        }

        /// <summary>Appends each message from the connection; called from the connection's threads</summary>
        public void dataReceived(object sender, MessageEventArgs e)
        {
            // Before the window handle exists, InvokeRequired is false, so such a call appends on
            // the calling thread. Once the handle exists, a call from another thread is queued to
            // the UI thread, and this call returns without waiting for it.
            if (this.IsHandleCreated && this.InvokeRequired)
            {
                this.BeginInvoke(new dataReceivedDelegate(dataReceived), new object[] { sender, e });
                return;
            }

            // Raw replies end in a lone CR, which a text box does not break on.
            terminalBox.AppendText(Regex.Replace(e.Message, "\r(?!\n)", "\r\n"));
        }

        public void setFontSize(int size)
        {
            // Keeps each box's font family and replaces only the size, which this Font constructor
            // takes in points.
            terminalBox.Font = new Font(terminalBox.Font.Name, size);
            inputBox.Font = new Font(inputBox.Font.Name, size);
            // Mono resets a text box's height on a font change; docking restores it.
            this.PerformLayout();
        }

        public string getText()
        {
            return terminalBox.Text;
        }

        public void setText(string s)
        {
            terminalBox.Text = s;
        }

        public void clearText()
        {
            terminalBox.Clear();
        }

        /// <summary>Writes the terminal text to the .txt file chosen in the save dialog</summary>
        public void exportText()
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                File.WriteAllText(saveFileDialog1.FileName, terminalBox.Text);
            }
        }

        private void inputBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Marks Enter as handled so the single-line box does not process the key itself
                // after the line is sent and cleared.
                e.SuppressKeyPress = true;
                parent.motorCom.send(inputBox.Text);
                inputBox.Clear();
            }
        }

        private void InitializeComponent()
        {
            this.terminalBox = new System.Windows.Forms.TextBox();
            this.inputBox = new System.Windows.Forms.TextBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // terminalBox
            // 
            this.terminalBox.BackColor = System.Drawing.SystemColors.Window;
            this.terminalBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.terminalBox.Font = new System.Drawing.Font("Courier New", 8F);
            this.terminalBox.Multiline = true;
            this.terminalBox.Name = "terminalBox";
            this.terminalBox.ReadOnly = true;
            this.terminalBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.terminalBox.TabIndex = 1;
            // 
            // inputBox
            // 
            this.inputBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.inputBox.Font = new System.Drawing.Font("Courier New", 8F);
            this.inputBox.Name = "inputBox";
            this.inputBox.TabIndex = 0;
            this.inputBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.inputBox_KeyDown);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "txt";
            this.saveFileDialog1.Filter = "Text Files (*.txt)|*.txt";
            this.saveFileDialog1.Title = "Export to Text File";
            // 
            // TerminalWindow
            // 
            this.Controls.Add(this.terminalBox);
            this.Controls.Add(this.inputBox);
            this.Name = "TerminalWindow";
            this.Size = new System.Drawing.Size(350, 400);
            this.Text = "Terminal";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private delegate void dataReceivedDelegate(object sender, MessageEventArgs e);
    }
}
