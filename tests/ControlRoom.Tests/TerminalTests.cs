/*
 * Checks the terminal in two ways. A line typed and sent with Enter must go out over the motor
 * link, and its reply must appear in both the terminal and the log. After openFile replaces the
 * log window, log updates must reach the new window exactly once. The first test uses the Motor
 * collection's motor and disconnects in a finally block.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace ControlRoom.Tests
{
    [Collection("Motor")]
    public class TerminalTests
    {
        /// <summary>Connects to motor M1 of the stand-in through MainForm's own IP connect handler.</summary>
        private static MainForm connect()
        {
            MainForm form = Ui.OpenConnected();
            return form;
        }

        [Fact]
        public void TypedLineGoesOutAndReplyReachesTerminalAndLog()
        {
            MainForm form = connect();
            try
            {
                TextBox input = Ui.Field<TextBox>(form.terminalWindow, "inputBox");
                input.Text = "?71.1";
                // The key handler is called directly with an Enter key event, as if the user had
                // typed it.
                Ui.Call(form.terminalWindow, "inputBox_KeyDown", input, new KeyEventArgs(Keys.Enter));

                Assert.True(Ui.WaitFor(() => form.terminalWindow.getText().Contains("temp.1=")));
                Assert.True(Ui.WaitFor(() => form.logWindow.getText().Contains("temp.1=")));
                // The sent line is logged too, and the input box is emptied after sending.
                Assert.Contains("?71.1" + Environment.NewLine, form.logWindow.getText());
                Assert.Equal("", input.Text);
            }
            finally
            {
                Ui.Call(form, "connectIpButton_Activate", form, EventArgs.Empty);
            }
        }

        /// <summary>
        /// openFile replaces the log window: the feed must reach the new window, and only once.
        /// </summary>
        [Fact]
        public void FeedFollowsLogWindowReplacedByOpenFile()
        {
            MainForm form = Ui.OpenMainForm();
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "logfeed.crp");
            Ui.Field<SaveFileDialog>(form, "projectSaveFileDialog").FileName = path;
            // Saving a project first gives openFile a file to load.
            Ui.Call(form, "projectSaveFileDialog_FileOk", form, null);
            LogWindow old = form.logWindow;

            form.openFile(path);
            ObsaTia.Utility.logUpdate(form, new ObsaTia.Communication.MessageEventArgs("after open"));
            Ui.Pump();

            Assert.NotSame(old, form.logWindow);
            // One match means the feed reaches the new window and is not attached twice.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(form.logWindow.getText(), "after open"));
        }
    }
}
