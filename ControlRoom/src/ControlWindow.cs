/*
 * Lists the graph queries that have query text, reads the chosen one from the selected motor and
 * writes a whole number to it when its text is V, R or N followed by digits. Read sends the query
 * text, a dot and the motor id, then listens on the connection's dataReady event until a reply
 * matches the query's response pattern. Set sends the same text with "=" and the value. readQuery
 * carries the query from the send to the reply, and showValue brings the reply onto the UI thread.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ObsaTia.Communication;

namespace ControlRoom
{
    /// <summary>
    /// Direct control of the selected motor: reads the values the graph queries know and sets the
    /// V, R and N variables.
    /// </summary>
    public class ControlWindow : TD.SandDock.DockableWindow
    {
        /// <summary>
        /// Must be set before Read or Set is clicked, since both use its motorCom and getId.
        /// </summary>
        public MainForm parent;

        /// <summary>
        /// The entry of the last Read; its QueryResponse is looked for in the replies.
        /// </summary>
        private GraphQuery readQuery;

        private System.Windows.Forms.Label label_Variable;
        private System.Windows.Forms.ComboBox variableBox;
        private System.Windows.Forms.Label label_Value;
        private System.Windows.Forms.TextBox valueBox;
        private System.Windows.Forms.Button readButton;
        private System.Windows.Forms.Button setButton;

        public ControlWindow()
        {
            InitializeComponent();
            variableBox.DisplayMember = "Description";
            // Queries with empty Query text have nothing to send, so they are left out; ToList
            // fixes the list when the window is built.
            variableBox.DataSource = ConnectionObject.GraphQueries.Where(q => q.Query != "").ToList();
        }

        private void variableBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            GraphQuery q = (GraphQuery)variableBox.SelectedItem;
            // "V12" or "N3" enables Set; "K66", "V" or "V1.2" does not, and no selection (null)
            // disables it.
            setButton.Enabled = q != null && Regex.IsMatch(q.Query, "^[VRN][0-9]+$");
        }

        private void readButton_Click(object sender, EventArgs e)
        {
            if (!parent.motorCom.isOpen())
            {
                MessageBox.Show("Not connected to a motor.", "Error");
                return;
            }

            readQuery = (GraphQuery)variableBox.SelectedItem;
            // Removing before adding keeps one subscription even if Read is clicked twice before a
            // reply, so a reply is not handled twice.
            parent.motorCom.dataReady -= queryReceived;
            parent.motorCom.dataReady += queryReceived;
            // With query "V3" and motor id "1" this sends "V3.1".
            parent.motorCom.send(readQuery.Query + "." + parent.getId());
        }

        private void setButton_Click(object sender, EventArgs e)
        {
            if (!parent.motorCom.isOpen())
            {
                MessageBox.Show("Not connected to a motor.", "Error");
                return;
            }

            int value;
            // TryParse rejects "1.5", an empty box and numbers outside the int range.
            if (!int.TryParse(valueBox.Text, out value))
            {
                MessageBox.Show("The value must be a whole number.", "Error");
                return;
            }

            GraphQuery q = (GraphQuery)variableBox.SelectedItem;
            // Set is only enabled for a matching query, so q is not null here; for example
            // "V3.1=250".
            parent.motorCom.send(q.Query + "." + parent.getId() + "=" + value);
        }

        /// <summary>Called from the connection's parse thread; the first matching reply is shown</summary>
        private void queryReceived(object sender, MessageEventArgs e)
        {
            Match match = Regex.Match(e.Message, readQuery.QueryResponse, RegexOptions.IgnoreCase);
            // Replies that do not match are ignored and the handler stays attached; on the first
            // match it detaches itself, so later replies leave the box alone until the next Read.
            if (match.Success)
            {
                ((ConnectionObject)sender).dataReady -= queryReceived;
                // A pattern without a "value" group gives an empty string here.
                showValue(match.Groups["value"].ToString());
            }
        }

        private void showValue(string value)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the call on the UI thread and returns at once; there
                // InvokeRequired is false and the text is set.
                this.BeginInvoke(new showValueDelegate(showValue), new object[] { value });
                return;
            }

            valueBox.Text = value;
        }

        private void InitializeComponent()
        {
            this.label_Variable = new System.Windows.Forms.Label();
            this.variableBox = new System.Windows.Forms.ComboBox();
            this.label_Value = new System.Windows.Forms.Label();
            this.valueBox = new System.Windows.Forms.TextBox();
            this.readButton = new System.Windows.Forms.Button();
            this.setButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_Variable
            // 
            this.label_Variable.Location = new System.Drawing.Point(10, 13);
            this.label_Variable.Name = "label_Variable";
            this.label_Variable.Size = new System.Drawing.Size(60, 20);
            this.label_Variable.Text = "Variable";
            // 
            // variableBox
            // 
            this.variableBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.variableBox.Location = new System.Drawing.Point(75, 10);
            this.variableBox.Name = "variableBox";
            this.variableBox.Size = new System.Drawing.Size(150, 21);
            this.variableBox.TabIndex = 0;
            this.variableBox.SelectedIndexChanged += new System.EventHandler(this.variableBox_SelectedIndexChanged);
            // 
            // label_Value
            // 
            this.label_Value.Location = new System.Drawing.Point(10, 43);
            this.label_Value.Name = "label_Value";
            this.label_Value.Size = new System.Drawing.Size(60, 20);
            this.label_Value.Text = "Value";
            // 
            // valueBox
            // 
            this.valueBox.Location = new System.Drawing.Point(75, 40);
            this.valueBox.Name = "valueBox";
            this.valueBox.Size = new System.Drawing.Size(150, 20);
            this.valueBox.TabIndex = 1;
            // 
            // readButton
            // 
            this.readButton.Location = new System.Drawing.Point(75, 70);
            this.readButton.Name = "readButton";
            this.readButton.Size = new System.Drawing.Size(70, 25);
            this.readButton.TabIndex = 2;
            this.readButton.Text = "Read";
            this.readButton.Click += new System.EventHandler(this.readButton_Click);
            // 
            // setButton
            // 
            this.setButton.Enabled = false;
            this.setButton.Location = new System.Drawing.Point(155, 70);
            this.setButton.Name = "setButton";
            this.setButton.Size = new System.Drawing.Size(70, 25);
            this.setButton.TabIndex = 3;
            this.setButton.Text = "Set";
            this.setButton.Click += new System.EventHandler(this.setButton_Click);
            // 
            // ControlWindow
            // 
            this.Controls.Add(this.label_Variable);
            this.Controls.Add(this.variableBox);
            this.Controls.Add(this.label_Value);
            this.Controls.Add(this.valueBox);
            this.Controls.Add(this.readButton);
            this.Controls.Add(this.setButton);
            this.Name = "ControlWindow";
            this.Size = new System.Drawing.Size(400, 400);
            this.Text = "Control";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private delegate void showValueDelegate(string value);
    }
}
