/*
 * Exercises MainForm's motor jobs against motor M1, which the Motor collection's fixture starts:
 * connecting and reconnecting, identifying, downloading a motor's script into a CMP document,
 * uploading with verification, and searching for a motor by IP. Most tests open a connected form
 * through Ui.OpenConnected and close the link in a finally block through disconnect, so the next
 * test on the shared motor finds it free. The verifier tests feed Verifier and Verifier_old a
 * ConnectionObject subclass that answers with fixed text. One test drives IPConnection directly
 * over a loopback listener.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ObsaTia.Communication;
using ObsaTia.Verification;
using Xunit;

namespace ControlRoom.Tests
{
    /// <summary>The motor jobs of the Connection and Motor tabs, against the motor stand-in (M1).</summary>
    [Collection("Motor")]
    public class MotorTests
    {
        /// <summary>
        /// Presses the connect button only while the link is open, because the same handler opens a
        /// closed link. Pressing it unconditionally in a finally block would reopen a link that the
        /// test had already closed.
        /// </summary>
        private static void disconnect(MainForm form)
        {
            if (form.motorCom.getConnectionStatus() == ConnectionStatus.OPENED)
                Ui.Call(form, "connectIpButton_Activate", form, EventArgs.Empty);
        }

        [Fact]
        public void ConnectAgainAfterDisconnect()
        {
            MainForm form = Ui.OpenConnected();
            try
            {
                Assert.Equal(ConnectionStatus.OPENED, form.getConnectionStatus());
                // The same button closes the open link, and the next press opens it again. The
                // test checks that a closed link can be reopened.
                Ui.Call(form, "connectIpButton_Activate", form, EventArgs.Empty);
                Assert.Equal(ConnectionStatus.CLOSED, form.getConnectionStatus());

                Ui.Call(form, "connectIpButton_Activate", form, EventArgs.Empty);
                Assert.Equal(ConnectionStatus.OPENED, form.getConnectionStatus());
                // A query sent after reconnecting proves that the new link carries replies. Its
                // answer must reach the terminal within WaitFor's default ten seconds.
                form.motorCom.send("?85.1");
                Assert.True(Ui.WaitFor(() => form.terminalWindow.getText().Contains(":CM1.5.2.1.3#")));
            }
            finally
            {
                disconnect(form);
            }
        }

        [Fact]
        public void MotorClosingTheLinkEndsReading()
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for
            // connect.
            TcpListener motor = new TcpListener(IPAddress.Loopback, 0);
            motor.Start();
            IPConnection c = new IPConnection();
            int received = 0;
            c.rawDataReady += (s, e) => Interlocked.Increment(ref received);
            c.connect("127.0.0.1", ((IPEndPoint)motor.LocalEndpoint).Port);

            // The listener accepts the client and closes it at once, so the reading side meets end
            // of stream with no bytes. received must stay 0: a link closed by the far end raises
            // no rawDataReady.
            motor.AcceptTcpClient().Close();
            motor.Stop();
            // The pause gives the reader time to see the close before the connection is closed
            // from this end.
            Thread.Sleep(500);
            c.close();

            Assert.Equal(0, received);
        }

        [Fact]
        public void IdentifyShowsModelAndFirmware()
        {
            MainForm form = Ui.OpenConnected();
            try
            {
                Ui.Call(form, "button_Identify_Activate", form, EventArgs.Empty);

                Divelements.SandRibbon.Label modelBox = Ui.Field<Divelements.SandRibbon.Label>(form, "modelBox");
                // Identify answers asynchronously and the label stays empty until the reply
                // arrives. The test waits for any text before checking the exact model.
                Assert.True(Ui.WaitFor(() => modelBox.Text != ""));
                Assert.Equal("CM1-C-23S30", modelBox.Text);
                Assert.Equal("CM1.5.2.1.3", Ui.Field<Divelements.SandRibbon.Label>(form, "firmwareBox").Text);
            }
            finally
            {
                disconnect(form);
            }
        }

        [Fact]
        public void DownloadOpensCmpWithParametersAndBanks()
        {
            MainForm form = Ui.OpenConnected();
            try
            {
                // Loads a parameter and two banks, B4 and L6, into the motor before the download
                // reads them back.
                form.motorCom.send("P7=321\r\nB4\r\nP=P7\r\nEND\r\nL6\r\nJL9\r\nEND");
                Ui.Call(form, "generateCmlButton_Activate", form, EventArgs.Empty);

                // Collapsing each run of whitespace to one space lets the asserts ignore line
                // breaks. The download adds a .1 suffix to each name, so P=P7 comes back as
                // P0=P7.1.
                string text = Regex.Replace(form.cmpCodeList.Last().getText(), @"\s+", " ");
                Assert.Contains("P7.1=321", text);
                Assert.Contains("B4.1 P0=P7.1 END.1", text);
                Assert.Contains("L6.1 JL9.1 END.1", text);
                Assert.Contains("PN.147451=CM1-C-23S30", text);
            }
            finally
            {
                disconnect(form);
            }
        }

        [Fact]
        public void UploadWithVerifyPasses()
        {
            MainForm form = Ui.OpenConnected();
            try
            {
                // With the verify box checked, the upload reads the sent values back and reports
                // the result in the progress dialog's message label.
                Ui.Field<Divelements.SandRibbon.CheckBox>(form, "verifyCheckBox").Checked = true;
                Ui.Call(form, "newCmlScriptButton_Activate", form, EventArgs.Empty);
                CmlDocument d = form.cmlCodeList.Last();
                d.setText("K21=4\r\nN3=250\r\nB2\r\nS=N3\r\nX5\r\nEND\r\nL8\r\nJL9\r\nEND\r\n");

                // The worker closes the progress dialog once verification has passed.
                form.sendToMotorButton_Activate(d, EventArgs.Empty);

                // The label is read after the handler returns, so it holds the last message the
                // worker set.
                Assert.Equal("Verification passed.", Ui.Field<Label>(form.progressWindow, "label_Message").Text);
            }
            finally
            {
                disconnect(form);
            }
        }

        /// <summary>
        /// The failing case runs the handler's own steps (send, then Verifier), since its report
        /// is a modal message box.
        /// </summary>
        [Fact]
        public void VerifyNamesParameterTheMotorDoesNotHold()
        {
            MainForm form = Ui.OpenConnected();
            try
            {
                // K500 is a parameter the motor does not hold, so verification must fail it while
                // K22 passes.
                string code = "K22=9\r\nK500=3\r\n";
                form.motorCom.send(code);
                // The echoes of the lines sent come back before the verifier's queries go out.
                Assert.True(Ui.WaitFor(() => form.terminalWindow.getText().Contains("K500=3")));

                VerificationResult r = new Verifier().verify(code, form.motorCom);

                // Assert.Single also checks that each list holds exactly one entry; the names come
                // back with the .1 suffix.
                Assert.Equal("K500.1", Assert.Single(r.failedParameters).parameter);
                Assert.Equal("K22.1", Assert.Single(r.passedParameters).parameter);
            }
            finally
            {
                disconnect(form);
            }
        }

        /// <summary>A link that answers every query with one reply, as a motor whose listing the stand-in does not give.</summary>
        class Replying : ConnectionObject
        {
            /// <summary>
            /// sendWithTimeout raises the data event synchronously with this text, so the verifier
            /// has its reply before the call returns.
            /// </summary>
            public string reply;
            public override void sendWithTimeout(string message, int timeout) { callDataReady(new MessageEventArgs(reply)); }
            public override void send(string message) { }
            public override void sendRaw(byte[] data, int length) { }
            public override void close() { }
            public override bool isOpen() { return true; }
            public override void flushBuffer() { }
        }

        [Fact]
        public void VerifyPassesRoutineListedInLowerCase()
        {
            // The reply lists the bank in lower case (s0=n3.1, end.1). B2 passing means that
            // listing is accepted as matching the sent bank.
            VerificationResult r = new Verifier().verify("B2\r\nS=N3\r\nEND\r\n", new Replying { reply = "?2.1\rs0=n3.1\rend.1\r" });
            Assert.Equal("B2.1", Assert.Single(r.passedParameters).parameter);
        }

        [Fact]
        public void OldVerifyReadsLimitBankThatJumpsToAButtonBank()
        {
            // The reply gives JB5 with no .1 suffix; that line is the value recorded for L3.1. An
            // empty setDifference means every sent line was matched.
            VerifiedObject o = new Verifier_old().verify("L3\r\nJB5\r\nEND\r\n", new Replying { reply = "?L3.1\rJB5\rEND.1\r" });
            Assert.Equal("JB5", o.returnedParameters["L3.1"]);
            Assert.Empty(o.setDifference);
        }

        [Fact]
        public void SearchFindsStandInWithItsMac()
        {
            // Never the broadcast default here: the search goes to the stand-in only.
            // The settings class is internal to the program: reached through its Default.
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(MainForm).Assembly
                .GetType("ControlRoom.Properties.Settings").GetProperty("Default").GetValue(null);
            // Loopback is set before the form opens and the search runs, so only the local motor
            // is searched.
            settings["IpSearchAddress"] = "127.0.0.1";
            MainForm form = Ui.OpenMainForm();
            ComboBox ips = Ui.Field<Divelements.SandRibbon.WindowsComboBox>(form, "ipAddressBox").ComboBox;

            Ui.Call(form, "searchIpButton_Activate", form, EventArgs.Empty);

            Assert.True(Ui.WaitFor(() => ips.Items.Count > 0));
            // Each found entry shows the address followed by the motor's MAC address in
            // parentheses.
            Assert.Equal("127.0.0.1 (02:00:00:4d:53:01)", ips.Items[0]);
        }
    }
}
