using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Weldeto;
using Xunit;

namespace ControlRoom.Tests
{
    [Collection("Motor")]
    public class ModbusTests
    {
        /// <summary>
        /// Enables Modbus mode, connects to motor M1 of the stand-in over Modbus TCP and opens the
        /// Modbus window, all through MainForm's own handlers.
        /// </summary>
        private static MainForm connectModbus()
        {
            MainForm form = Ui.OpenMainForm();
            Ui.Field<Divelements.SandRibbon.CheckBox>(form, "checkBox_ModbusMode").Checked = true;
            Ui.Field<Divelements.SandRibbon.WindowsComboBox>(form, "ipAddressBox").ComboBox.Text = "127.0.0.1";
            Ui.Call(form, "connectIpButton_Activate", form, EventArgs.Empty);
            Ui.Call(form, "button_ModbusWindow_Activate", form, EventArgs.Empty);
            return form;
        }

        private static void disconnect(MainForm form)
        {
            Ui.Call(form, "connectIpButton_Activate", form, EventArgs.Empty);
        }

        /// <summary>Selects register K n of the shown table and returns its node.</summary>
        private static RegisterNode select(MainForm form, int k)
        {
            ListView list = Ui.Field<ListView>(form.modbusWindow, "registerList");
            // Clearing first leaves row k as the only selection, since rows selected by earlier
            // calls would otherwise stay selected.
            list.SelectedItems.Clear();
            list.Items[k].Selected = true;
            // Relies on row k being register K k, for example row 4 holding K4, with its
            // RegisterNode kept in the row's Tag.
            return (RegisterNode)list.Items[k].Tag;
        }

        [Fact]
        public void ReadShowsRegisterValueAndTime()
        {
            MainForm form = connectModbus();
            try
            {
                // The stand-in's CM1_C_23S30 holds K4=120.
                RegisterNode k4 = select(form, 4);
                Ui.Call(form.modbusWindow, "button_Read_Click", form, EventArgs.Empty);

                // The node's updated time stays DateTime.MinValue until a reply has been handled,
                // so its change is what the test waits for.
                Assert.True(Ui.WaitFor(() => k4.updated != DateTime.MinValue));
                Assert.Equal(120, k4.value);
                ListView list = Ui.Field<ListView>(form.modbusWindow, "registerList");
                // Column 3 of the row shows the value as text, so the read must reach both the
                // node and the list.
                Assert.Equal("120", list.Items[4].SubItems[3].Text);
            }
            finally
            {
                disconnect(form);
            }
        }

        [Fact]
        public void WrittenValueReadsBack()
        {
            MainForm form = connectModbus();
            try
            {
                RegisterNode k40 = select(form, 40);
                // 123456 is above 65535, so the write and the read-back must carry a value wider
                // than one 16-bit register and keep its sign.
                k40.WriteValue = -123456;
                Ui.Call(form.modbusWindow, "button_Write_Click", form, EventArgs.Empty);

                Assert.True(Ui.WaitFor(() => k40.updated != DateTime.MinValue));
                Assert.Equal(-123456, k40.value);
            }
            finally
            {
                disconnect(form);
            }
        }

        /// <summary>
        /// An offset past the registers the motor holds draws the 9-byte exception reply: K20 shows
        /// a read error, K5, reserved on a CM1, shows Reserved.
        /// </summary>
        [Fact]
        public void UnheldAddressShowsReadError()
        {
            MainForm form = connectModbus();
            try
            {
                // The offset is set before Read is clicked, so the read of K5 and K20 uses it.
                Ui.Field<NumericUpDown>(form.modbusWindow, "offsetBox").Value = 1000;
                ListView list = Ui.Field<ListView>(form.modbusWindow, "registerList");
                list.SelectedItems.Clear();
                list.Items[5].Selected = true;
                list.Items[20].Selected = true;
                Ui.Call(form.modbusWindow, "button_Read_Click", form, EventArgs.Empty);

                RegisterNode k20 = (RegisterNode)list.Items[20].Tag;
                Assert.True(Ui.WaitFor(() => k20.updated != DateTime.MinValue));
                // K5 has no wait of its own: it is expected to hold Reserved by the time K20's
                // reply has been handled.
                Assert.Equal("Read Error", k20.value);
                Assert.Equal("Reserved", ((RegisterNode)list.Items[5].Tag).value);
            }
            finally
            {
                disconnect(form);
            }
        }

        [Fact]
        public void ReadWithoutModbusConnectionIsRefused()
        {
            MainForm form = Ui.OpenMainForm();
            // The Modbus window is opened with neither Modbus mode on nor a connection made, so
            // there is nothing to disconnect afterwards.
            Ui.Call(form, "button_ModbusWindow_Activate", form, EventArgs.Empty);
            select(form, 4);

            // Assert.Single requires exactly one dialog during the Read call and returns its text
            // for the check.
            List<string> dialogs = Ui.CloseDialogs(() => Ui.Call(form.modbusWindow, "button_Read_Click", form, EventArgs.Empty));
            Assert.Contains("Modbus mode", Assert.Single(dialogs));
        }

        [Fact]
        public void CheckCrcAcceptsItsCrcAndRefusesAChangedByte()
        {
            // The last two bytes are the CRC of the first six, and checkCRC is given the whole
            // frame length.
            byte[] frame = { 0x01, 0x03, 0x00, 0x00, 0x00, 0x02, 0xC4, 0x0B };
            Assert.True(CRC.checkCRC(frame, frame.Length));

            // Changing one payload byte while keeping the same CRC bytes must make the check fail.
            frame[3] = 0x01;
            Assert.False(CRC.checkCRC(frame, frame.Length));
        }
    }
}
