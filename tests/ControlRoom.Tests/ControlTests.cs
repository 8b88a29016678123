/*
 * Drives the control window of a connected MainForm through its private handlers: it sets V1 to
 * 42, waits for that line in the terminal, empties the value box and checks that Read fills it
 * with 42 again.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace ControlRoom.Tests
{
    /// <summary>
    /// xUnit runs the classes of one collection one at a time, so this test never overlaps the
    /// other Motor tests.
    /// </summary>
    [Collection("Motor")]
    public class ControlTests
    {
        [Fact]
        public void ReadShowsVariableJustSet()
        {
            MainForm form = Ui.OpenConnected();
            try
            {
                ComboBox variableBox = Ui.Field<ComboBox>(form.controlWindow, "variableBox");
                TextBox valueBox = Ui.Field<TextBox>(form.controlWindow, "valueBox");
                variableBox.SelectedIndex = variableBox.FindStringExact("V1");
                valueBox.Text = "42";
                Ui.Call(form.controlWindow, "setButton_Click", form, EventArgs.Empty);
                // The motor echoes the Set line, which reads like a reply: it must pass first.
                Assert.True(Ui.WaitFor(() => form.terminalWindow.getText().Contains("V1.1=42")));

                valueBox.Text = "";
                Ui.Call(form.controlWindow, "readButton_Click", form, EventArgs.Empty);

                Assert.True(Ui.WaitFor(() => valueBox.Text == "42"));
            }
            finally
            {
                // Sits in finally, so the connect handler runs again even when an assertion
                // throws; the Modbus tests use this same call as their disconnect step.
                Ui.Call(form, "connectIpButton_Activate", form, EventArgs.Empty);
            }
        }
    }
}
