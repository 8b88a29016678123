/*
 * Runs the graph window of a connected MainForm through its private handlers. One test polls the
 * Position query into a single curve labelled "Position (1)". It then checks that save, clear and
 * load give back the same points in the same order. The other sets speed 500, plots the K66(10)
 * list query with the mode box on its second entry, and checks that X rises from point to point
 * while Y stays at 500. Each test disconnects in finally, and the Motor collection keeps them from
 * running beside the other motor tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ObsaTia.Communication;
using Xunit;
using ZedGraph;

namespace ControlRoom.Tests
{
    [Collection("Motor")]
    public class GraphTests
    {
        [Fact]
        public void PolledSamplesBecomeChartPointsAndComeBackAfterSaveAndLoad()
        {
            MainForm form = Ui.OpenConnected();
            try
            {
                Ui.Call(form, "graphViewButton_Activate", form, EventArgs.Empty);
                GraphWindow graph = form.graphWindow;
                ZedGraphControl chart = Ui.Field<ZedGraphControl>(graph, "zedGraph");
                Ui.Field<ComboBox>(graph, "queryBox").SelectedItem = ConnectionObject.GraphQueries.First(q => q.Description == "Position");

                Ui.Call(graph, "startButton_Click", graph, EventArgs.Empty);
                Assert.True(Ui.WaitFor(() => chart.GraphPane.CurveList.Count == 1 && chart.GraphPane.CurveList[0].Points.Count >= 3));
                Ui.Call(graph, "stopButton_Click", graph, EventArgs.Empty);
                CurveItem drawn = chart.GraphPane.CurveList[0];
                Assert.Equal("Position (1)", drawn.Label.Text);

                StringWriter saved = new StringWriter();
                graph.save(saved);
                Ui.Call(graph, "clearButton_Click", graph, EventArgs.Empty);
                // The pane must be empty here, so the curve found after load can only have come
                // from the saved text.
                Assert.Empty(chart.GraphPane.CurveList);
                graph.load(new StringReader(saved.ToString()));

                // ZedGraph's label indexer gives null when no curve has that label, so a load that
                // names the curve differently fails on the next line.
                CurveItem loaded = chart.GraphPane.CurveList["Position (1)"];
                // Each point becomes an "X,Y" string, for example (2, 120) gives "2,120", so both
                // the point count and every value must match in order.
                Assert.Equal(Enumerable.Range(0, drawn.Points.Count).Select(i => drawn.Points[i].X + "," + drawn.Points[i].Y),
                             Enumerable.Range(0, loaded.Points.Count).Select(i => loaded.Points[i].X + "," + loaded.Points[i].Y));
            }
            finally
            {
                Ui.Call(form, "connectIpButton_Activate", form, EventArgs.Empty);
            }
        }

        [Fact]
        public void XyModeOnAListStreamPlotsSeries1AgainstSeries2()
        {
            MainForm form = Ui.OpenConnected();
            try
            {
                // Sets the speed that each Y must equal below; finally sends S=0, so the speed is
                // set back even if an assertion fails.
                form.motorCom.send("S=500");
                Ui.Call(form, "graphViewButton_Activate", form, EventArgs.Empty);
                GraphWindow graph = form.graphWindow;
                ZedGraphControl chart = Ui.Field<ZedGraphControl>(graph, "zedGraph");
                Ui.Field<ComboBox>(graph, "queryBox").SelectedItem = ConnectionObject.GraphQueries.First(q => q.Description == "K66(10)");
                Ui.Field<ComboBox>(graph, "modeBox").SelectedIndex = 1;

                Ui.Call(graph, "startButton_Click", graph, EventArgs.Empty);
                Assert.True(Ui.WaitFor(() => chart.GraphPane.CurveList.Count == 1 && chart.GraphPane.CurveList[0].Points.Count >= 3));
                Ui.Call(graph, "stopButton_Click", graph, EventArgs.Empty);

                // The stand-in's list lines are "position speed": X rises with the motion, Y is the speed.
                IPointList points = chart.GraphPane.CurveList[0].Points;
                // Starting at 1 pairs each point with the one before it, so X must rise strictly;
                // point 0's Y is not checked.
                for (int i = 1; i < points.Count; i++)
                {
                    Assert.True(points[i].X > points[i - 1].X);
                    Assert.Equal(500, points[i].Y);
                }
            }
            finally
            {
                form.motorCom.send("S=0");
                Ui.Call(form, "connectIpButton_Activate", form, EventArgs.Empty);
            }
        }
    }
}
