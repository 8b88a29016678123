using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Divelements.SandRibbon;
using TD.SandDock;
using System.IO;
using System.Runtime.InteropServices;
using ObsaTia.Communication;
using System.Text.RegularExpressions;
using ICSharpCode.TextEditor.Document;

namespace ControlRoom
{
    public class CmlDocument : TD.SandDock.UserTabbedDocument
    {
        public MainForm parent;
        public string lastSavedFile;
        public string code;
        public RedoUndo redoundo;
        public bool saved = true;

        private int fontSize = 8;
        private int bCount, lCount, foundStep;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip_CML;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripTextBox fileNameTextBox;
        private Divelements.SandRibbon.Ribbon ribbon_CML;
        private Divelements.SandRibbon.RibbonTab ribbonTab_CML;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk_File;
        private Divelements.SandRibbon.Button button_exportCmlFile;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk_Action;
        private Divelements.SandRibbon.Button button_sendToMotor;
        private Divelements.SandRibbon.Popup cmlSizePopup;
        private Divelements.SandRibbon.MenuItem smallCmlTextButton;
        private Divelements.SandRibbon.MenuItem mediumCmlTextButton;
        private Divelements.SandRibbon.MenuItem largeCmlTextButton;
        private Divelements.SandRibbon.Button dynamicNewCMLButton;
        private Divelements.SandRibbon.Button button_NewCML;
        private Divelements.SandRibbon.Button button_ImportCML;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk_CMLEdit;
        private System.Windows.Forms.Label label_CML;
        private Divelements.SandRibbon.Button button_CMLUndo;
        private Divelements.SandRibbon.Button button_CMLRedo;
        private Divelements.SandRibbon.RibbonManager ribbonManager1;
        private Divelements.SandRibbon.ButtonGroup buttonGroup1;
        private Divelements.SandRibbon.Button decreaseSizeButton;
        private Divelements.SandRibbon.Button increaseSizeButton;
        private Divelements.SandRibbon.Label label_TextSize;
        private ICSharpCode.TextEditor.TextEditorControl codeBox;
        private Divelements.SandRibbon.Button button_GenerateTestFiles;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;


        public CmlDocument(MainForm p, SandDockManager sdm)
        {
            InitializeComponent();
            parent = p;
            this.Manager = sdm;
            redoundo = new RedoUndo(button_CMLRedo, button_CMLUndo);
            // Drops over the text land on the inner TextArea rather than on the editor control, so
            // both get the handlers.
            this.codeBox.ActiveTextAreaControl.TextArea.DragDrop += new DragEventHandler(TextAreaDragDrop);
            this.codeBox.ActiveTextAreaControl.TextArea.DragOver += new DragEventHandler(TextAreaDragOver);
            this.codeBox.DragOver += new DragEventHandler(TextAreaDragOver);
            this.codeBox.DragDrop += new DragEventHandler(TextAreaDragDrop);
        }

        /// <summary>Determines if 2 CML's are equal</summary>
        /// <returns>True if equal and false if otherwise</returns>
        public bool equals(CmlDocument c)
        {
            // Compares editor text only, so two tabs with the same script are equal even if they
            // come from different files.
            if (getCodeBox().Text.Equals(c.getCodeBox().Text))
            {
                return true;
            }
            return false;
        }

        private void TextAreaDragDrop(object sender, DragEventArgs e)
        {
            string[] fileLoc = (string[])e.Data.GetData(DataFormats.FileDrop);

            foreach (string file in fileLoc)
            {
                // Contains matches the extension anywhere in the path. A .crp file opens as a
                // project and stops handling the remaining dropped files.
                if (file.Contains(".crp"))
                {
                    parent.openFile(file);
                    return;
                }
                if (file.Contains(".cmp") || file.Contains(".txt") || file.Contains(".cml"))
                {
                    parent.openCML(file);
                }
            }
        }

        private void TextAreaDragOver(object sender, DragEventArgs e)
        {
            parent.MainForm_DragEnter(sender, e);
        }

        public int getFontSize()
        {
            return (int)codeBox.Font.Size;
        }

        /// <summary>Sets the name of the CML program</summary>
        public void setName(string n)
        {
            this.TabText = n;
            this.Text = n;
            fileNameTextBox.Text = n;
        }

