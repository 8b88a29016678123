/*
 * Runs the main ribbon window of a motor tool. It opens a serial or TCP connection held in
 * motorCom and edits CML and CMP script documents in docked tabs. It compiles CMP to CML, uploads
 * code and can verify it, and saves whole projects as XML. Uploads, verification, parameter
 * download, motor search, identification and IP scans run on background threads while a modal
 * progress window waits for them. Results come back through helpers that re-run on the UI thread
 * with Invoke. Around those jobs, removeDataEvents and setDataEvents detach and reattach the
 * terminal and status handlers, and sf, the snapshot from generateSave, decides whether to prompt
 * before close, new or open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Divelements.SandRibbon;
using TD.SandDock;
using TD.SandDock.Rendering;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Text;
using System.Drawing;
using System.Text.RegularExpressions;
using ObsaTia.Communication;
using ObsaTia.Verification;
using ObsaTia.Compilation;
using ObsaTia.Identification;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Printing;
using ControlRoom;

namespace ControlRoom
{
    /// <summary>
    /// The form owns the single motorCom connection and every open document, and it is passed as
    /// parent to the docked windows so they can call back into it.
    /// </summary>
    public class MainForm : RibbonForm
    {
        //GUI windows
        public ModbusWindow modbusWindow;
        public TerminalWindow terminalWindow;
        public GraphWindow graphWindow;
        public ParameterPropertyWindow parameterPropertyWindow;
        public ControlWindow controlWindow;
        public ProgressWindow progressWindow;
        public MessageWindow messageWindow;
        public ErrorWindow errorWindow;
        public CMResetForm resetWindow;
        public BrowserWindow browserWindow;
        public PreferencesWindow preferencesWindow;
        public LogWindow logWindow;

        //Motor and com port objects
        public ConnectionObject motorCom = new ComPortConnection();
        
        //MDI documents
        public List<CmlDocument> cmlCodeList = new List<CmlDocument>();
        /// <summary>
        /// cmlCodeList and cmpCodeList hold every open script document. generateSave writes them
        /// out in list order, and openFile and newProject close each one and then replace the list
        /// with a new one.
        /// </summary>
        public List<CmpDocument> cmpCodeList = new List<CmpDocument>();
        /// <summary>
        /// These are non-null only while an import dialog is open. Then they name an empty document
        /// that openCML or openCMP fills instead of creating a new one.
        /// </summary>
        public CmlDocument curCmlDocument;
        public CmpDocument curCmpDocument;

        public int numberOfMotors = 0;

        /// <summary>
        /// Terminal font size in points. The values 8, 10 and 12 match the Small, Medium and Large
        /// menu items, and the value is stored in and restored from the project file.
        /// </summary>
        public int currentTerminalSize = 8;
        public string                  selectedPort;
        public AutoResetEvent          sendWaitHandle = new AutoResetEvent(false);
        public TD.SandDock.DocumentContainer    docContainer;
        /// <summary>
        /// Snapshot of the project as last saved, loaded or newly created. saved() compares it with
        /// a fresh generateSave() to decide whether there are unsaved changes.
        /// </summary>
        private SaveFile                        sf = new SaveFile();
        /// <summary>
        /// Raises ComListUpdate with the current serial port names, and comsUpdate rebinds the port
        /// box from each event.
        /// </summary>
        private ComList                         comList = new ComList();
        private BindingList<string>             availableIps = new BindingList<string>();
        /// <summary>
        /// Motor slot from 1 to 3, set by the M1 to M3 check boxes. connectIpButton_Activate adds
        /// motorNum - 1 to the base TCP port.
        /// </summary>
        private int                             motorNum = 1;

        /// <summary>
        /// Path of the project last written or opened. saveProject writes straight to it when the
        /// file exists and otherwise shows the save dialog.
        /// </summary>
        private string lastSavedFileName;
        /// <summary>
        /// Holds the ID read by getId on the UI thread, so a worker-thread call can return it after
        /// its Invoke finishes.
        /// </summary>
        private string currentId;
        /// <summary>
        /// Counts dock-control activations. sandDockManager1_DockControlActivated does extra work
        /// only when the count reaches exactly 2.
        /// </summary>
        private int selectCount;

        /// <summary>
        /// Mirrors the Raw Mode box and decides whether the terminal subscribes to rawDataReady or
        /// to dataReady.
        /// </summary>
        public bool rawMode;

        //Used to store getParams text to be loaded on the UI thread
        private string downloadData;
        /// <summary>
        /// The port list from the previous ComListUpdate and the port of the open serial
        /// connection. comsUpdate compares them to notice a port that disappeared.
        /// </summary>
        private List<string> _lastComs = new List<string>();
        private string _currentCom = "";
        /// <summary>
        /// A separate terminal that hyperlink_Telnet_Activate reuses for a raw connection to the
        /// configuration port, kept apart from motorCom.
        /// </summary>
        private TerminalWindow telnetWindow = new TerminalWindow();

        public MainForm()
        {          
            // Creates the ribbon, dialogs and designer-wired handlers only. The docked windows are
            // built later in MainForm_Load.
            InitializeComponent();
        }

        /// <summary>
        /// Runs once when the form loads. It wires events, restores the recent list and settings,
        /// builds the docked windows, adds one blank CMP document and then opens any project or
        /// script files named on the command line.
        /// </summary>
        void MainForm_Load(object sender, EventArgs e)
        {
            //Bind controls
            ((System.Windows.Forms.ComboBox)motorIdBox.ComboBox).SelectionChangeCommitted += new EventHandler(motorIdBox_SelectionChangeCommitted);

            ribbon1.HelpButton.Activate += new EventHandler(helpRequested);

            ((ListControl)motorIdBox.ComboBox).SelectedIndex = 0;

            // An empty RecentDocs string is skipped. A stored state that SetState rejects only
            // shows the exception text, and loading continues.
            try
            {
                if (ControlRoom.Properties.Settings.Default.RecentDocs != "")
                {
                    ribbon1.ApplicationMenu.RecentDocuments.SetState(ControlRoom.Properties.Settings.Default.RecentDocs);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


            // Called directly with CLOSED so the connection controls start in their disconnected
            // state before any connection exists.
            connectionStatusChanged(this,new ConnectionStatusChangedEventArgs(ConnectionStatus.CLOSED));

            // From here on, every port-list change rebinds the COM port box and checks whether the
            // connected port vanished.
            comList.ComListUpdate += comsUpdate;

            // Index 2 selects 38400 from the baud list 9600, 19200, 38400, and so on, which
            // InitializeComponent fills.
            baudRateBox.SelectedIndex = 2;

            //Initialize docked windows
            logWindow = new LogWindow();
            // The log window is pinned. Every docking rule is off and AllowClose is false, so it
            // stays collapsed at the bottom with a 100-pixel container; openFile rebuilds it the
            // same way.
            logWindow.Text = "Log";
            logWindow.Manager = sandDockManager1;
            logWindow.AllowClose = false;

            logWindow.DockingRules.AllowDockBottom = false;
            logWindow.DockingRules.AllowDockLeft = false;
            logWindow.DockingRules.AllowDockRight = false;
            logWindow.DockingRules.AllowDockTop = false;
            logWindow.DockingRules.AllowFloat = false;
            logWindow.DockingRules.AllowTab = false;

            logWindow.OpenDocked(TD.SandDock.ContainerDockLocation.Bottom);

            sandDockManager1.FindDockContainer(TD.SandDock.ContainerDockLocation.Bottom).ContentSize = 100;
            logWindow.Collapsed = true;

            // The terminal docks left at 350 pixels and the control window right at 400. Both keep
            // a parent reference back to this form.
            terminalWindow = new TerminalWindow();
            terminalWindow.parent = this;
            terminalWindow.Manager = sandDockManager1;
            terminalWindow.OpenDocked(TD.SandDock.ContainerDockLocation.Left);

            sandDockManager1.FindDockContainer(TD.SandDock.ContainerDockLocation.Left).ContentSize = 350;

            controlWindow = new ControlWindow();
            controlWindow.parent = this;
            controlWindow.Manager = sandDockManager1;
            controlWindow.OpenDocked(TD.SandDock.ContainerDockLocation.Right);

            sandDockManager1.FindDockContainer(TD.SandDock.ContainerDockLocation.Right).ContentSize = 400;

            // The graph window gets a manager but is not opened here. graphViewButton_Activate or
            // openFile opens it.
            graphWindow = new GraphWindow();
            graphWindow.parent = this;
            graphWindow.Manager = sandDockManager1;

            // These dialog-style windows are created once and reused for the whole session. The
            // progress and error windows get this form as their parent.
            resetWindow = new CMResetForm(this);
            browserWindow = new BrowserWindow();
            progressWindow = new ProgressWindow();
            progressWindow.parent = this;
            messageWindow = new MessageWindow();
            errorWindow = new ErrorWindow();
            errorWindow.parent = this;

            // The Modbus window may float but cannot dock to any edge or join a tab group.
            // button_ModbusWindow_Activate opens it floating.
            modbusWindow = new ModbusWindow();
            modbusWindow.parent = this;
            modbusWindow.Manager = sandDockManager1;
            modbusWindow.DockingRules.AllowDockBottom = false;
            modbusWindow.DockingRules.AllowDockLeft = false;
            modbusWindow.DockingRules.AllowDockRight = false;
            modbusWindow.DockingRules.AllowDockTop = false;
            modbusWindow.DockingRules.AllowTab = false;


            //Open and save dialogs
            cmlOpenFileDialog.Title = "Open";
            cmlOpenFileDialog.FileName = "Untitled";

            projectOpenFileDialog.Title = "Open";
            projectOpenFileDialog.FileName = "Untitled";

            ribbon1.ApplicationImage = imageList1.Images[2];

            // Both motor type boxes get CM1 and then CM2. SetMotorTypeComboBoxes selects by index,
            // so this order must stay 0 = CM1 and 1 = CM2.
            GalleryButton cm1Button = new GalleryButton("CM1");
            GalleryButton cm2Button = new GalleryButton("CM2");

            cm1Button.MinimumSize = new Size(20, 20);
            cm1Button.Padding = new WidgetEdges(2, 2, 2, 2);

            cm2Button.MinimumSize = new Size(20, 20);
            cm2Button.Padding = new WidgetEdges(2, 2, 2, 2);
            

            ribbonGeneralComboBox_MotorType.Items.Add(cm1Button);
            ribbonGeneralComboBox_MotorType.Items.Add(cm2Button);


            GalleryButton cmpCm1Button = new GalleryButton("CM1");
            GalleryButton cmpCm2Button = new GalleryButton("CM2");

            cmpCm1Button.MinimumSize = new Size(20, 20);
            cmpCm1Button.Padding = new WidgetEdges(2, 2, 2, 2);


            cmpCm2Button.MinimumSize = new Size(20, 20);
            cmpCm2Button.Padding = new WidgetEdges(2, 2, 2, 2);
  
            ribbonCMPComboBox_MotorType.Items.Add(cmpCm1Button);
            ribbonCMPComboBox_MotorType.Items.Add(cmpCm2Button);

            // Loads the raw mode, overwrite warning and verify check boxes from user settings. If
            // the settings file cannot be read, it ends the process.
            reloadSettings();

            // A fresh session starts with one blank CMP document. sf is taken right after it, so
            // an untouched start counts as saved.
            newCmpScriptButton_Activate(this, null);//Add blank CMP Document on load
            sf = generateSave();

            //Check command line inputs for files to open
            string[] args = Environment.GetCommandLineArgs();

            // GetCommandLineArgs also returns the executable path, which matches none of the
            // extensions. Matching uses Contains on the lower-cased argument. A .crp argument
            // opens as the project and stops the scan; .cmp and .cml arguments met before it each
            // open as a document.
            foreach (string s in args)
            {
                if(s.ToLower().Contains(".crp"))//CRP takes precidence
                {
                    openFile(s);
                    break;
                }

                if(s.ToLower().Contains(".cmp"))
                {
                    openCMP(s);
                }
                else if(s.ToLower().Contains(".cml"))
                {
                    openCML(s);
                }
            }
            // Enables the M1 to M3 slot boxes, which connectIpButton_Activate disables while
            // connected.
            checkIPMotorOptions();
        }

        /// <summary>
        /// Can be called from worker threads. Off the UI thread it re-enters itself through Invoke
        /// and returns, so only the UI-thread call closes the active tabbed document.
        /// </summary>
        public void closeActiveDocument()
        {
            if (InvokeRequired)
            {
                this.Invoke(new closeActiveDocumentDelegate(closeActiveDocument));
                return;
            }

            sandDockManager1.ActiveTabbedDocument.Close();
        }

        public SandDockManager getDockManager()
        {
            return sandDockManager1;
        }

        public Ribbon getRibbon()
        {
            return ribbon1;
        }

        /// <summary>
        /// Reports the status of whatever object motorCom holds now. Each connect replaces that
        /// object.
        /// </summary>
        public ConnectionStatus getConnectionStatus()
        {
            return motorCom.getConnectionStatus();
        }

        /// <summary>
        /// Sets the connection controls for each status. CLOSED and OPEN_FAILED both unlock the
        /// port, baud, IP and Modbus controls and reset the button captions. OPEN_FAILED also
        /// disables the baud search button and leaves searchIpButton as it is. OPENED only changes
        /// the label and locks the Modbus box, because the connect handlers lock the other controls
        /// themselves.
        /// </summary>
        void connectionStatusChanged(object sender, ConnectionStatusChangedEventArgs e)
        {
            switch (e.ConnectionStatus)
            {
                case ConnectionStatus.CLOSED:
                    this.firmwareBox.Text = "";
                    this.modelBox.Text = "";

                    comPortBox.ComboBox.Enabled = true;
                    baudRateBox.ComboBox.Enabled = true;
                    ipAddressBox.ComboBox.Enabled = true;
                    searchIpButton.Enabled = true;
                    connectIpButton.Enabled = true;
                    checkBox_ModbusMode.Enabled = true;
                    checkIPMotorOptions();

                    button_FindBaud.Enabled = true;

                    connectComButton.Text = "Connect to Port";
                    connectIpButton.Text = "Connect to IP";

                    connectIpChunk.Text = "Connect";
                    connectComChunk.Text = "Connect";

                    connectComButton.Enabled = true;

                    this.connectionStatusLabel.Text = "Connection Status: Closed";
                    break;

                case ConnectionStatus.OPEN_FAILED:

                    this.firmwareBox.Text = "";
                    this.modelBox.Text = "";

                    button_FindBaud.Enabled = false;
                    comPortBox.ComboBox.Enabled = true;
                    baudRateBox.ComboBox.Enabled = true;
                    checkBox_ModbusMode.Enabled = true;
                    checkIPMotorOptions();

                    ipAddressBox.ComboBox.Enabled = true;
                    connectIpButton.Enabled = true;

                    connectIpButton.Text = "Connect to IP";
                    connectComButton.Text = "Connect to Port";

                    connectIpChunk.Text = "Connect";
                    connectComChunk.Text = "Connect";

                    connectComButton.Enabled = true;

                    this.connectionStatusLabel.Text = "Connection Status: Error";
                    break;

                case ConnectionStatus.OPENED:
                    this.connectionStatusLabel.Text = "Connection Status: Open";
                    checkBox_ModbusMode.Enabled = false;
                    break;
            }
        }
   
        /// <summary>
        /// Uploads a CML document: the sender when it is a CmlDocument, otherwise the active tab. A
        /// non-CML or missing active tab makes the cast or call throw, and the catch reports that a
        /// CML document must be selected. The worker is started before ShowDialog so the progress
        /// window receives the running thread, and sendCode or verify closes that window.
        /// </summary>
        public void sendToMotorButton_Activate(object sender, EventArgs e)
        {
            progressWindow.parent = this;
            
            try
            {
                CmlDocument d;

                if(sender.GetType() == typeof(CmlDocument))
                {
                    d = (CmlDocument)sender;
                }
                else
                {
                    d = (CmlDocument)sandDockManager1.ActiveTabbedDocument;
                }

                // If the text contains '$' anywhere and the warning box is ticked, the upload
                // starts only on OK. With the box unticked it uploads without asking.
                if (d.getText().IndexOf("$") >= 0 && cmlWarningCheckBox.Checked)
                {
                    if (MessageBox.Show("The CML code being sent to the motor includes the '$' character. This will overwrite any previously stored parameters.","Warning",MessageBoxButtons.OKCancel).Equals(DialogResult.OK))
                    { 
                        Thread t = new Thread(new ParameterizedThreadStart(sendCode));
                        t.IsBackground = true;
                        t.Start(d);
                        progressWindow.ShowDialog("Upload/Verify", "Uploading CML...", t);
                    }
                }
                else
                {
                    Thread t = new Thread(new ParameterizedThreadStart(sendCode));
                    t.IsBackground = true;
                    t.Start(d);
                    progressWindow.ShowDialog("Upload/Verify", "Uploading CML...", t);
                }

            }
            catch
            {
                MessageBox.Show("Please select a CML document to upload.", "Upload Error");
            }
        }

        /// <summary>
        /// Compiles a CMP document and uploads the result. setCMLCode stores the compiled text on
        /// the document, and sendCode reads it back with getCMLCode. The '$' check looks at the CMP
        /// source text, not the compiled output.
        /// </summary>
        public void compileAndSendButton_Activate(object sender, EventArgs e)
        {

            CmpDocument d;

            if (sender.GetType() == typeof(CmpDocument))
            {
                d = ((CmpDocument)sender);
            }
            else
            {
                // When the sender is not a document, the last visible CmpDocument returned by
                // GetDockControls replaces the active-tab choice, so a visible CMP document is
                // used even if a CML tab is active.
                d = (CmpDocument)sandDockManager1.ActiveTabbedDocument;
                foreach (DockControl dc in sandDockManager1.GetDockControls(TD.SandDock.DockSituation.Document))
                {
                    if (dc.Visible && dc.GetType() == typeof(CmpDocument))
                    {
                        d = (CmpDocument)dc;
                    }
                }
            }

            try
            {
                if (d.getText().IndexOf("$") >= 0 && cmlWarningCheckBox.Checked)
                {
                    if (MessageBox.Show("The CML code being sent to the motor includes the '$' character. This will overwrite any previously stored parameters.", "Warning", MessageBoxButtons.OKCancel).Equals(DialogResult.OK))
                    { 
                        try
                        {
                            // compile(d) runs once for the empty test and again for the value
                            // passed to setCMLCode. Each run logs, sets the status and refreshes
                            // the linked CML document.
                            if (compile(d) != "")
                            {
                                d.setCMLCode(compile(d));

                                Thread t = new Thread(new ParameterizedThreadStart(sendCode));
                                t.IsBackground = true;
                                t.Start(d);
                                progressWindow.ShowDialog("Upload/Verify", "Uploading CML...", t);
                            }
                        }
                        catch
                        {
                            MessageBox.Show("Unable to compile and send script");
                        }
                    }
                }
                else
                {
                    try
                    {
                        if (compile(d) != "")
                        {
                            d.setCMLCode(compile(d));

                            Thread t = new Thread(new ParameterizedThreadStart(sendCode));
                            t.IsBackground = true;
                            t.Start(d);
                            progressWindow.ShowDialog("Upload/Verify", "Uploading CML...", t);
                        }
                    }
                    catch
                    {
                        MessageBox.Show("Unable to compile and send script");
                    }
                }
            }
            catch
            {
                MessageBox.Show("Please select a CMP document to compile.", "Compile Error");
            }


        }

        /// <summary>
        /// Compiles the last visible CmpDocument among the document tabs. If there is none, it
        /// passes null, and compile shows its 'select a CMP document' box.
        /// </summary>
        private void compileButton_Activate(object sender, EventArgs e)
        {
            CmpDocument d = null;

            foreach (DockControl dc in sandDockManager1.GetDockControls(TD.SandDock.DockSituation.Document))
            {
                if (dc.Visible && dc.GetType() == typeof(CmpDocument))
                {
                    d = (CmpDocument)dc;
                }
            }
            
            compile(d);

        }

        /// <summary>
        /// Returns the compiled CML text. It returns an empty string when code is null or when
        /// compilation throws CompileException. On success it writes the text into the CMP
        /// document's linked CML document, first creating and registering one if the link is
        /// missing or no longer in cmlCodeList.
        /// </summary>
        public string compile(CmpDocument code)
        {
            ObsaTia.Compilation.Compiler compiler = new ObsaTia.Compilation.Compiler();
            StringBuilder compiledCode = new StringBuilder();
            if (code == null)
            {
                MessageBox.Show("Please select a CMP document to compile",
                     "Compile Error",
                     MessageBoxButtons.OK);
                return compiledCode.ToString();
            }
            code.setStatus("Compiling...");
            ObsaTia.Utility.logUpdate(this, new MessageEventArgs("Compilation started."));

            // Only CompileException is handled here. Any other exception goes to the caller, where
            // compileAndSendButton_Activate shows 'Unable to compile and send script'.
            try
            {
                // CMType 1 selects CM1, and any other value selects CM2.
                string results = compiler.compile(code.getText(),code.CMType == 1 ? CMType.CM1 : CMType.CM2);
                compiledCode.Append(results);
                code.setStatus("Compilation successful.");

                ObsaTia.Utility.logUpdate(this, new MessageEventArgs("Compilation successful."));
            }
            catch (CompileException ex)
            {
                code.setStatus("Compilation Failed.");
                
                if (ex.index != -1)
                {
                    ObsaTia.Utility.logUpdate(this, new MessageEventArgs("Compilation failed: " + ex.message + " (Line " + (code.getCodeBox().Document.GetLineNumberForOffset(ex.index) + 1).ToString() + ")"));

                    MessageBox.Show(ex.message + " (Line " + (code.getCodeBox().Document.GetLineNumberForOffset(ex.index) + 1).ToString() + ")",
                                ex.heading,
                                MessageBoxButtons.OK);
                }
                else
                {
                    ObsaTia.Utility.logUpdate(this, new MessageEventArgs("Compilation failed: " + ex.message));

                    MessageBox.Show(ex.message,
                                ex.heading,
                                MessageBoxButtons.OK);
                }
            }

            // Empty output leaves any linked CML document unchanged and opens nothing.
            if (compiledCode.ToString() != "")
            {
                if (code.linkedCML == null || !cmlCodeList.Contains(code.linkedCML))
                {
                    code.linkedCML = new CmlDocument(this, sandDockManager1);
                    cmlCodeList.Add(code.linkedCML);
                }

                CmlDocument c = code.linkedCML;
                c.parent = this;
                c.Manager = getDockManager();
                // The pattern strips leading line breaks and commas, so '\r\n\r\nA=1' becomes
                // 'A=1'.
                c.setText(Regex.Replace(compiledCode.ToString(), @"^[\n,\r]+", ""));

                // A tab named 'pump.cmp' gives the CML title 'pump.cml (Compiled)'. Activate then
                // returns focus to the CMP tab after Open has shown the CML one.
                c.setName(((Control)code).Text.Replace(".cmp", ".cml") + " (Compiled)");
                c.Open();
                code.Activate();
            }

            return compiledCode.ToString();
        }
 
        /// <summary>
        /// Runs on a worker thread started by the upload handlers while progressWindow is shown
        /// modally. Every path ends by closing that window, either here or later in verify.
        /// </summary>
        private void sendCode(Object currentDocument)
        {
            if (motorCom.getConnectionStatus() == ConnectionStatus.OPENED)
            {
                string code;

                // Anything that is not a CmlDocument is treated as a CmpDocument, and its compiled
                // CML is sent, not its source.
                if(currentDocument.GetType() == typeof(CmlDocument))
                {
                    code = ((CmlDocument)currentDocument).getText();                   
                }
                else
                {
                   code = ((CmpDocument)currentDocument).getCMLCode();
                }
                
                // Empty code sends nothing and just closes the progress window.
                if (code.Length > 0)
                {
                    // Normalisation ensures a final \r and removes tabs, spaces and NULs,
                    // including spaces inside values. It then makes every line break a single
                    // CRLF. Example: 'A=1\r\nB 2\t\r' passes through 'A=1\r\r\n\r\nB2\r\r\n' and
                    // ends as 'A=1\r\nB2\r\n'.
                    if (code[code.Length-1] != '\r')
                    {
                        code = code + "\r";
                    }

                    code = code.Replace("\t", "");
                    code = code.Replace(" ", "");
                    code = code.Replace("\0", "");

                    // Converting \r and then \n doubles some breaks. The three collapses that
                    // follow undo that, so each line ends in exactly one CRLF and blank lines
                    // disappear.
                    code = Regex.Replace(code, @"\r", "\r\n");
                    code = Regex.Replace(code, @"\n", "\r\n");

                    code = Regex.Replace(code, @"\r{2,}", "\r");
                    code = Regex.Replace(code, @"\n{2,}", "\n");
                    code = Regex.Replace(code, @"(\r\n){2,}", "\r\n");

                    motorCom.send(code);

                    // Verification also runs whenever the reset window is open, whatever the check
                    // box says. verify receives the normalised text that was actually sent.
                    if(verifyCheckBox.Checked || resetWindow.Visible)
                    { 
                        motorCom.send("FFFFFFFFF");//Ensure parameters such as paramobject are set correctly.
                        Thread.Sleep(1000);

                        // Verification gets its own thread, so this worker can go on to close the
                        // reset window without waiting for the result.
                        Thread verificationThread = new Thread(new ParameterizedThreadStart(verify));
                        verificationThread.IsBackground = true;
                        verificationThread.Start(code);

                        progressWindow.setMessage("Verifying...");
                    }
                    else
                    {
                        progressWindow.Close();
                    }
                    

                    // The reset window closes once the upload is handed on, whatever the
                    // verification result turns out to be.
                    if(resetWindow.Visible)
                    {
                        resetWindow.Close();
                    }
                }
                else
                {
                    progressWindow.Close();
                }

            }
            else
            {
                // This runs on the worker, so showMessageBox re-runs the dialog on the UI thread.
                showMessageBox("Could not send data to motor. Connection closed.","Error",MessageBoxButtons.OK);
                progressWindow.Close();
            }

        }

        /// <summary>
        /// Passes each Verifier progress message to the progress window with 'Verifying... ' in
        /// front.
        /// </summary>
        public void verificationUpdate(object sender, VerificationUpdateEventArgs ve)
        {
            progressWindow.setMessage("Verifying... " + ve.Message);
        }

        /// <summary>
        /// Runs on its own worker with the normalised code. Terminal and status handlers are
        /// detached so replies go only to the Verifier. They are reattached at the end after a
        /// pass, a failure or an exception, because the catch does not return.
        /// </summary>
        void verify(Object code)
        {
            removeDataEvents();
            Verifier v = new Verifier();
            v.VerificationUpdate += verificationUpdate;
            VerificationResult r = new VerificationResult();

            string message = string.Empty;

            try
            {
                r = v.verify((string)code, motorCom);

                // With no failed parameters the window closes after 750 ms. Otherwise each failure
                // adds a line such as 'P1 = 5 sent, 4 returned', or 'P1 = 5 sent,  no response'
                // when the received value is empty.
                if (r.failedParameters.Count == 0)
                {
                    progressWindow.setMessage("Verification passed.");
                    Thread.Sleep(750);
                    progressWindow.Close();
                    message = "All Parameters/Banks verified successfully.";
                }
                else
                {
                    progressWindow.Close();
                    message = "The following parameters were not set:\n\n";
                    foreach (VerifiedParameter param in r.failedParameters)
                    {
                        message = message + param.parameter + " = " + param.sentValue + " sent, ";

                        if (!param.receivedValue.Equals(""))
                        {
                            message = message + param.receivedValue + " returned\n";
                        }
                        else
                        {
                            message += " no response\n";
                        }
                    }


                    // A failure report is shown on the UI thread after the progress window has
                    // already closed.
                    showMessageBox(message, "Verification Complete", MessageBoxButtons.OK);


                }
            }
            catch
            {
                // Any exception from verify is reported only as 'Connection timed out.' for one
                // second.
                progressWindow.setMessage("Connection timed out.");
                Thread.Sleep(1000);
                progressWindow.Close();
            }

            setDataEvents();

            v.VerificationUpdate -= verificationUpdate;
        }

        /// <summary>
        /// Shows a message box from any thread. Off the UI thread it re-enters itself through
        /// Invoke with the same arguments.
        /// </summary>
        public void showMessageBox(string message , string title, MessageBoxButtons mb)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new showMessageBoxDelegate(showMessageBox), new object[] { message, title, mb });
                return;
            }

            MessageBox.Show(message, title, mb);
        }

        /// <summary>
        /// Returns the sent entries that do not appear with the same key and value in received.
        /// KeyValuePair compares both parts, so a changed value counts. Example: sent {A:1, B:2}
        /// and received {A:1, B:3} give {B:2}.
        /// </summary>
        Dictionary<string, string> compareDictionaries(Dictionary<string, string> sent, Dictionary<string, string> received)
        {
            Dictionary<string, string> results = new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> pair in sent.Except(received))
            {
                results.Add(pair.Key, pair.Value);
            }

            return results;
        }

        /// <summary>
        /// Reading RecentDocs forces the user settings to load. A ConfigurationException means the
        /// file cannot be parsed, so the file named by the inner exception is deleted and the
        /// process is killed after the message. Otherwise the three check boxes are loaded from the
        /// settings.
        /// </summary>
        public void reloadSettings()
        {
            try
            {
                ControlRoom.Properties.Settings.Default.RecentDocs.ToString();
            }
            catch (System.Configuration.ConfigurationException ex)
            {
                File.Delete(((System.Configuration.ConfigurationException)ex.InnerException).Filename);
                MessageBox.Show("The settings file has been corrupted as the result of a crash, please relaunch the program.",
                    "Corrupt User Settings",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                Process.GetCurrentProcess().Kill();
            }
           
            rawModeCheckBox.Checked = ControlRoom.Properties.Settings.Default.RawMode;
            cmlWarningCheckBox.Checked = ControlRoom.Properties.Settings.Default.ShowOverwriteWarning;
            verifyCheckBox.Checked = ControlRoom.Properties.Settings.Default.VerifyParameters;
        }

        //Update the serial port drop down box with current ports
        void comsUpdate(object sender, ComUpdateEventArgs e)
        {
            // Port-list events can arrive off the UI thread, so the call is repeated on it.
            if (InvokeRequired)
            {
                Invoke(new comsUpdateDelegate(comsUpdate), new object[] { sender, e });
                return;
            }

            // A new BindingList is bound each time, so the drop-down shows exactly e.Ports.
            comPortBox.ComboBox.DataSource = (new BindingList<string>(e.Ports));

            // Lost-port check: _currentCom was in the previous list but is missing from the new
            // one. Example: last {COM3, COM4}, now {COM4}, connected to COM3, which shows the
            // message and closes the connection.
            if (_lastComs.Except(e.Ports).Contains(_currentCom))
            {
                MessageBox.Show("The connection to " + _currentCom + " has been lost", "Error");
                motorCom.close();
            }

            _lastComs = new List<string>(e.Ports);
        }

        /// <summary>
        /// Opens a new help window each time the ribbon help button is used.
        /// </summary>
        private void helpRequested(object sender, EventArgs e)
        {
            Help h = new Help();
            h.Show();
        }

        /// <summary>
        /// Attaches the status handler and the terminal handler to the current motorCom, choosing
        /// rawDataReady or dataReady by rawMode, and detaches each document's dataReceived from
        /// dataReady. Every call adds another subscription, so calls must alternate with
        /// removeDataEvents or a handler fires twice per event.
        /// </summary>
        public void setDataEvents()
        {
            motorCom.ConnectionStatusChanged += connectionStatusChanged;

            if (!rawMode)
            {
                motorCom.dataReady += terminalWindow.dataReceived;
            }
            else
            {
                motorCom.rawDataReady += terminalWindow.dataReceived;
            }

            foreach (CmpDocument d in cmpCodeList)
            {
                motorCom.dataReady -= d.dataReceived;

            }

            foreach (CmlDocument d in cmlCodeList)
            {
                motorCom.dataReady -= d.dataReceived;
            }
        }

        /// <summary>
        /// Removes the terminal from both data events, so it works whichever one setDataEvents
        /// chose. Removing a handler that is not attached has no effect in C# events.
        /// </summary>
        public void removeDataEvents()
        {
            motorCom.dataReady -= terminalWindow.dataReceived;
            motorCom.rawDataReady -= terminalWindow.dataReceived;
            motorCom.ConnectionStatusChanged -= connectionStatusChanged;
        }

        /// <summary>
        /// Builds a fresh snapshot and compares it with sf. generateSave also sets each document's
        /// saved flag, so this check changes those flags too.
        /// </summary>
        public bool saved()
        {
            return sf.equals(generateSave());
        }

        /// <summary>
        /// Lets a closing document cancel its own close when the user cancels the project save
        /// dialog. A confirmed dialog saves through projectSaveFileDialog_FileOk.
        /// </summary>
        public void showSaveFileDialog(TD.SandDock.DockControlClosingEventArgs e)
        {

            if (projectSaveFileDialog.ShowDialog() == DialogResult.Cancel)
            {
                e.Cancel = true;
            }

        }

        /// <summary>
        /// Yes saves, No closes without saving, and Cancel keeps the form open. After that, the
        /// recent list and the three check-box preferences are saved, the connection is closed and
        /// the process is killed, which ends any background threads at once.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!saved())
            {
                DialogResult r = MessageBox.Show("All unsaved progress will be lost. Save project before closing?", "Warning", MessageBoxButtons.YesNoCancel);

                if (r == DialogResult.Yes)
                {
                    saveProjectButton_Activate(this, null);
                    // A cancelled save dialog keeps the form open, as Cancel does.
                    if (!saved())
                    {
                        e.Cancel = true;
                        return;
                    }
                }
                else if (r == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
            }
            
            try
            {
                 ControlRoom.Properties.Settings.Default.RecentDocs = ribbon1.ApplicationMenu.RecentDocuments.GetState();
                 ControlRoom.Properties.Settings.Default.Save();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            if (motorCom != null)
            {
                motorCom.close();
            }

            ControlRoom.Properties.Settings.Default.VerifyParameters = verifyCheckBox.Checked;
            ControlRoom.Properties.Settings.Default.ShowOverwriteWarning = cmlWarningCheckBox.Checked;
            ControlRoom.Properties.Settings.Default.RawMode = rawModeCheckBox.Checked;
            ControlRoom.Properties.Settings.Default.Save();

            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Strips newlines from the version and also passes it to the reset window.
        /// </summary>
        private void setFirmware(string firmwareVersion)
        {
            firmwareVersion = firmwareVersion.Replace("\n", "");

            firmwareBox.Text = firmwareVersion;
            resetWindow.setFirmware(firmwareVersion);
        }

        /// <summary>
        /// Returns the selected motor ID, or '1' when nothing is selected. Off the UI thread it
        /// invokes itself there; that call stores the value in currentId, which the worker then
        /// returns.
        /// </summary>
        public string getId()
        {
            if (InvokeRequired)
            {
                Invoke(new getIdDelegate(getId));
                return currentId;
            }

            if (motorIdBox.ComboBox.SelectedItem != null)
            { 
                currentId = motorIdBox.ComboBox.SelectedItem.ToString();
            }
            else
            {
                currentId = "1";
            }

            return currentId;
        }

        /// <summary>
        /// Downloads the selected motor's parameters as CMP text, and only when the connection is
        /// OPENED. Handlers are detached first so replies do not reach the terminal. downloadParams
        /// closes the progress window with OK on success or Cancel on error, and only a non-Cancel
        /// result opens a new CMP document filled with downloadData.
        /// </summary>
        private void generateCmlButton_Activate(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new generateCmlDelegate(generateCmlButton_Activate), sender, e);
                return;
            }

            if (motorCom.getConnectionStatus() == ConnectionStatus.OPENED)
            {
                removeDataEvents();

                Thread downloadThread = new Thread(new ThreadStart(downloadParams));
                downloadThread.IsBackground = true;
                downloadThread.Start();
                if (progressWindow.ShowDialog("Download CMP", "Generating CMP Script...", downloadThread) != DialogResult.Cancel)
                {
                    CmpDocument d = new CmpDocument(this, sandDockManager1);
                    d.setName("Untitled");
                    d.Open();
                    cmpCodeList.Add(d);

                    // cmpCodeList.Last() is the document added just before, and setDocText puts
                    // the downloaded text into it.
                    setDocText(cmpCodeList.Last(), downloadData);
                }

                // Handlers are reattached whether or not the download succeeded.
                setDataEvents();
                
            }
        }

        /// <summary>
        /// Worker for generateCmlButton_Activate. It writes downloadData here, and the UI thread
        /// reads it after the dialog returns.
        /// </summary>
        private void downloadParams()
        {
            Identifier i = new Identifier();
            try
            {
                downloadData = i.downloadParameters(int.Parse(getId()), motorCom);
                Console.WriteLine("Trying to Close");
                progressWindow.Close(DialogResult.OK);
                Console.WriteLine("Closed!");
            }
            catch (ThreadAbortException ex)
            {
                Console.WriteLine("Thread - caught ThreadAbortException - resetting.");
                Console.WriteLine("Exception message: {0}", ex.Message);
                // ResetAbort cancels the pending abort, so the thread finishes from this handler
                // instead of the abort being raised again.
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                // Any other failure shows a timeout message for one second and returns Cancel, so
                // no document is created.
                progressWindow.setMessage("Connection timed out.");
                Console.WriteLine(ex.Message);
                Thread.Sleep(1000);
                progressWindow.Close(DialogResult.Cancel);

            }
        }

        /// <summary>
        /// Sets a CMP document's text from any thread by re-entering itself on the UI thread.
        /// </summary>
        private void setDocText(CmpDocument cmpDocument, String s)
        {
            if (InvokeRequired)
            {
                Invoke(new setDocTextDelegate(setDocText), new Object[] { cmpDocument, s });
                return;
            }

            cmpDocument.setText(s);

        }

        /// <summary>
        /// ApplicationText is the project name shown in the ribbon title, 'Untitled' or the .crp
        /// file name.
        /// </summary>
        private void setTitle(string title)
        {
            ApplicationText = title;

        }

        /// <summary>
        /// Sets the ribbon editing context to match the activated window. CML, CMP and terminal
        /// windows select their context and tabs; floating windows change nothing; other windows
        /// clear the context. Each branch runs only when its context is not already active.
        /// </summary>
        private void sandDockManager1_DockControlActivated(object sender, TD.SandDock.DockControlEventArgs e)

        {
            selectCount += 1;

            if (!object.Equals(ribbon1.ActiveEditingContext, "CML") && e.DockControl.GetType() == typeof(CmlDocument))
            {
                if (e.DockControl.DockSituation != TD.SandDock.DockSituation.Floating)
                {
                    // In the CML context the upload and export buttons are on and the compile
                    // buttons and motor type box are off. The CMP branch does the opposite.
                    ribbon1.SetEditingContext("CML", EditingContextSelectionAction.None);
                    button_GeneralCMLUpload.Enabled = true;
                    galleryButton_CMLExport.Enabled = true;

                    button_GeneralCompile.Enabled = false;
                    button_GeneralCompileSend.Enabled = false;
                    galleryButton_ExportCMP.Enabled = false;
                    ribbonGeneralComboBox_MotorType.Enabled = false;
                    
                    //switch undo/redo buttons. "CMP / CML undo & redo share the same edit chunk h
                    setCMLRedoUndo((CmlDocument)e.DockControl);
                   
                  

                }
            }
            else if (!object.Equals(ribbon1.ActiveEditingContext, "TERMINAL") && e.DockControl.GetType() == typeof(TerminalWindow))
            {
                if (e.DockControl.DockSituation != TD.SandDock.DockSituation.Floating)
                {
                    ribbon1.SetEditingContext("TERMINAL", EditingContextSelectionAction.None);
                }
            }
            else if (!object.Equals(ribbon1.ActiveEditingContext, "CMP") && e.DockControl.GetType() == typeof(CmpDocument))
            {
                if (e.DockControl.DockSituation != TD.SandDock.DockSituation.Floating)
                {
                    CmpDocument newCmpDoc = (CmpDocument)e.DockControl;
                    ribbon1.SetEditingContext("CMP", EditingContextSelectionAction.None);
                    button_GeneralCMLUpload.Enabled = false;
                    galleryButton_CMLExport.Enabled = false;

                    button_GeneralCompile.Enabled = true;
                    button_GeneralCompileSend.Enabled = true;
                    galleryButton_ExportCMP.Enabled = true;
                    ribbonGeneralComboBox_MotorType.Enabled = true;

                    //switch undo/redo buttons. "CMP / CML undo & redo share the same edit chunk h

                    this.setCMPRedoUndo(newCmpDoc);

                    // Shows the activated document's motor type in both motor type boxes without
                    // firing their change handler.
                    SetMotorTypeComboBoxes(newCmpDoc);
                 


                }

            }
            else
            {
                // Also reached when a CML, CMP or terminal window is activated while its own
                // context is already set, so that repeat activation clears the context.
                ribbon1.SetEditingContext((string)null);
            }
            // Only the second activation counts here: it clears the context, selects the
            // Connection tab and focuses the status bar. selectCount is never reset, so this
            // happens once per session.
            if (selectCount == 2)
            {
                ribbon1.SetEditingContext((string)null);
                ribbon1.SelectedTab = ConnectionTab;
                statusBar1.Focus();
            }
        }

        /// <summary>
        /// Toggles the serial connection. When closed or failed, it replaces motorCom with a new
        /// ComPortConnection, attaches handlers before open so the status change from open reaches
        /// connectionStatusChanged, and locks the connection controls. When open, it closes the
        /// port and detaches the handlers.
        /// </summary>
        private void connectComButton_Activate(object sender, EventArgs e)
        {
            if (comPortBox.ComboBox.Text != null)
            {
                if (motorCom.getConnectionStatus() == ConnectionStatus.CLOSED || motorCom.getConnectionStatus() == ConnectionStatus.OPEN_FAILED)
                {
                    try
                    {
                        motorCom = null;
                        motorCom = new ComPortConnection();
                        // Each new connection object takes the transfer delay from settings.
                        // setSendDelay changes it only for the current object.
                        motorCom.sendDelay = ControlRoom.Properties.Settings.Default.CMLTransferDelay;
                        ComPortConnection c = (ComPortConnection)motorCom;

                        setDataEvents();
                        // In Modbus mode the terminal stops receiving dataReady, and the Modbus
                        // window receives modbusDataReady instead.
                        if (checkBox_ModbusMode.Checked) { 
                            motorCom.dataReady -= terminalWindow.dataReceived;
                            motorCom.modbusDataReady += modbusWindow.dataReceived;
                        }

                        c.open(comPortBox.ComboBox.Text, int.Parse(baudRateBox.ComboBox.Text), System.IO.Ports.Handshake.None);
                        connectIpButton.Enabled = false;
                        button_FindBaud.Enabled = false;
                        comPortBox.ComboBox.Enabled = false;
                        baudRateBox.ComboBox.Enabled = false;
                        ipAddressBox.ComboBox.Enabled = false;
                        connectComButton.Text = "Disconnect from Port";
                        connectIpChunk.Text = "Disconnect";
                        connectComChunk.Text = "Disconnect";
                        ribbon1.SelectedTab = HomeTab;
                        // Remembered so comsUpdate can notice if this port disappears from the
                        // system list.
                        _currentCom = c.currentCom;
                    }
                    catch
                    {
                        // A failed open clears the remembered port, so comsUpdate has no connected
                        // port to watch.
                        MessageBox.Show("Unabe to open COM port.", "Error");
                        _currentCom = "";
                    }
                }
                else if (motorCom.getConnectionStatus() == ConnectionStatus.OPENED && motorCom.isOpen())
                {
                    // An open Modbus window is closed and given one second before the port is
                    // closed.
                    if (modbusWindow.IsOpen)
                    {
                        modbusWindow.Close();
                        Thread.Sleep(1000);
                    }
                    motorCom.close();
                    removeDataEvents();
                    _currentCom = "";
                    // This runs after removeDataEvents, so the terminal is subscribed to dataReady
                    // again on the closed connection object.
                    if (checkBox_ModbusMode.Checked)
                    {
                        motorCom.dataReady += terminalWindow.dataReceived;
                        motorCom.modbusDataReady -= modbusWindow.dataReceived;
                    }
                }
            }

        }
        
        string getIp()
        {
            return ipAddressBox.ComboBox.Text;
        }

        private void connectIpButton_Activate(object sender, EventArgs e)
        {
            if (motorCom.getConnectionStatus() == ConnectionStatus.CLOSED || motorCom.getConnectionStatus() == ConnectionStatus.OPEN_FAILED)
            {
                if (Regex.IsMatch(getIp(), @"^[0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}"))
                {

                    string ip = Regex.Match(getIp(), @"^[0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}").ToString();

                    try
                    {
                        motorCom = null;
                        motorCom = new IPConnection();
                        motorCom.sendDelay = ControlRoom.Properties.Settings.Default.CMLTransferDelay;
                        setDataEvents();
                        IPConnection c = (IPConnection)motorCom;
                        //Check the modbus box in the GUI to determine the port to connect with
                        int baseport = (checkBox_ModbusMode.Checked ? 502 : 10001);
                        // Port = base + motorNum - 1. Modbus uses 502, 503 and 504 for M1 to M3;
                        // otherwise the ports are 10001, 10002 and 10003.
                        int offset = motorNum - 1;
                        c.connect(ip, baseport + offset);
                        connectComButton.Enabled = false;
                        searchIpButton.Enabled = false;
                        comPortBox.ComboBox.Enabled = false;
                        baudRateBox.ComboBox.Enabled = false;
                        ipAddressBox.ComboBox.Enabled = false;
                        // The slot boxes stay locked while connected. connectionStatusChanged
                        // unlocks them through checkIPMotorOptions on CLOSED or OPEN_FAILED.
                        checkBox_M1.Enabled = false;
                        checkBox_M2.Enabled = false;
                        checkBox_M3.Enabled = false;
                        connectIpButton.Text = "Disconnect from IP";
                        connectIpChunk.Text = "Disconnect";
                        ribbon1.SelectedTab = HomeTab;

                        if(checkBox_ModbusMode.Checked)
                        {
                            motorCom.dataReady -= terminalWindow.dataReceived;
                            motorCom.modbusDataReady += modbusWindow.dataReceived;
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Connection to " + ip + " has failed.",
                            "Connection Error",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        // A failed connect detaches the handlers attached before the connect
                        // attempt.
                        removeDataEvents();
                    }
                }
            }
            else if (motorCom.getConnectionStatus() == ConnectionStatus.OPENED)
            {
                // The TCP disconnect leaves the data handlers attached, unlike the serial
                // disconnect.
                motorCom.close();
                if (checkBox_ModbusMode.Checked)
                {
                    motorCom.dataReady += terminalWindow.dataReceived;
                    motorCom.modbusDataReady -= modbusWindow.dataReceived;
                }
            }
        }

        /// <summary>
        /// A double click to the right of the rightmost document tab opens a new CML document.
        /// Example: tabs ending at x=240 and a click at x=300 create one; a click at x=200 does
        /// not.
        /// </summary>
        private void DocumentContainer_DoubleClick(object sender, EventArgs e)
        {
            MouseEventArgs me = (MouseEventArgs)e;

            DockControl[] allDocs = sandDockManager1.GetDockControls(TD.SandDock.DockSituation.Document);
            if (allDocs != null)
            {
                int rightmostTabEdge = 0;
                foreach (DockControl d in allDocs)
                {

                    if (d.TabBounds.Right > rightmostTabEdge)
                    {
                        rightmostTabEdge = d.TabBounds.Right;
                    }

                }

                if (me.X >= rightmostTabEdge)
                {
                    this.newCmlScriptButton_Activate(sender, e);
                }
            }
        }

        /// <summary>
        /// Keeps docContainer pointing at the manager's current document container after a window
        /// is removed.
        /// </summary>
        private void sandDockManager1_DockControlRemoved(object sender, TD.SandDock.DockControlEventArgs e)
        {
            docContainer = sandDockManager1.DocumentContainer;
        }

        /// <summary>
        /// If lastSavedFileName exists, it writes there directly by calling the FileOk handler.
        /// Otherwise it shows the save dialog, whose FileOk handler writes the file.
        /// </summary>
        public void saveProject(System.Action callBack)
        {

            if (File.Exists(lastSavedFileName))
            {
                projectSaveFileDialog.FileName = lastSavedFileName;
                projectSaveFileDialog_FileOk(this, null);
            }
            else if (projectSaveFileDialog.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            // callBack runs after either path, but not when the save dialog was cancelled.
            if(callBack != null)
            {
                callBack();
            }
            
        }

        private void saveProjectButton_Activate(object sender, EventArgs e)
        {
            saveProject(null);
        }

        /// <summary>
        /// Suggests the window title as the file name. The write happens in
        /// projectSaveFileDialog_FileOk, so Cancel writes nothing.
        /// </summary>
        private void saveProjectAsButton_Activate(object sender, EventArgs e)
        {
            projectSaveFileDialog.FileName = ApplicationText;
            projectSaveFileDialog.ShowDialog();
        }

        private void motorIdBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The model also becomes the reset window's suggested motor, which
        /// resetMotorButton_Activate checks against 'UNKNOWN'.
        /// </summary>
        private void setModel(string s)
        {
            modelBox.Text = s;
            resetWindow.suggestedMotor = s;
        }

        /// <summary>
        /// Yes saves first and then shows the open dialog, but only if the save was not cancelled.
        /// No opens directly, and Cancel does nothing.
        /// </summary>
        private void openProjectButton_Activate(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Opening a project will discard any unsaved progress. Save current project?", "Warning", MessageBoxButtons.YesNoCancel);
            if (result == DialogResult.Yes)
            {
                // showOpenDialog runs as the callback once the save has finished.
                this.saveProject(showOpenDialog);
            }
            else if (result != DialogResult.Cancel)
            {
                showOpenDialog();
            }

        }

        private void showOpenDialog()
        {
            // The project is loaded in projectOpenFileDialog_FileOk when the user confirms a file.
            projectOpenFileDialog.ShowDialog();
        }

        private void smallTerminalTextButton_Activate(object sender, EventArgs e)
        {
            // The three size handlers keep currentTerminalSize and the menu check marks in step
            // with the terminal font: 8, 10 or 12 points.
            terminalWindow.setFontSize(8);
            currentTerminalSize = 8;
            smallTerminalTextButton.Checked = true;
            mediumTerminalTextButton.Checked = false;
            largeTerminalTextButton.Checked = false;

        }

        private void mediumTerminalTextButton_Activate(object sender, EventArgs e)
        {
            terminalWindow.setFontSize(10);
            currentTerminalSize = 10;
            mediumTerminalTextButton.Checked = true;
            smallTerminalTextButton.Checked = false;
            largeTerminalTextButton.Checked = false;

        }

        private void largeTerminalTextButton_Activate(object sender, EventArgs e)
        {
            terminalWindow.setFontSize(12);
            currentTerminalSize = 12;
            largeTerminalTextButton.Checked = true;
            mediumTerminalTextButton.Checked = false;
            smallTerminalTextButton.Checked = false;
  
        }

        /// <summary>
        /// Each view toggle opens or closes its window and sets both its gallery button and its
        /// Windows-tab button to match.
        /// </summary>
        private void terminalViewButton_Activate(object sender, EventArgs e)
        {
            if (terminalWindow.IsOpen)
            {
                terminalWindow.Close();
                galleryButton_WindowsTerminal.Checked = false;
                button_WindowTerminal.Checked = false;

            }
            else
            {
                terminalWindow.Open();
                galleryButton_WindowsTerminal.Checked = true;
                button_WindowTerminal.Checked = true;
            }
        }

        private void motorControlViewButton_Activate(object sender, EventArgs e)
        {
            if (controlWindow.IsOpen)
            {
                controlWindow.Close();
                galleryButton_WindowsControl.Checked = false;
                button_WindowControl.Checked = false;
            }

            else
            {
                controlWindow.Open();
                galleryButton_WindowsControl.Checked = true;
                button_WindowControl.Checked = true;
            }
        }

        private void graphViewButton_Activate(object sender, EventArgs e)
        {
            if (graphWindow.IsOpen)
            {
                graphWindow.Close();
                galleryButton_WindowsGraph.Checked = false;
                button_WindowGraph.Checked = false;
            }
            else
            {
                // The graph opens floating first, and then its own open() runs.
                graphWindow.OpenFloating();
                graphWindow.open();
                galleryButton_WindowsGraph.Checked = true;
                button_WindowGraph.Checked = true;
            }
           
        }

        /// <summary>
        /// Reads each window's IsOpen again so the check marks also follow windows closed another
        /// way. It runs before the view popup opens and whenever the Windows tab paints.
        /// </summary>
        public void updateViewButtons()
        {
            if (terminalWindow.IsOpen)
            {
                galleryButton_WindowsTerminal.Checked = true;
                button_WindowTerminal.Checked = true;
            }
            else
            {
                galleryButton_WindowsTerminal.Checked = false;
                button_WindowTerminal.Checked = false;
            }

            if (controlWindow.IsOpen)
            {
                galleryButton_WindowsControl.Checked = true;
                button_WindowControl.Checked = true;
            }
            else
            {
                galleryButton_WindowsControl.Checked = false;
                button_WindowControl.Checked = false;
            }

            if (graphWindow.IsOpen)
            {
                galleryButton_WindowsGraph.Checked = true;
                button_WindowGraph.Checked = true;
            }
            else
            {
                galleryButton_WindowsGraph.Checked = false;
                button_WindowGraph.Checked = false;
            }
            if (modbusWindow.IsOpen)
            {
                button_ModbusWindow.Checked = true;
            }
            else
            {
                button_ModbusWindow.Checked = false;
            }
        }

        private void viewPopup_BeforePopup(object sender, BeforePopupEventArgs e)
        {
            updateViewButtons();
        }

        /// <summary>
        /// Captures terminal and log text, window GUIDs, the graph as XML, every CML and CMP
        /// document, the dock layout and the terminal font size. openFile puts these back in the
        /// same order of dependence. Each document's saved flag is set as it is captured.
        /// </summary>
        private SaveFile generateSave()
        {

            SaveFile s = new SaveFile();
            s.terminalText = terminalWindow.getText();
            s.logText = logWindow.getText();
            s.terminalGuid = terminalWindow.Guid;
            s.controlGuid = controlWindow.Guid;
            s.graphGuid = graphWindow.Guid;

            // The graph writes into a string so it can be stored as one field of the XML project.
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            graphWindow.save(sw);
            sw.Close();
            s.chartXML = sb.ToString();

            s.cmlObjects = new List<codeObject>();
            s.cmpObjects = new List<codeObject>();

            foreach (CmlDocument d in cmlCodeList)
            {
                s.cmlObjects.Add(new codeObject(d));
                d.saved = true;
            }

            foreach (CmpDocument d in cmpCodeList)
            {
                s.cmpObjects.Add(new codeObject(d));
                d.saved = true;
            }

            s.layout = sandDockManager1.GetLayout();
            s.terminalFontSize = currentTerminalSize;
            return s;
        }

        /// <summary>
        /// Serializes the snapshot to the dialog's file, replacing any existing file, then updates
        /// the recent list, title, save path and sf, so saved() is true right afterwards.
        /// </summary>
        public void writeSave(SaveFile s)
        {
            //Save project as new file (overwrites)
            using (Stream projectFileStream = System.IO.File.Open(projectSaveFileDialog.FileName, FileMode.Create))
            {
                XmlSerializer x = new XmlSerializer(s.GetType());

                x.Serialize(projectFileStream, s);
            }

            // Takes the trailing file name for the title, so 'C:\proj\My Motor.crp' gives 'My
            // Motor.crp'; the backslash and colon are outside the pattern.
            string fileName = Regex.Match(projectSaveFileDialog.FileName, @"[\s,0-9,a-z,\-,_,.]*.crp$", RegexOptions.IgnoreCase).ToString();
            ribbon1.ApplicationMenu.RecentDocuments.Add(projectSaveFileDialog.FileName);
            setTitle(fileName);
            lastSavedFileName = projectSaveFileDialog.FileName;
            sf = s;
        }

        private void projectSaveFileDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            writeSave(generateSave());
        }

        private void projectOpenFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            openFile(projectOpenFileDialog.FileName);
        }

        /// <summary>
        /// Loads a project into the current session. It closes an open serial connection,
        /// deserializes the SaveFile, replaces all documents, restores terminal, log, graph and
        /// layout, and sets the title and save path.
        /// </summary>
        public void openFile(string path)
        {
            if (motorCom.getConnectionStatus() == ConnectionStatus.OPENED)
            {
                connectComButton_Activate(this, null);
            }

            using (XmlTextReader textReader = new XmlTextReader(path))
            {
                // With XmlResolver set to null, the reader resolves no external resources while
                // reading the project.
                textReader.XmlResolver = null;

                XmlSerializer serializer = new XmlSerializer(sf.GetType());
                sf = (SaveFile)serializer.Deserialize(textReader);
            }

            string fileName = Regex.Match(path, @"[\s,0-9,a-z,\-,_,.]*.crp$", RegexOptions.IgnoreCase).ToString();

            ribbon1.ApplicationMenu.RecentDocuments.Add(path);
            currentTerminalSize = sf.terminalFontSize;
            terminalWindow.setFontSize(currentTerminalSize);

            // Closing works on a copy, so the loop stays valid even if closing a document changes
            // the list.
            CmlDocument[] cmlArray = new CmlDocument[this.cmlCodeList.Count];
            cmlCodeList.CopyTo(cmlArray);
            foreach (CmlDocument d in cmlArray)
            {
                d.Close();
            }
            cmlCodeList = new List<CmlDocument>();

            CmpDocument[] cmpArray = new CmpDocument[this.cmpCodeList.Count];
            cmpCodeList.CopyTo(cmpArray);
            foreach (CmpDocument d in cmpArray)
            {
                d.Close();
            }
            cmpCodeList = new List<CmpDocument>();

            // CML documents are rebuilt before CMP ones, because each CMP linkedGuid is looked up
            // in the CML list just filled. An empty GUID means no link.
            for (int i = 0; i < sf.cmlObjects.Count; i++)
            {
                CmlDocument c = new CmlDocument(this, sandDockManager1);
                c.setText(sf.cmlObjects[i].code);
                c.lastSavedFile = sf.cmlObjects[i].fileName;
                cmlCodeList.Add(c);
                // The saved Guid is restored before SetLayout runs, and CMP links refer to it.
                c.Guid = sf.cmlObjects[i].guid;
                c.Open();
                c.setName(sf.cmlObjects[i].title);
                c.saved = true;
            }

            for (int i = 0; i < sf.cmpObjects.Count; i++)
            {
                CmpDocument c = new CmpDocument(this, sandDockManager1);
                c.lastSavedFile = sf.cmpObjects[i].fileName;
                cmpCodeList.Add(c);
                c.Guid = sf.cmpObjects[i].guid;


                if (!sf.cmpObjects[i].linkedGuid.Equals(Guid.Empty))
                {
                    foreach (CmlDocument d in cmlCodeList)
                    {
                        if (d.Guid.Equals(sf.cmpObjects[i].linkedGuid))
                        {
                            c.linkedCML = d;
                        }
                    }
                }

                c.Open();
                c.CMType = sf.cmpObjects[i].CMtype;
                c.setName(sf.cmpObjects[i].title);

                c.setText(sf.cmpObjects[i].code);
                c.saved = true;

            }

            terminalWindow.setText(sf.terminalText);
            
            currentTerminalSize = sf.terminalFontSize;
            terminalWindow.setFontSize(currentTerminalSize);

          
            // Window GUIDs are restored before SetLayout, which receives the layout captured with
            // these GUIDs.
            terminalWindow.Guid = sf.terminalGuid;
            controlWindow.Guid = sf.controlGuid;
            graphWindow.Guid = sf.graphGuid;

            sandDockManager1.SetLayout(sf.layout);

            // The log window is rebuilt after SetLayout with the same fixed docking rules used in
            // MainForm_Load, so the loaded layout cannot move or float it.
            logWindow.Close();
            logWindow = new LogWindow();
            logWindow.Text = "Log";
            logWindow.Manager = sandDockManager1;
            logWindow.AllowClose = false;

            logWindow.DockingRules.AllowDockBottom = false;
            logWindow.DockingRules.AllowDockLeft = false;
            logWindow.DockingRules.AllowDockRight = false;
            logWindow.DockingRules.AllowDockTop = false;
            logWindow.DockingRules.AllowFloat = false;
            logWindow.DockingRules.AllowTab = false;

            logWindow.OpenDocked(TD.SandDock.ContainerDockLocation.Bottom);

            sandDockManager1.FindDockContainer(TD.SandDock.ContainerDockLocation.Bottom).ContentSize = 100;
            logWindow.Collapsed = true;
            logWindow.setText(sf.logText);

            // Empty chart XML skips loading the graph, but the graph is still sized and opened.
            using (StringReader reader = new StringReader(sf.chartXML))
            {
                if (sf.chartXML.Length > 0)
                {
                    graphWindow.load(reader);
                }
                
                
            }
            graphWindow.setChartSize();
            graphWindow.open();
            setTitle(fileName);
            lastSavedFileName = path;

            // If the status still reads OPENED after loading, the serial toggle runs again.
            if (motorCom.getConnectionStatus() == ConnectionStatus.OPENED)
            {
                connectComButton_Activate(this, null);
            }
        }

        /// <summary>
        /// Closes an open serial connection and every document, then starts one blank CMP document,
        /// clears the terminal and resets the title and save path. sf is taken last so the new
        /// project counts as saved; the log, graph and layout are left as they were.
        /// </summary>
        private void newProject()
        {
            if (motorCom.getConnectionStatus() == ConnectionStatus.OPENED)
            {
                connectComButton_Activate(this, null);
            }

            CmlDocument[] cmlArray = new CmlDocument[this.cmlCodeList.Count];
            cmlCodeList.CopyTo(cmlArray);
            foreach (CmlDocument d in cmlArray)
            {
                d.Close();
            }
            cmlCodeList = new List<CmlDocument>();

            CmpDocument[] cmpArray = new CmpDocument[this.cmpCodeList.Count];
            cmpCodeList.CopyTo(cmpArray);
                        
            foreach (CmpDocument d in cmpArray)
            {
                d.Close();
            }
            cmpCodeList = new List<CmpDocument>();

            newCmpScriptButton_Activate(this,null);
            
            terminalWindow.clearText();

            setTitle("Untitled");
            lastSavedFileName = string.Empty;
            sf = generateSave();
        }

        private void newProjectButton_Activate(object sender, EventArgs e)
        {
            // Same prompt pattern as opening a project: Yes saves first and starts the new project
            // only if the save was not cancelled.
            DialogResult result = MessageBox.Show("Starting a new project will erase all unsaved progress. Save current project?", "Warning", MessageBoxButtons.YesNoCancel);
            if (result == DialogResult.Yes)
            {
                this.saveProject(newProject);
            }
            else if (result != DialogResult.Cancel)
            {
                this.newProject();
            }
        }

        private void exitMenuItem_Activate(object sender, EventArgs e)
        {
           // Goes through MainForm_FormClosing, so the unsaved-changes prompt still applies.
           this.Close();
        }

        private void button_TerminalExport_Activate(object sender, EventArgs e)
        {
            terminalWindow.exportText();
        }

        private void button_TerminalClear_Activate(object sender, EventArgs e)
        {
            terminalWindow.clearText();
        }

        /// <summary>
        /// Any size other than 8 or 10, such as 12 or a value loaded from a project, checks Large.
        /// </summary>
        private void terminalSizePopup_BeforePopup(object sender, BeforePopupEventArgs e)
        {
            if (currentTerminalSize == 8)
            {
                smallTerminalTextButton.Checked = true;
                mediumTerminalTextButton.Checked = false;
                largeTerminalTextButton.Checked = false;
            }
            else if (currentTerminalSize == 10)
            {
                smallTerminalTextButton.Checked = false;
                mediumTerminalTextButton.Checked = true;
                largeTerminalTextButton.Checked = false;
            }
            else
            {
                smallTerminalTextButton.Checked = false;
                mediumTerminalTextButton.Checked = false;
                largeTerminalTextButton.Checked = true;
            }
        }

        private void resetMotorButton_Activate(object sender, EventArgs e)
        {
            // A model text of 'UNKNOWN' from identification only warns; the reset window still
            // opens so the model can be chosen by hand.
            if (resetWindow.suggestedMotor == "UNKNOWN")
            {
                MessageBox.Show("Control Room cannot identify the motor model, please select it manually from the motor reset window.", "Warning", MessageBoxButtons.OK);
            }

            resetWindow.StartPosition = FormStartPosition.CenterParent;
            resetWindow.ShowDialog();
        }

        /// <summary>
        /// Opening from the recent list uses the same FileOk handler as the open dialog. A missing
        /// file is removed from the list.
        /// </summary>
        private void applicationMenu_Button_LoadDocument(object sender, DocumentInformationEventArgs e)
        {
            if (File.Exists(e.Document.Path))
            {
                this.projectOpenFileDialog.FileName = e.Document.Path;
                this.projectOpenFileDialog_FileOk(this, null);
            }
            else
            {
                MessageBox.Show("The project file at the specified path no longer exists.");
                ribbon1.ApplicationMenu.RecentDocuments.Remove(e.Document.Path);
            }
        }

        private void hyperlink_Vendor_Activate(object sender, EventArgs e)
        {
            Process.Start("http://www.vendor.example");
        }

        /// <summary>
        /// Only CML and CMP documents show a context menu. Other windows fall through without one,
        /// and an exception is reported as a rename failure.
        /// </summary>
        private void sandDockManager1_ShowControlContextMenu(object sender, TD.SandDock.ShowControlContextMenuEventArgs e)
        {
            try
            {
                if (e.DockControl.GetType() == typeof(CmlDocument))
                {
                    ((CmlDocument)e.DockControl).showContext();
                
                }
                else if (e.DockControl.GetType() == typeof(CmpDocument))
                {
                    ((CmpDocument)e.DockControl).showContext();
                }
            }
            catch
            {
                MessageBox.Show("Unable to locate document to rename");
            }
        }
        
        /// <summary>
        /// Scans on a background thread using the search address from settings. updateIps binds the
        /// result on the UI thread.
        /// </summary>
        private void searchIpButton_Activate(object sender, EventArgs e)
        {
            Thread scanThread = new Thread(new ThreadStart(scanIps));
            scanThread.IsBackground = true;
            scanThread.Start();
        }

        void scanIps()
        {
            BindingList<string> results = new IPConnection().searchIps(ControlRoom.Properties.Settings.Default.IpSearchAddress);

            updateIps(results);
        }

        void updateIps(BindingList<string> ips)
        {
            if (InvokeRequired)
            {
                Invoke(new updateIpsDelegate(updateIps), ips);
                return;
            }

            ipAddressBox.ComboBox.DataSource = ips;

            // With no results the combo text is cleared, so no old address is left for connect.
            if (ips.Count == 0)
            {
                ipAddressBox.ComboBox.Text = "";
            }
        }

        /// <summary>
        /// Accepts the drop as Move when any dropped name contains .crp, .cmp, .cml or .txt. Data
        /// that is not a file list makes GetData return null and the foreach throw, and the empty
        /// catch turns that into a refusal.
        /// </summary>
        public void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
            try
            {
                foreach (string file in (string[])e.Data.GetData(DataFormats.FileDrop))
                {
                    if (file.Contains(".crp") || file.Contains(".cmp") || file.Contains(".cml") || file.Contains(".txt"))
                    {
                        if (e.Data.GetDataPresent(DataFormats.FileDrop))
                            e.Effect = DragDropEffects.Move;
                        break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A .crp opens as the project and ends the loop. .cmp and .txt open as CMP documents and
        /// .cml as CML. These Contains checks are case-sensitive, unlike the lower-cased
        /// command-line check.
        /// </summary>
        public void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            foreach (string file in (string[])e.Data.GetData(DataFormats.FileDrop))
            {
                if (file.Contains(".crp"))
                {
                    openFile(file);
                    break;
                }

                if (file.Contains(".cmp") || file.Contains(".txt"))
                {
                    openCMP(file);
                }
                else if (file.Contains(".cml"))
                {
                    openCML(file);
                }
            }
        }

        private void cmpOpenFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            openCMP(cmpOpenFileDialog.FileName);
        }

        public void importCmpScriptButton_Activate(object sender, EventArgs e)
        {
            // The target is the sending CMP document, or else the active tab when that is a CMP
            // document.
            if (sender.GetType() == typeof(CmpDocument))
            {
                curCmpDocument = (CmpDocument)sender;
            }
            else if (sandDockManager1.ActiveTabbedDocument.GetType() == typeof(CmpDocument))
            {
                curCmpDocument = (CmpDocument)sandDockManager1.ActiveTabbedDocument;
            }

            // An existing document is reused only if it is empty. A document with text is cleared
            // from curCmpDocument, so openCMP creates a new one. It is cleared after the dialog
            // too, so a later drop or start-up file opens a new document.
            if (curCmpDocument != null && curCmpDocument.getText() != "")
            {
                curCmpDocument = null;
            }
            
            cmpOpenFileDialog.ShowDialog();
            curCmpDocument = null;
        }

        /// <summary>
        /// Adds a blank 'Untitled' CMP document. It opens floating when a CMP document asks for it
        /// and tabbed otherwise. sender must not be null, because GetType is called on it.
        /// </summary>
        public void newCmpScriptButton_Activate(object sender, EventArgs e)
        {
            CmpDocument c = new CmpDocument(this, sandDockManager1);
            c.setName("Untitled");

            cmpCodeList.Add(c);

            if (sender.GetType() == typeof(CmpDocument))
            {
                c.OpenFloating();
            }
            else
            {
                
                c.Open();
                
			}
          
        }

       /// <summary>
       /// Copies the document's undo and redo availability to both the CMP tab buttons and the
       /// General buttons.
       /// </summary>
       public void setCMPRedoUndo(CmpDocument sender)
        {
            try
            {
                button_CMPUndo.Enabled = sender.redoundo.isundoEnabled();
                button_CMPRedo.Enabled = sender.redoundo.isredoEnabled();
                button_GeneralRedo.Enabled = sender.redoundo.isredoEnabled();
                button_GeneralUndo.Enabled = sender.redoundo.isundoEnabled();
            }
            catch
            {
                MessageBox.Show("Error: Cannot change undo/redo status. Active tabbed document does not match current changed document");

            }
        }

        /// <summary>
        /// Undo and redo cast the active tab. A non-CMP or missing tab throws, and the catch
        /// reports it.
        /// </summary>
        private void button_CMPUndo_Activate(object sender, EventArgs e)
        {
            try {
            ((CmpDocument)sandDockManager1.ActiveTabbedDocument).undoCMPText();
            }
            catch
            {
                MessageBox.Show("Cannot Undo. Active document is not type CMP.");
            }
        }

        private void button_CMPRedo_Activate(object sender, EventArgs e)
        {
            try{
            ((CmpDocument)sandDockManager1.ActiveTabbedDocument).redoCMPText();
            }
            catch
            {
                MessageBox.Show("Cannot Undo. Active document is not type CMP.");
            }
        }

        /// <summary>
        /// Export is handled by the active CML document's own handler.
        /// </summary>
        private void exportCmlFileButton_Activate(object sender, EventArgs e)
        {
            ((CmlDocument)sandDockManager1.ActiveTabbedDocument).exportCmlButtonSmall_Click(this, null);
        }

        /// <summary>
        /// Loads a file into a CMP document: the empty one chosen by
        /// importCmpScriptButton_Activate, otherwise a new one. The title is the trailing name, so
        /// 'C:\scripts\pump.cmp' gives 'pump.cmp', but 'pump (2).cmp' gives only '.cmp' because
        /// parentheses fall outside the pattern.
        /// </summary>
        public void openCMP(string filename)
        {
            string file = Regex.Match(filename, @"[0-9a-z\-_.\s]*(cml|cmp|txt)$", RegexOptions.IgnoreCase).ToString();

            CmpDocument c = curCmpDocument;

            if (c == null)
            {
                c = new CmpDocument(this, sandDockManager1);
            }

            // lastSavedFile keeps the full path, while the title keeps only the matched name.
            c.lastSavedFile = filename;
            if (!cmpCodeList.Contains(c))
            {
                cmpCodeList.Add(c);
            }

            c.setName(file);
            c.Open();

            // The text is set after Open. StreamReader reads UTF-8 by default and switches
            // encoding if it finds a byte-order mark.
            using (TextReader tr = new StreamReader(filename))
            {
                c.setText(tr.ReadToEnd());
            }

        }

        private void button_CMLUndo_Activate(object sender, EventArgs e)
        {
            try { 
            ((CmlDocument)sandDockManager1.ActiveTabbedDocument).undoCMLText();
            }
            catch
            {
                MessageBox.Show("Cannot Undo. Active document is not type CML.");
            }


        }

        private void button_CMLRedo_Activate(object sender, EventArgs e)
        {
            try{
                ((CmlDocument)sandDockManager1.ActiveTabbedDocument).redoCMLText();
            }
            catch
                {
                MessageBox.Show("Cannot Undo. Active document is not type CML.");
            }
        }

        private void exportCmpFileButton_Activate(object sender, EventArgs e)
        {
            ((CmpDocument)sandDockManager1.ActiveTabbedDocument).exportButton_Click(this, null);
        }

        private void cmlOpenFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            openCML(cmlOpenFileDialog.FileName);
        }

        /// <summary>
        /// Same steps as openCMP, for CML documents, using curCmlDocument as the reuse target.
        /// </summary>
        public void openCML(string filename)
        {
            string file = Regex.Match(filename, @"[0-9a-z\-_.\s]*(cml|cmp|txt)$", RegexOptions.IgnoreCase).ToString();

            CmlDocument c = curCmlDocument;

            if (c == null)
            {
                c = new CmlDocument(this, sandDockManager1);
            }

            c.lastSavedFile = filename;
            if (!cmlCodeList.Contains(c))
            {
                cmlCodeList.Add(c);
            }

            c.setName(file);
            c.Open();

            using (TextReader tr = new StreamReader(filename))
            {
                c.setText(tr.ReadToEnd());
            }

        }

        /// <summary>
        /// Copies the CML document's undo and redo availability to the CML tab buttons and the
        /// General buttons.
        /// </summary>
        public void setCMLRedoUndo(CmlDocument sender)
        {

            button_CMLUndo.Enabled = sender.redoundo.isundoEnabled();
            button_CMLRedo.Enabled = sender.redoundo.isredoEnabled();
            button_GeneralRedo.Enabled = sender.redoundo.isredoEnabled();
            button_GeneralUndo.Enabled = sender.redoundo.isundoEnabled();
        
        }

        /// <summary>
        /// Same reuse rule as the CMP import: only an empty target document is filled, and
        /// curCmlDocument is cleared after the dialog.
        /// </summary>
        public void importCmlScriptButton_Activate(object sender, EventArgs e)
        {
            if (sender.GetType() == typeof(CmlDocument))
            {
                curCmlDocument = (CmlDocument)sender;
            }
            else if (typeof(CmlDocument) == sandDockManager1.ActiveTabbedDocument.GetType())
            {
                curCmlDocument = (CmlDocument)sandDockManager1.ActiveTabbedDocument;
            }

            if (curCmlDocument != null && curCmlDocument.getText() != "")
            {
                curCmlDocument = null;
            }

            
            cmlOpenFileDialog.ShowDialog();
            curCmlDocument = null;
        }

        /// <summary>
        /// Adds a blank CML document, floating when the sender is a CmlDocument and tabbed
        /// otherwise. The first time a document container exists, it is stored in docContainer.
        /// </summary>
        public void newCmlScriptButton_Activate(object sender, EventArgs e)
        {
            CmlDocument c = new CmlDocument(this, sandDockManager1);
            c.setName("Untitled");
            TD.SandDock.DocumentContainer d = c.Manager.DocumentContainer;

            cmlCodeList.Add(c);

            if (sender.GetType() == typeof(CmlDocument))
            {
                c.OpenFloating();
            }
            else if (sender.GetType() == typeof(Divelements.SandRibbon.Button))
            { 
                c.Open();
            }
            else
            {
                c.Open();
            }

            if (sandDockManager1.DocumentContainer != null && docContainer == null)
            {
                docContainer = sandDockManager1.DocumentContainer;
            }

        }

        private void ribbonTab_Windows_Paint(object sender, PaintEventArgs e)
        {
            updateViewButtons();
        }

        /// <summary>
        /// Goes to the CML handler when the active tab is CML and to the CMP handler for any other
        /// tab; the CMP handler's catch reports a tab that is not CMP.
        /// </summary>
        private void button_GeneralUndo_Activate(object sender, EventArgs e)
        {
            //UNDO/REDO Code
            //Check if the sender is a CML Document OR CMP Document
            if (sandDockManager1.ActiveTabbedDocument.GetType() == typeof(CmlDocument))
            {
                //Execute the CML Undo command
                button_CMLUndo_Activate(sender, e);
            }
            else
            {
                //Execute the CMP Undo command
                button_CMPUndo_Activate(sender, e);
            }
        }

        private void button_GeneralRedo_Activate(object sender, EventArgs e)
        {
            //UNDO/REDO Code
            //Check if the sender is a CML Document OR CMP Document
            if (sandDockManager1.ActiveTabbedDocument.GetType() == typeof(CmlDocument))
            {
                //Execute the CML Redo command
                button_CMLRedo_Activate(sender, e);
            }
            else
            {
                //Execute the CMP Redo command
                button_CMPRedo_Activate(sender, e);
            }
        }

        /// <summary>
        /// Both motor type boxes raise this. It stores the chosen value on the active CMP document
        /// and syncs both boxes again. If the active tab is not CMP, the cast throws and the change
        /// is ignored.
        /// </summary>
        private void ribbonGeneralComboBox_MotorType_SelectedItemChanged(object sender, EventArgs e)
        {
            try
            {
                CmpDocument c = (CmpDocument)sandDockManager1.ActiveTabbedDocument;
                Divelements.SandRibbon.ComboBox m = (Divelements.SandRibbon.ComboBox)sender;
                
                c.setComboTypeValue(m.Value);
                SetMotorTypeComboBoxes(c);
            }
            catch
            {

            }
        }
       

        //Sends the motor type of the given CMP document to both motor type ribbon combo boxes.
        void SetMotorTypeComboBoxes(CmpDocument cmpD) 
        {
            // The handler is detached while the selection is set, so setting SelectedItem here
            // does not re-enter the change handler and loop.
            ribbonGeneralComboBox_MotorType.SelectedItemChanged -= ribbonGeneralComboBox_MotorType_SelectedItemChanged;
            ribbonCMPComboBox_MotorType.SelectedItemChanged -= ribbonGeneralComboBox_MotorType_SelectedItemChanged;

            // CMType 1 maps to item 0 (CM1). Any other value maps to item 1 (CM2), the same split
            // compile() uses. This relies on the item order added in MainForm_Load.
            if (cmpD.CMType == 1)
            {
                ribbonGeneralComboBox_MotorType.SelectedItem = ribbonGeneralComboBox_MotorType.Items[0];
                ribbonCMPComboBox_MotorType.SelectedItem = ribbonCMPComboBox_MotorType.Items[0];
            }
            else
            {
                ribbonGeneralComboBox_MotorType.SelectedItem = ribbonGeneralComboBox_MotorType.Items[1];
                ribbonCMPComboBox_MotorType.SelectedItem = ribbonCMPComboBox_MotorType.Items[1];
            }

            ribbonGeneralComboBox_MotorType.SelectedItemChanged += ribbonGeneralComboBox_MotorType_SelectedItemChanged;
            ribbonCMPComboBox_MotorType.SelectedItemChanged += ribbonGeneralComboBox_MotorType_SelectedItemChanged;
                
           

        }
        //end method SetMotorTypeComboBoxes.


        private void cmlSizePlusButton_Activate(object sender, EventArgs e)
        {
            // Grows the active CML editor font by one point and keeps the font name. This Font
            // constructor also resets the style to regular.
            CmlDocument c = (CmlDocument) sandDockManager1.ActiveTabbedDocument;
            c.getCodeBox().Font = new Font(c.getCodeBox().Font.Name, c.getCodeBox().Font.Size + 1.0F);
        }

        private void cmlSizeMinusButton_Activate(object sender, EventArgs e)
        {
            CmlDocument c = (CmlDocument)sandDockManager1.ActiveTabbedDocument;
            // The size stops at 1: new Font throws ArgumentException for a size of zero or less.
            c.getCodeBox().Font = new Font(c.getCodeBox().Font.Name, Math.Max(1.0F, c.getCodeBox().Font.Size - 1.0F));
        }


        private void cmpPlusSizeButton_Activate(object sender, EventArgs e)
        {
            // Grows the active CMP editor font by one point, the same way as for CML.
            CmpDocument c = (CmpDocument)sandDockManager1.ActiveTabbedDocument;
            c.getCodeBox().Font = new Font(c.getCodeBox().Font.Name, c.getCodeBox().Font.Size + 1.0F);
        }

        private void cmpMinusSizeButton_Activate(object sender, EventArgs e)
        {
            CmpDocument c = (CmpDocument)sandDockManager1.ActiveTabbedDocument;
            // The size stops at 1, as for CML documents.
            c.getCodeBox().Font = new Font(c.getCodeBox().Font.Name, Math.Max(1.0F, c.getCodeBox().Font.Size - 1.0F));
        }

        /// <summary>
        /// Public to allow for keyPress event handlers
        /// </summary>
        public void increaseCmpSize()
        {
            cmpPlusSizeButton_Activate(this, null);
        }

        /// <summary>
        /// Public to allow for keyPress event handlers
        /// </summary>
        public void decreaseCmpSize()
        {
            cmpMinusSizeButton_Activate(this, null);
        }

        /// <summary>
        /// Public to allow for keyPress event handlers
        /// </summary>
        public void increaseCmlSize()
        {
            cmlSizePlusButton_Activate(this, null);
        }

        /// <summary>
        /// Public to allow for keyPress event handlers
        /// </summary>
        public void decreaseCmlSize()
        {
            cmlSizeMinusButton_Activate(this, null);
        }


        /// <summary>
        /// Opens the device's web page in the built-in browser window, using the same
        /// leading-address rule as connectIpButton_Activate.
        /// </summary>
        private void configureLink_Activate(object sender, EventArgs e)
        {
            if (Regex.IsMatch(getIp(), @"^[0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}"))
                {
                    string ip = Regex.Match(getIp(), @"^[0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}").ToString();

                    browserWindow.openURL("http://" + ip);
                }
        }

        /// <summary>
        /// Flushes buffered data, then moves the terminal subscription between dataReady and
        /// rawDataReady so exactly one of them feeds it.
        /// </summary>
        private void rawModeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            rawMode = rawModeCheckBox.Checked;

            if (motorCom != null)
            {
                motorCom.flushBuffer();

                if (rawMode)
                {
                    motorCom.dataReady -= terminalWindow.dataReceived;
                    motorCom.rawDataReady += terminalWindow.dataReceived;
                }
                else
                {
                    motorCom.rawDataReady -= terminalWindow.dataReceived;
                    motorCom.dataReady += terminalWindow.dataReceived;
                }
            }
            return;
        }

        private void button_Identify_Activate(object sender, EventArgs e)
        {
            // Identification runs on a background thread, so the form stays responsive while the
            // motor is queried.
            Thread t = new Thread(new ThreadStart(identifyMotor));
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Detaches handlers, asks the Identifier about the motor with the selected ID (getId reads
        /// it on the UI thread), shows the result and reattaches the handlers.
        /// </summary>
        void identifyMotor()
        {
            removeDataEvents();
            Identifier ident = new Identifier();
            MotorId results = ident.identify(int.Parse(getId()), motorCom);
            updateMotorInfo(results);
            setDataEvents();
        }

        /// <summary>
        /// A non-empty PartNumber is shown as the model; otherwise the text of the model value is
        /// used.
        /// </summary>
        void updateMotorInfo(MotorId motorId)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new updateMotorInfoDelegate(updateMotorInfo), new object[] { motorId });
                return;
            }

            if (motorId.PartNumber != "")
            {
                setModel(motorId.PartNumber);
            }
            else
            {
                setModel(motorId.model.ToString());
            }
            setFirmware(motorId.firmware.ToString());
            
        }

        private void preferencesMenuItem_Activate(object sender, EventArgs e)
        {
            // The preferences window is created on first use and reused afterwards.
            if (preferencesWindow == null)
            {
                preferencesWindow = new PreferencesWindow(this);
            }

            preferencesWindow.StartPosition = FormStartPosition.CenterParent;
            preferencesWindow.ShowDialog();
        }

        /// <summary>
        /// Changes the delay only on the current motorCom. The next connection object takes its
        /// delay from settings instead.
        /// </summary>
        public void setSendDelay(int delayMs)
        {
            motorCom.sendDelay = delayMs;
        }

        private void galleryButton_generateTestFiles_Activate(object sender, EventArgs e)
        {
            ((CmlDocument)sandDockManager1.ActiveTabbedDocument).button_GenerateTestFiles_Activate(this, null);
        }

        private void button_GenerateTesterFiles_Activate(object sender, EventArgs e)
        {
            
            ((CmlDocument)sandDockManager1.ActiveTabbedDocument).button_GenerateTestFiles_Activate(this, null);
        }

        /// <summary>
        /// Reads K37 from the list and the target RPM as an integer. Any parse failure, including
        /// an empty selection, leaves the S-Value label unchanged.
        /// </summary>
        private void button_CalculateRPM_Activate(object sender, EventArgs e)
        {
            try
            {
                int motorMaxSpeed = int.Parse((string)this.windowsComboBox_K37.ComboBox.SelectedItem);
                double targetRPM = int.Parse(this.windowsComboBox_TargetRPM.ComboBox.Text);

                this.label_SValue.Text = "S-Value: " + ObsaTia.Utility.calculateNecessarySpeed(motorMaxSpeed, targetRPM);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Opens the floating telnet window and a new raw IP connection to port 9999 at the leading
        /// address. Its raw data goes straight to that window, separate from motorCom.
        /// </summary>
        private void hyperlink_Telnet_Activate(object sender, EventArgs e)
        {
            if (Regex.IsMatch(getIp(), @"^[0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}"))
            {

                string ip = Regex.Match(getIp(), @"^[0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}.[0-9]{1,3}").ToString();
                telnetWindow.Text = "Telnet Setup";
                telnetWindow.parent = this;
                telnetWindow.Manager = this.sandDockManager1;
                telnetWindow.OpenFloating();
                IPConnection i = new IPConnection();
                i.rawDataReady += new EventHandler<MessageEventArgs>(telnetWindow.dataReceived);
                i.connectWithPort(ip, 9999);
            }


        }

        /// <summary>
        /// Builds every port and baud pair from the two boxes, so 2 ports and 7 rates give 14
        /// pairs. It searches them on a worker with a new ComPortConnection in motorCom; cancelling
        /// the dialog closes that connection, and no handlers are attached to it here.
        /// </summary>
        private void button_FindBaud_Activate(object sender, EventArgs e)
        {
            List<ComBaud> combauds = new List<ComBaud>();
           
                foreach (string com in this.comPortBox.ComboBox.Items)
                {
                    foreach (string baud in this.baudRateBox.ComboBox.Items)
                    {
                        combauds.Add(new ComBaud(com, int.Parse(baud)));
                    }
                }

                if (combauds.Count > 0)
                {
                    
                    motorCom = new ComPortConnection();

                    Thread t = new Thread(new ParameterizedThreadStart(findMotor));
                    t.IsBackground = true;
                    t.Start(combauds);

                    if (progressWindow.ShowDialog("Motor Search", "Searching available COMs...", t) == DialogResult.Cancel)
                    {
                        motorCom.close();
                    }
                }
                else
                {
                    messageWindow.ShowDialog("Error","No COM ports detected.");
                }
        }

        /// <summary>
        /// Turns the pairs back into distinct ports and rates in the order first seen. It then
        /// closes the progress window and reports the found entries joined by ' , '. A search that
        /// throws counts as no motor found.
        /// </summary>
        private void findMotor(Object comBauds)
        {
            List<string> coms = new List<string>();
            List<int> bauds = new List<int>();

            foreach (ComBaud cb in (List<ComBaud>)comBauds)
            {
                if (!coms.Contains(cb.com))
                {
                    coms.Add(cb.com);
                }

                if (!bauds.Contains(cb.baud))
                {
                    bauds.Add(cb.baud);
                }
            }
            List<ComBaud> results = new List<ComBaud>();

            try
            {
                results = ((ComPortConnection)motorCom).findMotors(coms, bauds);
            }
            catch
            {
                
            }

                progressWindow.Close();
                if (results.Count > 0)
                {
                    string msg = "Motor(s) found: ";

                    for (int i = 0; i < results.Count; i++)
                    {
                        msg += results[i];
                        if (i < results.Count - 1)
                            msg += " , ";
                    }

                    showMessageWindow("Motor Search",msg);
                }
                else
                {
                    showMessageWindow("Motor Search","No motor found.");
                }
            
        }

        /// <summary>
        /// Shows the message window from any thread by re-entering on the UI thread.
        /// </summary>
        void showMessageWindow(string header, string message)
        {
            if (InvokeRequired)
            {
                Invoke(new showMessageWindowDelegate(showMessageWindow),new object[]{header , message});
                return;
            }

            messageWindow.StartPosition = FormStartPosition.CenterParent;
            messageWindow.ShowDialog(header, message);
        }

        private void button_ModbusWindow_Activate(object sender, EventArgs e)
        {
            // Toggles the floating Modbus window and its Windows-tab check mark.
            if (modbusWindow.IsOpen)
            {
                modbusWindow.Close();
                this.button_ModbusWindow.Checked = false;

            }
            else
            {
                modbusWindow.OpenFloating();
                modbusWindow.open();
                this.button_ModbusWindow.Checked = true;
            }
        }

    /// <summary>
    /// M1 to M3 act as radio buttons. Checking one sets motorNum and unchecks the others, and
    /// unchecking the current one checks it again. Example: checking M2 sets motorNum to 2, and the
    /// resulting M1 event sees motorNum 2 and leaves M1 unchecked.
    /// </summary>
    private void checkBox_M1_CheckedChanged(object sender, EventArgs e)
    {
            //sets motor # variable, index tells which motor we're using in IPConnection.cs
            if (checkBox_M1.Checked)
            {
                motorNum = 1;
                this.checkBox_M2.Checked = false;
                this.checkBox_M3.Checked = false;
                
            }
            if (motorNum == 1 && !checkBox_M1.Checked)
            {
                checkBox_M1.Checked = true;
            }
    }

        /// <summary>
        /// Same radio rule for slot 2.
        /// </summary>
        private void checkBox_M2_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_M2.Checked)
            {
                motorNum = 2;
                this.checkBox_M1.Checked = false;
                this.checkBox_M3.Checked = false;
                
            }
            if (motorNum == 2 && !checkBox_M2.Checked)
            {
                checkBox_M2.Checked = true;
            }
        }

        /// <summary>
        /// Same radio rule for slot 3.
        /// </summary>
        private void checkBox_M3_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox_M3.Checked)
            {
                motorNum = 3;
                this.checkBox_M1.Checked = false;
                this.checkBox_M2.Checked = false;

            }
            if (motorNum == 3 && !checkBox_M3.Checked)
            {
                checkBox_M3.Checked = true;
            }
        }

        private void ipAddressBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            checkIPMotorOptions();
        }

        /// <summary>
        /// Enables all three slot boxes, whatever address is selected.
        /// </summary>
        private void checkIPMotorOptions()
        {
            checkBox_M1.Enabled = true;
            checkBox_M2.Enabled = true;
            checkBox_M3.Enabled = true;
        }

        public bool isModbusEnabled()
        {
            return checkBox_ModbusMode.Checked;
        }

        /// <summary>
        /// Delegate types for Control.Invoke, each with the signature of the method that re-enters
        /// itself on the UI thread.
        /// </summary>
        private delegate void reloadSettingsDelegate();

        private delegate void openFileDelegate(string filename);

        private delegate void dataReceivedDelegate(object sender, MessageEventArgs e);

        private delegate void removePortDelegate(string s);

        private delegate void addPortDelegate(string s);

        private delegate void addIpDelegate(string ip, string mac);

        private delegate string getIdDelegate();

        private delegate void parseBufferDelegate();

        private delegate void setNumberOfMotorsDelegate(int num);

        private delegate void generateCmlDelegate(object sender, EventArgs e);

        private delegate void comsUpdateDelegate(object sender, ComUpdateEventArgs e);

        private delegate void setDocTextDelegate(CmpDocument cmpDocument, String s);

        private delegate void showMessageBoxDelegate(string message , string title, MessageBoxButtons mb);

        private delegate void showMessageWindowDelegate(string header, string message);

        private delegate void closeActiveDocumentDelegate();

        private delegate void updateIpsDelegate(BindingList<string> ips);

        private delegate void updateMotorInfoDelegate(MotorId motorId);

        /// <summary>
        /// Disposes the designer component container, which owns the ribbon manager, context menu
        /// and image list, then the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private Divelements.SandRibbon.RibbonManager ribbonManager1;
        private Divelements.SandRibbon.Ribbon ribbon1;
        private Divelements.SandRibbon.RibbonTab HomeTab;
        private Divelements.SandRibbon.StatusBar statusBar1;
        private Divelements.SandRibbon.RibbonTab CmlTab;
        private TD.SandDock.SandDockManager sandDockManager1;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk3;
        private Divelements.SandRibbon.Button button_newCmlScriptButton;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk4;
        private Divelements.SandRibbon.Button button_newCmpScriptButton;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk5;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk8;
        private Divelements.SandRibbon.Button viewButton;
        private Divelements.SandRibbon.Popup viewPopup;
        private Divelements.SandRibbon.RibbonTab ConnectionTab;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk7;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk9;
        private Divelements.SandRibbon.RibbonTab MotorTab;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk11;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk12;
        private Divelements.SandRibbon.Label label_Model;
        private Divelements.SandRibbon.Label label_Firmware;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk13;
        private Divelements.SandRibbon.Button generateCmlButton;
        private Divelements.SandRibbon.Label connectionStatusLabel;
        private Divelements.SandRibbon.WindowsComboBox ipAddressBox;
        private Divelements.SandRibbon.WindowsComboBox motorIdBox;
        private System.Windows.Forms.OpenFileDialog projectOpenFileDialog;
        private System.Windows.Forms.OpenFileDialog cmlOpenFileDialog;
        private System.Windows.Forms.OpenFileDialog cmpOpenFileDialog;
        private System.Windows.Forms.SaveFileDialog projectSaveFileDialog;
        private Divelements.SandRibbon.Label modelBox;
        private Divelements.SandRibbon.Label firmwareBox;
        private Divelements.SandRibbon.RibbonTab terminalTab;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk14;
        private Divelements.SandRibbon.Button button_TerminalSize;
        private Divelements.SandRibbon.Popup terminalSizePopup;
        private Divelements.SandRibbon.MenuItem smallTerminalTextButton;
        private Divelements.SandRibbon.MenuItem mediumTerminalTextButton;
        private Divelements.SandRibbon.MenuItem largeTerminalTextButton;
        private Divelements.SandRibbon.Button button_TerminalClear;
        private Divelements.SandRibbon.Button button_TerminalExport;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk15;
        private Divelements.SandRibbon.Button resetMotorButton;
        private Divelements.SandRibbon.RibbonChunk connectIpChunk;
        private Divelements.SandRibbon.Button connectIpButton;
        private Divelements.SandRibbon.ApplicationMenu applicationMenu_Button;
        private Divelements.SandRibbon.MainMenuItem saveProjectMenuItem;
        private Divelements.SandRibbon.MainMenuItem saveProjectAsMenuItem;
        private Divelements.SandRibbon.MainMenuItem newProjectMenuItem;
        private Divelements.SandRibbon.MainMenuItem openProjectMenuItem;
        private Divelements.SandRibbon.MainMenuItem exitMenuItem;
        private Divelements.SandRibbon.RibbonTab cmpTab;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk16;
        private Divelements.SandRibbon.Button compileButton;
        private Divelements.SandRibbon.Button compileAndSendButton;
        private Divelements.SandRibbon.RibbonChunk cmpDynamicFileChunk;
        private Divelements.SandRibbon.Button exportCmpFileButton;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk18;
        private Divelements.SandRibbon.RibbonChunk connectComChunk;
        private Divelements.SandRibbon.Button connectComButton;
        private Divelements.SandRibbon.Hyperlink hyperlink_Vendor;
        private Divelements.SandRibbon.Button dynamicNewCMPButton;
        private Divelements.SandRibbon.Button dynamicImportCMPButton;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private Divelements.SandRibbon.Button searchIpButton;
        private Divelements.SandRibbon.MenuItem menuItem1;
        private Divelements.SandRibbon.MenuItem menuItem2;
        private Divelements.SandRibbon.MenuItem menuItem3;
        private Divelements.SandRibbon.MenuItem menuItem4;
        private System.Windows.Forms.ImageList imageList1;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk1;
        private Divelements.SandRibbon.Button button3;
        private Divelements.SandRibbon.Popup popup1;
        private Divelements.SandRibbon.MenuItem menuItem5;
        private Divelements.SandRibbon.MenuItem menuItem6;
        private Divelements.SandRibbon.MenuItem menuItem7;
        private Divelements.SandRibbon.Button button_CMLUndo;
        private Divelements.SandRibbon.Button button_CMLRedo;
        private Divelements.SandRibbon.Button button_CMPUndo;
        private Divelements.SandRibbon.Button button_CMPRedo;
        private Divelements.SandRibbon.RibbonTab ribbonTab_Windows;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk_Windows;
        private Divelements.SandRibbon.Button button_WindowTerminal;
        private Divelements.SandRibbon.Button button_WindowGraph;
        private Divelements.SandRibbon.Button button_WindowControl;
        private Divelements.SandRibbon.QuickAccessToolBar quickAccessToolBar1;
        private Divelements.SandRibbon.Button button_quickNewDocument;
        private Divelements.SandRibbon.Button button_quickSaveDocument;
        private Divelements.SandRibbon.Popup popup2;
        private Divelements.SandRibbon.Gallery gallery1;
        private Divelements.SandRibbon.GalleryButton galleryButton_ImportCML;
        private Divelements.SandRibbon.GalleryButton galleryButton_ExportCML;
        private Divelements.SandRibbon.GalleryButton galleryButton_CMLExport;
        private Divelements.SandRibbon.GalleryButton galleryButton_CMLNew;
        private Divelements.SandRibbon.Button button_GeneralUndo;
        private Divelements.SandRibbon.Button button_GeneralRedo;
        private Divelements.SandRibbon.Separator separator1;
        private Divelements.SandRibbon.Button button_GeneralCMLUpload;
        private Divelements.SandRibbon.Popup popup4;
        private Divelements.SandRibbon.Gallery gallery2;
        private Divelements.SandRibbon.GalleryButton galleryButton_NewCMP;
        private Divelements.SandRibbon.GalleryButton galleryButton_ImportCMP;
        private Divelements.SandRibbon.GalleryButton galleryButton_ExportCMP;
        private Divelements.SandRibbon.Separator separator2;
        private Divelements.SandRibbon.Button button_GeneralCompile;
        private Divelements.SandRibbon.Button button_GeneralCompileSend;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk_Terminal;
        private Divelements.SandRibbon.Button button_GeneralTerminalClear;
        private Divelements.SandRibbon.Button button_GeneralShowTerminal;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk2;
        private Divelements.SandRibbon.Button button_newCML;
        private Divelements.SandRibbon.Button button_ImportCML;
        private Divelements.SandRibbon.Button button_ExportCML;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk6;
        private Divelements.SandRibbon.Button button_CMLUpload;
        /// <summary>
        /// The two motor type boxes share one change handler and always show the same selection.
        /// </summary>
        private Divelements.SandRibbon.ComboBox ribbonGeneralComboBox_MotorType;
        private Divelements.SandRibbon.ComboBox ribbonCMPComboBox_MotorType;
        private Divelements.SandRibbon.Gallery gallery3;
        private Divelements.SandRibbon.GalleryButton galleryButton_WindowsTerminal;
        private Divelements.SandRibbon.GalleryButton galleryButton_WindowsGraph;
        private Divelements.SandRibbon.GalleryButton galleryButton_WindowsControl;
        private Divelements.SandRibbon.ButtonGroup buttonGroup1;
        private Divelements.SandRibbon.Button cmlSizeMinusButton;
        private Divelements.SandRibbon.Button cmlSizePlusButton;
        private Divelements.SandRibbon.Label label_CmlTextSize;
        private Divelements.SandRibbon.ButtonGroup buttonGroup2;
        private Divelements.SandRibbon.Button cmpMinusSizeButton;
        private Divelements.SandRibbon.Button cmpPlusSizeButton;
        private Divelements.SandRibbon.Label label_CmpTextSize;
        private Divelements.SandRibbon.Hyperlink configureLink;
        private Divelements.SandRibbon.Hyperlink hyperlink_Telnet;
        private Divelements.SandRibbon.CheckBox rawModeCheckBox;
        private Divelements.SandRibbon.CheckBox cmlWarningCheckBox;
        private Divelements.SandRibbon.CheckBox verifyCheckBox;
        private Divelements.SandRibbon.Button button_Identify;
        private Divelements.SandRibbon.MainMenuItem preferencesMenuItem;
        private Divelements.SandRibbon.GalleryButton galleryButton_exportTesterFiles;
        private Divelements.SandRibbon.Button button_GenerateTesterFiles;
        private Divelements.SandRibbon.RibbonTab ribbonTab_TargetRPM;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk10;
        private Divelements.SandRibbon.Button button_CalculateRPM;
        private Divelements.SandRibbon.Label label_SValue;
        private Divelements.SandRibbon.WindowsComboBox windowsComboBox_K37;
        private Divelements.SandRibbon.WindowsComboBox windowsComboBox_TargetRPM;
        private Divelements.SandRibbon.WindowsComboBox comPortBox;
        private Divelements.SandRibbon.WindowsComboBox baudRateBox;
        private Divelements.SandRibbon.Button button_FindBaud;
        private Divelements.SandRibbon.Button button_ModbusWindow;
        private Divelements.SandRibbon.RibbonChunk ribbonChunk17;
        private Divelements.SandRibbon.CheckBox checkBox_ModbusMode;
        private Divelements.SandRibbon.Separator separator3;
        /// <summary>
        /// Slot boxes M1 to M3 pick the TCP port offset and are locked while a TCP connection is
        /// open.
        /// </summary>
        private Divelements.SandRibbon.CheckBox checkBox_M1;
        private Divelements.SandRibbon.CheckBox checkBox_M2;
        private Divelements.SandRibbon.CheckBox checkBox_M3;

        /// <summary>
        /// Builds the ribbon, status bar and dialogs and wires the handlers. The editing context
        /// keys CML, TERMINAL and CMP set here are the strings
        /// sandDockManager1_DockControlActivated switches to, and tabs with a matching
        /// EditingContextReference show only in that context. Several buttons share one handler;
        /// for example, three New CML buttons all call newCmlScriptButton_Activate.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Divelements.SandRibbon.StatusBarStrip statusBarStrip3 = new Divelements.SandRibbon.StatusBarStrip();
            Divelements.SandRibbon.StripLayout stripLayout3 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout4 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout5 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.Menu menu1 = new Divelements.SandRibbon.Menu();
            Divelements.SandRibbon.Menu menu2 = new Divelements.SandRibbon.Menu();
            Divelements.SandRibbon.StripLayout stripLayout6 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout7 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout8 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout9 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout10 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout11 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout12 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout13 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout14 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout15 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout16 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout17 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.StripLayout stripLayout18 = new Divelements.SandRibbon.StripLayout();
            Divelements.SandRibbon.Rendering.RibbonRenderer ribbonRenderer1 = new Divelements.SandRibbon.Rendering.RibbonRenderer();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.connectionStatusLabel = new Divelements.SandRibbon.Label();
            this.hyperlink_Vendor = new Divelements.SandRibbon.Hyperlink();
            this.label_Model = new Divelements.SandRibbon.Label();
            this.modelBox = new Divelements.SandRibbon.Label();
            this.label_Firmware = new Divelements.SandRibbon.Label();
            this.firmwareBox = new Divelements.SandRibbon.Label();
            this.smallTerminalTextButton = new Divelements.SandRibbon.MenuItem();
            this.mediumTerminalTextButton = new Divelements.SandRibbon.MenuItem();
            this.largeTerminalTextButton = new Divelements.SandRibbon.MenuItem();
            this.menuItem5 = new Divelements.SandRibbon.MenuItem();
            this.menuItem6 = new Divelements.SandRibbon.MenuItem();
            this.menuItem7 = new Divelements.SandRibbon.MenuItem();
            this.buttonGroup1 = new Divelements.SandRibbon.ButtonGroup();
            this.cmlSizeMinusButton = new Divelements.SandRibbon.Button();
            this.cmlSizePlusButton = new Divelements.SandRibbon.Button();
            this.label_CmlTextSize = new Divelements.SandRibbon.Label();
            this.buttonGroup2 = new Divelements.SandRibbon.ButtonGroup();
            this.cmpMinusSizeButton = new Divelements.SandRibbon.Button();
            this.cmpPlusSizeButton = new Divelements.SandRibbon.Button();
            this.label_CmpTextSize = new Divelements.SandRibbon.Label();
            this.ipAddressBox = new Divelements.SandRibbon.WindowsComboBox();
            this.configureLink = new Divelements.SandRibbon.Hyperlink();
            this.hyperlink_Telnet = new Divelements.SandRibbon.Hyperlink();
            this.separator3 = new Divelements.SandRibbon.Separator();
            this.cmlWarningCheckBox = new Divelements.SandRibbon.CheckBox();
            this.verifyCheckBox = new Divelements.SandRibbon.CheckBox();
            this.windowsComboBox_K37 = new Divelements.SandRibbon.WindowsComboBox();
            this.windowsComboBox_TargetRPM = new Divelements.SandRibbon.WindowsComboBox();
            this.button_CalculateRPM = new Divelements.SandRibbon.Button();
            this.label_SValue = new Divelements.SandRibbon.Label();
            this.comPortBox = new Divelements.SandRibbon.WindowsComboBox();
            this.baudRateBox = new Divelements.SandRibbon.WindowsComboBox();
            this.button_FindBaud = new Divelements.SandRibbon.Button();
            this.connectIpButton = new Divelements.SandRibbon.Button();
            this.checkBox_M1 = new Divelements.SandRibbon.CheckBox();
            this.checkBox_M2 = new Divelements.SandRibbon.CheckBox();
            this.checkBox_M3 = new Divelements.SandRibbon.CheckBox();
            this.ribbonManager1 = new Divelements.SandRibbon.RibbonManager(this.components);
            this.statusBar1 = new Divelements.SandRibbon.StatusBar();
            this.sandDockManager1 = new TD.SandDock.SandDockManager();
            this.ribbon1 = new Divelements.SandRibbon.Ribbon();
            this.applicationMenu_Button = new Divelements.SandRibbon.ApplicationMenu();
            this.newProjectMenuItem = new Divelements.SandRibbon.MainMenuItem();
            this.openProjectMenuItem = new Divelements.SandRibbon.MainMenuItem();
            this.saveProjectMenuItem = new Divelements.SandRibbon.MainMenuItem();
            this.saveProjectAsMenuItem = new Divelements.SandRibbon.MainMenuItem();
            this.preferencesMenuItem = new Divelements.SandRibbon.MainMenuItem();
            this.exitMenuItem = new Divelements.SandRibbon.MainMenuItem();
            this.HomeTab = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk_Terminal = new Divelements.SandRibbon.RibbonChunk();
            this.button_GeneralTerminalClear = new Divelements.SandRibbon.Button();
            this.button_GeneralShowTerminal = new Divelements.SandRibbon.Button();
            this.ribbonChunk3 = new Divelements.SandRibbon.RibbonChunk();
            this.button_newCmlScriptButton = new Divelements.SandRibbon.Button();
            this.popup2 = new Divelements.SandRibbon.Popup();
            this.gallery1 = new Divelements.SandRibbon.Gallery();
            this.galleryButton_CMLNew = new Divelements.SandRibbon.GalleryButton();
            this.galleryButton_ImportCML = new Divelements.SandRibbon.GalleryButton();
            this.galleryButton_ExportCML = new Divelements.SandRibbon.GalleryButton();
            this.galleryButton_CMLExport = new Divelements.SandRibbon.GalleryButton();
            this.galleryButton_exportTesterFiles = new Divelements.SandRibbon.GalleryButton();
            this.separator1 = new Divelements.SandRibbon.Separator();
            this.button_GeneralCMLUpload = new Divelements.SandRibbon.Button();
            this.ribbonChunk4 = new Divelements.SandRibbon.RibbonChunk();
            this.button_newCmpScriptButton = new Divelements.SandRibbon.Button();
            this.popup4 = new Divelements.SandRibbon.Popup();
            this.gallery2 = new Divelements.SandRibbon.Gallery();
            this.galleryButton_NewCMP = new Divelements.SandRibbon.GalleryButton();
            this.galleryButton_ImportCMP = new Divelements.SandRibbon.GalleryButton();
            this.galleryButton_ExportCMP = new Divelements.SandRibbon.GalleryButton();
            this.separator2 = new Divelements.SandRibbon.Separator();
            this.button_GeneralCompile = new Divelements.SandRibbon.Button();
            this.button_GeneralCompileSend = new Divelements.SandRibbon.Button();
            this.ribbonGeneralComboBox_MotorType = new Divelements.SandRibbon.ComboBox();
            this.ribbonChunk8 = new Divelements.SandRibbon.RibbonChunk();
            this.button_GeneralUndo = new Divelements.SandRibbon.Button();
            this.button_GeneralRedo = new Divelements.SandRibbon.Button();
            this.viewButton = new Divelements.SandRibbon.Button();
            this.viewPopup = new Divelements.SandRibbon.Popup();
            this.gallery3 = new Divelements.SandRibbon.Gallery();
            this.galleryButton_WindowsTerminal = new Divelements.SandRibbon.GalleryButton();
            this.galleryButton_WindowsGraph = new Divelements.SandRibbon.GalleryButton();
            this.galleryButton_WindowsControl = new Divelements.SandRibbon.GalleryButton();
            this.CmlTab = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk2 = new Divelements.SandRibbon.RibbonChunk();
            this.button_newCML = new Divelements.SandRibbon.Button();
            this.button_ImportCML = new Divelements.SandRibbon.Button();
            this.button_ExportCML = new Divelements.SandRibbon.Button();
            this.button_GenerateTesterFiles = new Divelements.SandRibbon.Button();
            this.ribbonChunk6 = new Divelements.SandRibbon.RibbonChunk();
            this.button_CMLUpload = new Divelements.SandRibbon.Button();
            this.ribbonChunk5 = new Divelements.SandRibbon.RibbonChunk();
            this.button_CMLUndo = new Divelements.SandRibbon.Button();
            this.button_CMLRedo = new Divelements.SandRibbon.Button();
            this.ConnectionTab = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk7 = new Divelements.SandRibbon.RibbonChunk();
            this.connectComChunk = new Divelements.SandRibbon.RibbonChunk();
            this.connectComButton = new Divelements.SandRibbon.Button();
            this.ribbonChunk9 = new Divelements.SandRibbon.RibbonChunk();
            this.searchIpButton = new Divelements.SandRibbon.Button();
            this.connectIpChunk = new Divelements.SandRibbon.RibbonChunk();
            this.ribbonChunk17 = new Divelements.SandRibbon.RibbonChunk();
            this.checkBox_ModbusMode = new Divelements.SandRibbon.CheckBox();
            this.MotorTab = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk11 = new Divelements.SandRibbon.RibbonChunk();
            this.motorIdBox = new Divelements.SandRibbon.WindowsComboBox();
            this.ribbonChunk12 = new Divelements.SandRibbon.RibbonChunk();
            this.button_Identify = new Divelements.SandRibbon.Button();
            this.ribbonChunk13 = new Divelements.SandRibbon.RibbonChunk();
            this.generateCmlButton = new Divelements.SandRibbon.Button();
            this.ribbonChunk15 = new Divelements.SandRibbon.RibbonChunk();
            this.resetMotorButton = new Divelements.SandRibbon.Button();
            this.terminalTab = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk14 = new Divelements.SandRibbon.RibbonChunk();
            this.button_TerminalExport = new Divelements.SandRibbon.Button();
            this.button_TerminalClear = new Divelements.SandRibbon.Button();
            this.button_TerminalSize = new Divelements.SandRibbon.Button();
            this.terminalSizePopup = new Divelements.SandRibbon.Popup();
            this.rawModeCheckBox = new Divelements.SandRibbon.CheckBox();
            this.cmpTab = new Divelements.SandRibbon.RibbonTab();
            this.cmpDynamicFileChunk = new Divelements.SandRibbon.RibbonChunk();
            this.dynamicNewCMPButton = new Divelements.SandRibbon.Button();
            this.dynamicImportCMPButton = new Divelements.SandRibbon.Button();
            this.exportCmpFileButton = new Divelements.SandRibbon.Button();
            this.ribbonChunk18 = new Divelements.SandRibbon.RibbonChunk();
            this.button_CMPUndo = new Divelements.SandRibbon.Button();
            this.button_CMPRedo = new Divelements.SandRibbon.Button();
            this.ribbonChunk16 = new Divelements.SandRibbon.RibbonChunk();
            this.compileButton = new Divelements.SandRibbon.Button();
            this.compileAndSendButton = new Divelements.SandRibbon.Button();
            this.ribbonCMPComboBox_MotorType = new Divelements.SandRibbon.ComboBox();
            this.ribbonTab_Windows = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk_Windows = new Divelements.SandRibbon.RibbonChunk();
            this.button_WindowTerminal = new Divelements.SandRibbon.Button();
            this.button_WindowGraph = new Divelements.SandRibbon.Button();
            this.button_WindowControl = new Divelements.SandRibbon.Button();
            this.button_ModbusWindow = new Divelements.SandRibbon.Button();
            this.ribbonTab_TargetRPM = new Divelements.SandRibbon.RibbonTab();
            this.ribbonChunk10 = new Divelements.SandRibbon.RibbonChunk();
            this.quickAccessToolBar1 = new Divelements.SandRibbon.QuickAccessToolBar();
            this.button_quickNewDocument = new Divelements.SandRibbon.Button();
            this.button_quickSaveDocument = new Divelements.SandRibbon.Button();
            this.projectOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.cmlOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.cmpOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.projectSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItem1 = new Divelements.SandRibbon.MenuItem();
            this.menuItem2 = new Divelements.SandRibbon.MenuItem();
            this.menuItem3 = new Divelements.SandRibbon.MenuItem();
            this.menuItem4 = new Divelements.SandRibbon.MenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.ribbonChunk1 = new Divelements.SandRibbon.RibbonChunk();
            this.button3 = new Divelements.SandRibbon.Button();
            this.popup1 = new Divelements.SandRibbon.Popup();
            this.ribbon1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBarStrip3
            // 
            statusBarStrip3.Items.Add(this.connectionStatusLabel);
            statusBarStrip3.Items.Add(this.hyperlink_Vendor);
            // 
            // connectionStatusLabel
            // 
            this.connectionStatusLabel.Text = "Connection Status:";
            // 
            // hyperlink_Vendor
            // 
            this.hyperlink_Vendor.LabelAlignment = Divelements.SandRibbon.Alignment.Far;
            this.hyperlink_Vendor.Text = "www.vendor.example";
            this.hyperlink_Vendor.Underline = false;
            this.hyperlink_Vendor.Activate += new System.EventHandler(this.hyperlink_Vendor_Activate);
            // 
            // stripLayout3
            // 
            stripLayout3.Items.Add(stripLayout4);
            stripLayout3.Items.Add(stripLayout5);
            stripLayout3.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            // 
            // stripLayout4
            // 
            stripLayout4.Items.Add(this.label_Model);
            stripLayout4.Items.Add(this.modelBox);
            // 
            // label_Model
            // 
            this.label_Model.Text = "Model:";
            // 
            // modelBox
            // 
            this.modelBox.Padding = new Divelements.SandRibbon.WidgetEdges(18, 3, 3, 3);
            this.modelBox.Text = "Unknown";
            this.modelBox.TextSpace = 200;
            this.modelBox.ToolTip = new Divelements.SandRibbon.SuperToolTip("Model", "The model number of the currently selected motor", null, false);
            // 
            // stripLayout5
            // 
            stripLayout5.Items.Add(this.label_Firmware);
            stripLayout5.Items.Add(this.firmwareBox);
            // 
            // label_Firmware
            // 
            this.label_Firmware.Text = "Firmware: ";
            // 
            // firmwareBox
            // 
            this.firmwareBox.Text = "Unknown";
            this.firmwareBox.TextSpace = 200;
            this.firmwareBox.ToolTip = new Divelements.SandRibbon.SuperToolTip("Firmware", "The firmware of the currently selected motor", null, false);
            // 
            // menu1
            // 
            menu1.Items.Add(this.smallTerminalTextButton);
            menu1.Items.Add(this.mediumTerminalTextButton);
            menu1.Items.Add(this.largeTerminalTextButton);
            // 
            // smallTerminalTextButton
            // 
            this.smallTerminalTextButton.Checked = true;
            this.smallTerminalTextButton.Text = "Small";
            this.smallTerminalTextButton.Activate += new System.EventHandler(this.smallTerminalTextButton_Activate);
            // 
            // mediumTerminalTextButton
            // 
            this.mediumTerminalTextButton.Text = "Medium";
            this.mediumTerminalTextButton.Activate += new System.EventHandler(this.mediumTerminalTextButton_Activate);
            // 
            // largeTerminalTextButton
            // 
            this.largeTerminalTextButton.Text = "Large";
            this.largeTerminalTextButton.Activate += new System.EventHandler(this.largeTerminalTextButton_Activate);
            // 
            // menu2
            // 
            menu2.Items.Add(this.menuItem5);
            menu2.Items.Add(this.menuItem6);
            menu2.Items.Add(this.menuItem7);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "Terminal";
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "Motor Control";
            // 
            // menuItem7
            // 
            this.menuItem7.Text = "Graph";
            // 
            // stripLayout6
            // 
            stripLayout6.Items.Add(this.buttonGroup1);
            stripLayout6.Items.Add(this.label_CmlTextSize);
            stripLayout6.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            // 
            // buttonGroup1
            // 
            this.buttonGroup1.Items.Add(this.cmlSizeMinusButton);
            this.buttonGroup1.Items.Add(this.cmlSizePlusButton);
            // 
            // cmlSizeMinusButton
            // 
            this.cmlSizeMinusButton.Image = global::ControlRoom.Properties.Resources.Minus_icon_s;
            this.cmlSizeMinusButton.Activate += new System.EventHandler(this.cmlSizeMinusButton_Activate);
            // 
            // cmlSizePlusButton
            // 
            this.cmlSizePlusButton.Image = global::ControlRoom.Properties.Resources.Plus_icon_s;
            this.cmlSizePlusButton.Activate += new System.EventHandler(this.cmlSizePlusButton_Activate);
            // 
            // label_CmlTextSize
            // 
            this.label_CmlTextSize.Text = "Text Size";
            // 
            // stripLayout7
            // 
            stripLayout7.Items.Add(this.buttonGroup2);
            stripLayout7.Items.Add(this.label_CmpTextSize);
            stripLayout7.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            // 
            // buttonGroup2
            // 
            this.buttonGroup2.Items.Add(this.cmpMinusSizeButton);
            this.buttonGroup2.Items.Add(this.cmpPlusSizeButton);
            // 
            // cmpMinusSizeButton
            // 
            this.cmpMinusSizeButton.Image = global::ControlRoom.Properties.Resources.Minus_icon_s;
            this.cmpMinusSizeButton.Activate += new System.EventHandler(this.cmpMinusSizeButton_Activate);
            // 
            // cmpPlusSizeButton
            // 
            this.cmpPlusSizeButton.Image = global::ControlRoom.Properties.Resources.Plus_icon_s;
            this.cmpPlusSizeButton.Activate += new System.EventHandler(this.cmpPlusSizeButton_Activate);
            // 
            // label_CmpTextSize
            // 
            this.label_CmpTextSize.Text = "Text Size";
            // 
            // stripLayout8
            // 
            stripLayout8.Items.Add(this.ipAddressBox);
            stripLayout8.Items.Add(stripLayout9);
            stripLayout8.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            // 
            // ipAddressBox
            // 
            this.ipAddressBox.ControlWidth = 200;
            this.ipAddressBox.Text = "IP Address";
            this.ipAddressBox.ToolTip = new Divelements.SandRibbon.SuperToolTip("IP Address", "The IP address on the current network to connect to", null, false);
            this.ipAddressBox.SelectedIndexChanged += new System.EventHandler(this.ipAddressBox_SelectedIndexChanged);
            // 
            // stripLayout9
            // 
            stripLayout9.CenterLayout = true;
            stripLayout9.Items.Add(this.configureLink);
            stripLayout9.Items.Add(this.hyperlink_Telnet);
            stripLayout9.Items.Add(this.separator3);
            // 
            // configureLink
            // 
            this.configureLink.Margin = new Divelements.SandRibbon.WidgetEdges(50, 0, 0, 0);
            this.configureLink.Text = "Web Configuration";
            this.configureLink.Activate += new System.EventHandler(this.configureLink_Activate);
            //
            // hyperlink_Telnet
            //
            this.hyperlink_Telnet.Text = "Telnet Setup";
            this.hyperlink_Telnet.Activate += new System.EventHandler(this.hyperlink_Telnet_Activate);
            // 
            // separator3
            // 
            this.separator3.Shortcut = System.Windows.Forms.Keys.None;
            // 
            // stripLayout10
            // 
            stripLayout10.Items.Add(this.cmlWarningCheckBox);
            stripLayout10.Items.Add(this.verifyCheckBox);
            stripLayout10.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            // 
            // cmlWarningCheckBox
            // 
            this.cmlWarningCheckBox.Text = "Show Overwrite Warning";
            this.cmlWarningCheckBox.ToolTip = new Divelements.SandRibbon.SuperToolTip("Show Overwrite Warning", "Displays a warning if the user attempts to send a \'$\' character within a CML or" +
                    " CMP document. Sending a \'$\' will save all parameters thereby overwriting the p" +
                    "revious values.", null, false);
            // 
            // verifyCheckBox
            // 
            this.verifyCheckBox.Checked = true;
            this.verifyCheckBox.Text = "Verify After Sending";
            this.verifyCheckBox.ToolTip = new Divelements.SandRibbon.SuperToolTip("Verify After Sending", "Verifies all parameters and program/logic banks when uploading a CML or CMP doc" +
                    "ument to the specified motor.", null, false);
            // 
            // stripLayout11
            // 
            stripLayout11.ItemJustification = Divelements.SandRibbon.ItemJustification.Far;
            stripLayout11.Items.Add(stripLayout12);
            stripLayout11.Items.Add(this.label_SValue);
            stripLayout11.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            // 
            // stripLayout12
            // 
            stripLayout12.Items.Add(this.windowsComboBox_K37);
            stripLayout12.Items.Add(this.windowsComboBox_TargetRPM);
            stripLayout12.Items.Add(this.button_CalculateRPM);
            // 
            // windowsComboBox_K37
            // 
            this.windowsComboBox_K37.ControlWidth = 50;
            this.windowsComboBox_K37.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.windowsComboBox_K37.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "10",
            "20",
            "21",
            "22",
            "23",
            "24",
            "25",
            "26",
            "27",
            "28",
            "30",
            "40",
            "42",
            "43",
            "44",
            "45",
            "46",
            "47",
            "48",
            "49",
            "50",
            "60",
            "62",
            "63",
            "64",
            "65",
            "66",
            "67",
            "68",
            "69",
            "70",
            "100"});
            this.windowsComboBox_K37.Text = "K37: ";
            // 
            // windowsComboBox_TargetRPM
            // 
            this.windowsComboBox_TargetRPM.ControlWidth = 75;
            this.windowsComboBox_TargetRPM.Text = "Target RPM: ";
            // 
            // button_CalculateRPM
            // 
            this.button_CalculateRPM.Text = "Calculate";
            this.button_CalculateRPM.Activate += new System.EventHandler(this.button_CalculateRPM_Activate);
            // 
            // label_SValue
            // 
            this.label_SValue.Text = "S-Value:";
            // 
            // stripLayout13
            // 
            stripLayout13.Items.Add(stripLayout14);
            stripLayout13.Items.Add(this.button_FindBaud);
            // 
            // stripLayout14
            // 
            stripLayout14.Items.Add(stripLayout15);
            stripLayout14.Items.Add(stripLayout16);
            stripLayout14.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            // 
            // stripLayout15
            // 
            stripLayout15.Items.Add(this.comPortBox);
            // 
            // comPortBox
            // 
            this.comPortBox.ControlWidth = 75;
            this.comPortBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comPortBox.Margin = new Divelements.SandRibbon.WidgetEdges(0, 7, 0, 0);
            this.comPortBox.Text = "COM Port";
            this.comPortBox.ToolTip = new Divelements.SandRibbon.SuperToolTip("COM Port", "The name of the available COM port to be connected to", null, false);
            // 
            // stripLayout16
            // 
            stripLayout16.Items.Add(this.baudRateBox);
            // 
            // baudRateBox
            // 
            this.baudRateBox.ControlWidth = 70;
            this.baudRateBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.baudRateBox.Items.AddRange(new object[] {
            "9600",
            "19200",
            "38400",
            "57600",
            "76800",
            "115200",
            "171875"});
            this.baudRateBox.Text = "Baud Rate";
            this.baudRateBox.ToolTip = new Divelements.SandRibbon.SuperToolTip("Baud Rate", "The baud rate on the selected COM port", null, false);
            // 
            // button_FindBaud
            // 
            this.button_FindBaud.Image = global::ControlRoom.Properties.Resources.search;
            this.button_FindBaud.Text = "Search";
            this.button_FindBaud.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_FindBaud.Visible = false;
            this.button_FindBaud.Activate += new System.EventHandler(this.button_FindBaud_Activate);
            // 
            // stripLayout17
            // 
            stripLayout17.Items.Add(this.connectIpButton);
            stripLayout17.Items.Add(stripLayout18);
            // 
            // connectIpButton
            // 
            this.connectIpButton.Image = global::ControlRoom.Properties.Resources.connect1;
            this.connectIpButton.Text = "Connect to IP";
            this.connectIpButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.connectIpButton.ToolTip = new Divelements.SandRibbon.SuperToolTip("Connect to IP", "Connect to the desired IP address", null, false);
            this.connectIpButton.Activate += new System.EventHandler(this.connectIpButton_Activate);
            // 
            // stripLayout18
            // 
            stripLayout18.Items.Add(this.checkBox_M1);
            stripLayout18.Items.Add(this.checkBox_M2);
            stripLayout18.Items.Add(this.checkBox_M3);
            stripLayout18.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            // 
            // checkBox_M1
            // 
            this.checkBox_M1.Checked = true;
            this.checkBox_M1.Text = "M1";
            this.checkBox_M1.CheckedChanged += new System.EventHandler(this.checkBox_M1_CheckedChanged);
            // 
            // checkBox_M2
            // 
            this.checkBox_M2.Text = "M2";
            this.checkBox_M2.CheckedChanged += new System.EventHandler(this.checkBox_M2_CheckedChanged);
            // 
            // checkBox_M3
            // 
            this.checkBox_M3.Text = "M3";
            this.checkBox_M3.CheckedChanged += new System.EventHandler(this.checkBox_M3_CheckedChanged);
            // 
            // ribbonManager1
            // 
            this.ribbonManager1.OwnerForm = this;
            ribbonRenderer1.ColorScheme = Divelements.SandRibbon.Rendering.Office2007ColorScheme.Black;
            this.ribbonManager1.Renderer = ribbonRenderer1;
            // 
            // statusBar1
            // 
            this.statusBar1.ExtendedStrip = null;
            this.statusBar1.Location = new System.Drawing.Point(3, 741);
            this.statusBar1.MainStrip = statusBarStrip3;
            this.statusBar1.Manager = this.ribbonManager1;
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(1087, 22);
            this.statusBar1.TabIndex = 1;
            // 
            // sandDockManager1
            // 
            this.sandDockManager1.BorderStyle = TD.SandDock.Rendering.BorderStyle.Etched3D;
            this.sandDockManager1.DockSystemContainer = this;
            this.sandDockManager1.OwnerForm = this;
            this.sandDockManager1.SerializeTabbedDocuments = true;
            this.sandDockManager1.ShowControlContextMenu += new TD.SandDock.ShowControlContextMenuEventHandler(this.sandDockManager1_ShowControlContextMenu);
            this.sandDockManager1.DockControlActivated += new TD.SandDock.DockControlEventHandler(this.sandDockManager1_DockControlActivated);
            this.sandDockManager1.DockControlRemoved += new TD.SandDock.DockControlEventHandler(this.sandDockManager1_DockControlRemoved);
            // 
            // ribbon1
            // 
            this.ribbon1.AllowMinimize = false;
            this.ribbon1.ApplicationButtonQuickAccessKey = "";
            this.ribbon1.ApplicationMenu = this.applicationMenu_Button;
            this.ribbon1.ApplicationToolTip = new Divelements.SandRibbon.SuperToolTip("File", "Click here to see everything you can do with the current project", null, false);
            this.ribbon1.AutoContextMenu = false;
            this.ribbon1.Controls.Add(this.HomeTab);
            this.ribbon1.Controls.Add(this.CmlTab);
            this.ribbon1.Controls.Add(this.ConnectionTab);
            this.ribbon1.Controls.Add(this.MotorTab);
            this.ribbon1.Controls.Add(this.terminalTab);
            this.ribbon1.Controls.Add(this.cmpTab);
            this.ribbon1.Controls.Add(this.ribbonTab_Windows);
            this.ribbon1.Controls.Add(this.ribbonTab_TargetRPM);
            this.ribbon1.EditingContexts.AddRange(new Divelements.SandRibbon.EditingContext[] {
            new Divelements.SandRibbon.EditingContext("CML", "CML", System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))))),
            new Divelements.SandRibbon.EditingContext("Terminal", "TERMINAL", System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))))),
            new Divelements.SandRibbon.EditingContext("Graph", "GRAPH", System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))))),
            new Divelements.SandRibbon.EditingContext("CMP", "CMP", System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128))))))});
            this.ribbon1.HelpText = "Launch Help File";
            this.ribbon1.Location = new System.Drawing.Point(3, 3);
            this.ribbon1.Manager = this.ribbonManager1;
            this.ribbon1.Name = "ribbon1";
            this.ribbon1.Size = new System.Drawing.Size(1087, 146);
            this.ribbon1.TabIndex = 0;
            this.ribbon1.ToolBar = this.quickAccessToolBar1;
            // 
            // applicationMenu_Button
            // 
            this.applicationMenu_Button.AutoCloseForm = false;
            this.applicationMenu_Button.ExitButtonVisible = false;
            this.applicationMenu_Button.Items.Add(this.newProjectMenuItem);
            this.applicationMenu_Button.Items.Add(this.openProjectMenuItem);
            this.applicationMenu_Button.Items.Add(this.saveProjectMenuItem);
            this.applicationMenu_Button.Items.Add(this.saveProjectAsMenuItem);
            this.applicationMenu_Button.Items.Add(this.preferencesMenuItem);
            this.applicationMenu_Button.Items.Add(this.exitMenuItem);
            this.applicationMenu_Button.OptionsButtonVisible = false;
            this.applicationMenu_Button.LoadDocument += new Divelements.SandRibbon.DocumentInformationEventHandler(this.applicationMenu_Button_LoadDocument);
            // 
            // newProjectMenuItem
            // 
            this.newProjectMenuItem.GroupName = "project";
            this.newProjectMenuItem.Image = global::ControlRoom.Properties.Resources.project_new;
            this.newProjectMenuItem.Text = "New Project";
            this.newProjectMenuItem.Activate += new System.EventHandler(this.newProjectButton_Activate);
            // 
            // openProjectMenuItem
            // 
            this.openProjectMenuItem.GroupName = "project";
            this.openProjectMenuItem.Image = global::ControlRoom.Properties.Resources.folder1;
            this.openProjectMenuItem.Text = "Open Project...";
            this.openProjectMenuItem.Activate += new System.EventHandler(this.openProjectButton_Activate);
            // 
            // saveProjectMenuItem
            // 
            this.saveProjectMenuItem.GroupName = "save";
            this.saveProjectMenuItem.Image = global::ControlRoom.Properties.Resources.document_save;
            this.saveProjectMenuItem.Text = "Save";
            this.saveProjectMenuItem.Activate += new System.EventHandler(this.saveProjectButton_Activate);
            // 
            // saveProjectAsMenuItem
            // 
            this.saveProjectAsMenuItem.GroupName = "save";
            this.saveProjectAsMenuItem.Image = global::ControlRoom.Properties.Resources.document_save_as__32;
            this.saveProjectAsMenuItem.Text = "Save as...";
            this.saveProjectAsMenuItem.Activate += new System.EventHandler(this.saveProjectAsButton_Activate);
            // 
            // preferencesMenuItem
            // 
            this.preferencesMenuItem.Image = global::ControlRoom.Properties.Resources.Options_Icon_32x32;
            this.preferencesMenuItem.Text = "Preferences...";
            this.preferencesMenuItem.Activate += new System.EventHandler(this.preferencesMenuItem_Activate);
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.GroupName = "exit";
            this.exitMenuItem.Text = "Exit";
            this.exitMenuItem.Activate += new System.EventHandler(this.exitMenuItem_Activate);
            // 
            // HomeTab
            // 
            this.HomeTab.Chunks.Add(this.ribbonChunk_Terminal);
            this.HomeTab.Chunks.Add(this.ribbonChunk3);
            this.HomeTab.Chunks.Add(this.ribbonChunk4);
            this.HomeTab.Chunks.Add(this.ribbonChunk8);
            this.HomeTab.Location = new System.Drawing.Point(1, 53);
            this.HomeTab.Manager = this.ribbonManager1;
            this.HomeTab.Name = "HomeTab";
            this.HomeTab.Size = new System.Drawing.Size(1085, 90);
            this.HomeTab.TabIndex = 0;
            this.HomeTab.Text = "Home";
            // 
            // ribbonChunk_Terminal
            // 
            this.ribbonChunk_Terminal.Items.Add(this.button_GeneralTerminalClear);
            this.ribbonChunk_Terminal.Items.Add(this.button_GeneralShowTerminal);
            this.ribbonChunk_Terminal.Text = "Terminal";
            // 
            // button_GeneralTerminalClear
            // 
            this.button_GeneralTerminalClear.Image = global::ControlRoom.Properties.Resources.edit_clear;
            this.button_GeneralTerminalClear.Text = "Clear";
            this.button_GeneralTerminalClear.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_GeneralTerminalClear.ToolTip = new Divelements.SandRibbon.SuperToolTip("Clear Terminal", "Clear the terminal window of all contents", null, false);
            this.button_GeneralTerminalClear.Activate += new System.EventHandler(this.button_TerminalClear_Activate);
            // 
            // button_GeneralShowTerminal
            // 
            this.button_GeneralShowTerminal.Image = global::ControlRoom.Properties.Resources.terminal32;
            this.button_GeneralShowTerminal.Text = "Hide/Show";
            this.button_GeneralShowTerminal.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_GeneralShowTerminal.ToolTip = new Divelements.SandRibbon.SuperToolTip("View Terminal", "Select whether to hide or show the terminal window.", null, false);
            this.button_GeneralShowTerminal.Activate += new System.EventHandler(this.terminalViewButton_Activate);
            // 
            // ribbonChunk3
            // 
            this.ribbonChunk3.FurtherOptions = false;
            this.ribbonChunk3.Items.Add(this.button_newCmlScriptButton);
            this.ribbonChunk3.Items.Add(this.separator1);
            this.ribbonChunk3.Items.Add(this.button_GeneralCMLUpload);
            this.ribbonChunk3.Text = "CML Script";
            // 
            // button_newCmlScriptButton
            // 
            this.button_newCmlScriptButton.Image = global::ControlRoom.Properties.Resources.document_new32;
            this.button_newCmlScriptButton.PopupWidget = this.popup2;
            this.button_newCmlScriptButton.Text = "File";
            this.button_newCmlScriptButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_newCmlScriptButton.ToolTip = new Divelements.SandRibbon.SuperToolTip("New CML Script", "Opens a new PrireRel Language editor window", null, false);
            this.button_newCmlScriptButton.Activate += new System.EventHandler(this.newCmlScriptButton_Activate);
            // 
            // popup2
            // 
            this.popup2.Items.Add(this.gallery1);
            // 
            // gallery1
            // 
            this.gallery1.Guid = new System.Guid("c6d1a62c-65fd-4dda-8071-153722937df8");
            this.gallery1.Items.Add(this.galleryButton_CMLNew);
            this.gallery1.Items.Add(this.galleryButton_ImportCML);
            this.gallery1.Items.Add(this.galleryButton_ExportCML);
            this.gallery1.Items.Add(this.galleryButton_CMLExport);
            this.gallery1.Items.Add(this.galleryButton_exportTesterFiles);
            this.gallery1.Stretch = true;
            // 
            // galleryButton_CMLNew
            // 
            this.galleryButton_CMLNew.Image = global::ControlRoom.Properties.Resources.document_new32;
            this.galleryButton_CMLNew.Text = "New";
            this.galleryButton_CMLNew.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.galleryButton_CMLNew.Activate += new System.EventHandler(this.newCmlScriptButton_Activate);
            // 
            // galleryButton_ImportCML
            // 
            this.galleryButton_ImportCML.Image = global::ControlRoom.Properties.Resources.cml_import32;
            this.galleryButton_ImportCML.Text = "Import";
            this.galleryButton_ImportCML.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.galleryButton_ImportCML.Activate += new System.EventHandler(this.importCmlScriptButton_Activate);
            // 
            // galleryButton_ExportCML
            // 
            this.galleryButton_ExportCML.Image = global::ControlRoom.Properties.Resources.Control_Room;
            // 
            // galleryButton_CMLExport
            // 
            this.galleryButton_CMLExport.Image = global::ControlRoom.Properties.Resources.CML_export32;
            this.galleryButton_CMLExport.Text = "Export";
            this.galleryButton_CMLExport.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.galleryButton_CMLExport.Activate += new System.EventHandler(this.exportCmlFileButton_Activate);
            // 
            // galleryButton_exportTesterFiles
            // 
            this.galleryButton_exportTesterFiles.Image = global::ControlRoom.Properties.Resources.CML_export32;
            this.galleryButton_exportTesterFiles.Text = "Generate Tester Files";
            this.galleryButton_exportTesterFiles.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.galleryButton_exportTesterFiles.Activate += new System.EventHandler(this.galleryButton_generateTestFiles_Activate);
            // 
            // separator1
            // 
            this.separator1.Shortcut = System.Windows.Forms.Keys.None;
            // 
            // button_GeneralCMLUpload
            // 
            this.button_GeneralCMLUpload.Image = global::ControlRoom.Properties.Resources.up;
            this.button_GeneralCMLUpload.Text = "Upload to Motor";
            this.button_GeneralCMLUpload.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_GeneralCMLUpload.Activate += new System.EventHandler(this.sendToMotorButton_Activate);
            // 
            // ribbonChunk4
            // 
            this.ribbonChunk4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ribbonChunk4.FurtherOptions = false;
            this.ribbonChunk4.Items.Add(this.button_newCmpScriptButton);
            this.ribbonChunk4.Items.Add(this.separator2);
            this.ribbonChunk4.Items.Add(this.button_GeneralCompile);
            this.ribbonChunk4.Items.Add(this.button_GeneralCompileSend);
            this.ribbonChunk4.Items.Add(this.ribbonGeneralComboBox_MotorType);
            this.ribbonChunk4.Text = "CMP Script";
            // 
            // button_newCmpScriptButton
            // 
            this.button_newCmpScriptButton.Image = global::ControlRoom.Properties.Resources.new_file_program32;
            this.button_newCmpScriptButton.PopupWidget = this.popup4;
            this.button_newCmpScriptButton.Text = "File";
            this.button_newCmpScriptButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_newCmpScriptButton.ToolTip = new Divelements.SandRibbon.SuperToolTip("New CMP Script", "Opens a new PrireRel Program editor window", null, false);
            this.button_newCmpScriptButton.Activate += new System.EventHandler(this.newCmpScriptButton_Activate);
            // 
            // popup4
            // 
            this.popup4.Items.Add(this.gallery2);
            // 
            // gallery2
            // 
            this.gallery2.Guid = new System.Guid("4f440cd4-a637-4290-a044-38c8b50e09e2");
            this.gallery2.Items.Add(this.galleryButton_NewCMP);
            this.gallery2.Items.Add(this.galleryButton_ImportCMP);
            this.gallery2.Items.Add(this.galleryButton_ExportCMP);
            // 
            // galleryButton_NewCMP
            // 
            this.galleryButton_NewCMP.Image = global::ControlRoom.Properties.Resources.new_file_program32;
            this.galleryButton_NewCMP.Text = "New";
            this.galleryButton_NewCMP.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.galleryButton_NewCMP.Activate += new System.EventHandler(this.newCmpScriptButton_Activate);
            // 
            // galleryButton_ImportCMP
            // 
            this.galleryButton_ImportCMP.Image = global::ControlRoom.Properties.Resources.document_import32;
            this.galleryButton_ImportCMP.Text = "Import";
            this.galleryButton_ImportCMP.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.galleryButton_ImportCMP.Activate += new System.EventHandler(this.importCmpScriptButton_Activate);
            // 
            // galleryButton_ExportCMP
            // 
            this.galleryButton_ExportCMP.Image = global::ControlRoom.Properties.Resources.document_export;
            this.galleryButton_ExportCMP.Text = "Export";
            this.galleryButton_ExportCMP.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.galleryButton_ExportCMP.Activate += new System.EventHandler(this.exportCmpFileButton_Activate);
            // 
            // separator2
            // 
            this.separator2.Shortcut = System.Windows.Forms.Keys.None;
            // 
            // button_GeneralCompile
            // 
            this.button_GeneralCompile.Image = global::ControlRoom.Properties.Resources.script_gear;
            this.button_GeneralCompile.Text = "Compile";
            this.button_GeneralCompile.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_GeneralCompile.Activate += new System.EventHandler(this.compileButton_Activate);
            // 
            // button_GeneralCompileSend
            // 
            this.button_GeneralCompileSend.Image = global::ControlRoom.Properties.Resources.Script_Go_32;
            this.button_GeneralCompileSend.Text = "Compile and Send";
            this.button_GeneralCompileSend.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_GeneralCompileSend.Activate += new System.EventHandler(this.compileAndSendButton_Activate);
            // 
            // ribbonGeneralComboBox_MotorType
            // 
            this.ribbonGeneralComboBox_MotorType.DisplaySize = new System.Drawing.Size(30, 20);
            this.ribbonGeneralComboBox_MotorType.DropDownSize = new System.Drawing.Size(30, 50);
            this.ribbonGeneralComboBox_MotorType.Guid = new System.Guid("b33a2b8e-ff0c-4c38-be24-119285a4e7bd");
            this.ribbonGeneralComboBox_MotorType.SelectedItemChanged += new System.EventHandler(this.ribbonGeneralComboBox_MotorType_SelectedItemChanged);
            // 
            // ribbonChunk8
            // 
            this.ribbonChunk8.FurtherOptions = false;
            this.ribbonChunk8.Items.Add(this.button_GeneralUndo);
            this.ribbonChunk8.Items.Add(this.button_GeneralRedo);
            this.ribbonChunk8.Items.Add(this.viewButton);
            this.ribbonChunk8.Items.Add(stripLayout10);
            this.ribbonChunk8.Text = "General";
            // 
            // button_GeneralUndo
            // 
            this.button_GeneralUndo.Image = global::ControlRoom.Properties.Resources.Undo_icon32;
            this.button_GeneralUndo.Text = "Undo";
            this.button_GeneralUndo.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_GeneralUndo.Activate += new System.EventHandler(this.button_GeneralUndo_Activate);
            // 
            // button_GeneralRedo
            // 
            this.button_GeneralRedo.Image = global::ControlRoom.Properties.Resources.Redo_icon32;
            this.button_GeneralRedo.Text = "Redo";
            this.button_GeneralRedo.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_GeneralRedo.Activate += new System.EventHandler(this.button_GeneralRedo_Activate);
            // 
            // viewButton
            // 
            this.viewButton.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButton;
            this.viewButton.Image = global::ControlRoom.Properties.Resources.gnome_panel_window_menu;
            this.viewButton.PopupWidget = this.viewPopup;
            this.viewButton.Text = "Windows";
            this.viewButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            // 
            // viewPopup
            // 
            this.viewPopup.Items.Add(this.gallery3);
            this.viewPopup.BeforePopup += new Divelements.SandRibbon.BeforePopupEventHandler(this.viewPopup_BeforePopup);
            // 
            // gallery3
            // 
            this.gallery3.Guid = new System.Guid("74829485-64e1-47e9-bde8-ecb2c450e38d");
            this.gallery3.Items.Add(this.galleryButton_WindowsTerminal);
            this.gallery3.Items.Add(this.galleryButton_WindowsGraph);
            this.gallery3.Items.Add(this.galleryButton_WindowsControl);
            // 
            // galleryButton_WindowsTerminal
            // 
            this.galleryButton_WindowsTerminal.Image = global::ControlRoom.Properties.Resources.terminal32;
            this.galleryButton_WindowsTerminal.Text = "Terminal";
            this.galleryButton_WindowsTerminal.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.galleryButton_WindowsTerminal.Activate += new System.EventHandler(this.terminalViewButton_Activate);
            // 
            // galleryButton_WindowsGraph
            // 
            this.galleryButton_WindowsGraph.Image = global::ControlRoom.Properties.Resources.Samples;
            this.galleryButton_WindowsGraph.Text = "Graph";
            this.galleryButton_WindowsGraph.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.galleryButton_WindowsGraph.Activate += new System.EventHandler(this.graphViewButton_Activate);
            // 
            // galleryButton_WindowsControl
            // 
            this.galleryButton_WindowsControl.Image = global::ControlRoom.Properties.Resources.control32;
            this.galleryButton_WindowsControl.Text = "Control";
            this.galleryButton_WindowsControl.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.galleryButton_WindowsControl.Activate += new System.EventHandler(this.motorControlViewButton_Activate);
            // 
            // CmlTab
            // 
            this.CmlTab.Chunks.Add(this.ribbonChunk2);
            this.CmlTab.Chunks.Add(this.ribbonChunk6);
            this.CmlTab.Chunks.Add(this.ribbonChunk5);
            this.CmlTab.EditingContextReference = "CML";
            this.CmlTab.Location = new System.Drawing.Point(1, 53);
            this.CmlTab.Manager = this.ribbonManager1;
            this.CmlTab.Name = "CmlTab";
            this.CmlTab.Size = new System.Drawing.Size(1085, 90);
            this.CmlTab.TabIndex = 1;
            this.CmlTab.Text = "CML Options";
            // 
            // ribbonChunk2
            // 
            this.ribbonChunk2.Items.Add(this.button_newCML);
            this.ribbonChunk2.Items.Add(this.button_ImportCML);
            this.ribbonChunk2.Items.Add(this.button_ExportCML);
            this.ribbonChunk2.Items.Add(this.button_GenerateTesterFiles);
            this.ribbonChunk2.Text = "CML File";
            // 
            // button_newCML
            // 
            this.button_newCML.Image = global::ControlRoom.Properties.Resources.document_new32;
            this.button_newCML.Text = "New";
            this.button_newCML.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_newCML.Activate += new System.EventHandler(this.newCmlScriptButton_Activate);
            // 
            // button_ImportCML
            // 
            this.button_ImportCML.Image = global::ControlRoom.Properties.Resources.cml_import32;
            this.button_ImportCML.Text = "Import";
            this.button_ImportCML.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_ImportCML.Activate += new System.EventHandler(this.importCmlScriptButton_Activate);
            // 
            // button_ExportCML
            // 
            this.button_ExportCML.Image = global::ControlRoom.Properties.Resources.CML_export32;
            this.button_ExportCML.Text = "Export";
            this.button_ExportCML.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_ExportCML.Activate += new System.EventHandler(this.exportCmlFileButton_Activate);
            // 
            // button_GenerateTesterFiles
            // 
            this.button_GenerateTesterFiles.Image = global::ControlRoom.Properties.Resources.CML_export32;
            this.button_GenerateTesterFiles.Text = "Generate Tester Files";
            this.button_GenerateTesterFiles.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_GenerateTesterFiles.Activate += new System.EventHandler(this.button_GenerateTesterFiles_Activate);
            // 
            // ribbonChunk6
            // 
            this.ribbonChunk6.Items.Add(this.button_CMLUpload);
            this.ribbonChunk6.Text = "Action";
            // 
            // button_CMLUpload
            // 
            this.button_CMLUpload.Image = global::ControlRoom.Properties.Resources.up;
            this.button_CMLUpload.Text = "Upload to Motor";
            this.button_CMLUpload.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_CMLUpload.Activate += new System.EventHandler(this.sendToMotorButton_Activate);
            // 
            // ribbonChunk5
            // 
            this.ribbonChunk5.FurtherOptions = false;
            this.ribbonChunk5.Items.Add(this.button_CMLUndo);
            this.ribbonChunk5.Items.Add(this.button_CMLRedo);
            this.ribbonChunk5.Items.Add(stripLayout6);
            this.ribbonChunk5.Text = "Edit";
            // 
            // button_CMLUndo
            // 
            this.button_CMLUndo.Image = global::ControlRoom.Properties.Resources.Undo_icon32;
            this.button_CMLUndo.Text = "Undo";
            this.button_CMLUndo.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_CMLUndo.Activate += new System.EventHandler(this.button_CMLUndo_Activate);
            // 
            // button_CMLRedo
            // 
            this.button_CMLRedo.Image = global::ControlRoom.Properties.Resources.Redo_icon32;
            this.button_CMLRedo.Text = "Redo";
            this.button_CMLRedo.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_CMLRedo.Activate += new System.EventHandler(this.button_CMLRedo_Activate);
            // 
            // ConnectionTab
            // 
            this.ConnectionTab.Chunks.Add(this.ribbonChunk7);
            this.ConnectionTab.Chunks.Add(this.connectComChunk);
            this.ConnectionTab.Chunks.Add(this.ribbonChunk9);
            this.ConnectionTab.Chunks.Add(this.connectIpChunk);
            this.ConnectionTab.Chunks.Add(this.ribbonChunk17);
            this.ConnectionTab.Location = new System.Drawing.Point(1, 53);
            this.ConnectionTab.Manager = this.ribbonManager1;
            this.ConnectionTab.Name = "ConnectionTab";
            this.ConnectionTab.Size = new System.Drawing.Size(1085, 90);
            this.ConnectionTab.TabIndex = 2;
            this.ConnectionTab.Text = "Connection";
            // 
            // ribbonChunk7
            // 
            this.ribbonChunk7.FurtherOptions = false;
            this.ribbonChunk7.Items.Add(stripLayout13);
            this.ribbonChunk7.Text = "Serial Options";
            // 
            // connectComChunk
            // 
            this.connectComChunk.FurtherOptions = false;
            this.connectComChunk.Items.Add(this.connectComButton);
            this.connectComChunk.Text = "Connect";
            // 
            // connectComButton
            // 
            this.connectComButton.Image = global::ControlRoom.Properties.Resources.connect1;
            this.connectComButton.Text = "Connect to COM";
            this.connectComButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.connectComButton.ToolTip = new Divelements.SandRibbon.SuperToolTip("Connect to COM", "Connect to the desired COM port with the selected baud rate", null, false);
            this.connectComButton.Activate += new System.EventHandler(this.connectComButton_Activate);
            // 
            // ribbonChunk9
            // 
            this.ribbonChunk9.FurtherOptions = false;
            this.ribbonChunk9.Items.Add(stripLayout8);
            this.ribbonChunk9.Items.Add(this.searchIpButton);
            this.ribbonChunk9.Text = "TCP/IP Options";
            // 
            // searchIpButton
            // 
            this.searchIpButton.Image = global::ControlRoom.Properties.Resources.search;
            this.searchIpButton.Text = "Search";
            this.searchIpButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.searchIpButton.ToolTip = new Divelements.SandRibbon.SuperToolTip("Search", "Searches for the IP addresses of any motors on the network", null, false);
            this.searchIpButton.Activate += new System.EventHandler(this.searchIpButton_Activate);
            // 
            // connectIpChunk
            // 
            this.connectIpChunk.FurtherOptions = false;
            this.connectIpChunk.Items.Add(stripLayout17);
            this.connectIpChunk.Text = "Connect";
            // 
            // ribbonChunk17
            // 
            this.ribbonChunk17.Items.Add(this.checkBox_ModbusMode);
            this.ribbonChunk17.Text = "Modbus";
            // 
            // checkBox_ModbusMode
            // 
            this.checkBox_ModbusMode.Text = "Enable Modbus Mode";
            // 
            // MotorTab
            // 
            this.MotorTab.Chunks.Add(this.ribbonChunk11);
            this.MotorTab.Chunks.Add(this.ribbonChunk12);
            this.MotorTab.Chunks.Add(this.ribbonChunk13);
            this.MotorTab.Chunks.Add(this.ribbonChunk15);
            this.MotorTab.Location = new System.Drawing.Point(1, 53);
            this.MotorTab.Manager = this.ribbonManager1;
            this.MotorTab.Name = "MotorTab";
            this.MotorTab.Size = new System.Drawing.Size(1085, 90);
            this.MotorTab.TabIndex = 3;
            this.MotorTab.Text = "Motor";
            // 
            // ribbonChunk11
            // 
            this.ribbonChunk11.FurtherOptions = false;
            this.ribbonChunk11.Items.Add(this.motorIdBox);
            this.ribbonChunk11.Text = "Current Motor";
            // 
            // motorIdBox
            // 
            this.motorIdBox.ControlWidth = 50;
            this.motorIdBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.motorIdBox.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10",
            "11",
            "12",
            "13",
            "14",
            "15"});
            this.motorIdBox.Text = "Selected Motor ID";
            this.motorIdBox.ToolTip = new Divelements.SandRibbon.SuperToolTip("Selected Motor ID", "The currently selected motor on the chain", null, false);
            // 
            // ribbonChunk12
            // 
            this.ribbonChunk12.FurtherOptions = false;
            this.ribbonChunk12.Items.Add(stripLayout3);
            this.ribbonChunk12.Items.Add(this.button_Identify);
            this.ribbonChunk12.Text = "Motor Information";
            // 
            // button_Identify
            // 
            this.button_Identify.Image = global::ControlRoom.Properties.Resources.up;
            this.button_Identify.Text = "Identify";
            this.button_Identify.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_Identify.Activate += new System.EventHandler(this.button_Identify_Activate);
            // 
            // ribbonChunk13
            // 
            this.ribbonChunk13.FurtherOptions = false;
            this.ribbonChunk13.Items.Add(this.generateCmlButton);
            this.ribbonChunk13.Text = "Read";
            // 
            // generateCmlButton
            // 
            this.generateCmlButton.Image = global::ControlRoom.Properties.Resources.down;
            this.generateCmlButton.Text = "Download CML";
            this.generateCmlButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.generateCmlButton.ToolTip = new Divelements.SandRibbon.SuperToolTip("Download CML", "Generates a CML script based on the parameters and program/logic banks stored i" +
                    "n the currently selected motor", null, false);
            this.generateCmlButton.Activate += new System.EventHandler(this.generateCmlButton_Activate);
            // 
            // ribbonChunk15
            // 
            this.ribbonChunk15.FurtherOptions = false;
            this.ribbonChunk15.Items.Add(this.resetMotorButton);
            this.ribbonChunk15.Text = "Motor Reset";
            this.ribbonChunk15.Visible = false;
            // 
            // resetMotorButton
            // 
            this.resetMotorButton.Image = global::ControlRoom.Properties.Resources.dialog_warning;
            this.resetMotorButton.Text = "Reset to Defaults";
            this.resetMotorButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.resetMotorButton.ToolTip = new Divelements.SandRibbon.SuperToolTip("Reset to Defaults", "Sets the currently selected motor\'s parameters to default values", null, false);
            this.resetMotorButton.Activate += new System.EventHandler(this.resetMotorButton_Activate);
            // 
            // terminalTab
            // 
            this.terminalTab.Chunks.Add(this.ribbonChunk14);
            this.terminalTab.EditingContextReference = "TERMINAL";
            this.terminalTab.Location = new System.Drawing.Point(1, 53);
            this.terminalTab.Manager = this.ribbonManager1;
            this.terminalTab.Name = "terminalTab";
            this.terminalTab.Size = new System.Drawing.Size(1085, 90);
            this.terminalTab.TabIndex = 5;
            this.terminalTab.Text = "Terminal Options";
            // 
            // ribbonChunk14
            // 
            this.ribbonChunk14.FurtherOptions = false;
            this.ribbonChunk14.Items.Add(this.button_TerminalExport);
            this.ribbonChunk14.Items.Add(this.button_TerminalClear);
            this.ribbonChunk14.Items.Add(this.button_TerminalSize);
            this.ribbonChunk14.Items.Add(this.rawModeCheckBox);
            this.ribbonChunk14.Text = "Terminal Text";
            // 
            // button_TerminalExport
            // 
            this.button_TerminalExport.Image = global::ControlRoom.Properties.Resources.document_export;
            this.button_TerminalExport.Text = "Export to Text File";
            this.button_TerminalExport.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_TerminalExport.ToolTip = new Divelements.SandRibbon.SuperToolTip("Export to Text File", "Export the current terminal session to a text file", null, false);
            this.button_TerminalExport.Activate += new System.EventHandler(this.button_TerminalExport_Activate);
            // 
            // button_TerminalClear
            // 
            this.button_TerminalClear.Image = global::ControlRoom.Properties.Resources.edit_clear;
            this.button_TerminalClear.Text = "Clear";
            this.button_TerminalClear.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_TerminalClear.ToolTip = new Divelements.SandRibbon.SuperToolTip("Clear", "Clears the current terminal session", null, false);
            this.button_TerminalClear.Activate += new System.EventHandler(this.button_TerminalClear_Activate);
            // 
            // button_TerminalSize
            // 
            this.button_TerminalSize.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButton;
            this.button_TerminalSize.Image = global::ControlRoom.Properties.Resources.gnome_font_x_generic;
            this.button_TerminalSize.PopupWidget = this.terminalSizePopup;
            this.button_TerminalSize.Text = "Size...";
            this.button_TerminalSize.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_TerminalSize.ToolTip = new Divelements.SandRibbon.SuperToolTip("Size", "Sets the text size within the terminal window", null, false);
            // 
            // terminalSizePopup
            // 
            this.terminalSizePopup.Items.Add(menu1);
            this.terminalSizePopup.BeforePopup += new Divelements.SandRibbon.BeforePopupEventHandler(this.terminalSizePopup_BeforePopup);
            // 
            // rawModeCheckBox
            // 
            this.rawModeCheckBox.Text = "Raw Mode";
            this.rawModeCheckBox.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.rawModeCheckBox.ToolTip = new Divelements.SandRibbon.SuperToolTip("Raw Mode", "Disables parsing of serial data. Terminal will only contain data that is sent an" +
                    "d recieved over the open connection.", null, false);
            this.rawModeCheckBox.CheckedChanged += new System.EventHandler(this.rawModeCheckBox_CheckedChanged);
            // 
            // cmpTab
            // 
            this.cmpTab.Chunks.Add(this.cmpDynamicFileChunk);
            this.cmpTab.Chunks.Add(this.ribbonChunk18);
            this.cmpTab.Chunks.Add(this.ribbonChunk16);
            this.cmpTab.EditingContextReference = "CMP";
            this.cmpTab.Location = new System.Drawing.Point(1, 53);
            this.cmpTab.Manager = this.ribbonManager1;
            this.cmpTab.Name = "cmpTab";
            this.cmpTab.Size = new System.Drawing.Size(1085, 90);
            this.cmpTab.TabIndex = 7;
            this.cmpTab.Text = "CMP Options";
            // 
            // cmpDynamicFileChunk
            // 
            this.cmpDynamicFileChunk.FurtherOptions = false;
            this.cmpDynamicFileChunk.Items.Add(this.dynamicNewCMPButton);
            this.cmpDynamicFileChunk.Items.Add(this.dynamicImportCMPButton);
            this.cmpDynamicFileChunk.Items.Add(this.exportCmpFileButton);
            this.cmpDynamicFileChunk.Text = "CMP File";
            // 
            // dynamicNewCMPButton
            // 
            this.dynamicNewCMPButton.Image = global::ControlRoom.Properties.Resources.new_file_program32;
            this.dynamicNewCMPButton.Text = "New";
            this.dynamicNewCMPButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.dynamicNewCMPButton.Activate += new System.EventHandler(this.newCmpScriptButton_Activate);
            // 
            // dynamicImportCMPButton
            // 
            this.dynamicImportCMPButton.Image = global::ControlRoom.Properties.Resources.document_import32;
            this.dynamicImportCMPButton.Text = "Import";
            this.dynamicImportCMPButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.dynamicImportCMPButton.Activate += new System.EventHandler(this.importCmpScriptButton_Activate);
            // 
            // exportCmpFileButton
            // 
            this.exportCmpFileButton.Image = global::ControlRoom.Properties.Resources.document_export;
            this.exportCmpFileButton.Text = "Export";
            this.exportCmpFileButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.exportCmpFileButton.ToolTip = new Divelements.SandRibbon.SuperToolTip("Export CMP File", "Saves the current CMP script to a file", null, false);
            this.exportCmpFileButton.Activate += new System.EventHandler(this.exportCmpFileButton_Activate);
            // 
            // ribbonChunk18
            // 
            this.ribbonChunk18.FurtherOptions = false;
            this.ribbonChunk18.Items.Add(this.button_CMPUndo);
            this.ribbonChunk18.Items.Add(this.button_CMPRedo);
            this.ribbonChunk18.Items.Add(stripLayout7);
            this.ribbonChunk18.Text = "Edit";
            // 
            // button_CMPUndo
            // 
            this.button_CMPUndo.Image = global::ControlRoom.Properties.Resources.Undo_icon32;
            this.button_CMPUndo.Text = "Undo";
            this.button_CMPUndo.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_CMPUndo.Activate += new System.EventHandler(this.button_CMPUndo_Activate);
            // 
            // button_CMPRedo
            // 
            this.button_CMPRedo.Image = global::ControlRoom.Properties.Resources.Redo_icon32;
            this.button_CMPRedo.Text = "Redo";
            this.button_CMPRedo.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_CMPRedo.Activate += new System.EventHandler(this.button_CMPRedo_Activate);
            // 
            // ribbonChunk16
            // 
            this.ribbonChunk16.FurtherOptions = false;
            this.ribbonChunk16.Items.Add(this.compileButton);
            this.ribbonChunk16.Items.Add(this.compileAndSendButton);
            this.ribbonChunk16.Items.Add(this.ribbonCMPComboBox_MotorType);
            this.ribbonChunk16.Text = "Compilation";
            // 
            // compileButton
            // 
            this.compileButton.Image = global::ControlRoom.Properties.Resources.script_gear;
            this.compileButton.Text = "Compile";
            this.compileButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.compileButton.ToolTip = new Divelements.SandRibbon.SuperToolTip("Compile", "Compiles the current CMP script to a new CML editor window", null, false);
            this.compileButton.Activate += new System.EventHandler(this.compileButton_Activate);
            // 
            // compileAndSendButton
            // 
            this.compileAndSendButton.Image = global::ControlRoom.Properties.Resources.Script_Go_32;
            this.compileAndSendButton.Text = "Compile and Send";
            this.compileAndSendButton.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.compileAndSendButton.ToolTip = new Divelements.SandRibbon.SuperToolTip("Compile and Send", "Compiles the current CMP script and sends it to the motor", null, false);
            this.compileAndSendButton.Activate += new System.EventHandler(this.compileAndSendButton_Activate);
            // 
            // ribbonCMPComboBox_MotorType
            // 
            this.ribbonCMPComboBox_MotorType.DisplaySize = new System.Drawing.Size(30, 20);
            this.ribbonCMPComboBox_MotorType.DropDownSize = new System.Drawing.Size(30, 50);
            this.ribbonCMPComboBox_MotorType.Guid = new System.Guid("d19cd3e6-98c1-451c-ae38-93411b06dbe4");
            this.ribbonCMPComboBox_MotorType.SelectedItemChanged += new System.EventHandler(this.ribbonGeneralComboBox_MotorType_SelectedItemChanged);
            // 
            // ribbonTab_Windows
            // 
            this.ribbonTab_Windows.Chunks.Add(this.ribbonChunk_Windows);
            this.ribbonTab_Windows.Location = new System.Drawing.Point(1, 53);
            this.ribbonTab_Windows.Manager = this.ribbonManager1;
            this.ribbonTab_Windows.Name = "ribbonTab_Windows";
            this.ribbonTab_Windows.Size = new System.Drawing.Size(1085, 90);
            this.ribbonTab_Windows.TabIndex = 8;
            this.ribbonTab_Windows.Text = "Windows";
            this.ribbonTab_Windows.Paint += new System.Windows.Forms.PaintEventHandler(this.ribbonTab_Windows_Paint);
            // 
            // ribbonChunk_Windows
            // 
            this.ribbonChunk_Windows.Items.Add(this.button_WindowTerminal);
            this.ribbonChunk_Windows.Items.Add(this.button_WindowGraph);
            this.ribbonChunk_Windows.Items.Add(this.button_WindowControl);
            this.ribbonChunk_Windows.Items.Add(this.button_ModbusWindow);
            this.ribbonChunk_Windows.Text = "Windows";
            // 
            // button_WindowTerminal
            // 
            this.button_WindowTerminal.Image = global::ControlRoom.Properties.Resources.terminal32;
            this.button_WindowTerminal.Text = "Terminal";
            this.button_WindowTerminal.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_WindowTerminal.ToolTip = new Divelements.SandRibbon.SuperToolTip("Terminal Window", "The terminal window gives direct access to the motors communication port.", null, false);
            this.button_WindowTerminal.Activate += new System.EventHandler(this.terminalViewButton_Activate);
            // 
            // button_WindowGraph
            // 
            this.button_WindowGraph.Image = global::ControlRoom.Properties.Resources.Samples;
            this.button_WindowGraph.Text = "Graph";
            this.button_WindowGraph.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_WindowGraph.ToolTip = new Divelements.SandRibbon.SuperToolTip("Graph Window", "Use the graph window to plot data points and get visual feedback of motor posi" +
                    "tion, speed, current, etc.", null, false);
            this.button_WindowGraph.Activate += new System.EventHandler(this.graphViewButton_Activate);
            // 
            // button_WindowControl
            // 
            this.button_WindowControl.Image = global::ControlRoom.Properties.Resources.control32;
            this.button_WindowControl.Text = "Control";
            this.button_WindowControl.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_WindowControl.ToolTip = new Divelements.SandRibbon.SuperToolTip("Motor Control Window", "A default set of buttons in this control window help with start, stopping and" +
                    " querying the motor.", null, false);
            this.button_WindowControl.Activate += new System.EventHandler(this.motorControlViewButton_Activate);
            // 
            // button_ModbusWindow
            // 
            this.button_ModbusWindow.Image = ((System.Drawing.Image)(resources.GetObject("button_ModbusWindow.Image")));
            this.button_ModbusWindow.Text = "Modbus";
            this.button_ModbusWindow.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            this.button_ModbusWindow.Activate += new System.EventHandler(this.button_ModbusWindow_Activate);
            // 
            // ribbonTab_TargetRPM
            // 
            this.ribbonTab_TargetRPM.Chunks.Add(this.ribbonChunk10);
            this.ribbonTab_TargetRPM.Location = new System.Drawing.Point(1, 52);
            this.ribbonTab_TargetRPM.Manager = this.ribbonManager1;
            this.ribbonTab_TargetRPM.Name = "ribbonTab_TargetRPM";
            this.ribbonTab_TargetRPM.Size = new System.Drawing.Size(1085, 90);
            this.ribbonTab_TargetRPM.TabIndex = 9;
            this.ribbonTab_TargetRPM.Text = "Calculator";
            // 
            // ribbonChunk10
            // 
            this.ribbonChunk10.Items.Add(stripLayout11);
            this.ribbonChunk10.Text = "RPM";
            // 
            // quickAccessToolBar1
            // 
            this.quickAccessToolBar1.Items.Add(this.button_quickNewDocument);
            this.quickAccessToolBar1.Items.Add(this.button_quickSaveDocument);
            // 
            // button_quickNewDocument
            // 
            this.button_quickNewDocument.Image = global::ControlRoom.Properties.Resources.document_new16;
            this.button_quickNewDocument.Activate += new System.EventHandler(this.newProjectButton_Activate);
            // 
            // button_quickSaveDocument
            // 
            this.button_quickSaveDocument.Image = global::ControlRoom.Properties.Resources.document_save16;
            this.button_quickSaveDocument.Activate += new System.EventHandler(this.saveProjectButton_Activate);
            // 
            // projectOpenFileDialog
            // 
            this.projectOpenFileDialog.Filter = "Control Room Project | *.crp";
            this.projectOpenFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.projectOpenFileDialog_FileOk);
            // 
            // cmlOpenFileDialog
            // 
            this.cmlOpenFileDialog.Filter = "PrireRel Language|*.cml";
            this.cmlOpenFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.cmlOpenFileDialog_FileOk);
            // 
            // cmpOpenFileDialog
            // 
            this.cmpOpenFileDialog.Filter = "PrireRel Program|*.cmp";
            this.cmpOpenFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.cmpOpenFileDialog_FileOk);
            // 
            // projectSaveFileDialog
            // 
            this.projectSaveFileDialog.FileName = "Untitled";
            this.projectSaveFileDialog.Filter = "Control Room Project|*.crp";
            this.projectSaveFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.projectSaveFileDialog_FileOk);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "Save project as...";
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "Save project as...";
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "Save project as...";
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "Save project as...";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "control room.png");
            this.imageList1.Images.SetKeyName(1, "Window-icon.png");
            this.imageList1.Images.SetKeyName(2, "control room no text icon 32.png");
            // 
            // ribbonChunk1
            // 
            this.ribbonChunk1.FurtherOptions = false;
            this.ribbonChunk1.Items.Add(this.button3);
            this.ribbonChunk1.Text = "View";
            // 
            // button3
            // 
            this.button3.DropDownStyle = Divelements.SandRibbon.DropDownStyle.SplitButton;
            this.button3.Image = global::ControlRoom.Properties.Resources.gnome_panel_window_menu;
            this.button3.PopupWidget = this.popup1;
            this.button3.Text = "Windows";
            this.button3.TextContentRelation = Divelements.SandRibbon.TextContentRelation.Vertical;
            // 
            // popup1
            // 
            this.popup1.Items.Add(menu2);
            // 
            // MainForm
            // 
            this.AllowDrop = true;
            this.ApplicationText = "Untitled";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(1093, 764);
            this.Controls.Add(this.ribbon1);
            this.Controls.Add(this.statusBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "MainForm";
            this.WindowText = "Control Room";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            this.ribbon1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
