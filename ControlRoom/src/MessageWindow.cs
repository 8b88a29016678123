/*
 * A fixed-size modal dialog with a bold header, a message and an OK button. ShowDialog(header,
 * message) puts the header in the title bar and the top label, then shows the dialog; OK or Enter
 * closes it with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace ControlRoom
{
    /// <summary>
    /// A modal message under a header, such as the motor search results.
    /// </summary>
    public class MessageWindow : Form
    {
        private System.Windows.Forms.Label label_Header;
        private System.Windows.Forms.Label label_Message;
        private System.Windows.Forms.Button button_OK;

        public MessageWindow()
        {
            InitializeComponent();
        }

        public DialogResult ShowDialog(string header, string message)
        {
            this.Text = header;
            label_Header.Text = header;
            label_Message.Text = message;
            return ShowDialog();
        }

        private void InitializeComponent()
        {
            this.label_Header = new System.Windows.Forms.Label();
            this.label_Message = new System.Windows.Forms.Label();
            this.button_OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_Header
            // 
            this.label_Header.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.label_Header.Location = new System.Drawing.Point(12, 12);
            this.label_Header.Name = "label_Header";
            this.label_Header.Size = new System.Drawing.Size(320, 20);
            this.label_Header.TabIndex = 0;
            // 
            // label_Message
            // 
            this.label_Message.Location = new System.Drawing.Point(12, 40);
            this.label_Message.Name = "label_Message";
            this.label_Message.Size = new System.Drawing.Size(320, 60);
            this.label_Message.TabIndex = 1;
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(257, 108);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 23);
            this.button_OK.TabIndex = 2;
            this.button_OK.Text = "OK";
            // 
            // MessageWindow
            // 
            this.AcceptButton = this.button_OK;
            this.ClientSize = new System.Drawing.Size(344, 141);
            this.Controls.Add(this.label_Header);
            this.Controls.Add(this.label_Message);
            this.Controls.Add(this.button_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageWindow";
            this.ShowInTaskbar = false;
            this.Text = "Message";
            this.ResumeLayout(false);
        }
    }
}
