// Stand-in for the motor (a CM1/CM2 drive with its TCP/IP link), a device that cannot be had
// here. It listens on 127.0.0.1 only, keeps real state and answers from it in the forms the
// program's own parsers read: the text link (TCP 10001-10003, motors M1-M3), Modbus TCP
// (TCP 502-504), the setup banner (TCP 9999) and IP discovery (UDP 30718).
// Start: mono stubs/MotorStandIn/bin/Debug/net48/MotorStandIn.exe [--model CM1_C_23S30]
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace MotorStandIn
{
    public class StandIn : IDisposable
    {
        /// <summary>The model parameters Identify reads (K2, K3 for CM2; K4 for CM1).</summary>
        static readonly Dictionary<string, string> models = new Dictionary<string, string>
        {
            { "CM1_C_11S30", "K4=50" }, { "CM1_C_11L30", "K4=65" }, { "CM1_C_17S30", "K4=60" },
            { "CM1_C_17L30", "K4=110" }, { "CM1_C_23S30", "K4=120" }, { "CM1_C_23L20", "K4=180" },
            { "CM2_C_56B10A", "K2=97,K3=3000" }, { "CM2_C_56B20A", "K2=83" },
            { "CM2_C_60A10A", "K2=87" }, { "CM2_C_60A40A", "K2=97,K3=5000" }
        };

        static readonly byte[] mac = { 0x02, 0x00, 0x00, 0x4d, 0x53, 0x01 };
        const int serial = 147450;

        readonly string firmware;
        readonly Motor[] motors = new Motor[3];
        readonly List<TcpListener> listeners = new List<TcpListener>();
        readonly List<TcpClient> clients = new List<TcpClient>();
        UdpClient discovery;

        public static StandIn Start(string model)
        {
            return new StandIn(model);
        }

        StandIn(string model)
        {
            if (!models.ContainsKey(model))
                throw new ArgumentException("Unknown model " + model);
            firmware = model.Substring(0, 3) + ".5.2.1.3";
            for (int i = 0; i < 3; i++)
            {
                motors[i] = new Motor();
                foreach (string p in models[model].Split(','))
                    motors[i].values[p.Split('=')[0]] = p.Split('=')[1];
                motors[i].values["K16"] = "2";
                int n = i;
                listen(10001 + i, c => textLink(c, motors[n], serial + n + 1));
                listen(502 + i, c => modbus(c, motors[n]));
            }
            listen(9999, banner);

            discovery = new UdpClient(new IPEndPoint(IPAddress.Loopback, 30718));
            Thread t = new Thread(answerDiscovery);
            t.IsBackground = true;
            t.Start();
        }

        public void Dispose()
        {
            foreach (TcpListener l in listeners)
                l.Stop();
            discovery.Close();
            lock (clients)
                foreach (TcpClient c in clients)
                    c.Close();
        }

        static void Main(string[] args)
        {
            int i = Array.IndexOf(args, "--model");
            string model = (i >= 0 && i + 1 < args.Length) ? args[i + 1] : "CM1_C_23S30";
            using (Start(model))
            {
                Console.WriteLine("Motor stand-in " + model + " on 127.0.0.1: text link 10001-10003, Modbus TCP 502-504, setup 9999, discovery UDP 30718. Enter stops it.");
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
        }

        void listen(int port, Action<TcpClient> serve)
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            listeners.Add(l);
            Thread t = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient c = l.AcceptTcpClient();
                        lock (clients)
                            clients.Add(c);
                        Thread s = new Thread(() =>
                        {
                            try { serve(c); }
                            catch (Exception) { }
                            c.Close();
                            lock (clients)
                                clients.Remove(c);
                        });
                        s.IsBackground = true;
                        s.Start();
                    }
                }
                catch (Exception) { }
            });
            t.IsBackground = true;
            t.Start();
        }

        void answerDiscovery()
        {
            try
            {
                while (true)
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] request = discovery.Receive(ref from);
                    if (request.Length == 4 && request[3] == 0xF6)
                    {
                        byte[] reply = new byte[30];
                        reply[3] = 0xF7;
                        mac.CopyTo(reply, 24);
                        discovery.Send(reply, reply.Length, from);
                    }
                }
            }
            catch (Exception) { }
        }

        void banner(TcpClient c)
        {
            NetworkStream s = c.GetStream();
            string text = "Motor setup\r\nSerial Number: " + serial + "\r\nMAC Address: "
                + string.Join(":", mac.Select(b => b.ToString("X2"))) + "\r\nFirmware: " + firmware + "\r\n";
            s.Write(Encoding.ASCII.GetBytes(text), 0, text.Length);
            while (s.Read(new byte[256], 0, 256) > 0) { }
        }

        // ---------------------------------------------------------------- Modbus TCP

        /// <summary>Holding registers 0-199: K0-K99, two registers each, low word first.</summary>
        void modbus(TcpClient c, Motor m)
        {
            NetworkStream s = c.GetStream();
            byte[] head = new byte[7];
            while (read(s, head, 7))
            {
                byte[] pdu = new byte[((head[4] << 8) | head[5]) - 1];
                if (!read(s, pdu, pdu.Length))
                    return;
                int address = (pdu[1] << 8) | pdu[2], count = (pdu[3] << 8) | pdu[4];
                List<byte> answer = new List<byte>();
                lock (m)
                {
                    if (address + count > 200 || count == 0 || (pdu[0] != 0x03 && pdu[0] != 0x10))
                        answer.AddRange(new byte[] { (byte)(pdu[0] | 0x80), 0x02 });
                    else if (pdu[0] == 0x03)
                    {
                        answer.AddRange(new byte[] { 0x03, (byte)(2 * count) });
                        for (int r = address; r < address + count; r++)
                        {
                            int v = m.number("K" + r / 2) >> (r % 2 * 16);
                            answer.AddRange(new byte[] { (byte)(v >> 8), (byte)v });
                        }
                    }
                    else
                    {
                        for (int r = address; r < address + count; r++)
                        {
                            // The byte count in pdu[5] is not compared with the register count,
                            // unlike the Modbus standard, which answers exception code 3 on a
                            // mismatch. A request carrying fewer words than count throws here, and
                            // that ends the connection.
                            int word = (pdu[6 + 2 * (r - address)] << 8) | pdu[7 + 2 * (r - address)];
                            int v = m.number("K" + r / 2);
                            v = r % 2 == 0 ? (v & unchecked((int)0xFFFF0000)) | word : (v & 0xFFFF) | (word << 16);
                            m.values["K" + r / 2] = v.ToString();
                        }
                        answer.AddRange(pdu.Take(5));
                    }
                }
                answer.InsertRange(0, new byte[] { head[0], head[1], 0, 0, (byte)((answer.Count + 1) >> 8), (byte)(answer.Count + 1), head[6] });
                s.Write(answer.ToArray(), 0, answer.Count);
            }
        }

        static bool read(NetworkStream s, byte[] b, int length)
        {
            for (int got = 0, n; got < length; got += n)
                if ((n = s.Read(b, got, length - got)) <= 0)
                    return false;
            return true;
        }

        // ---------------------------------------------------------------- text link

        void textLink(TcpClient c, Motor m, int motorSerial)
        {
            NetworkStream s = c.GetStream();
            Action<string> send = text =>
            {
                lock (s)
                    s.Write(Encoding.ASCII.GetBytes(text + "\r"), 0, text.Length + 1);
            };
            // K66 = 1-6 streams that quantity a few times a second; the list modes 10-29 stream
            // two values a line, the position and the speed.
            int stream = 0;
            string streamId = "1";
            Timer streamer = new Timer(o =>
            {
                if (stream > 0)
                    try { send(stream < 10 ? m.quantity(stream) + "." + streamId : m.quantity(2) + " " + m.quantity(1)); } catch (Exception) { }
            }, null, 250, 250);

            string bank = null;
            List<string> body = null;
            StringBuilder line = new StringBuilder();
            byte[] buffer = new byte[1024];
            int n;
            try
            {
                while ((n = s.Read(buffer, 0, buffer.Length)) > 0)
                {
                    foreach (char ch in Encoding.ASCII.GetString(buffer, 0, n))
                    {
                        if (ch == '\n' || ch == '\0')
                            continue;
                        if (ch != '\r')
                        {
                            line.Append(ch);
                            continue;
                        }
                        string l = line.ToString().Trim();
                        line.Clear();
                        send(l);
                        lock (m)
                        {
                            Match x;
                            if (bank != null)
                            {
                                if (Regex.IsMatch(l, @"^END(\.\d+)?$", RegexOptions.IgnoreCase))
                                {
                                    m.banks[bank] = body;
                                    bank = null;
                                }
                                else
                                    body.Add(l);
                            }
                            else if ((x = Regex.Match(l, @"^([BL])(\d{1,2})(\.\d+)?$", RegexOptions.IgnoreCase)).Success)
                            {
                                bank = x.Groups[1].Value.ToUpper() + x.Groups[2].Value;
                                body = new List<string>();
                            }
                            else if ((x = Regex.Match(l, @"^([?%])(L?)(\d{1,4})(?:\.(\d+))?$", RegexOptions.IgnoreCase)).Success)
                                query(m, x.Groups[1].Value + x.Groups[2].Value.ToUpper(), int.Parse(x.Groups[3].Value), id(x.Groups[4]), motorSerial, send);
                            else if ((x = Regex.Match(l, @"^\?([KHMRNPSTAV])(?:\.(\d+))?$", RegexOptions.IgnoreCase)).Success)
                            {
                                string letter = x.Groups[1].Value.ToUpper();
                                foreach (string key in m.values.Keys.Where(k => k[0] == letter[0]).OrderBy(k => int.Parse(k.Substring(1))))
                                    send(key + "." + id(x.Groups[2]) + "=" + m.values[key]);
                            }
                            else
                            {
                                foreach (string part in l.Split(','))
                                {
                                    if (!(x = Regex.Match(part, @"^([KHMRNPSTAV])(\d{0,4})(?:\.(\d+))?(=(.+))?$", RegexOptions.IgnoreCase)).Success)
                                        continue;
                                    string key = x.Groups[1].Value.ToUpper() + (x.Groups[2].Value == "" ? 0 : int.Parse(x.Groups[2].Value));
                                    if (!held(key))
                                        continue;
                                    if (!x.Groups[4].Success)
                                        send(key + "." + id(x.Groups[3]) + "=" + m.value(key));
                                    else
                                    {
                                        if (key == "S0")
                                            m.move();
                                        m.values[key] = x.Groups[5].Value;
                                        if (key == "K66")
                                        {
                                            int k66 = m.number("K66");
                                            stream = (k66 >= 1 && k66 <= 6) || (k66 >= 10 && k66 <= 29) ? k66 : 0;
                                            streamId = id(x.Groups[3]);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                streamer.Dispose();
            }
        }

        static string id(Group g)
        {
            return g.Success ? g.Value : "1";
        }

        /// <summary>The parameters held: K, H, M, R, N, S, T, A, V 0-99 and P 0-200.</summary>
        static bool held(string key)
        {
            return int.Parse(key.Substring(1)) <= (key[0] == 'P' ? 200 : 99);
        }

        /// <summary>Lines starting with ? or %: identification, graph values and banks.</summary>
        void query(Motor m, string kind, int n, string id, int motorSerial, Action<string> send)
        {
            if (kind == "?" && n == 85)
                send(":" + firmware + "#");
            else if (kind == "?" && n == 86)
            {
                foreach (string k in new[] { "K2", "K3", "K4", "K16" })
                    if (m.values.ContainsKey(k))
                        send("k" + k.Substring(1) + "." + id + "=" + m.values[k]);
            }
            else if (n == 87 && kind != "?L")
            {
                // The part number is the model the model parameters name; K4 names a CM1 model.
                string generation = m.values.ContainsKey("K4") ? "CM1" : "CM2";
                foreach (KeyValuePair<string, string> model in models)
                    if (model.Key.StartsWith(generation) && model.Value.Split(',').All(p => m.value(p.Split('=')[0]) == p.Split('=')[1]))
                        send("PN." + motorSerial + "=" + model.Key.Replace('_', '-'));
            }
            else if (kind == "?" && n == 1000)
            {
                foreach (string type in new[] { "B", "L" })
                {
                    int steps = 0;
                    foreach (string bank in m.banks.Keys.Where(b => b[0] == type[0]).OrderBy(b => int.Parse(b.Substring(1))))
                    {
                        send(bank + "." + id);
                        foreach (string l in listing(m.banks[bank], id))
                            send(l);
                        send("END." + id);
                        steps += m.banks[bank].Count;
                    }
                    send("- Total " + steps + " steps -");
                }
            }
            else if (kind == "?" && m.quantityNames.ContainsKey(n))
                send(m.quantityNames[n] + "." + id + "=" + m.quantity(n));
            else if (kind != "%")
            {
                string bank = (kind == "?L" ? "L" : "B") + n;
                if (m.banks.ContainsKey(bank))
                {
                    foreach (string l in listing(m.banks[bank], id))
                        send(l);
                    send("END." + id);
                }
            }
        }

        /// <summary>
        /// A bank as the motor lists it: upper case, every reference with its id and every bare
        /// letter with its 0, the form Verifier brings both the sent and the listed code to.
        /// </summary>
        static IEnumerable<string> listing(List<string> body, string id)
        {
            string text = string.Join("\r", body) + "\r";
            MatchEvaluator withId = x => x.Value.Insert(x.Value.Length - 1, "." + id);
            text = Regex.Replace(text, @"[\?wzxiqfockhmrnpstav\[\]\|]\d+[^\d\.]", withId, RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"x\d*-[^\.]", x => x.Value.Insert(x.Value.Length - 2, "." + id), RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"[\[\]\|][^\d\.]", withId, RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"[jc]l\d+[^\d\.]", withId, RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"[wziqfokhmrnpstav]\D", x => x.Value.Insert(x.Value.Length - 1, "0"), RegexOptions.IgnoreCase);
            return text.ToUpper().Split(new[] { '\r' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>One motor's parameters and banks, and the motion the S parameter drives.</summary>
        class Motor
        {
            public Dictionary<string, string> values = new Dictionary<string, string>();
            public Dictionary<string, List<string>> banks = new Dictionary<string, List<string>>();
            public Dictionary<int, string> quantityNames = new Dictionary<int, string>
            {
                { 97, "sx" }, { 96, "px" }, { 98, "ix" }, { 51, "OUT1" }, { 52, "OUT2" },
                { 71, "temp" }, { 74, "ADC2" }, { 76, "CNT2" }, { 79, "PUSH" }
            };
            double position;
            DateTime moved = DateTime.Now;

            public string value(string key)
            {
                return values.ContainsKey(key) ? values[key] : "0";
            }

            public int number(string key)
            {
                int v;
                int.TryParse(value(key), out v);
                return v;
            }

            /// <summary>Advances the position at the speed set so far.</summary>
            public void move()
            {
                position += number("S0") * (DateTime.Now - moved).TotalSeconds;
                moved = DateTime.Now;
            }

            /// <summary>The query numbers and the K66 stream numbers 1-6 (5 the position, 6 the torque).</summary>
            public int quantity(int n)
            {
                lock (this)
                {
                    move();
                    switch (n)
                    {
                        case 97: case 1: case 3: return number("S0");
                        case 96: case 2: case 5: return unchecked((int)(long)position);
                        case 98: case 4: case 6: return number("S0") == 0 ? 0 : 100;
                        case 71: return 30;
                        default: return 0;
                    }
                }
            }
        }
    }
}