        /// <summary>Sets the CML programs</summary>
        public void setText(string s)
        {
            this.codeBox.Text = s;
        }

        /// <summary>Appends the program read back from the motor to the last CML document</summary>
        public void dataReceived(object sender, MessageEventArgs e)
        {
            if (this.parent.InvokeRequired)
            {
                this.parent.Invoke(new dataReceivedDelegate(dataReceived), new object[] { sender, e });
            }
            else
            {
                if (this.parent.cmlCodeList.Count > 0 && this.Equals(this.parent.cmlCodeList[this.parent.cmlCodeList.Count - 1]))
                {

                    // A total-steps line closes the last block. A block is open if a B header was
                    // seen and this is the first total line or an L header was seen. The second
                    // total line ends the readback: "$" is appended, sendWaitHandle is released
                    // for whoever waits on it and the counts start again for the next readback.
                    if (Regex.IsMatch(e.Message, "- Total [0-9]+ steps -"))
                    {
                        foundStep++;
                        if (bCount > 0 && (foundStep < 2 || lCount > 0))
                        {
                            this.parent.cmlCodeList[this.parent.cmlCodeList.Count - 1].appendEnd();
                        }
                        if (foundStep == 2)
                        {
                            this.appendText("\r\n$\r\n");
                            bCount = lCount = foundStep = 0;
                            this.parent.sendWaitHandle.Set();
                        }
                    }
                    else if (e.Message.StartsWith("?") || e.Message.StartsWith("%"))
                    {
                        this.parent.cmlCodeList[this.parent.cmlCodeList.Count - 1].appendText("\r\n");
                    }
                    else
                    {
                        // Each B or L header after the first closes the previous block before its
                        // own text is appended.
                        if (Regex.IsMatch(e.Message, @"^B[0-9].[0-9]"))
                        {
                            bCount++;
                            if (bCount > 1)
                            {
                                this.parent.cmlCodeList[this.parent.cmlCodeList.Count - 1].appendEnd();
                            }
                        }
                        else if (Regex.IsMatch(e.Message, @"^L[0-9].[0-9]"))
                        {
                            lCount++;
                            if (lCount > 1)
                            {
                                this.parent.cmlCodeList[this.parent.cmlCodeList.Count - 1].appendEnd();
                            }
                        }

                        this.parent.cmlCodeList[this.parent.cmlCodeList.Count - 1].appendText(e.Message);
                    }

                }
            }
        }

        public ICSharpCode.TextEditor.TextEditorControl getCodeBox() { return codeBox; }

        /// <summary>Adds the test to the text box while running</summary>
        public void appendText(String s)
        {
            // Inserts at TextLength so readback lines always land after existing text. Refresh
            // repaints while lines stream in.
            this.codeBox.Document.Insert(this.codeBox.Document.TextLength, s);
            this.codeBox.Refresh();
        }

        /// <summary>Appends the closing ENDin the text box while running</summary>
        public void appendEnd()
        {
            // With an id of 1 this adds "\r\nEND.1\r\n" after the last character.
            this.codeBox.Document.Insert(this.codeBox.Document.TextLength, Environment.NewLine + "END." + this.parent.getId() + "\r\n");
            this.codeBox.Refresh();
        }

        /// <summary>Returnts the text of the CML text box</summary>
        public string getText()
        {
            // Off the UI thread this invokes itself on the UI thread. Invoke blocks until that
            // call has refreshed the code field, and the field is then returned; Invoke's return
            // value is not used.
            if (this.parent.InvokeRequired)
            {
                this.Invoke(new getTextDelegate(getText));
            }
            else
            {
                this.code = this.codeBox.Text;
            }
            return code;
        }

        /// <summary>Calls the exportCML method</summary>
        public void exportCmlButtonSmall_Click(object sender, EventArgs e)
        {
            exportCML();
        }

        /// <summary>Shows the save dialog so the document may save the current code to a file</summary>
        public void exportCML()
        {
            // The dialog starts from the tab's name; the file is written in
            // saveFileDialog1_FileOk.
            saveFileDialog1.FileName = this.Text;
            saveFileDialog1.ShowDialog();
        }

