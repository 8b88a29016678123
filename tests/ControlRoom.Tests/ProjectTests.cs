/*
 * Checks three parts of MainForm. The first test saves a project and opens it again. The second
 * checks that New Project keeps the work when its save is cancelled. The third checks that the
 * progress dialog ends when its worker closed it before it was shown. Each test opens its own form
 * and hides it at the end. The round trip saves through the save dialog's FileOk handler and
 * reopens with openFile. It then compares document names, texts, the CM type, the link from a
 * compiled CMP document to its CML output, the terminal text and the saved flag.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ControlRoom.Tests
{
    public class ProjectTests
    {
        [Fact]
        public void ProjectSavedAndOpenedAgainKeepsDocumentsAndTerminal()
        {
            MainForm form = Ui.OpenMainForm();
            // Uses a unique .crp path in the temp folder, which the finally block deletes.
            string path = Path.Combine(Path.GetTempPath(), "ProjectTests-" + Guid.NewGuid().ToString("N") + ".crp");
            try
            {
                // The form starts with one CMP document; the ribbon's New buttons add the others.
                form.newCmpScriptButton_Activate(form, null);
                form.newCmlScriptButton_Activate(form, null);
                CmpDocument compiled = form.cmpCodeList[0];
                CmpDocument plainCmp = form.cmpCodeList[1];
                CmlDocument plainCml = form.cmlCodeList[0];

                compiled.setName("axis.cmp");
                compiled.setComboTypeValue("CM2");
                compiled.setText("A=100\r\nV=200\r\n");
                plainCmp.setName("other.cmp");
                plainCmp.setText("A=5\r\n");
                plainCml.setName("move.cml");
                plainCml.setText("A=10\r\n");
                // Compiling opens the linked "(Compiled)" CML document: the second CML document.
                Assert.NotEqual("", form.compile(compiled));
                Assert.Equal(2, form.cmlCodeList.Count);
                form.terminalWindow.setText("terminal line");

                Ui.Field<SaveFileDialog>(form, "projectSaveFileDialog").FileName = path;
                // Calling the FileOk handler directly saves to the preset FileName without showing
                // the dialog.
                Ui.Call(form, "projectSaveFileDialog_FileOk", form, null);
                Assert.True(form.saved());

                form.openFile(path);
                // Pumping lets the messages posted during the reopen run before the checks.
                Ui.Pump();

                Assert.Equal(2, form.cmlCodeList.Count);
                Assert.Equal(2, form.cmpCodeList.Count);
                Assert.Equal("move.cml", form.cmlCodeList[0].Text);
                Assert.Equal("A=10\r\n", form.cmlCodeList[0].getText());
                // The compiled document is named after axis.cmp, with the .cml extension and the
                // (Compiled) mark.
                Assert.Equal("axis.cml (Compiled)", form.cmlCodeList[1].Text);
                CmpDocument reopened = form.cmpCodeList[0];
                Assert.Equal("axis.cmp", reopened.Text);
                Assert.Equal(2, reopened.CMType);
                // Assert.Same shows that the reopened CMP document links to the very CML document
                // in the list.
                Assert.Same(form.cmlCodeList[1], reopened.linkedCML);
                Assert.Null(form.cmpCodeList[1].linkedCML);
                Assert.Equal("A=5\r\n", form.cmpCodeList[1].getText());
                Assert.Equal("terminal line", form.terminalWindow.getText());
                Assert.True(form.saved());

                form.cmpCodeList[1].setText("A=6\r\n");
                // An edit made after opening clears the saved flag.
                Assert.False(form.saved());
            }
            finally
            {
                File.Delete(path);
                // Closing MainForm ends the process, so the form is only hidden.
                form.Hide();
            }
        }

        [Fact]
        public void NewProjectKeepsTheWorkWhenItsSaveIsCancelled()
        {
            MainForm form = Ui.OpenMainForm();
            try
            {
                form.cmpCodeList[0].setText("A=5\r\n");

                // Yes to saving first, then the save dialog is cancelled.
                Ui.CloseDialogs(() => Ui.Call(form, "newProjectButton_Activate", form, null), true, 1);

                Assert.Equal("A=5\r\n", form.cmpCodeList[0].getText());
            }
            finally
            {
                form.Hide();
            }
        }

        [Fact]
        public void ProgressDialogEndsWhenItsWorkerClosedItBeforeItWasShown()
        {
            MainForm form = Ui.OpenMainForm();
            try
            {
                Thread worker = new Thread(() => form.progressWindow.Close(DialogResult.OK));
                worker.Start();
                // Join makes sure the worker has finished its Close before ShowDialog is called,
                // which is the order under test.
                worker.Join();

                // Should the early close be lost, the dialog is ended with Abort instead of hanging.
                System.Windows.Forms.Timer guard = new System.Windows.Forms.Timer();
                guard.Interval = 5000;
                guard.Tick += (s, e) => { guard.Stop(); form.progressWindow.DialogResult = DialogResult.Abort; };
                guard.Start();
                // ShowDialog receives the already finished worker. OK means the early close took
                // effect, because the guard would have returned Abort.
                DialogResult result = form.progressWindow.ShowDialog("Download CMP", "Generating CMP Script...", worker);
                guard.Stop();

                Assert.Equal(DialogResult.OK, result);
            }
            finally
            {
                form.Hide();
            }
        }
    }
}
