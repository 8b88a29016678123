using System.Windows.Forms;

namespace ControlRoom
{
    /// <summary>
    /// The error window MainForm makes at start-up; nothing shows it yet.
    /// </summary>
    public class ErrorWindow : Form
    {
        public MainForm parent;

        public ErrorWindow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ErrorWindow
            // 
            this.ClientSize = new System.Drawing.Size(344, 141);
            this.Name = "ErrorWindow";
            this.Text = "Error";
            this.ResumeLayout(false);
        }
    }
}