        /// <summary>Shows the context menu such that you may change the text of this document</summary>
        public void showContext()
        {
            contextMenuStrip1.Show(Cursor.Position);
            // Focus goes to the name box so typing edits the name at once.
            this.fileNameTextBox.Focus();
        }

        /// <summary>Initialization of the document</summary>
        private void CMLDocument_Load(object sender, EventArgs e)
        {
            this.DockingRules.AllowFloat = true;
            setToolbar();
            this.label_CML.BringToFront();

            redoundo = new RedoUndo(button_CMLRedo, button_CMLUndo);
            this.ribbonManager1.Renderer.ColorTable.ApplicationButtonBackground = Color.DarkOliveGreen;
            // The parent's undo/redo controls are bound only when the document opens docked.
            if (DockSituation == DockSituation.Docked)
                this.parent.setCMLRedoUndo(this);
        }

        /// <summary>Loads the contents of the CML file into the box</summary>
        private void loadCMLText(String filename)
        {
            string name;
            if (filename.Contains(".cml"))
            {
                // Only letters, digits, commas, '-' and '_' before the extension are kept.
                // "C:\s\move_1.cml" gives "move_1.cml", and "C:\s\my file.cml" gives "file.cml".
                name = Regex.Match(filename, @"[0-9,a-z,\-,_]*.cml", RegexOptions.IgnoreCase).ToString();
            }
            else if (filename.Contains(".txt"))
            {
                name = Regex.Match(filename, @"[0-9,a-z,\-,_]*.txt", RegexOptions.IgnoreCase).ToString();
            }
            else name = "Untitled";

            lastSavedFile = filename;
            setName(name);

            using (var cmlFile = new StreamReader(filename))
            {
                setText(cmlFile.ReadToEnd());
            }
        }

        private void CMLDocument_DockSituationChanged(object sender, EventArgs e)
        {
            setToolbar();
            if (this.DockSituation == DockSituation.Floating)
            {
                this.Height = 400;
                this.Width = 80;
            }
            // The parent's undo/redo state is synced only while not floating, since a floating tab
            // uses its own ribbon buttons.
            if (DockSituation != DockSituation.Floating)
                this.parent.setCMLRedoUndo(this);
        }

        /// <summary>
        /// A floating document shows its own ribbon, with the editor between ribbon and status
        /// strip. Docked, the ribbon is hidden and the editor runs from the top down to the status
        /// strip (475 pixels at the designer size).
        /// </summary>
        private void setToolbar()
        {
            this.codeBox.Width = Width;
            this.codeBox.Left = 0;
            this.codeBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            if (this.DockSituation == DockSituation.Floating)
            {
                this.codeBox.Location = new Point(0, this.ribbon_CML.Bottom);
                this.codeBox.Height = this.statusStrip_CML.Top - this.ribbon_CML.Bottom;
                ribbon_CML.Show();
                ribbon_CML.Enabled = true;
            }
            else
            {
                ribbon_CML.Enabled = false;
                ribbon_CML.Hide();
                this.codeBox.Location = new Point(0, 0);
                this.codeBox.Height = this.statusStrip_CML.Top;
            }
        }

        private void CmlDocument_Closing(object sender, DockControlClosingEventArgs e)
        {
            // Empty or saved documents close without asking. On No or on such a close the document
            // leaves cmlCodeList. Yes hands the closing args to the parent and does not remove it
            // here, and Cancel keeps the tab open.
            if (getCodeBox().Text != string.Empty && !saved)
            {
                DialogResult r = MessageBox.Show("All unsaved CML progress will be lost. Save current project before closing?",
                    "Warning", MessageBoxButtons.YesNoCancel);
                if (r == System.Windows.Forms.DialogResult.Yes)
                {
                    parent.showSaveFileDialog(e);
                }
                else if (r == System.Windows.Forms.DialogResult.No)
                {
                    parent.cmlCodeList.Remove(this);
                }
                else e.Cancel = true;
            }
            else parent.cmlCodeList.Remove(this);
        }

        /// <summary>Writes the CML to a text file</summary>
        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            using (StreamWriter sw = new StreamWriter(saveFileDialog1.FileName))
            {
                sw.Write(this.codeBox.Text);
            }
            string[] name = saveFileDialog1.FileName.Split('\\');
            setName(name[name.Count() - 1]);
            lastSavedFile = saveFileDialog1.FileName;
            saved = true;
        }

