/*
 * A read-only text describing the application menu and each ribbon tab, in a window centred on the
 * screen.
 */
using System.Windows.Forms;

namespace ControlRoom
{
    /// <summary>
    /// The window the ribbon's help button opens: what each ribbon tab does.
    /// </summary>
    public class Help : Form
    {
        private System.Windows.Forms.TextBox textBox_Help;

        public Help()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.textBox_Help = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox_Help
            // 
            this.textBox_Help.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_Help.Multiline = true;
            this.textBox_Help.Name = "textBox_Help";
            this.textBox_Help.ReadOnly = true;
            this.textBox_Help.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_Help.TabStop = false;
            this.textBox_Help.Text =
                "Control Room sets up and programs motors over a serial port or TCP/IP.\r\n\r\n" +
                "Application menu: new, open, save and save as a project (.crp); Preferences sets the delay between the lines sent to a motor.\r\n\r\n" +
                "Home: new and import CML and CMP scripts, undo and redo, upload a CML script to the motor, compile a CMP script and send it, and the motor type (CM1 or CM2) to compile for.\r\n\r\n" +
                "CML Options: export a CML script, generate tester files, upload, undo, redo and text size.\r\n\r\n" +
                "CMP Options: export a CMP script, undo, redo, text size, motor type, compile and compile and send.\r\n\r\n" +
                "Connection: connect to a COM port at a baud rate; search for motors on the network and connect by IP to motor M1, M2 or M3; open the motor's web configuration or telnet setup; Modbus mode.\r\n\r\n" +
                "Motor: the selected motor id, identify the motor (model and firmware) and download its parameters into a new CMP script.\r\n\r\n" +
                "Terminal Options: clear or export the terminal, its text size and raw mode. Commands typed in the terminal are sent to the motor.\r\n\r\n" +
                "Windows: show or hide the Terminal, Control, Graph and Modbus windows.\r\n\r\n" +
                "Calculator: the S-value for a K37 value and a target RPM.";
            // 
            // Help
            // 
            this.ClientSize = new System.Drawing.Size(480, 420);
            this.Controls.Add(this.textBox_Help);
            this.Name = "Help";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Control Room Help";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
