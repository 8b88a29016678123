using System;
using System.Windows.Forms;
using Weldeto;

namespace ControlRoom
{
    /// <summary>
    /// Shows the register chosen in the Modbus window; RegisterNode's attributes make the
    /// categories, and WriteValue is edited here before the Modbus window writes it.
    /// </summary>
    public class ParameterPropertyWindow : TD.SandDock.DockableWindow
    {
        private System.Windows.Forms.PropertyGrid propertyGrid;

        public ParameterPropertyWindow()
        {
            InitializeComponent();
        }

        /// <summary>Called again after a reply, to show the node's new value and time.</summary>
        public void setRegister(RegisterNode node)
        {
            propertyGrid.SelectedObject = node;
            propertyGrid.Refresh();
        }

        private void InitializeComponent()
        {
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.Name = "propertyGrid";
            // 
            // ParameterPropertyWindow
            // 
            this.Controls.Add(this.propertyGrid);
            this.Name = "ParameterPropertyWindow";
            this.Size = new System.Drawing.Size(300, 350);
            this.Text = "Register Properties";
            this.TabText = "Register Properties";
            this.ResumeLayout(false);
        }
    }
}