        /// <summary>Sets the current document into the motor</summary>
        private void uploadCmlButtonSmall_Click(object sender, EventArgs e)
        {
            // Activates this tab before the parent's upload handler is called.
            this.Activate();
            parent.sendToMotorButton_Activate(this, e);
        }

        /// <summary>If you click off of the context menu change the document name to the documents name</summary>
        private void contextMenuStrip1_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Runs on every close, including clicking away, so whatever is in the box becomes the
            // name.
            this.setName(fileNameTextBox.Text);
        }

        /// <summary>Makes the return key close the text box and set the name of the document to the text box</summary>
        private void fileNameTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Closing the menu raises contextMenuStrip1_Closing, which applies the name.
            if (e.KeyChar == (char)Keys.Enter)
            {
                contextMenuStrip1.Close();
            }
        }

        /// <summary>Create new top level button Activate</summary>
        private void button_NewCML_Activate(object sender, EventArgs e)
        {
            parent.newCmlScriptButton_Activate(this, e);
        }

        /// <summary>Import top level button Activate</summary>
        private void button_ImportCML_Activate(object sender, EventArgs e)
        {
            parent.importCmlScriptButton_Activate(this, e);
        }

        /// <summary>Undoes the last edit in the text box</summary>
        private void button_CMLUndo_Activate(object sender, EventArgs e)
        {
            undoCMLText();
        }

        public void undoCMLText()
        {
            this.codeBox.Undo();
            // Redo is always enabled after an undo; undo is disabled once the undo stack is empty.
            button_CMLRedo.Enabled = true;
            if (!this.codeBox.Document.UndoStack.CanUndo)
            {
                button_CMLUndo.Enabled = false;
            }
            if (DockSituation != DockSituation.Floating)
                parent.setCMLRedoUndo(this);
        }

        /// <summary>Redoes the last undone edit in the text box</summary>
        private void button_CMLRedo_Activate(object sender, EventArgs e)
        {
            this.redoCMLText();
        }

        public void redoCMLText()
        {
            this.codeBox.Redo();
            // Undo is always enabled after a redo; redo is disabled once nothing is left to redo.
            button_CMLUndo.Enabled = true;
            if (!this.codeBox.Document.UndoStack.CanRedo)
            {
                button_CMLRedo.Enabled = false;
            }
            if (DockSituation != DockSituation.Floating)
                parent.setCMLRedoUndo(this);
        }

        /// <summary>When the text of the textbox changes we need to enable the undo button</summary>
        private void codeBox_TextChanged(object sender, EventArgs e)
        {
            // Any change, including setText and readback appends, enables undo and marks the
            // document unsaved.
            this.button_CMLUndo.Enabled = true;
            if (DockSituation != DockSituation.Floating)
                parent.setCMLRedoUndo(this);

            if (DockSituation != DockSituation.Floating)
                parent.setCMLRedoUndo(this);
            this.saved = false;
        }

        private void increaseSizeButton_Activate(object sender, EventArgs e)
        {
            this.codeBox.Font = new Font(this.codeBox.Font.Name, this.codeBox.Font.Size + 1);
        }

        private void decreaseSizeButton_Activate(object sender, EventArgs e)
        {
            // The size stops at 1: new Font throws ArgumentException for a size of zero or less.
            this.codeBox.Font = new Font(this.codeBox.Font.Name, Math.Max(1, this.codeBox.Font.Size - 1));
        }

        public void button_GenerateTestFiles_Activate(object sender, EventArgs e)
        {
            /* Set save FileDialog to txt_parameter file, without the export's FileOk*/
            saveFileDialog1.Filter = "Tester File|*.cpt";
            saveFileDialog1.FileOk -= saveFileDialog1_FileOk;
            bool chosen = saveFileDialog1.ShowDialog() == DialogResult.OK;
            saveFileDialog1.FileOk += saveFileDialog1_FileOk;
            if (chosen)
            {
                ObsaTia.Verification.Tester generator = new ObsaTia.Verification.Tester();

                using (StreamWriter sw = new StreamWriter(saveFileDialog1.FileName))
                {
                    //generate parameters
                    sw.Write(generator.generateParametersFile(codeBox.Text));

                }

                // The bank file path swaps every ".cpt" in the chosen path for ".cbt", so
                // "C:\t\x.cpt" becomes "C:\t\x.cbt".
                using (StreamWriter sw = new StreamWriter(saveFileDialog1.FileName.Replace(".cpt", ".cbt")))
                {
                    //generate banks
                    sw.Write(generator.generateBanksFile(codeBox.Text));
                }
            }
            /* Reset filter so that future saveFileDialogs are .cml */
            saveFileDialog1.Filter = "Text File|*.txt";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Divelements.SandRibbon.ApplicationMenu applicationMenu1;
            Divelements.SandRibbon.StripLayout stripLayout1;
            Divelements.SandRibbon.Rendering.RibbonRenderer ribbonRenderer1 = new Divelements.SandRibbon.Rendering.RibbonRenderer();
            this.buttonGroup1 = new Divelements.SandRibbon.ButtonGroup();
            this.decreaseSizeButton = new Divelements.SandRibbon.Button();
            this.increaseSizeButton = new Divelements.SandRibbon.Button();
            this.label_TextSize = new Divelements.SandRibbon.Label();
            this.smallCmlTextButton = new Divelements.SandRibbon.MenuItem();
            this.mediumCmlTextButton = new Divelements.SandRibbon.MenuItem();
            this.largeCmlTextButton = new Divelements.SandRibbon.MenuItem();
            this.statusStrip_CML = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fileNameTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.ribbon_CML = new Divelements.SandRibbon.Ribbon();
            this.ribbonTab_CML = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk_File = new Divelements.SandRibbon.RibbonChunk();
            this.button_NewCML = new Divelements.SandRibbon.Button();
            this.button_ImportCML = new Divelements.SandRibbon.Button();
            this.button_exportCmlFile = new Divelements.SandRibbon.Button();
            this.button_GenerateTestFiles = new Divelements.SandRibbon.Button();
            this.ribbonChunk_Action = new Divelements.SandRibbon.RibbonChunk();
            this.button_sendToMotor = new Divelements.SandRibbon.Button();
            this.ribbonChunk_CMLEdit = new Divelements.SandRibbon.RibbonChunk();
            this.button_CMLUndo = new Divelements.SandRibbon.Button();
            this.button_CMLRedo = new Divelements.SandRibbon.Button();
            this.ribbonManager1 = new Divelements.SandRibbon.RibbonManager(this.components);
            this.cmlSizePopup = new Divelements.SandRibbon.Popup();
            this.dynamicNewCMLButton = new Divelements.SandRibbon.Button();
            this.label_CML = new System.Windows.Forms.Label();
            this.codeBox = new ICSharpCode.TextEditor.TextEditorControl();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            applicationMenu1 = new Divelements.SandRibbon.ApplicationMenu();
            stripLayout1 = new Divelements.SandRibbon.StripLayout();
            this.statusStrip_CML.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.ribbon_CML.SuspendLayout();
            this.SuspendLayout();
            // 
            // applicationMenu1
            // 
            applicationMenu1.AutoCloseForm = false;
            applicationMenu1.DisplayAreaVisible = false;
            applicationMenu1.Enabled = false;
            applicationMenu1.ExitButtonVisible = false;
            applicationMenu1.OptionsButtonVisible = false;
            applicationMenu1.RecentDocumentsHeading = "";
            applicationMenu1.Visible = false;
            // 
            // stripLayout1
            // 
            stripLayout1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.buttonGroup1,
            this.label_TextSize});
            stripLayout1.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            // 
            // buttonGroup1
            // 
            this.buttonGroup1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.decreaseSizeButton,
            this.increaseSizeButton});
            // 
            // decreaseSizeButton
            // 
            this.decreaseSizeButton.Image = global::ControlRoom.Properties.Resources.Minus_icon_s;
            this.decreaseSizeButton.Activate += new System.EventHandler(this.decreaseSizeButton_Activate);
            // 
            // increaseSizeButton
            // 
            this.increaseSizeButton.Image = global::ControlRoom.Properties.Resources.Plus_icon_s;
            this.increaseSizeButton.Activate += new System.EventHandler(this.increaseSizeButton_Activate);
            // 
            // label_TextSize
            // 
            this.label_TextSize.Text = "Text Size";
            // 
            // statusStrip_CML
            // 
            this.statusStrip_CML.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip_CML.Location = new System.Drawing.Point(0, 475);
            this.statusStrip_CML.Name = "statusStrip_CML";
            this.statusStrip_CML.Size = new System.Drawing.Size(643, 22);
            this.statusStrip_CML.TabIndex = 2;
            this.statusStrip_CML.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(0, 17);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Text File|*.txt";
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileNameTextBox});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(161, 29);
            this.contextMenuStrip1.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuStrip1_Closing);
            // 
            // fileNameTextBox
            // 
            this.fileNameTextBox.Name = "fileNameTextBox";
            this.fileNameTextBox.Size = new System.Drawing.Size(100, 23);
            this.fileNameTextBox.Text = "Untitled";
            this.fileNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.fileNameTextBox_KeyPress);
            // 
            // ribbon_CML
            // 
            this.ribbon_CML.ApplicationMenu = applicationMenu1;
            this.ribbon_CML.ApplicationToolTip = new Divelements.SandRibbon.SuperToolTip("CML", "Create CML Programs.", null, true);
            this.ribbon_CML.Controls.Add(this.ribbonTab_CML);
            this.ribbon_CML.HelpVisible = false;
            this.ribbon_CML.Location = new System.Drawing.Point(0, 0);
            this.ribbon_CML.Manager = this.ribbonManager1;
            this.ribbon_CML.Name = "ribbon_CML";
            this.ribbon_CML.Size = new System.Drawing.Size(643, 145);
            this.ribbon_CML.TabIndex = 4;
            this.ribbon_CML.ToolBar = null;
            // 
            // ribbonTab_CML
            // 
            this.ribbonTab_CML.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunk_File,
            this.ribbonChunk_Action,
            this.ribbonChunk_CMLEdit});
            this.ribbonTab_CML.Location = new System.Drawing.Point(1, 52);
            this.ribbonTab_CML.Manager = this.ribbonManager1;
            this.ribbonTab_CML.Name = "ribbonTab_CML";
            this.ribbonTab_CML.Size = new System.Drawing.Size(641, 90);
            this.ribbonTab_CML.TabIndex = 0;
            this.ribbonTab_CML.Text = "CML Options";
            // 
            // ribbonChunk_File
            // 
            this.ribbonChunk_File.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button_NewCML,
            this.button_ImportCML,
            this.button_exportCmlFile,
            this.button_GenerateTestFiles});
            this.ribbonChunk_File.Text = "CML File";
            // 
            // button_NewCML
            // 
            this.button_NewCML.Image = global::ControlRoom.Properties.Resources.document_new32;
            this.button_NewCML.Text = "New";
            this.button_NewCML.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_NewCML.Activate += new System.EventHandler(this.button_NewCML_Activate);
            // 
            // button_ImportCML
            // 
            this.button_ImportCML.Image = global::ControlRoom.Properties.Resources.cml_import32;
            this.button_ImportCML.Text = "Import";
            this.button_ImportCML.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_ImportCML.Activate += new System.EventHandler(this.button_ImportCML_Activate);
            // 
            // button_exportCmlFile
            // 
            this.button_exportCmlFile.Image = global::ControlRoom.Properties.Resources.CML_export32;
            this.button_exportCmlFile.Text = "Export";
            this.button_exportCmlFile.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_exportCmlFile.ToolTip = new Divelements.SandRibbon.SuperToolTip("Export CML to File", "Saves the current CML Script to a file", null, false);
            this.button_exportCmlFile.Activate += new System.EventHandler(this.exportCmlButtonSmall_Click);
            // 
            // button_GenerateTestFiles
            // 
            this.button_GenerateTestFiles.Image = global::ControlRoom.Properties.Resources.CML_export32;
            this.button_GenerateTestFiles.Text = "Generate Tester Files";
            this.button_GenerateTestFiles.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_GenerateTestFiles.Activate += new System.EventHandler(this.button_GenerateTestFiles_Activate);
            // 
            // ribbonChunk_Action
            // 
            this.ribbonChunk_Action.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button_sendToMotor});
            this.ribbonChunk_Action.Text = "Action";
            this.ribbonChunk_Action.Activate += new System.EventHandler(this.uploadCmlButtonSmall_Click);
            // 
            // button_sendToMotor
            // 
            this.button_sendToMotor.Image = global::ControlRoom.Properties.Resources.up;
            this.button_sendToMotor.Text = "Upload to Motor";
            this.button_sendToMotor.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_sendToMotor.ToolTip = new Divelements.SandRibbon.SuperToolTip("Upload to Motor", "Uploads the current CML Script to the motor", null, false);
            this.button_sendToMotor.Activate += new System.EventHandler(this.uploadCmlButtonSmall_Click);
            // 
            // ribbonChunk_CMLEdit
            // 
            this.ribbonChunk_CMLEdit.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button_CMLUndo,
            this.button_CMLRedo,
            stripLayout1});
            this.ribbonChunk_CMLEdit.Text = "Edit";
            // 
            // button_CMLUndo
            // 
            this.button_CMLUndo.Image = global::ControlRoom.Properties.Resources.Undo_icon32;
            this.button_CMLUndo.Text = "Undo";
            this.button_CMLUndo.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_CMLUndo.Activate += new System.EventHandler(this.button_CMLUndo_Activate);
            // 
            // button_CMLRedo
            // 
            this.button_CMLRedo.Image = global::ControlRoom.Properties.Resources.Redo_icon32;
            this.button_CMLRedo.Text = "Redo";
            this.button_CMLRedo.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_CMLRedo.Activate += new System.EventHandler(this.button_CMLRedo_Activate);
            // 
            // ribbonManager1
            // 
            this.ribbonManager1.OwnerForm = null;
            ribbonRenderer1.ColorScheme = Divelements.SandRibbon.Rendering.Office2007ColorScheme.Silver;
            this.ribbonManager1.Renderer = ribbonRenderer1;
            // 
            // dynamicNewCMLButton
            // 
            this.dynamicNewCMLButton.Image = global::ControlRoom.Properties.Resources.document_new;
            this.dynamicNewCMLButton.Text = "New CML Script";
            // 
            // label_CML
            // 
            this.label_CML.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label_CML.AutoSize = true;
            this.label_CML.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_CML.ForeColor = System.Drawing.Color.DarkGreen;
            this.label_CML.Location = new System.Drawing.Point(476, 477);
            this.label_CML.Name = "label_CML";
            this.label_CML.Size = new System.Drawing.Size(128, 15);
            this.label_CML.TabIndex = 5;
            this.label_CML.Text = "PrireRel Language";
            // 
            // codeBox
            // 
            this.codeBox.IsReadOnly = false;
            this.codeBox.Location = new System.Drawing.Point(4, 152);
            this.codeBox.Name = "codeBox";
            this.codeBox.ShowVRuler = false;
            this.codeBox.Size = new System.Drawing.Size(636, 320);
            this.codeBox.TabIndex = 6;
            this.codeBox.TextChanged += new System.EventHandler(this.codeBox_TextChanged);
            // 
            // CmlDocument
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.codeBox);
            this.Controls.Add(this.label_CML);
            this.Controls.Add(this.ribbon_CML);
            this.Controls.Add(this.statusStrip_CML);
            this.FloatingSize = new System.Drawing.Size(650, 650);
            this.Name = "CmlDocument";
            this.PersistState = true;
            this.Size = new System.Drawing.Size(643, 497);
            this.TabImage = global::ControlRoom.Properties.Resources.blank_badge_green16;
            this.Text = "CMLDocument";
            this.Closing += new TD.SandDock.DockControlClosingEventHandler(this.CmlDocument_Closing);
            this.Load += new System.EventHandler(this.CMLDocument_Load);
            this.DockSituationChanged += new System.EventHandler(this.CMLDocument_DockSituationChanged);
            this.statusStrip_CML.ResumeLayout(false);
            this.statusStrip_CML.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip1.PerformLayout();
            this.ribbon_CML.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Windows Form Stuff

        private delegate void enableDelegate(bool b);
        private delegate void uploadDelegate();
        private delegate void dataReceivedDelegate(object sender, MessageEventArgs e);
        private delegate void setFontSizeDelegate(float size);
        private delegate string getTextDelegate();

        #endregion
    }
}
