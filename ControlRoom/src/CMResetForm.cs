using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObsaTia.Identification;

namespace ControlRoom
{
    /// <summary>
    /// Motor > Reset to Defaults: uploads the chosen model's defaults through the main form's
    /// upload, so the '$' warning, the progress dialog and the verification run as for any upload.
    /// </summary>
    public class CMResetForm : Form
    {
        public MainForm parent;

        /// <summary>
        /// Each model's defaults set the parameter Identifier reads the model from; the upload adds
        /// the motor id to each and a closing '$'.
        /// </summary>
        private static readonly Dictionary<MotorModel, string> defaults = new Dictionary<MotorModel, string>
        {
            { MotorModel.CM1_C_11S30, "K4=50" },
            { MotorModel.CM1_C_11L30, "K4=65" },
            { MotorModel.CM1_C_17S30, "K4=60" },
            { MotorModel.CM1_C_17L30, "K4=110" },
            { MotorModel.CM1_C_23S30, "K4=120" },
            { MotorModel.CM1_C_23L20, "K4=180" },
            { MotorModel.CM2_C_56B10A, "K2=97\r\nK3=3000" },
            { MotorModel.CM2_C_56B20A, "K2=83" },
            { MotorModel.CM2_C_60A10A, "K2=87" },
            { MotorModel.CM2_C_60A40A, "K2=97\r\nK3=5000" }
        };

        private string suggested = "UNKNOWN";

        private System.Windows.Forms.Label label_Model;
        private System.Windows.Forms.ComboBox modelComboBox;
        private System.Windows.Forms.Label label_Firmware;
        private System.Windows.Forms.Label firmwareLabel;
        private System.Windows.Forms.Button resetButton;
        private System.Windows.Forms.Button cancelButton;

        public CMResetForm(MainForm p)
        {
            InitializeComponent();
            parent = p;
            foreach (MotorModel m in defaults.Keys)
                modelComboBox.Items.Add(m);
        }

        /// <summary>
        /// The part number or model Identify found, or "UNKNOWN". A part number such as
        /// CM1-C-23S30.7 selects CM1_C_23S30; anything naming no model clears the selection,
        /// as does the null part number of an identification that got no reply.
        /// </summary>
        public string suggestedMotor
        {
            get { return suggested; }
            set
            {
                suggested = value;
                modelComboBox.SelectedIndex = -1;
                foreach (MotorModel m in defaults.Keys)
                    if (value != null && value.Replace('-', '_').ToUpper().StartsWith(m.ToString()))
                        modelComboBox.SelectedItem = m;
            }
        }

        public void setFirmware(string firmwareVersion)
        {
            firmwareLabel.Text = firmwareVersion;
        }

        /// <summary>
        /// The upload's worker thread closes the window once the upload is sent. The window is
        /// shown modally and the progress dialog is open over it, so it ends by its dialog result:
        /// Mono leaves a modal window open when it gets Close under another modal window.
        /// </summary>
        public new void Close()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(Close));
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void resetButton_Click(object sender, EventArgs e)
        {
            if (modelComboBox.SelectedItem == null)
            {
                MessageBox.Show("Please select the motor model to reset.", "Reset to Defaults", MessageBoxButtons.OK);
                return;
            }

            string id = parent.getId();
            using (CmlDocument d = new CmlDocument(parent, null))
            {
                d.setText(defaults[(MotorModel)modelComboBox.SelectedItem].Replace("=", "." + id + "=") + "\r\n$\r\n");
                // The upload's worker reads the text through the document's Invoke, which needs
                // its handle.
                d.CreateControl();
                parent.sendToMotorButton_Activate(d, e);
            }
        }

        private void InitializeComponent()
        {
            this.label_Model = new System.Windows.Forms.Label();
            this.modelComboBox = new System.Windows.Forms.ComboBox();
            this.label_Firmware = new System.Windows.Forms.Label();
            this.firmwareLabel = new System.Windows.Forms.Label();
            this.resetButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_Model
            // 
            this.label_Model.AutoSize = true;
            this.label_Model.Location = new System.Drawing.Point(12, 15);
            this.label_Model.Name = "label_Model";
            this.label_Model.Text = "Motor model:";
            // 
            // modelComboBox
            // 
            this.modelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.modelComboBox.Location = new System.Drawing.Point(100, 12);
            this.modelComboBox.Name = "modelComboBox";
            this.modelComboBox.Size = new System.Drawing.Size(160, 21);
            this.modelComboBox.TabIndex = 0;
            // 
            // label_Firmware
            // 
            this.label_Firmware.AutoSize = true;
            this.label_Firmware.Location = new System.Drawing.Point(12, 45);
            this.label_Firmware.Name = "label_Firmware";
            this.label_Firmware.Text = "Firmware:";
            // 
            // firmwareLabel
            // 
            this.firmwareLabel.AutoSize = true;
            this.firmwareLabel.Location = new System.Drawing.Point(100, 45);
            this.firmwareLabel.Name = "firmwareLabel";
            this.firmwareLabel.Text = "UNKNOWN";
            // 
            // resetButton
            // 
            this.resetButton.Location = new System.Drawing.Point(104, 75);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(75, 23);
            this.resetButton.TabIndex = 1;
            this.resetButton.Text = "Reset";
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(185, 75);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // CMResetForm
            // 
            this.AcceptButton = this.resetButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(274, 110);
            this.Controls.Add(this.label_Model);
            this.Controls.Add(this.modelComboBox);
            this.Controls.Add(this.label_Firmware);
            this.Controls.Add(this.firmwareLabel);
            this.Controls.Add(this.resetButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CMResetForm";
            this.ShowInTaskbar = false;
            this.Text = "Reset to Defaults";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
