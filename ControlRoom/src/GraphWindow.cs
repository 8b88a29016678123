/*
 * Plots motor samples on a ZedGraph chart, either against seconds since startTime or, in XY mode,
 * with a series 1 value as x paired with the next series 2 value as y. Start captures the current
 * connection, query, mode and motor id, subscribes to graphDataReady and calls beginGraphing.
 * Polled queries are resent by a 200 ms timer; the others are started with a K66 write and stopped
 * with K66=0. Samples are posted from the parse thread to the UI thread, where addPoint drops them
 * once Stop has cleared graphCom. save and load keep the titles and curves as XML.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ObsaTia.Communication;
using ZedGraph;

namespace ControlRoom
{
    /// <summary>
    /// Plots one of ConnectionObject.GraphQueries from the selected motor. A query with Query text
    /// is sent again on every timer tick; any other query is streamed by setting K66 to its K66Val.
    /// </summary>
    public class GraphWindow : TD.SandDock.DockableWindow
    {
        public MainForm parent;

        /// <summary>
        /// The connection graphing started on; parent.motorCom is replaced on every connect.
        /// </summary>
        private ConnectionObject graphCom;
        /// <summary>
        /// graphQuery, graphMode and graphId are captured at Start, so changing the boxes or the
        /// motor id during a run does not change what Stop and the timer send.
        /// </summary>
        private GraphQuery graphQuery;
        private GraphMode graphMode;
        private string graphId;
        private DateTime startTime = DateTime.Now;
        /// <summary>
        /// In XY mode the last value of series 1, waiting for its series 2 partner.
        /// </summary>
        private double? xValue;

        /// <summary>
        /// Curve n gets colour n mod 6, so the seventh curve is Blue again.
        /// </summary>
        private static readonly Color[] curveColors = { Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Black };

        private System.ComponentModel.IContainer components;
        private ZedGraph.ZedGraphControl zedGraph;
        private System.Windows.Forms.FlowLayoutPanel toolPanel;
        private System.Windows.Forms.ComboBox queryBox;
        private System.Windows.Forms.ComboBox modeBox;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Timer queryTimer;

        public GraphWindow()
        {
            InitializeComponent();
            queryBox.DataSource = ConnectionObject.GraphQueries;
            queryBox.DisplayMember = "Description";
            // Index 0 is Time; Start treats any other index as XY.
            modeBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Opens the window where it was last placed (floating, or as the loaded layout put it).
        /// </summary>
        public void open()
        {
            Open();
            // Fits the axes after opening so the chart shows all the points it holds.
            setChartSize();
        }

        /// <summary>Fits the axes to the points the chart holds and redraws it.</summary>
        public void setChartSize()
        {
            // AxisChange recomputes the axis ranges from the data; Invalidate repaints with them.
            zedGraph.AxisChange();
            zedGraph.Invalidate();
        }

        /// <summary>Writes every curve as &lt;curve label=".."&gt;&lt;point x=".." y=".."/&gt;...</summary>
        public void save(TextWriter writer)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            // No XML declaration is written, and disposing the XmlWriter flushes it without
            // closing the caller's TextWriter, since CloseOutput is left false.
            using (XmlWriter x = XmlWriter.Create(writer, settings))
            {
                x.WriteStartElement("chart");
                x.WriteAttributeString("title", zedGraph.GraphPane.Title.Text);
                x.WriteAttributeString("xTitle", zedGraph.GraphPane.XAxis.Title.Text);
                x.WriteAttributeString("yTitle", zedGraph.GraphPane.YAxis.Title.Text);
                foreach (CurveItem c in zedGraph.GraphPane.CurveList)
                {
                    x.WriteStartElement("curve");
                    x.WriteAttributeString("label", c.Label.Text);
                    for (int i = 0; i < c.Points.Count; i++)
                    {
                        x.WriteStartElement("point");
                        x.WriteAttributeString("x", XmlConvert.ToString(c.Points[i].X));
                        x.WriteAttributeString("y", XmlConvert.ToString(c.Points[i].Y));
                        x.WriteEndElement();
                    }
                    x.WriteEndElement();
                }
                x.WriteEndElement();
            }
        }

        /// <summary>Replaces the chart with the curves written by save.</summary>
        public void load(TextReader reader)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, no external DTD or entity is fetched while loading.
            doc.XmlResolver = null;
            doc.Load(reader);

            clearChart();
            zedGraph.GraphPane.Title.Text = doc.DocumentElement.GetAttribute("title");
            zedGraph.GraphPane.XAxis.Title.Text = doc.DocumentElement.GetAttribute("xTitle");
            zedGraph.GraphPane.YAxis.Title.Text = doc.DocumentElement.GetAttribute("yTitle");
            foreach (XmlElement c in doc.DocumentElement.SelectNodes("curve"))
            {
                // getCurve reuses a curve with the same label, so duplicate labels in the file
                // merge into one curve.
                CurveItem curve = getCurve(c.GetAttribute("label"));
                foreach (XmlElement p in c.SelectNodes("point"))
                {
                    curve.AddPoint(XmlConvert.ToDouble(p.GetAttribute("x")), XmlConvert.ToDouble(p.GetAttribute("y")));
                }
            }
            setChartSize();
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            if (parent.motorCom.getConnectionStatus() != ConnectionStatus.OPENED)
            {
                MessageBox.Show("Connect to a motor before graphing.", "Graph", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A run is already going; only one run at a time.
            if (graphCom != null)
            {
                return;
            }

            // Kept because parent.motorCom is replaced on every connect; Stop and the timer must
            // keep talking to this connection.
            graphCom = parent.motorCom;
            graphQuery = (GraphQuery)queryBox.SelectedItem;
            graphMode = (modeBox.SelectedIndex == 0 ? GraphMode.GRAPHMODE_TIME : GraphMode.GRAPHMODE_XY);
            graphId = parent.getId();
            // Clears an unpaired x left from an earlier run so it does not pair with a new y.
            xValue = null;

            // A fresh chart starts its time axis at the first Start after Clear.
            if (zedGraph.GraphPane.CurveList.Count == 0)
            {
                // When curves remain, the old startTime is kept, so a Start after Stop continues
                // the time axis past the earlier points.
                startTime = DateTime.Now;
            }
            zedGraph.GraphPane.Title.Text = graphQuery.Description;
            if (graphMode == GraphMode.GRAPHMODE_TIME)
            {
                zedGraph.GraphPane.XAxis.Title.Text = "Time (s)";
                zedGraph.GraphPane.YAxis.Title.Text = graphQuery.Description;
            }
            else
            {
                zedGraph.GraphPane.XAxis.Title.Text = "Series 1";
                zedGraph.GraphPane.YAxis.Title.Text = "Series 2";
            }

            // The handler is attached before beginGraphing, so it is in place for any sample that
            // call leads to.
            graphCom.graphDataReady += graphDataReceived;
            graphCom.beginGraphing(graphQuery);
            // Locked during a run because Stop still uses the captured query.
            queryBox.Enabled = false;
            modeBox.Enabled = false;

            // With Query "V3" and id "1" each tick sends "V3.1"; with empty Query, "K66.1=" plus
            // K66Val is sent once.
            if (graphQuery.Query.Length > 0)
            {
                queryTimer.Start();
            }
            else
            {
                graphCom.send("K66." + graphId + "=" + graphQuery.K66Val);
            }
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            if (graphCom == null)
            {
                return;
            }

            // The timer stops first so no poll is sent after graphing ends; streamed queries are
            // switched off with K66=0.
            queryTimer.Stop();
            if (graphQuery.Query.Length == 0)
            {
                graphCom.send("K66." + graphId + "=0");
            }
            graphCom.endGraphing();
            graphCom.graphDataReady -= graphDataReceived;
            // Clearing graphCom makes addPoint drop samples still queued for the UI thread.
            graphCom = null;
            queryBox.Enabled = true;
            modeBox.Enabled = true;
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            clearChart();
            // Resetting startTime puts the next sample near zero seconds.
            startTime = DateTime.Now;
            xValue = null;
            setChartSize();
        }

        private void queryTimer_Tick(object sender, EventArgs e)
        {
            // Ticks only while a run is going, when graphCom is set.
            graphCom.send(graphQuery.Query + "." + graphId);
        }

        /// <summary>Runs on the connection's parse thread; the point is added on the UI thread.</summary>
        private void graphDataReceived(object sender, GraphMessageEventArgs e)
        {
            // BeginInvoke returns at once, so the parse thread does not wait for the chart to
            // redraw.
            parent.BeginInvoke(new addPointDelegate(addPoint), e.Value, e.SeriesId);
        }

        private void addPoint(int value, int seriesId)
        {
            // Samples already queued when Stop ran are dropped.
            if (graphCom == null)
            {
                return;
            }

            if (graphMode == GraphMode.GRAPHMODE_TIME)
            {
                // Each series id gets its own curve, e.g. "Speed (1)"; a value of 500 at 2.5 s
                // after startTime adds the point (2.5, 500).
                getCurve(graphQuery.Description + " (" + seriesId + ")").AddPoint((DateTime.Now - startTime).TotalSeconds, value);
            }
            else if (seriesId == 1)
            {
                // A second series 1 value before any series 2 replaces the first, which is
                // dropped.
                xValue = value;
            }
            else if (seriesId == 2 && xValue.HasValue)
            {
                getCurve(graphQuery.Description).AddPoint(xValue.Value, value);
                xValue = null;
            }
            // The chart is rescaled and redrawn for every sample.
            setChartSize();
        }

        private CurveItem getCurve(string label)
        {
            CurveItem curve = zedGraph.GraphPane.CurveList[label];
            if (curve == null)
            {
                // The colour index is the count before adding, so the first curve is Blue.
                Color color = curveColors[zedGraph.GraphPane.CurveList.Count % curveColors.Length];
                curve = zedGraph.GraphPane.AddCurve(label, new PointPairList(), color, SymbolType.None);
            }
            return curve;
        }

        private void clearChart()
        {
            // Only the curves go; titles stay until the next Start or load.
            zedGraph.GraphPane.CurveList.Clear();
        }

        #region Designer
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.zedGraph = new ZedGraph.ZedGraphControl();
            this.toolPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.queryBox = new System.Windows.Forms.ComboBox();
            this.modeBox = new System.Windows.Forms.ComboBox();
            this.startButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.queryTimer = new System.Windows.Forms.Timer(this.components);
            this.toolPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // zedGraph
            //
            this.zedGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zedGraph.Name = "zedGraph";
            this.zedGraph.GraphPane.Title.Text = "Graph";
            this.zedGraph.GraphPane.XAxis.Title.Text = "Time (s)";
            this.zedGraph.GraphPane.YAxis.Title.Text = "Value";
            //
            // toolPanel
            //
            this.toolPanel.AutoSize = true;
            this.toolPanel.Controls.Add(this.queryBox);
            this.toolPanel.Controls.Add(this.modeBox);
            this.toolPanel.Controls.Add(this.startButton);
            this.toolPanel.Controls.Add(this.stopButton);
            this.toolPanel.Controls.Add(this.clearButton);
            this.toolPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolPanel.Name = "toolPanel";
            //
            // queryBox
            //
            this.queryBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.queryBox.Name = "queryBox";
            this.queryBox.Size = new System.Drawing.Size(130, 21);
            //
            // modeBox
            //
            this.modeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.modeBox.Items.AddRange(new object[] {
            "Time",
            "XY"});
            this.modeBox.Name = "modeBox";
            this.modeBox.Size = new System.Drawing.Size(60, 21);
            //
            // startButton
            //
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(60, 23);
            this.startButton.Text = "Start";
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            //
            // stopButton
            //
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(60, 23);
            this.stopButton.Text = "Stop";
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            //
            // clearButton
            //
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(60, 23);
            this.clearButton.Text = "Clear";
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            //
            // queryTimer
            //
            this.queryTimer.Interval = 200;
            this.queryTimer.Tick += new System.EventHandler(this.queryTimer_Tick);
            //
            // GraphWindow
            //
            this.Controls.Add(this.zedGraph);
            this.Controls.Add(this.toolPanel);
            this.Name = "GraphWindow";
            this.FloatingSize = new System.Drawing.Size(520, 400);
            this.Size = new System.Drawing.Size(520, 400);
            this.Text = "Graph";
            this.TabText = "Graph";
            this.toolPanel.ResumeLayout(false);
            this.toolPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private delegate void addPointDelegate(int value, int seriesId);
    }
}
