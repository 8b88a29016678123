/*
 * Provides a dockable editor page for CMP program text: a syntax-highlighted text editor with a
 * ribbon of file, edit and compile commands that is shown only while the page floats. Compiling,
 * sending and opening files are handed to the owning MainForm, which keeps the open pages in
 * cmpCodeList. Replies from a communication link arrive through dataReceived, are moved onto the
 * UI thread and are appended to the last page in that list. Along the way appendEnd closes each
 * block, and a final "$" is added once the transfer's second step total is seen. The saved flag is
 * set false by every edit and true by a save, and it decides whether closing asks to save.
 */
namespace ControlRoom
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using ICSharpCode.TextEditor;
    using ICSharpCode.TextEditor.Document;
    using System.Linq;

    public class CmpDocument : TD.SandDock.UserTabbedDocument
    {

        #region Public Variables

        /// <summary>
        /// Owning form; used for compiling, opening files, the cmpCodeList of open pages and the
        /// wait handle that dataReceived releases.
        /// </summary>
        public MainForm parent;
        /// <summary>
        /// Full path of the last save, set by saveFileDialog1_FileOk and by loadCMPText.
        /// </summary>
        public string lastSavedFile;
        /// <summary>
        /// keywordRegex and commentRegex stay null until CmpDocument_Load builds them.
        /// </summary>
        public Regex keywordRegex;
        public Regex commentRegex;
        /// <summary>
        /// Built in the constructor and again in CmpDocument_Load with the same two buttons, so the
        /// instance from Load is the one kept.
        /// </summary>
        public RedoUndo redoundo;
        public CmlDocument linkedCML;

        #endregion
    
        #region DLLs

        [DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
        public static extern Boolean LockWindowUpdate(IntPtr hWndLock);

        [DllImport("user32.dll", EntryPoint = "GetScrollPos", CharSet = CharSet.Auto)]
        public static extern int GetScrollPos(IntPtr hWnd, int nBar);

        [DllImport("user32.dll", EntryPoint = "SetScrollPos")]
        static extern int SetScrollPos(IntPtr hWnd, int nBar, int nPos, bool bRedraw);

        /// <summary>
        /// PostMessage queues the message, so the editor handles the scroll after the property
        /// setter has returned.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "PostMessageA")]
        static extern bool PostMessageA(IntPtr hWnd, int nBar, int wParam, int lParam);

        /// <summary>
        /// SB_HORZ and SB_VERT pick the bar for GetScrollPos and SetScrollPos; 276 and 277 are the
        /// Win32 WM_HSCROLL (0x114) and WM_VSCROLL (0x115) codes.
        /// </summary>
        const int SB_HORZ = 0;
        const int SB_VERT = 1;
        const int WM_HSCROLL = 276;
        const int WM_VSCROLL = 277;
        const int SB_THUMBPOSITION = 4;

        /// <summary>
        /// The getter reads the thumb position of the editor's horizontal bar. The setter moves the
        /// thumb and also posts a scroll message, because SetScrollPos alone moves only the bar and
        /// not the content. wParam holds SB_THUMBPOSITION in the low word and the position in the
        /// high word: value 5 gives 4 + 0x10000 * 5 = 327684.
        /// </summary>
        public int HorizontalPosition
        {
            get
            {
                return GetScrollPos(this.codeBox.Handle, SB_HORZ);
            }
            set
            {
                SetScrollPos(this.codeBox.Handle, SB_HORZ, value, true);
                PostMessageA(this.codeBox.Handle, WM_HSCROLL, SB_THUMBPOSITION + 0x10000 * value, 0);
            }
        }

        /// <summary>
        /// Same scheme as HorizontalPosition, applied to the vertical bar.
        /// </summary>
        public int VerticalPosition
        {
            get
            {
                return GetScrollPos(this.codeBox.Handle, SB_VERT);
            }
            set
            {
                SetScrollPos(this.codeBox.Handle, SB_VERT, value, true);
                PostMessageA(this.codeBox.Handle, WM_VSCROLL, SB_THUMBPOSITION + 0x10000 * value, 0);
            }
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Becomes false on any edit (codeBox_TextChanged) and true after a save; Closing prompts
        /// only while it is false and the text is not empty.
        /// </summary>
        public bool saved = true;

        /// <summary>
        /// 1 means CM1 and 2 means CM2; the combo's change handlers keep it in step with the
        /// selection, and setComboTypeValue sets both.
        /// </summary>
        public int CMType = 1;

        private string CMLCode = "";

        /// <summary>
        /// bCount and lCount count reply lines opening B and L blocks in the current transfer, and
        /// foundStep counts "Total N steps" summaries; all three go back to zero after the second
        /// summary.
        /// </summary>
        private int bCount;
        private int lCount;
        private int foundStep;

        #endregion

        #region Designer Variables

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label_CMP;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.StatusStrip statusStrip_CMP;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripTextBox fileNameTextBox;
        private Divelements.SandRibbon.Ribbon ribbon_CMP;
        private Divelements.SandRibbon.RibbonTab ribbonTab_CMP;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk_File;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk_Edit;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk_Compilation;
        private Divelements.SandRibbon.Button button_newCMP;
        private Divelements.SandRibbon.Button button_importCMP;
        private Divelements.SandRibbon.Button button_exportCMP;
        private Divelements.SandRibbon.Button button_CMPCompile;
        private Divelements.SandRibbon.Button button_CMPCompileSend;
        private Divelements.SandRibbon.Button button_CMPUndo;
        private Divelements.SandRibbon.Button button_CMPRedo;
        private Divelements.SandRibbon.RibbonManager ribbonManager1;
        private Divelements.SandRibbon.ComboBox comboBox_CMPMotorType;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private Divelements.SandRibbon.ButtonGroup buttonGroup1;
        private Divelements.SandRibbon.Button decreaseSizeButton;
        private Divelements.SandRibbon.Button increaseSizeButton;
        private Divelements.SandRibbon.Label label_TextSize;
        private Divelements.SandRibbon.ApplicationMenu applicationMenu1;
        private ICSharpCode.TextEditor.TextEditorControl codeBox;

        #endregion

        #region Constructor Functions

        /// <summary>
        /// InitializeComponent has to run first because it creates codeBox and the undo and redo
        /// buttons used below. The drag handlers are attached to both the inner text area and the
        /// control itself, so a drop over either reaches the same code.
        /// </summary>
        public CmpDocument(MainForm p, TD.SandDock.SandDockManager sdm)
        {
            InitializeComponent();

            this.parent = p;
            this.Manager = sdm;

            this.redoundo = new RedoUndo(button_CMPRedo, button_CMPUndo);

          
            
            this.codeBox.ActiveTextAreaControl.TextArea.DragDrop +=
                    new DragEventHandler(this.TextAreaDragDrop);


            this.codeBox.ActiveTextAreaControl.TextArea.DragOver +=
                    new DragEventHandler(this.TextAreaDragOver);

            this.codeBox.DragOver +=
                    new DragEventHandler(this.TextAreaDragOver);

            this.codeBox.DragDrop +=
                    new DragEventHandler(this.TextAreaDragDrop);
        }

        /// <summary>
        /// Compares only the editor text, ordinally and case-sensitively, so two pages holding the
        /// same text are equal whatever their file names.
        /// </summary>
        public bool equals(CmpDocument c)
        {
            return this.getCodeBox().Text.Equals(c.getCodeBox().Text);
        }

        /// <summary>
        /// Inserts a new line and "END." plus the parent's id in front of the last four characters,
        /// then drops the last two characters. For text "abcdwxyz" the result is "abcd", a new
        /// line, "END.&lt;id&gt;\r\n", then "wx". The text needs at least four characters.
        /// </summary>
        public void appendEnd()
        {
            this.codeBox.Document.Insert(codeBox.Document.TextLength - 4, Environment.NewLine + "END." + this.parent.getId() + "\r\n");
            this.codeBox.Document.Remove((codeBox.Document.TextContent.Length - 2), 2);
        }

        /// <summary>
        /// Invoke blocks until the handler has run again on the parent's UI thread; the return
        /// keeps the body from running a second time on the calling thread.
        /// </summary>
        public void dataReceived(object sender, ObsaTia.Communication.MessageEventArgs e)
        {
            if (parent.InvokeRequired)
            {
                parent.Invoke(new dataReceivedDelegate(dataReceived), new object[] { sender, e });
                return;
            }
            // Only the page that is last in cmpCodeList handles replies; Equals here is the
            // inherited method, not the text-comparing equals above.
            if (parent.cmpCodeList.Count > 0 && this.Equals(parent.cmpCodeList[parent.cmpCodeList.Count - 1]))
            {
                //count number of steps in output
                if (Regex.IsMatch(e.Message, "- Total [0-9]+ steps -"))
                {
                    // The second "Total N steps" summary ends the transfer: a "$" is appended, the
                    // counts start again for the next transfer, the main form's wait handle is
                    // released and its data events are restored.
                    foundStep++;

                    // A summary closes the open block only if a B line came. The first summary
                    // always closes it, and the second does so only if an L line also came. With
                    // B1.0, B1.1 and then a summary, appendEnd runs at the second B line and again
                    // at the summary.
                    if (bCount > 0)
                    {
                        if (foundStep<2 || lCount>0)
                            parent.cmpCodeList[parent.cmpCodeList.Count-1].appendEnd();
                    }

                    if (foundStep == 2)
                    {
                        this.appendText("$");
                        bCount = lCount = foundStep = 0;
                        parent.sendWaitHandle.Set();
                        parent.setDataEvents();
                    }
                }

                else
                {
                    // Matches at line start B, a digit, any one character and a digit, as in
                    // "B1.2". Every B line after the first closes the previous block before its
                    // own text is appended; L lines below follow the same rule with their own
                    // count.
                    if (Regex.IsMatch(e.Message, "^B[0-9].[0-9]"))
                    {
                        bCount++;
                        if (bCount > 1)
                            parent.cmpCodeList[parent.cmpCodeList.Count - 1].appendEnd();
                    }
                    else if (Regex.IsMatch(e.Message, "^L[0-9].[0-9]"))
                    {
                        lCount++;
                        if (lCount > 1)
                            parent.cmpCodeList[parent.cmpCodeList.Count - 1].appendEnd();
                    }

                    String reply = e.Message;

                    // Replaces each "?" or "%" token of word characters and dots that ends in a
                    // CR, with or without LF, by a CRLF: "X %AB.1\r\nY" becomes "X \r\nY". A token
                    // ending in a bare LF is kept.
                    reply = Regex.Replace(reply, @"[\?%][\w\.]+\r\n?", "\r\n", RegexOptions.IgnoreCase);

                    parent.cmpCodeList[parent.cmpCodeList.Count - 1].appendText(reply);
                }
            }
        }

        /// <summary>
        /// Files are handled in drop order. The first path containing ".crp" is opened with
        /// openFile and ends the loop. Each path containing ".cmp", ".txt" or ".cml" before it
        /// opens as its own page. Contains matches anywhere in the path, so "a.cmp.bak" also
        /// counts.
        /// </summary>
        void TextAreaDragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            foreach (string file in files)
            {
                if (file.Contains(".crp"))
                {
                    parent.openFile(file);
                    break;
                }
                else if (file.Contains(".cmp") || file.Contains(".txt") || file.Contains(".cml"))
                {
                    parent.openCMP(file);
                }
            }
        }

        /// <summary>
        /// Drag-over is decided by the main form's DragEnter handler, so the accepted drop effects
        /// match the main window.
        /// </summary>
        void TextAreaDragOver(object sender, DragEventArgs e)
        {
            parent.MainForm_DragEnter(sender, e);
        }

        #endregion

        #region Accessor & Low Level Methods

        public TextEditorControl getCodeBox()
        {
            return codeBox;
        }

        public string getCMLCode()
        {
            return CMLCode;
        }

        public void setCMLCode(string code)
        {
            this.CMLCode = code;
        }

        /// <summary>
        /// Sets the tab caption, the page Text (also the default export name) and the rename box
        /// together.
        /// </summary>
        public void setName(string n)
        {
            this.TabText = n;
            this.Text = n;
            this.fileNameTextBox.Text = n;
        }

        public void setText(string s)
        {
            this.codeBox.Text = s;
        }

        public String getText()
        {
            return this.codeBox.Text;
        }

        public void appendText(string s)
        {
            this.codeBox.Document.Insert(codeBox.Document.TextLength, s);
        }

        public void enable(bool b)
        {
            this.codeBox.Enabled = b;
        }

        /// <summary>
        /// s goes through String.Format with no arguments, so literal braces in it must be doubled.
        /// </summary>
        public void setStatus(string s)
        {
            this.statusLabel.Text = String.Format(s);
        }

        public void clearStatus()
        {
            this.statusLabel.Text = string.Empty;
        }

        #endregion

        #region Window Methods

        /// <summary>
        /// Lets dataReceived re-invoke itself on the UI thread.
        /// </summary>
        private delegate void dataReceivedDelegate(object sender, ObsaTia.Communication.MessageEventArgs e);

        private delegate void uploadDelegate();

        #endregion

        #region Form Methods
            /// <summary>
            /// Syntax definitions are read from the highlighting folder under the application
            /// directory, and the "cmp" mode has to be defined there.
            /// </summary>
            private void CmpDocument_Load(object sender, EventArgs e)
        {
            FileSyntaxModeProvider fsmProvider=new FileSyntaxModeProvider(AppDomain.CurrentDomain.BaseDirectory + @"\highlighting");
            	
	        HighlightingManager.Manager.AddSyntaxModeFileProvider(fsmProvider);

            codeBox.SetHighlighting("cmp");

            // Allow document to be floated (support redocking)
            this.DockingRules.AllowFloat = true;

            saveFileDialog1.Title = "Save as";
            saveFileDialog1.Filter = "CMP File|*.cmp|Text File|*.txt";

            // Unanchored, so "var" inside "variable" matches too.
            keywordRegex = new Regex(@"var|#define", RegexOptions.IgnoreCase);
            commentRegex = new Regex("//[^\\n]*|/\\*(.*?)((\\*/)|$)", RegexOptions.Singleline);

            setToolbar();

            this.redoundo = new RedoUndo(button_CMPRedo, button_CMPUndo);
            this.ribbonManager1.Renderer.ColorTable.ApplicationButtonBackground = Color.SteelBlue;
            // Only a docked page reports its undo and redo state to the parent, since a floating
            // page shows its own ribbon buttons.
            if(DockSituation == TD.SandDock.DockSituation.Docked) this.parent.setCMPRedoUndo(this);

            Divelements.SandRibbon.GalleryButton cm1Button = new Divelements.SandRibbon.GalleryButton("CM1");
            Divelements.SandRibbon.GalleryButton cm2Button = new Divelements.SandRibbon.GalleryButton("CM2");

            cm1Button.MinimumSize = new Size(20, 20);
            cm1Button.Padding = new Divelements.SandRibbon.WidgetEdges(2, 2, 2, 2);
            cm2Button.MinimumSize = new Size(20, 20);
            cm2Button.Padding = new Divelements.SandRibbon.WidgetEdges(2, 2, 2, 2);

            // setComboTypeValue relies on this order: CM1 at index 0 and CM2 at index 1.
            this.comboBox_CMPMotorType.Items.Add(cm1Button);
            this.comboBox_CMPMotorType.Items.Add(cm2Button);

            if (this.CMType == 1)
                comboBox_CMPMotorType.SelectedItem = cm1Button;
            else//CM2
                comboBox_CMPMotorType.SelectedItem = cm2Button;
        }

        /// <summary>
        /// The tab name is the part ending in ".cmp" made of letters, digits, commas, hyphens and
        /// underscores. "C:\dir\my_prog.cmp" gives "my_prog.cmp", "my prog.cmp" gives "prog.cmp",
        /// and a path with no ".cmp" gives an empty name.
        /// </summary>
        private void loadCMPText(string filename)
        {
            String newTab = Regex.Match(filename, @"[0-9,a-z,\-,_]*.cmp", RegexOptions.IgnoreCase).ToString();
            this.lastSavedFile = filename;
            this.setName(newTab);
            using (TextReader reader = new StreamReader(filename))
            {
                this.setText(reader.ReadToEnd());
                reader.Close();
            }
        }

        /// <summary>
        /// Yes hands the close event to the parent's save dialog and does not remove the page from
        /// cmpCodeList here. No removes it and lets it close. Cancel stops the close. A saved or
        /// empty page is removed without asking.
        /// </summary>
        private void CmpDocument_Closing(object sender, TD.SandDock.DockControlClosingEventArgs e)
        {
            if (this.getCodeBox().Text != string.Empty && !this.saved)
            {
                DialogResult result = MessageBox.Show("All unsaved CMP progress will be lost. Save current project?", "Warning", MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Yes)
                {
                    parent.showSaveFileDialog(e);
                }
                else if (result == DialogResult.No)
                {
                    this.parent.cmpCodeList.Remove(this);
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                this.parent.cmpCodeList.Remove(this);
            }
        }

        /// <summary>
        /// Any edit marks the page unsaved so that Closing will ask, and it clears the status text.
        /// </summary>
        private void codeBox_TextChanged(object sender, EventArgs e)
        {
            this.setStatus("");
            this.saved = false;
            this.button_CMPUndo.Enabled = true;
            if (this.DockSituation != TD.SandDock.DockSituation.Floating) parent.setCMPRedoUndo(this);

            //Command Memory
            if (this.DockSituation != TD.SandDock.DockSituation.Floating) parent.setCMPRedoUndo(this);
        }

        /// <summary>
        /// The ribbon is shown or hidden to match the new situation before a floating window gets
        /// its size.
        /// </summary>
        private void CmpDocument_DockSituationChanged(object sender, EventArgs e)
        {
            setToolbar();
            if (DockSituation == TD.SandDock.DockSituation.Floating)
            {
                Height = 400;
                Width = 80;
            }
        }

        /// <summary>
        /// A method to set the Ribbon bar and codeBox depending on what situation we are in.
        /// </summary>
        private void setToolbar()
        {
            codeBox.Width = this.Width;
            codeBox.Left = 0;
            codeBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right; 
            
            //We are floating so show ribbon
            if (DockSituation == TD.SandDock.DockSituation.Floating)
            {
                this.codeBox.Location = new Point(0, this.ribbon_CMP.Bottom);
                this.codeBox.Height = this.statusStrip_CMP.Top - this.ribbon_CMP.Bottom;
                this.ribbon_CMP.Show();
                ribbon_CMP.Enabled = true;
            }
            //We are not floating so hide ribbon
            else
            {
                ribbon_CMP.Enabled = false;
                ribbon_CMP.Hide();
                this.codeBox.Location = new Point(0, 0);
                this.codeBox.Height = this.statusStrip_CMP.Top;
            }
        }

        /// <summary>
        /// Door voert compilatie uit en verstuurd deze naar data positie
        /// </summary>
        private void compileAndSendButton_Click(object sender, EventArgs e)
        {
            // Makes this page active before the parent compiles and sends it.
            this.Activate();

            parent.compileAndSendButton_Activate(this, null);
        }

        public void compileButton_Click(object sender, EventArgs e)
        {
            this.Activate();
            parent.compile(this);
        }

        /// <summary>
        /// Runs on every close of the rename menu, by Enter or by clicking away, so the typed name
        /// always applies.
        /// </summary>
        private void contextMenuStrip1_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            this.setName(this.fileNameTextBox.Text);
        }

        private void fileNameTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
                this.contextMenuStrip1.Close();
        }

        public void showContext()
        {
            this.contextMenuStrip1.Show(Cursor.Position);
            this.fileNameTextBox.Focus();
        }

        private void button_newCMP_Activate(object sender, EventArgs e)
        {
            parent.newCmpScriptButton_Activate(this, e);
        }

        private void button_importCMP_Activate(object sender, EventArgs e)
        {
            parent.importCmpScriptButton_Activate(sender,e);
        }

        /// <summary>
        /// ShowDialog only collects the path; the file is written in saveFileDialog1_FileOk.
        /// </summary>
        public void exportButton_Click (object sender, EventArgs e)
        {
            saveFileDialog1.FileName = this.Text;
            saveFileDialog1.ShowDialog();
        }

        /// <summary>
        /// The tab is renamed to the last path segment of the saved file, that path becomes
        /// lastSavedFile, and the page counts as saved.
        /// </summary>
        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // StreamWriter overwrites an existing file.
            using (StreamWriter sw = new StreamWriter(saveFileDialog1.FileName))
            {
                sw.Write(this.codeBox.Text);
            }
            // The last backslash-separated segment becomes the name: "C:\p\a.cmp" gives "a.cmp".
            string[] saveFileNameDir = saveFileDialog1.FileName.Split('\\');
            setName(saveFileNameDir[saveFileNameDir.Count() - 1]);
            this.lastSavedFile = saveFileDialog1.FileName;
            this.saved = true;
        }

        private void button_CMPUndo_Activate(object sender, EventArgs e)
        {
            undoCMPText();
        }

        /// <summary>
        /// Redo is enabled after any undo, and Undo is disabled once the undo stack is empty.
        /// </summary>
        public void undoCMPText()
        {
            this.codeBox.Undo();

            this.button_CMPRedo.Enabled = true;

            if (!this.codeBox.Document.UndoStack.CanUndo)
            {
                this.button_CMPUndo.Enabled = false;
            }

            //Command Memory
            if (this.DockSituation != TD.SandDock.DockSituation.Floating) parent.setCMPRedoUndo(this);
        }

        private void button_CMPRedo_Activate(object sender, EventArgs e)
        {
            redoCMPText();
        }

        /// <summary>
        /// Undo becomes available again because the redone step can be undone.
        /// </summary>
        public void redoCMPText()
        {
            this.codeBox.Redo();

            this.button_CMPUndo.Enabled = true;

            // Redo is false only if all moves have been redone
            if (!this.codeBox.Document.UndoStack.CanRedo)
            {
                this.button_CMPRedo.Enabled = false;
            }

            //Command Memory
            if (this.DockSituation != TD.SandDock.DockSituation.Floating) parent.setCMPRedoUndo(this);
        }

        /// <summary>
        /// Any value other than exactly "CM1", null included, selects type 2.
        /// </summary>
        private void comboBox_CMType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (((Divelements.SandRibbon.ComboBox)sender).Value == "CM1")
                CMType = 1;
            else
                CMType = 2;
        }

        /// <summary>
        /// Gets the current CM motortype value.
        /// </summary>
        /// <returns>The current CM motortype value.</returns>
        public string getComboTypeValue()
        {
            if (CMType == 1)
                return "CM1";
            else
                return "CM2";
        }

        /// <summary>
        /// Sets the current CM motortype value.
        /// </summary>
        /// <param name="value">The motortype to apply</param>
        public void setComboTypeValue(string value)
        {
            // Expects CmpDocument_Load to have filled the combo; any value other than "CM1"
            // selects CM2.
            if (value == "CM1")
            {
                CMType = 1;
                comboBox_CMPMotorType.SelectedItem = comboBox_CMPMotorType.Items[0];
            }
            else
            {
                CMType = 2;
                comboBox_CMPMotorType.SelectedItem = comboBox_CMPMotorType.Items[1];
            }
        }

        private void comboBox_CMPMotorType_SelectedItemChanged(object sender, EventArgs e)
        {
            if (this.comboBox_CMPMotorType.Value == "CM1")
                CMType = 1;
            else
                CMType = 2;
        }

        private void increaseSizeButton_Activate(object sender, EventArgs e)
        {
            // Each click adds one point, with no upper limit.
            codeBox.Font = new Font(codeBox.Font.Name, codeBox.Font.Size + 1f);
        }

        private void decreaseSizeButton_Activate(object sender, EventArgs e)
        {
            // The size stops at 1: new Font throws ArgumentException for a size of zero or less.
            codeBox.Font = new Font(codeBox.Font.Name, Math.Max(1f, codeBox.Font.Size - 1f));
        }

        #endregion

        #region Designer Methods

        /// <summary>
        /// components owns contextMenuStrip1 and ribbonManager1, which were created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their events. The designer sizes and positions of the
        /// ribbon and editor are replaced by setToolbar at Load and on each dock change. The
        /// docking rules allow only tabbing and floating, never docking to an edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Divelements.SandRibbon.StripLayout stripLayout1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CmpDocument));
            Divelements.SandRibbon.Rendering.RibbonRenderer ribbonRenderer1 = new Divelements.SandRibbon.Rendering.RibbonRenderer();
            TD.SandDock.DockingRules dockingRules1 = new TD.SandDock.DockingRules();
            this.buttonGroup1 = new Divelements.SandRibbon.ButtonGroup();
            this.decreaseSizeButton = new Divelements.SandRibbon.Button();
            this.increaseSizeButton = new Divelements.SandRibbon.Button();
            this.label_TextSize = new Divelements.SandRibbon.Label();
            this.label_CMP = new System.Windows.Forms.Label();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.statusStrip_CMP = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.fileNameTextBox = new System.Windows.Forms.ToolStripTextBox();
            this.ribbon_CMP = new Divelements.SandRibbon.Ribbon();
            this.applicationMenu1 = new Divelements.SandRibbon.ApplicationMenu();
            this.ribbonTab_CMP = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk_File = new Divelements.SandRibbon.RibbonChunk();
            this.button_newCMP = new Divelements.SandRibbon.Button();
            this.button_importCMP = new Divelements.SandRibbon.Button();
            this.button_exportCMP = new Divelements.SandRibbon.Button();
            this.ribbonChunk_Edit = new Divelements.SandRibbon.RibbonChunk();
            this.button_CMPUndo = new Divelements.SandRibbon.Button();
            this.button_CMPRedo = new Divelements.SandRibbon.Button();
            this.ribbonChunk_Compilation = new Divelements.SandRibbon.RibbonChunk();
            this.button_CMPCompile = new Divelements.SandRibbon.Button();
            this.button_CMPCompileSend = new Divelements.SandRibbon.Button();
            this.comboBox_CMPMotorType = new Divelements.SandRibbon.ComboBox();
            this.ribbonManager1 = new Divelements.SandRibbon.RibbonManager(this.components);
            this.codeBox = new ICSharpCode.TextEditor.TextEditorControl();
            stripLayout1 = new Divelements.SandRibbon.StripLayout();
            this.statusStrip_CMP.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.ribbon_CMP.SuspendLayout();
            this.SuspendLayout();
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
            // label_CMP
            // 
            this.label_CMP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label_CMP.AutoSize = true;
            this.label_CMP.BackColor = System.Drawing.SystemColors.Control;
            this.label_CMP.ForeColor = System.Drawing.Color.DarkBlue;
            this.label_CMP.Location = new System.Drawing.Point(570, 438);
            this.label_CMP.Name = "label_CMP";
            this.label_CMP.Size = new System.Drawing.Size(107, 13);
            this.label_CMP.TabIndex = 2;
            this.label_CMP.Text = "PrireRel Program";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // statusStrip_CMP
            // 
            this.statusStrip_CMP.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip_CMP.Location = new System.Drawing.Point(0, 434);
            this.statusStrip_CMP.Name = "statusStrip_CMP";
            this.statusStrip_CMP.Size = new System.Drawing.Size(700, 22);
            this.statusStrip_CMP.TabIndex = 3;
            this.statusStrip_CMP.Text = "statusStrip1";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(0, 17);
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
            this.fileNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.fileNameTextBox_KeyPress);
            // 
            // ribbon_CMP
            // 
            this.ribbon_CMP.ApplicationMenu = this.applicationMenu1;
            this.ribbon_CMP.ApplicationToolTip = new Divelements.SandRibbon.SuperToolTip("CMP", "Create CMP Programs.", null, true);
            this.ribbon_CMP.Controls.Add(this.ribbonTab_CMP);
            this.ribbon_CMP.HelpVisible = false;
            this.ribbon_CMP.Location = new System.Drawing.Point(0, 0);
            this.ribbon_CMP.Manager = this.ribbonManager1;
            this.ribbon_CMP.Name = "ribbon_CMP";
            this.ribbon_CMP.Size = new System.Drawing.Size(700, 145);
            this.ribbon_CMP.TabIndex = 4;
            this.ribbon_CMP.ToolBar = null;
            // 
            // applicationMenu1
            // 
            this.applicationMenu1.AutoCloseForm = false;
            this.applicationMenu1.DisplayAreaVisible = false;
            this.applicationMenu1.Enabled = false;
            this.applicationMenu1.ExitButtonImage = ((System.Drawing.Image)(resources.GetObject("applicationMenu1.ExitButtonImage")));
            this.applicationMenu1.ExitButtonVisible = false;
            this.applicationMenu1.OptionsButtonImage = ((System.Drawing.Image)(resources.GetObject("applicationMenu1.OptionsButtonImage")));
            this.applicationMenu1.OptionsButtonVisible = false;
            this.applicationMenu1.Visible = false;
            // 
            // ribbonTab_CMP
            // 
            this.ribbonTab_CMP.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.ribbonChunk_File,
            this.ribbonChunk_Edit,
            this.ribbonChunk_Compilation});
            this.ribbonTab_CMP.Location = new System.Drawing.Point(1, 52);
            this.ribbonTab_CMP.Manager = this.ribbonManager1;
            this.ribbonTab_CMP.Name = "ribbonTab_CMP";
            this.ribbonTab_CMP.Size = new System.Drawing.Size(698, 90);
            this.ribbonTab_CMP.TabIndex = 0;
            this.ribbonTab_CMP.Text = "CMP Options";
            // 
            // ribbonChunk_File
            // 
            this.ribbonChunk_File.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button_newCMP,
            this.button_importCMP,
            this.button_exportCMP});
            this.ribbonChunk_File.Text = "CMP File";
            // 
            // button_newCMP
            // 
            this.button_newCMP.Image = global::ControlRoom.Properties.Resources.new_file_program32;
            this.button_newCMP.Text = "New";
            this.button_newCMP.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_newCMP.Activate += new System.EventHandler(this.button_newCMP_Activate);
            // 
            // button_importCMP
            // 
            this.button_importCMP.Image = global::ControlRoom.Properties.Resources.document_import32;
            this.button_importCMP.Text = "Import";
            this.button_importCMP.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_importCMP.Activate += new System.EventHandler(this.button_importCMP_Activate);
            // 
            // button_exportCMP
            // 
            this.button_exportCMP.Image = global::ControlRoom.Properties.Resources.document_export;
            this.button_exportCMP.Text = "Export";
            this.button_exportCMP.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_exportCMP.Activate += new System.EventHandler(this.exportButton_Click);
            // 
            // ribbonChunk_Edit
            // 
            this.ribbonChunk_Edit.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button_CMPUndo,
            this.button_CMPRedo,
            stripLayout1});
            this.ribbonChunk_Edit.Text = "Edit";
            // 
            // button_CMPUndo
            // 
            this.button_CMPUndo.Image = global::ControlRoom.Properties.Resources.Undo_icon32;
            this.button_CMPUndo.Text = "Undo";
            this.button_CMPUndo.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_CMPUndo.Activate += new System.EventHandler(this.button_CMPUndo_Activate);
            // 
            // button_CMPRedo
            // 
            this.button_CMPRedo.Image = global::ControlRoom.Properties.Resources.Redo_icon32;
            this.button_CMPRedo.Text = "Redo";
            this.button_CMPRedo.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_CMPRedo.Activate += new System.EventHandler(this.button_CMPRedo_Activate);
            // 
            // ribbonChunk_Compilation
            // 
            this.ribbonChunk_Compilation.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.button_CMPCompile,
            this.button_CMPCompileSend,
            this.comboBox_CMPMotorType});
            this.ribbonChunk_Compilation.Text = "Compile";
            // 
            // button_CMPCompile
            // 
            this.button_CMPCompile.Image = global::ControlRoom.Properties.Resources.script_gear;
            this.button_CMPCompile.Text = "Compile";
            this.button_CMPCompile.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_CMPCompile.Activate += new System.EventHandler(this.compileButton_Click);
            // 
            // button_CMPCompileSend
            // 
            this.button_CMPCompileSend.Image = global::ControlRoom.Properties.Resources.Script_Go_32;
            this.button_CMPCompileSend.Text = "Compile and Send";
            this.button_CMPCompileSend.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Underneath;
            this.button_CMPCompileSend.Activate += new System.EventHandler(this.compileAndSendButton_Click);
            // 
            // comboBox_CMPMotorType
            // 
            this.comboBox_CMPMotorType.DisplaySize = new System.Drawing.Size(30, 20);
            this.comboBox_CMPMotorType.DropDownSize = new System.Drawing.Size(30, 50);
            this.comboBox_CMPMotorType.Guid = new System.Guid("33ecf438-5f7c-4bc3-bd8f-36b6be6fa60c");
            this.comboBox_CMPMotorType.SelectedItemChanged += new System.EventHandler(this.comboBox_CMPMotorType_SelectedItemChanged);
            // 
            // ribbonManager1
            // 
            this.ribbonManager1.OwnerForm = null;
            ribbonRenderer1.ColorScheme = Divelements.SandRibbon.Rendering.Office2007ColorScheme.Silver;
            this.ribbonManager1.Renderer = ribbonRenderer1;
            // 
            // codeBox
            // 
            this.codeBox.IsReadOnly = false;
            this.codeBox.Location = new System.Drawing.Point(4, 152);
            this.codeBox.Name = "codeBox";
            this.codeBox.ShowVRuler = false;
            this.codeBox.Size = new System.Drawing.Size(693, 283);
            this.codeBox.TabIndex = 5;
            this.codeBox.TextChanged += new System.EventHandler(this.codeBox_TextChanged);
            // 
            // CmpDocument
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.codeBox);
            this.Controls.Add(this.ribbon_CMP);
            this.Controls.Add(this.label_CMP);
            this.Controls.Add(this.statusStrip_CMP);
            dockingRules1.AllowDockBottom = false;
            dockingRules1.AllowDockLeft = false;
            dockingRules1.AllowDockRight = false;
            dockingRules1.AllowDockTop = false;
            dockingRules1.AllowFloat = true;
            dockingRules1.AllowTab = true;
            this.DockingRules = dockingRules1;
            this.FloatingSize = new System.Drawing.Size(710, 710);
            this.Name = "CmpDocument";
            this.PersistState = true;
            this.Size = new System.Drawing.Size(700, 456);
            this.TabImage = global::ControlRoom.Properties.Resources.blank_badge_blue16;
            this.Text = "CmpDocument";
            this.Closing += new TD.SandDock.DockControlClosingEventHandler(this.CmpDocument_Closing);
            this.Load += new System.EventHandler(this.CmpDocument_Load);
            this.DockSituationChanged += new System.EventHandler(this.CmpDocument_DockSituationChanged);
            this.statusStrip_CMP.ResumeLayout(false);
            this.statusStrip_CMP.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip1.PerformLayout();
            this.ribbon_CMP.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
