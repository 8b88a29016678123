using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObsaTia.Identification;
using Xunit;

namespace ControlRoom.Tests
{
    /// <summary>Motor > Reset to Defaults against the motor stand-in (M1, a CM1_C_23S30).</summary>
    [Collection("Motor")]
    public class ResetTests
    {
        [Fact]
        public void ResetToAnotherModelMakesIdentifyReportIt()
        {
            MainForm form = Ui.OpenConnected();
            Ui.Field<Divelements.SandRibbon.CheckBox>(form, "cmlWarningCheckBox").Checked = false;
            Divelements.SandRibbon.Label modelBox = Ui.Field<Divelements.SandRibbon.Label>(form, "modelBox");
            ComboBox models = Ui.Field<ComboBox>(form.resetWindow, "modelComboBox");
            Timer user = new Timer();
            try
            {
                Ui.Call(form, "button_Identify_Activate", form, EventArgs.Empty);
                Assert.True(Ui.WaitFor(() => modelBox.Text == "CM1-C-23S30"));

                // The reset window and the upload's dialogs are modal, so a timer plays the user
                // inside their loops: it notes the model offered, picks another and presses Reset,
                // and dismisses the message boxes.
                object offered = null;
                List<string> messages = new List<string>();
                user.Interval = 100;
                user.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms)
                        if (f.GetType().Name == "MessageBoxForm")
                        {
                            messages.Add(f.Text);
                            f.Close();
                            return;
                        }
                    if (offered == null && form.resetWindow.Visible)
                    {
                        offered = models.SelectedItem;
                        models.SelectedItem = MotorModel.CM1_C_11S30;
                        form.BeginInvoke(new MethodInvoker(() => Ui.Call(form.resetWindow, "resetButton_Click", form, EventArgs.Empty)));
                    }
                };
                user.Start();

                // Returns once the upload has closed the reset window and its progress dialog.
                Ui.Call(form, "resetMotorButton_Activate", form, EventArgs.Empty);
                Assert.Equal(MotorModel.CM1_C_23S30, offered);

                Ui.Call(form, "button_Identify_Activate", form, EventArgs.Empty);
                Assert.True(Ui.WaitFor(() => modelBox.Text == "CM1-C-11S30"));
                // A verification that passes shows no message; a failed one reports its parameters.
                Assert.Empty(messages);
            }
            finally
            {
                user.Dispose();
                // The other tests expect the stand-in's own model.
                form.motorCom.send("K4.1=120");
                Ui.Call(form, "connectIpButton_Activate", form, EventArgs.Empty);
            }
        }
    }
}
