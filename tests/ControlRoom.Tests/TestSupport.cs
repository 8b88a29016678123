using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The forms share one display and the motor stand-in holds fixed ports: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ControlRoom.Tests
{
    /// <summary>
    /// Drives the program's windows as the program itself does: opens the main window (its Load
    /// handler joins every part), calls its handlers and pumps messages while waiting.
    /// </summary>
    public static class Ui
    {
        public static MainForm OpenMainForm()
        {
            MainForm form = new MainForm();
            form.Show();
            Pump();
            return form;
        }

        /// <summary>Opens the main window and connects it to motor M1 of the stand-in, as a user does.</summary>
        public static MainForm OpenConnected()
        {
            MainForm form = OpenMainForm();
            Field<Divelements.SandRibbon.WindowsComboBox>(form, "ipAddressBox").ComboBox.Text = "127.0.0.1";
            Call(form, "connectIpButton_Activate", form, EventArgs.Empty);
            return form;
        }

        public static void Pump()
        {
            Application.DoEvents();
        }

        /// <summary>Pumps messages until the condition holds or the time runs out.</summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// Runs the action while answering each modal dialog it opens by closing it (or, with
        /// accept, by its accept button, for the first acceptFirst dialogs); returns each
        /// dialog's caption and message.
        /// </summary>
        public static List<string> CloseDialogs(Action action, bool accept = false, int acceptFirst = int.MaxValue)
        {
            List<string> seen = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    FieldInfo message = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    seen.Add(f.Text + ": " + (message != null ? message.GetValue(f) : string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text))));
                    if (accept && seen.Count <= acceptFirst && f.AcceptButton != null)
                        f.AcceptButton.PerformClick();
                    else
                        f.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
            }
            return seen;
        }

        /// <summary>Calls a method of the program by name, private ones included.</summary>
        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        /// <summary>Reads a field of the program by name, private ones included.</summary>
        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
        }
    }

    /// <summary>The motor stand-in, started once for the tests that talk to a motor.</summary>
    public class MotorFixture : IDisposable
    {
        public MotorStandIn.StandIn Motor = MotorStandIn.StandIn.Start("CM1_C_23S30");

        public void Dispose()
        {
            Motor.Dispose();
        }
    }

    [CollectionDefinition("Motor")]
    public class MotorCollection : ICollectionFixture<MotorFixture>
    {
    }
}
