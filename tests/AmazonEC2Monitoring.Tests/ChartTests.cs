using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Amazon.CloudWatch.Model;
using Amazon.EC2.Model;
using GUI;
using ServerSettingsDll;
using Xunit;
using ZedGraph;

namespace AmazonEC2Monitoring.Tests
{
    public class ChartTests
    {
        /// <summary>
        /// Every row whose third column (sub-item 2) holds the type ends up selected, and all other
        /// rows are deselected.
        /// </summary>
        private static void Select(graph chart, string type)
        {
            foreach (ListViewItem i in StandIn.Find<ListView>(chart, "instanceListView").Items)
                i.Selected = i.SubItems[2].Text == type;
        }

        /// <summary>
        /// The tests only ever read CurveList[0], the first curve on this pane.
        /// </summary>
        private static GraphPane Pane(graph chart)
        {
            return StandIn.Find<ZedGraphControl>(chart, "chartControl").GraphPane;
        }

        // Each drawn point is the seeded one of its minute: scale * (3 + minutes since the epoch % 95)
        // on average, three scales more at most.
        private static void AssertSeeded(graph chart, string button, int scale, int overAverage)
        {
            // The click redraws the pane for that metric before its points are read.
            StandIn.Find<Button>(chart, button).PerformClick();
            IPointList points = Pane(chart).CurveList[0].Points;
            // An hour in one-minute periods gives about 60 points, and the range allows a point
            // more or fewer at the window's edges.
            Assert.InRange(points.Count, 58, 61);
            for (int i = 0; i < points.Count; i++)
            {
                // The point's X is an XDate day number. Converting it back to UTC and rounding to
                // whole minutes since the epoch removes floating error. For example, a point at
                // 00:10 UTC on 1 January 1970 is minute 10, so with scale 1000 and overAverage 3
                // it must be exactly 1000 * (3 + 10 + 3) = 16000.
                DateTime utc = XDate.XLDateToDateTime(points[i].X).ToUniversalTime();
                long minute = (long)Math.Round((utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMinutes);
                Assert.Equal(scale * (3 + minute % 95 + overAverage), points[i].Y);
            }
        }

        [Fact]
        public void ShowChartsTheSeededMetricsOfTheSelectedInstanceOverTheLastHour()
        {
            graph chart = StandIn.Chart();
            Select(chart, "t2.micro");
            StandIn.Find<Button>(chart, "showButton").PerformClick();
            // The title names the metric and the instance id, and ends with the period in seconds.
            Assert.StartsWith("CPUUtilization of i-", Pane(chart).Title.Text);
            Assert.EndsWith(", period 60 s", Pane(chart).Title.Text);
            // Scales differ per metric: CPU is 1 and disk write is 700. Network in is 1000 with
            // overAverage 3, because its maximum lies three scales over the average.
            AssertSeeded(chart, "cpuButton", 1, 0);
            // The network series chart the maximum of each period, the others the average.
            AssertSeeded(chart, "networkInButton", 1000, 3);
            AssertSeeded(chart, "diskWriteButton", 700, 0);

            // Without detailed monitoring the last hour comes in five-minute periods.
            Select(chart, "t2.small");
            StandIn.Find<Button>(chart, "showButton").PerformClick();
            Assert.EndsWith(", period 300 s", Pane(chart).Title.Text);

            // The stopped instance has no metrics: an empty chart that says so.
            Select(chart, "t3.micro");
            // The CPU metric is picked again before showing, so the empty chart is checked for
            // CPU.
            StandIn.Find<Button>(chart, "cpuButton").PerformClick();
            StandIn.Find<Button>(chart, "showButton").PerformClick();
            // The curve still exists with no points, and the title gains the "too few points"
            // suffix.
            Assert.Equal(0, Pane(chart).CurveList[0].Points.Count);
            Assert.EndsWith("(too few points for this period)", Pane(chart).Title.Text);
            chart.Close();
        }

        [Fact]
        public void StartPollsEveryPollIntervalUntilStop()
        {
            graph chart = StandIn.Chart();
            Select(chart, "t2.micro");
            StandIn.Find<Button>(chart, "startButton").PerformClick();
            // lastPolltime is static on graph, so it can be read before and after pumping without
            // reaching into the form.
            DateTime first = graph.lastPolltime;
            // The status text shows a poll interval of 1 second here, which is why 2.5 seconds of
            // pumping must produce at least one newer poll.
            Assert.StartsWith("Try to start the polling for every 1 seconds", StandIn.Find<System.Windows.Forms.Label>(chart, "statusLabel").Text);
            Assert.InRange(Pane(chart).CurveList[0].Points.Count, 58, 66);
            StandIn.Pump(2.5);
            Assert.True(graph.lastPolltime > first);

            StandIn.Find<Button>(chart, "stopButton").PerformClick();
            // Once stopped, a further 2.5 seconds of pumping must leave the poll time exactly as
            // it was.
            DateTime last = graph.lastPolltime;
            StandIn.Pump(2.5);
            Assert.Equal(last, graph.lastPolltime);
            chart.Close();
        }

        [Fact]
        public void AnErrorWhilePollingStopsThePollingWithOneMessage()
        {
            List<RunningInstance> one = new List<RunningInstance> { new RunningInstance { InstanceId = "i-0", AvailabilityZone = "us-east-1a" } };
            // The "wrong" secret key makes every CloudWatch call fail the signature check.
            graph chart = new graph(one, new CommonModel(), StandIn.Keys("wrong"), new ProxySettings());
            chart.Show();
            // Assert.Single on the collected messages proves that polling stopped after the first
            // failure rather than reporting it on every 1-second tick.
            List<string> shown = StandIn.Messages(() =>
            {
                StandIn.Find<Button>(chart, "startButton").PerformClick();
                StandIn.Pump(2.5);
            });
            Assert.StartsWith("The request signature we calculated does not match", Assert.Single(shown));
            chart.Close();
        }

        private static MonitoringEC2 Monitor(List<string> errors, List<InstanceDetails> details)
        {
            MonitoringEC2 m = new MonitoringEC2("i-0", new ProxySettings(), StandIn.Keys(), "https://monitoring.us-east-1.amazonaws.com");
            m.printException += errors.Add;
            m.mdetails += details.Add;
            m.statusMessage += s => { };
            return m;
        }

        // One case a branch of the period rules.
        [Theory]
        [InlineData(1, true, 60)]
        [InlineData(1, false, 300)]
        [InlineData(3, true, 180)]
        [InlineData(12, false, 720)]
        [InlineData(48, false, 3600)]
        [InlineData(72, false, 7200)]
        [InlineData(96, false, 10800)]
        [InlineData(144, false, 14400)]
        [InlineData(240, false, 21600)]
        [InlineData(336, true, 28800)]
        public void ConfigureParametersPicksThePeriodOfTheRange(int hours, bool detailedMonitoring, int period)
        {
            MonitoringEC2 m = Monitor(new List<string>(), new List<InstanceDetails>());
            m.cloudWatchEnabled = detailedMonitoring;
            // endtime is set first and starttime is derived from it, so the range is exactly the
            // given number of hours. For example, 12 hours without detailed monitoring expects 720
            // s, which is 43200 s / 720 = 60 periods.
            m.endtime = DateTime.Now;
            m.starttime = m.endtime.AddHours(-hours);
            GetMetricStatisticsRequest request = new GetMetricStatisticsRequest();
            m.configureParameters(request);
            Assert.Equal(period, request.Period);
        }

        [Fact]
        public void LiveWindowIsAlignedToFiveMinuteMarks()
        {
            MonitoringEC2 m = Monitor(new List<string>(), new List<InstanceDetails>());
            DateTime now;
            do
            {
                now = DateTime.Now;
                m.liveMonitoringInstances();
            } while (DateTime.Now.Minute != now.Minute);
            // On a five-minute mark the window is exactly one hour. Otherwise it spans 65 minutes
            // with both ends on five-minute marks. The third argument of Assert.Equal rounds to
            // one decimal place.
            if (now.Minute % 5 == 0)
            {
                Assert.Equal(60, (m.endtime - m.starttime).TotalMinutes, 1);
            }
            else
            {
                Assert.Equal(65, (m.endtime - m.starttime).TotalMinutes, 1);
                Assert.Equal(0, m.starttime.Minute % 5);
                Assert.Equal(0, m.endtime.Minute % 5);
            }
            // liveMonitoringInstances also copies its window into graph's static startDate and
            // endDate.
            Assert.Equal(m.starttime, graph.startDate);
            Assert.Equal(m.endtime, graph.endDate);
        }

        [Fact]
        public void CloudWatchErrorReachesPrintException()
        {
            List<string> errors = new List<string>();
            List<InstanceDetails> details = new List<InstanceDetails>();
            MonitoringEC2 m = Monitor(errors, details);
            // Equal start and end times are rejected by CloudWatch. The server's message must
            // reach printException unchanged, and no details may be raised.
            m.starttime = m.endtime = DateTime.Now;
            m.monitoringInstances();
            Assert.Equal(new[] { "The parameter StartTime must be less than the parameter EndTime." }, errors);
            Assert.Empty(details);
        }
    }
}
