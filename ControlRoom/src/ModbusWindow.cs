/*
 * Shows the registers of the chosen motor type, grouped by parameter class, and reads or writes
 * the selected ones two registers at a time. Read and Write drop pending work, queue one frame per
 * request and send only the head of the queue. Each reply comes in through dataReceived, moves to
 * the UI thread and is parsed against the dequeued head, updating its row before the next frame is
 * sent. Serial pieces are gathered until their CRC checks; type, offset and transactionId link
 * building a request to parsing its reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ObsaTia.Communication;
using Weldeto;

namespace ControlRoom
{
    /// <summary>
    /// The register table of the chosen motor type, read with function 0x03 and written with
    /// function 0x10 over the connection in use: Modbus TCP on an IPConnection, RTU with its CRC
    /// on a ComPortConnection.
    /// </summary>
    public class ModbusWindow : TD.SandDock.DockableWindow
    {
        /// <summary>
        /// Must be set before use; every send, parse and check goes through its motorCom and getId.
        /// </summary>
        public MainForm parent;

        /// <summary>
        /// Requests are sent one at a time; each reply is parsed with the request at the head.
        /// </summary>
        private Queue<byte[]> requests = new Queue<byte[]>();
        /// <summary>
        /// A serial reply can arrive in pieces; they gather here until the CRC checks.
        /// </summary>
        private List<byte> rtuBuffer = new List<byte>();
        /// <summary>
        /// Raised before each TCP frame, so the first frame carries 1; in the default unchecked
        /// context it wraps to 0 after 65535.
        /// </summary>
        private UInt16 transactionId;
        /// <summary>
        /// Motor type and address offset of the requests under way, fixed when they are queued.
        /// </summary>
        private Weldeto.MotorType type;
        private UInt16 offset;

        private System.Windows.Forms.Panel panel_Top;
        private System.Windows.Forms.ComboBox motorTypeBox;
        private System.Windows.Forms.Label label_Offset;
        private System.Windows.Forms.NumericUpDown offsetBox;
        private System.Windows.Forms.Button button_Read;
        private System.Windows.Forms.Button button_Write;
        private System.Windows.Forms.ListView registerList;
        private System.Windows.Forms.ColumnHeader column_Register;
        private System.Windows.Forms.ColumnHeader column_ModbusAddress;
        private System.Windows.Forms.ColumnHeader column_PlcAddress;
        private System.Windows.Forms.ColumnHeader column_Value;
        private System.Windows.Forms.ColumnHeader column_Updated;
        private System.Windows.Forms.TextBox frameBox;

        private delegate void dataReceivedDelegate(object sender, ModbusMessageEventArgs e);

        public ModbusWindow()
        {
            // InitializeComponent ends by selecting CM1, which fires showTable, so the table is
            // filled on construction.
            InitializeComponent();
        }

        /// <summary>
        /// Opens the register property window docked on the right, creating it the first time.
        /// </summary>
        public void open()
        {
            // Creates the register property window once and shares this window's dock manager with
            // it; later calls reopen it only if it was closed.
            if (parent.parameterPropertyWindow == null)
            {
                parent.parameterPropertyWindow = new ParameterPropertyWindow();
                parent.parameterPropertyWindow.Manager = Manager;
            }
            if (!parent.parameterPropertyWindow.IsOpen)
            {
                parent.parameterPropertyWindow.OpenDocked(TD.SandDock.ContainerDockLocation.Right);
            }
        }

        public void dataReceived(object sender, ModbusMessageEventArgs e)
        {
            if (parent.InvokeRequired)
            {
                // Invoke waits until the reply is handled on the UI thread, so the queue and
                // buffer are only touched there.
                parent.Invoke(new dataReceivedDelegate(dataReceived), new object[] { sender, e });
                return;
            }

            byte[] reply = e.Data;
            // The framing is chosen by the connection in use when the reply arrives.
            if (parent.motorCom is ComPortConnection)
            {
                rtuBuffer.AddRange(e.Data);
                // For a 9-byte reply that arrives as 4 and then 5 bytes, the first check fails and
                // returns; after the second piece the whole 9 bytes are parsed.
                if (!CRC.checkCRC(rtuBuffer.ToArray(), rtuBuffer.Count))
                    return;
                reply = rtuBuffer.ToArray();
                rtuBuffer.Clear();
            }
            showFrame("Received", reply);

            // A reply with no request waiting is only shown in the frame box.
            if (requests.Count == 0)
                return;

            // The head is removed only now, when its reply comes; rows are matched to the parsed
            // node by reference.
            RegisterNode node = Packet.parse(requests.Dequeue(), reply, parent.motorCom.GetType(), type, offset);
            foreach (ListViewItem item in registerList.Items)
            {
                if (item.Tag == node)
                    showNode(item);
            }
            // Refreshes the property window with the first selected register.
            registerList_SelectedIndexChanged(this, EventArgs.Empty);
            // The next frame goes only after a reply; if no reply comes, the queue waits until the
            // next Read or Write clears it.
            sendNext();
        }

        private Weldeto.MotorType selectedType()
        {
            // Index 1 is CM2; any other index, including -1, is CM1.
            return motorTypeBox.SelectedIndex == 1 ? Weldeto.MotorType.CM2 : Weldeto.MotorType.CM1;
        }

        private void showTable()
        {
            // BeginUpdate and EndUpdate hold off redrawing while every row and group is rebuilt.
            registerList.BeginUpdate();
            registerList.Items.Clear();
            registerList.Groups.Clear();
            foreach (ParameterClassNode group in RegistersList.dataCenter.getParameterClasses(selectedType()))
            {
                ListViewGroup listGroup = registerList.Groups.Add(group.Title, group.Title);
                foreach (RegisterNode node in group.RegisterNodes)
                {
                    // Column order: description, Modbus address, PLC address, value, time;
                    // showNode fills the last two.
                    ListViewItem item = new ListViewItem(new string[] { node.Description, node.ModbusAddress.ToString(), node.PlcAddress.ToString(), "", "" }, listGroup);
                    item.Tag = node;
                    showNode(item);
                    registerList.Items.Add(item);
                }
            }
            registerList.EndUpdate();
        }

        /// <summary>
        /// A write reply leaves the time at DateTime.MinValue, shown blank.
        /// </summary>
        private void showNode(ListViewItem item)
        {
            RegisterNode node = (RegisterNode)item.Tag;
            item.SubItems[3].Text = node.value.ToString();
            item.SubItems[4].Text = node.updated == DateTime.MinValue ? "" : node.updated.ToLongTimeString();
        }

        private void showFrame(string direction, byte[] frame)
        {
            // Each byte becomes the char with the same code, one for one, so the frame can be
            // passed as a string; "\n" is turned into line breaks the TextBox shows.
            string text = new string(frame.Select(b => (char)b).ToArray());
            frameBox.AppendText(direction + ": " + Binary.toGroupedHex(text).Replace("\n", Environment.NewLine));
        }

        private bool modbusConnected()
        {
            // Needs Modbus mode and an open connection.
            if (parent.isModbusEnabled() && parent.motorCom.getConnectionStatus() == ConnectionStatus.OPENED)
                return true;
            MessageBox.Show("Connect with Modbus mode enabled to read or write registers.", "Modbus", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        /// <summary>
        /// Drops what an earlier read or write left unanswered.
        /// </summary>
        private void startRequests()
        {
            requests.Clear();
            rtuBuffer.Clear();
            // Captured here so replies are parsed with the type and offset used to build their
            // requests, even if the boxes change.
            type = selectedType();
            offset = (UInt16)offsetBox.Value;
        }

        /// <summary>
        /// Two registers at the node's address plus the offset; a write carries WriteValue low word
        /// first, each register high byte first, as Packet reads it back.
        /// </summary>
        private byte[] buildRequest(PacketState function, RegisterNode node)
        {
            // The sum keeps only its low 16 bits.
            UInt16 address = (UInt16)(node.ModbusAddress + offset);
            // The motor id must parse as 0 to 255 or byte.Parse throws; the frame starts with unit
            // id, function, address high and low, and a count of 2 registers.
            List<byte> frame = new List<byte> { byte.Parse(parent.getId()), (byte)function, (byte)(address >> 8), (byte)address, 0x00, 0x02 };
            if (function == PacketState.WriteMotor)
            {
                int v = node.WriteValue;
                // WriteValue 0x12345678 adds 4, 0x56, 0x78, 0x12, 0x34; -1 adds 4 and four 0xFF
                // bytes.
                frame.AddRange(new byte[] { 4, (byte)(v >> 8), (byte)v, (byte)(v >> 24), (byte)(v >> 16) });
            }

            if (parent.motorCom is IPConnection)
            {
                // Modbus TCP header: transaction id, protocol 0, then the length of the rest,
                // unit id included.
                transactionId++;
                // A read frame has 6 bytes at this point and a write 11, so the first read gets
                // the header 00 01 00 00 00 06.
                frame.InsertRange(0, new byte[] { (byte)(transactionId >> 8), (byte)transactionId, 0x00, 0x00, (byte)(frame.Count >> 8), (byte)frame.Count });
            }
            else
            {
                // The CRC covers the whole frame and is appended low byte first.
                UInt16 crc = CRC.computeCRC(frame.ToArray(), frame.Count);
                frame.Add((byte)crc);
                frame.Add((byte)(crc >> 8));
            }
            return frame.ToArray();
        }

        private void sendNext()
        {
            if (requests.Count > 0)
            {
                // Peek leaves the frame at the head so dataReceived can parse its reply against
                // it.
                byte[] request = requests.Peek();
                showFrame("Sent", request);
                parent.motorCom.sendRaw(request, request.Length);
            }
        }

        private void button_Read_Click(object sender, EventArgs e)
        {
            if (!modbusConnected())
                return;
            startRequests();
            // One read per selected row; with nothing selected the queue stays empty and nothing
            // is sent.
            foreach (ListViewItem item in registerList.SelectedItems)
            {
                requests.Enqueue(buildRequest(PacketState.ReadMotor, (RegisterNode)item.Tag));
            }
            sendNext();
        }

        /// <summary>
        /// Each written register is read back after its write.
        /// </summary>
        private void button_Write_Click(object sender, EventArgs e)
        {
            if (!modbusConnected())
                return;
            startRequests();
            foreach (ListViewItem item in registerList.SelectedItems)
            {
                // Two selected rows queue write 1, read 1, write 2, read 2.
                requests.Enqueue(buildRequest(PacketState.WriteMotor, (RegisterNode)item.Tag));
                requests.Enqueue(buildRequest(PacketState.ReadMotor, (RegisterNode)item.Tag));
            }
            sendNext();
        }

        private void motorTypeBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the table for the new motor type.
            showTable();
        }

        private void registerList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the first selected register is shown, and nothing happens before the property
            // window exists.
            if (registerList.SelectedItems.Count > 0 && parent.parameterPropertyWindow != null)
            {
                parent.parameterPropertyWindow.setRegister((RegisterNode)registerList.SelectedItems[0].Tag);
            }
        }

        private void InitializeComponent()
        {
            this.panel_Top = new System.Windows.Forms.Panel();
            this.motorTypeBox = new System.Windows.Forms.ComboBox();
            this.label_Offset = new System.Windows.Forms.Label();
            this.offsetBox = new System.Windows.Forms.NumericUpDown();
            this.button_Read = new System.Windows.Forms.Button();
            this.button_Write = new System.Windows.Forms.Button();
            this.registerList = new System.Windows.Forms.ListView();
            this.column_Register = new System.Windows.Forms.ColumnHeader();
            this.column_ModbusAddress = new System.Windows.Forms.ColumnHeader();
            this.column_PlcAddress = new System.Windows.Forms.ColumnHeader();
            this.column_Value = new System.Windows.Forms.ColumnHeader();
            this.column_Updated = new System.Windows.Forms.ColumnHeader();
            this.frameBox = new System.Windows.Forms.TextBox();
            this.panel_Top.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.offsetBox)).BeginInit();
            this.SuspendLayout();
            // 
            // panel_Top
            // 
            this.panel_Top.Controls.Add(this.motorTypeBox);
            this.panel_Top.Controls.Add(this.label_Offset);
            this.panel_Top.Controls.Add(this.offsetBox);
            this.panel_Top.Controls.Add(this.button_Read);
            this.panel_Top.Controls.Add(this.button_Write);
            this.panel_Top.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_Top.Name = "panel_Top";
            this.panel_Top.Size = new System.Drawing.Size(520, 32);
            // 
            // motorTypeBox
            // 
            this.motorTypeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.motorTypeBox.Items.AddRange(new object[] {
            "CM1",
            "CM2"});
            this.motorTypeBox.Location = new System.Drawing.Point(4, 5);
            this.motorTypeBox.Name = "motorTypeBox";
            this.motorTypeBox.Size = new System.Drawing.Size(70, 21);
            this.motorTypeBox.SelectedIndexChanged += new System.EventHandler(this.motorTypeBox_SelectedIndexChanged);
            // 
            // label_Offset
            // 
            this.label_Offset.Location = new System.Drawing.Point(84, 8);
            this.label_Offset.Name = "label_Offset";
            this.label_Offset.Size = new System.Drawing.Size(85, 18);
            this.label_Offset.Text = "Address offset";
            // 
            // offsetBox
            // 
            this.offsetBox.Location = new System.Drawing.Point(170, 5);
            this.offsetBox.Maximum = new decimal(new int[] { 65000, 0, 0, 0 });
            this.offsetBox.Name = "offsetBox";
            this.offsetBox.Size = new System.Drawing.Size(70, 20);
            // 
            // button_Read
            // 
            this.button_Read.Location = new System.Drawing.Point(252, 4);
            this.button_Read.Name = "button_Read";
            this.button_Read.Size = new System.Drawing.Size(75, 23);
            this.button_Read.Text = "Read";
            this.button_Read.Click += new System.EventHandler(this.button_Read_Click);
            // 
            // button_Write
            // 
            this.button_Write.Location = new System.Drawing.Point(333, 4);
            this.button_Write.Name = "button_Write";
            this.button_Write.Size = new System.Drawing.Size(75, 23);
            this.button_Write.Text = "Write";
            this.button_Write.Click += new System.EventHandler(this.button_Write_Click);
            // 
            // registerList
            // 
            this.registerList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.column_Register,
            this.column_ModbusAddress,
            this.column_PlcAddress,
            this.column_Value,
            this.column_Updated});
            this.registerList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.registerList.FullRowSelect = true;
            this.registerList.HideSelection = false;
            this.registerList.Name = "registerList";
            this.registerList.View = System.Windows.Forms.View.Details;
            this.registerList.SelectedIndexChanged += new System.EventHandler(this.registerList_SelectedIndexChanged);
            // 
            // column_Register
            // 
            this.column_Register.Text = "Register";
            this.column_Register.Width = 70;
            // 
            // column_ModbusAddress
            // 
            this.column_ModbusAddress.Text = "Modbus Address";
            this.column_ModbusAddress.Width = 100;
            // 
            // column_PlcAddress
            // 
            this.column_PlcAddress.Text = "PLC Address";
            this.column_PlcAddress.Width = 90;
            // 
            // column_Value
            // 
            this.column_Value.Text = "Value";
            this.column_Value.Width = 100;
            // 
            // column_Updated
            // 
            this.column_Updated.Text = "Updated";
            this.column_Updated.Width = 100;
            // 
            // frameBox
            // 
            this.frameBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.frameBox.Font = new System.Drawing.Font("Courier New", 8F);
            this.frameBox.Multiline = true;
            this.frameBox.Name = "frameBox";
            this.frameBox.ReadOnly = true;
            this.frameBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.frameBox.Size = new System.Drawing.Size(520, 100);
            // 
            // ModbusWindow
            // 
            this.Controls.Add(this.registerList);
            this.Controls.Add(this.frameBox);
            this.Controls.Add(this.panel_Top);
            this.Name = "ModbusWindow";
            this.Size = new System.Drawing.Size(520, 450);
            this.FloatingSize = new System.Drawing.Size(540, 480);
            this.Text = "Modbus";
            this.TabText = "Modbus";
            this.motorTypeBox.SelectedIndex = 0;
            this.panel_Top.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.offsetBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
