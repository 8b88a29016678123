/*
 * Exercises MainForm's jobs that need no motor connection: the Compile button, the Compiler class
 * and ControlRoom.old.CMPCompiler reached by reflection, tester-file generation, importing and
 * dropping script files, the CML font size buttons, the RPM calculator, and a COM search over a
 * port with no motor. Each test opens its own MainForm through Ui.OpenMainForm; the helper
 * untitled returns that form's single untitled CMP document. Compile runs go through
 * Ui.CloseDialogs, so each message box is closed and its text returned for the asserts. A null
 * linkedCML marks a failed compile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using ObsaTia.Communication;
using ObsaTia.Compilation;
using Xunit;

namespace ControlRoom.Tests
{
    /// <summary>The jobs that need no motor: compiling, tester files, the RPM calculator, a COM search.</summary>
    public class ProgramTests
    {
        static CmpDocument untitled(MainForm form)
        {
            // Single throws unless the form holds exactly one CMP document, so this helper only
            // fits a freshly opened form.
            return form.cmpCodeList.Single();
        }

        [Fact]
        public void CompileOpensTheLinkedCompiledCmlTab()
        {
            MainForm form = Ui.OpenMainForm();
            CmpDocument cmp = untitled(form);
            // The #define replaces SPEED in S1, and the literal 700 inside bank B1 must move to a
            // free parameter.
            cmp.setText("#define SPEED 500\r\nS1=SPEED\r\nB1\r\nP1=700\r\nEND\r\n");

            // An empty list means the compile showed no dialog, so it raised no error.
            Assert.Empty(Ui.CloseDialogs(() => Ui.Call(form, "compileButton_Activate", form, null)));

            Assert.NotNull(cmp.linkedCML);
            Assert.Contains(cmp.linkedCML, form.cmlCodeList);
            Assert.EndsWith("(Compiled)", cmp.linkedCML.Text);
            string cml = cmp.linkedCML.getText();
            Assert.Contains("S1=500", cml);
            // A constant in a bank moves to a free parameter: N or R on a CM1, P on a CM2.
            Assert.Contains("N1.1=700", cml);
            Assert.Contains("P1=N1.1", cml);

            // After the switch to CMType 2, the same literal lands in P2.1 instead of N1.1.
            cmp.CMType = 2;
            Ui.CloseDialogs(() => Ui.Call(form, "compileButton_Activate", form, null));
            Assert.Contains("P1=P2.1", cmp.linkedCML.getText());
        }

        /// <summary>Compiles the text through the Compile button; returns the compiled CML, or null.</summary>
        static string compiled(string text, out List<string> shown)
        {
            MainForm form = Ui.OpenMainForm();
            CmpDocument cmp = untitled(form);
            cmp.setText(text);
            shown = Ui.CloseDialogs(() => Ui.Call(form, "compileButton_Activate", form, null));
            // A failed compile leaves linkedCML null. shown carries the dialogs' text in either
            // case.
            return cmp.linkedCML == null ? null : cmp.linkedCML.getText();
        }

        /// <summary>The older compiler has no caller and is internal to the program: reached by reflection.</summary>
        static object oldCompiler()
        {
            // Each call builds a new instance through the type's parameterless constructor.
            return Activator.CreateInstance(typeof(MainForm).Assembly.GetType("ControlRoom.old.CMPCompiler"));
        }

        static string oldCompile(string code)
        {
            // Invokes compile by name with the code and type value 1. Ui.Call rethrows the inner
            // exception, so a CompileException reaches the caller unwrapped.
            return (string)Ui.Call(oldCompiler(), "compile", code, 1);
        }

        [Fact]
        public void CompileReadsCommentsAndDefinesToTheEndOfTheFile()
        {
            List<string> shown;
            // "**/" closes a block comment.
            Assert.Contains("S1=5", compiled("/* speed **/\r\nS1=5\r\n", out shown));
            // Each case runs through both compilers, so both are held to the same rule.
            Assert.Contains("S1=5", oldCompile("/* speed **/\r\nS1=5\r\n"));
            // The last #define may end in a space with no newline.
            Assert.Contains("S1=500", compiled("S1=SPEED\r\n#define SPEED 500 ", out shown));
            Assert.Contains("S1=500", oldCompile("S1=SPEED\r\n#define SPEED 500 "));
        }

        [Fact]
        public void UnterminatedStringAtTheEndIsACompileError()
        {
            // Run on a task, so a compiler that loops fails the test instead of hanging the run.
            foreach (Func<string> compile in new Func<string>[] { () => new Compiler().compile("S1=\"ab", CMType.CM1), () => oldCompile("S1=\"ab") })
            {
                // Inside the task a CompileException faults the task instead of escaping. WaitOne
                // bounds the wait at five seconds.
                Task<string> t = Task.Run(compile);
                Assert.True(((IAsyncResult)t).AsyncWaitHandle.WaitOne(5000));
                // t.Exception is an AggregateException, and its InnerException is the exception
                // the compiler threw.
                Assert.IsType<CompileException>(t.Exception.InnerException);
            }
        }

        [Fact]
        public void OneCompilerCompilesASecondProgramWithTheSameDeclarations()
        {
            // Equal outputs from two runs on one instance show that state kept from the first run
            // does not change the second.
            string code = "#define SPEED 5\r\nvar pos P3\r\nS1=SPEED\r\n";
            Compiler compiler = new Compiler();
            Assert.Equal(compiler.compile(code, CMType.CM1), compiler.compile(code, CMType.CM1));
            object old = oldCompiler();
            Assert.Equal(Ui.Call(old, "compile", code, 1), Ui.Call(old, "compile", code, 1));
        }

        [Fact]
        public void BankLiteralsTakeTheirOwnBanksFreeParameters()
        {
            List<string> shown;
            // Bank 1 gets its own parameter for a literal bank 10 holds too.
            Assert.Contains("N1.1=700", compiled("B1.10\r\nP1=700\r\nEND\r\nB1.1\r\nP1=700\r\nEND\r\n", out shown));
            // A register a U-function names is not handed out; a lone parenthesis is no regex.
            Assert.Contains("N2.1=700", oldCompile("B1\r\nU1(N1)\r\nP1=700\r\nEND\r\n"));
            // The unbalanced text must reach the output as written instead of raising an error.
            Assert.Contains("K1=(P1", compiled("K1=(P1\r\n", out shown));
            // More distinct literals in a bank than free parameters (50 on a CM1) is a compile error.
            Assert.Null(compiled("B1\r\n" + string.Concat(Enumerable.Range(1, 51).Select(n => "S=" + n + "\r\n")) + "END\r\n", out shown));
            // The bank holds 51 distinct literals, S=1 through S=51, one more than the 50 free
            // parameters. The compile fails and its message box carries this text.
            Assert.Contains(shown, s => s.Contains("No available parameters"));
        }

        [Fact]
        public void CompileErrorsNameTheirLine()
        {
            MainForm form = Ui.OpenMainForm();
            CmpDocument cmp = untitled(form);

            // speed is a #define name and therefore read-only. Assigning to it in the second line
            // must raise an error that names that line.
            cmp.setText("#define speed 5\r\nspeed=3\r\n");
            List<string> shown = Ui.CloseDialogs(() => Ui.Call(form, "compileButton_Activate", form, null));
            Assert.Contains(shown, s => s.Contains("speed is readonly (#define).") && s.Contains("(Line 2)"));
            // The failed compile leaves no linked CML document.
            Assert.Null(cmp.linkedCML);
        }

        [Fact]
        public void GenerateTesterFilesWritesParametersAndBanks()
        {
            MainForm form = Ui.OpenMainForm();
            CmlDocument cml = new CmlDocument(form, form.getDockManager());
            cml.setName("move.cml");
            cml.setText("K37=4\r\nB1\r\nS1=100\r\nEND\r\n");
            // Uses a unique temp path for each run. The .cbt file is read from beside the .cpt
            // file under the same name.
            string file = Path.Combine(Path.GetTempPath(), "tester" + System.Guid.NewGuid().ToString("N") + ".cpt");
            SaveFileDialog dialog = Ui.Field<SaveFileDialog>(cml, "saveFileDialog1");
            dialog.FileName = file;

            // With accept set, each dialog's accept button is pressed, so the save dialog takes
            // the preset FileName.
            Ui.CloseDialogs(() => cml.button_GenerateTestFiles_Activate(form, null), true);

            // Parameters go to the .cpt file with a .1 suffix. Banks go to the .cbt file, which is
            // followed by L1.1, END.1 and $.1 and ends in a lone carriage return.
            Assert.Equal("K37.1=4\r\n", File.ReadAllText(file));
            Assert.Equal("B1.1\r\nS1.1=100\r\nEND.1\r\nL1.1\r\nEND.1\r\n$.1\r", File.ReadAllText(file.Replace(".cpt", ".cbt")));
            // The tester files are no export of the script: the document keeps its name.
            Assert.Equal("move.cml", cml.Text);
            Assert.Null(cml.lastSavedFile);

            // The last of 1, 10, 1 stays; a bank header ends the bank before it; JL9 opens no bank.
            cml.setText("K37=1,K37=10,K37=1\r\nB1\r\nS1=100\r\nB2\r\nJL9\r\nEND\r\n");
            // A second file name keeps the files from the first run from being read back.
            dialog.FileName = file = file.Replace(".cpt", "2.cpt");
            Ui.CloseDialogs(() => cml.button_GenerateTestFiles_Activate(form, null), true);
            // Three assignments to K37 leave one line that holds the value of the last one.
            Assert.Equal("K37.1=1\r\n", File.ReadAllText(file));
            // B2 follows S1=100 with no END in between. JL9 stays inside B2, and the bank closes
            // at the single END.
            Assert.Equal("B1.1\r\nS1.1=100\r\nB2.1\r\nJL9.1\r\nEND.1\r\nL1.1\r\nEND.1\r\n$.1\r", File.ReadAllText(file.Replace(".cpt", ".cbt")));
        }

        [Fact]
        public void ImportFillsTheEmptyDocumentOnceAndALaterDropOpensANewOne()
        {
            MainForm form = Ui.OpenMainForm();
            CmpDocument cmp = untitled(form);
            form.newCmlScriptButton_Activate(form, null);
            CmlDocument cml = form.cmlCodeList.Single();
            string dir = Path.Combine(Path.GetTempPath(), "import" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // Each file's content is its own name, so each document's text shows which file
            // reached it.
            foreach (string name in new[] { "a.cmp", "b.cmp", "a.cml", "b.cml" })
                File.WriteAllText(Path.Combine(dir, name), name);

            Ui.Field<OpenFileDialog>(form, "cmpOpenFileDialog").FileName = Path.Combine(dir, "a.cmp");
            // Importing into the CMP and CML documents the form starts with fills those documents
            // in place.
            Ui.CloseDialogs(() => form.importCmpScriptButton_Activate(cmp, null), true);
            Ui.Field<OpenFileDialog>(form, "cmlOpenFileDialog").FileName = Path.Combine(dir, "a.cml");
            Ui.CloseDialogs(() => form.importCmlScriptButton_Activate(cml, null), true);
            Assert.Equal("a.cmp", cmp.getText());
            Assert.Equal("a.cml", cml.getText());
            cmp.setText("edited cmp");
            cml.setText("edited cml");

            string[] dropped = { Path.Combine(dir, "b.cmp"), Path.Combine(dir, "b.cml") };
            // The drop leaves the edited documents untouched and adds a new document for each
            // dropped file.
            form.MainForm_DragDrop(form, new DragEventArgs(new DataObject(DataFormats.FileDrop, dropped), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));

            Assert.Equal("edited cmp", cmp.getText());
            Assert.Equal("edited cml", cml.getText());
            Assert.Equal("b.cmp", form.cmpCodeList.Last().getText());
            Assert.Equal("b.cml", form.cmlCodeList.Last().getText());
        }

        [Fact]
        public void CmlTextSizeStopsAtTheSmallest()
        {
            MainForm form = Ui.OpenMainForm();
            form.newCmlScriptButton_Activate(form, null);
            CmlDocument cml = form.cmlCodeList.Single();

            // The main ribbon's button and the floating document's own.
            for (int i = 0; i < 12; i++)
                Ui.Call(form, "cmlSizeMinusButton_Activate", form, null);
            // Twelve presses of the ribbon's minus button bottom out at size 1, and the document's
            // own minus button keeps it there.
            Assert.Equal(1, cml.getCodeBox().Font.Size);
            Ui.Call(cml, "decreaseSizeButton_Activate", cml, null);
            Assert.Equal(1, cml.getCodeBox().Font.Size);
        }

        [Fact]
        public void CalculatorGivesTheSValue()
        {
            MainForm form = Ui.OpenMainForm();
            // K37 of 20 and a target of 600 RPM must give an S-Value of 200.
            Ui.Field<Divelements.SandRibbon.WindowsComboBox>(form, "windowsComboBox_K37").ComboBox.SelectedItem = "20";
            Ui.Field<Divelements.SandRibbon.WindowsComboBox>(form, "windowsComboBox_TargetRPM").ComboBox.Text = "600";

            Ui.Call(form, "button_CalculateRPM_Activate", form, null);

            Assert.Equal("S-Value: 200", Ui.Field<Divelements.SandRibbon.Label>(form, "label_SValue").Text);
        }

        [Fact]
        public void ComSearchOverAPortWithNoMotorFindsNone()
        {
            MainForm form = Ui.OpenMainForm();
            ComboBox ports = Ui.Field<Divelements.SandRibbon.WindowsComboBox>(form, "comPortBox").ComboBox;
            // The data source is cleared first, because Items cannot be edited while a DataSource
            // is bound.
            ports.DataSource = null;
            ports.Items.Clear();
            ports.Items.Add("/dev/null");

            List<string> shown = Ui.CloseDialogs(() =>
            {
                Ui.Call(form, "button_FindBaud_Activate", form, null);
                // A condition that never holds makes WaitFor pump messages for three seconds. In
                // that time the search finishes and CloseDialogs closes its message box.
                Ui.WaitFor(() => false, 3000);
            });

            Assert.Contains(shown, s => s.Contains("No motor found."));
        }
    }
}
