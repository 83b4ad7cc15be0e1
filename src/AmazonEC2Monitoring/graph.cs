using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Amazon.EC2.Model;
using AmazonEC2Monitoring;
using ServerSettingsDll;
using ZedGraph;

namespace GUI
{
    /// <summary>
    /// Chart window: the instances of all regions, and the CloudWatch metrics of the selected one
    /// over the From/To range (Show) or over the last hour, polled every pollInterval seconds
    /// (Start until Stop).
    /// </summary>
    public class graph : Form
    {
        //The chart's time axis and the time of the last poll; MonitoringEC2 sets them
        public static DateTime startDate, endDate, lastPolltime;

        private System.Windows.Forms.ListView instanceListView;
        private System.Windows.Forms.ColumnHeader idColumnHeader;
        private System.Windows.Forms.ColumnHeader stateColumnHeader;
        private System.Windows.Forms.ColumnHeader typeColumnHeader;
        private System.Windows.Forms.ColumnHeader zoneColumnHeader;
        private System.Windows.Forms.Label fromLabel;
        private System.Windows.Forms.Label toLabel;
        private System.Windows.Forms.DateTimePicker fromDateTimePicker;
        private System.Windows.Forms.DateTimePicker toDateTimePicker;
        private System.Windows.Forms.Button showButton;
        private System.Windows.Forms.Button startButton;
        private System.Windows.Forms.Button stopButton;
        private System.Windows.Forms.Button cpuButton;
        private System.Windows.Forms.Button networkInButton;
        private System.Windows.Forms.Button networkOutButton;
        private System.Windows.Forms.Button diskReadButton;
        private System.Windows.Forms.Button diskWriteButton;
        private ZedGraph.ZedGraphControl chartControl;
        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.Timer pollTimer;

        private System.ComponentModel.IContainer components = null;

        private List<RunningInstance> instances;
        private CommonModel model;
        private Credentials cre;
        private ProxySettings ps;
        private MonitoringEC2 monitor = null;
        //the metric on the chart, and the chart title of each metric fetched
        private string selectedMetric = "CPUUtilization";
        private Dictionary<string, string> titles = new Dictionary<string, string>();

        public graph(List<RunningInstance> res, CommonModel cmodel, Credentials cres, ProxySettings pss)
        {
            InitializeComponent();
            instances = res;
            model = cmodel;
            cre = cres;
            ps = pss;
            foreach (RunningInstance x in instances)
            {
                instanceListView.Items.Add(new ListViewItem(new string[] { x.InstanceId, x.State, x.InstanceType, x.AvailabilityZone }));
            }
            if (instanceListView.Items.Count > 0)
                instanceListView.Items[0].Selected = true;
            toDateTimePicker.Value = DateTime.Now;
            fromDateTimePicker.Value = toDateTimePicker.Value.AddHours(-1);
            chartControl.GraphPane.Title.Text = "Select an instance, then Show or Start";
            chartControl.GraphPane.XAxis.Type = AxisType.Date;
            chartControl.GraphPane.XAxis.Title.Text = "Time";
            chartControl.GraphPane.YAxis.Title.Text = "Value";
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.instanceListView = new System.Windows.Forms.ListView();
            this.idColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.stateColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.typeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.zoneColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.fromLabel = new System.Windows.Forms.Label();
            this.toLabel = new System.Windows.Forms.Label();
            this.fromDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.toDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.showButton = new System.Windows.Forms.Button();
            this.startButton = new System.Windows.Forms.Button();
            this.stopButton = new System.Windows.Forms.Button();
            this.cpuButton = new System.Windows.Forms.Button();
            this.networkInButton = new System.Windows.Forms.Button();
            this.networkOutButton = new System.Windows.Forms.Button();
            this.diskReadButton = new System.Windows.Forms.Button();
            this.diskWriteButton = new System.Windows.Forms.Button();
            this.chartControl = new ZedGraph.ZedGraphControl();
            this.statusLabel = new System.Windows.Forms.Label();
            this.pollTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // instanceListView
            // 
            this.instanceListView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.instanceListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.idColumnHeader, this.stateColumnHeader, this.typeColumnHeader, this.zoneColumnHeader });
            this.instanceListView.FullRowSelect = true;
            this.instanceListView.HideSelection = false;
            this.instanceListView.Location = new System.Drawing.Point(12, 12);
            this.instanceListView.MultiSelect = false;
            this.instanceListView.Name = "instanceListView";
            this.instanceListView.Size = new System.Drawing.Size(876, 110);
            this.instanceListView.TabIndex = 0;
            this.instanceListView.View = System.Windows.Forms.View.Details;
            this.idColumnHeader.Text = "Instance ID";
            this.idColumnHeader.Width = 180;
            this.stateColumnHeader.Text = "State";
            this.stateColumnHeader.Width = 100;
            this.typeColumnHeader.Text = "Type";
            this.typeColumnHeader.Width = 120;
            this.zoneColumnHeader.Text = "Availability Zone";
            this.zoneColumnHeader.Width = 150;
            // 
            // fromLabel, fromDateTimePicker, toLabel, toDateTimePicker
            // 
            this.fromLabel.AutoSize = true;
            this.fromLabel.Location = new System.Drawing.Point(12, 137);
            this.fromLabel.Name = "fromLabel";
            this.fromLabel.Text = "From";
            this.fromDateTimePicker.CustomFormat = "yyyy-MM-dd HH:mm";
            this.fromDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.fromDateTimePicker.Location = new System.Drawing.Point(50, 133);
            this.fromDateTimePicker.Name = "fromDateTimePicker";
            this.fromDateTimePicker.Size = new System.Drawing.Size(140, 20);
            this.fromDateTimePicker.TabIndex = 1;
            this.toLabel.AutoSize = true;
            this.toLabel.Location = new System.Drawing.Point(200, 137);
            this.toLabel.Name = "toLabel";
            this.toLabel.Text = "To";
            this.toDateTimePicker.CustomFormat = "yyyy-MM-dd HH:mm";
            this.toDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.toDateTimePicker.Location = new System.Drawing.Point(225, 133);
            this.toDateTimePicker.Name = "toDateTimePicker";
            this.toDateTimePicker.Size = new System.Drawing.Size(140, 20);
            this.toDateTimePicker.TabIndex = 2;
            // 
            // showButton, startButton, stopButton
            // 
            this.showButton.Location = new System.Drawing.Point(380, 131);
            this.showButton.Name = "showButton";
            this.showButton.Size = new System.Drawing.Size(75, 23);
            this.showButton.TabIndex = 3;
            this.showButton.Text = "Show";
            this.showButton.Click += new System.EventHandler(this.showButton_Click);
            this.startButton.Location = new System.Drawing.Point(480, 131);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(75, 23);
            this.startButton.TabIndex = 4;
            this.startButton.Text = "Start";
            this.startButton.Click += new System.EventHandler(this.startButton_Click);
            this.stopButton.Location = new System.Drawing.Point(560, 131);
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(75, 23);
            this.stopButton.TabIndex = 5;
            this.stopButton.Text = "Stop";
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // metric buttons; each Tag is the metric that MonitoringEC2 names
            // 
            this.cpuButton.Location = new System.Drawing.Point(12, 165);
            this.cpuButton.Name = "cpuButton";
            this.cpuButton.Size = new System.Drawing.Size(105, 23);
            this.cpuButton.Tag = "CPUUtilization";
            this.cpuButton.Text = "CPU Utilization";
            this.cpuButton.Click += new System.EventHandler(this.metricButton_Click);
            this.networkInButton.Location = new System.Drawing.Point(122, 165);
            this.networkInButton.Name = "networkInButton";
            this.networkInButton.Size = new System.Drawing.Size(105, 23);
            this.networkInButton.Tag = "NetworkIn";
            this.networkInButton.Text = "Network In";
            this.networkInButton.Click += new System.EventHandler(this.metricButton_Click);
            this.networkOutButton.Location = new System.Drawing.Point(232, 165);
            this.networkOutButton.Name = "networkOutButton";
            this.networkOutButton.Size = new System.Drawing.Size(105, 23);
            this.networkOutButton.Tag = "NetworkOut";
            this.networkOutButton.Text = "Network Out";
            this.networkOutButton.Click += new System.EventHandler(this.metricButton_Click);
            this.diskReadButton.Location = new System.Drawing.Point(342, 165);
            this.diskReadButton.Name = "diskReadButton";
            this.diskReadButton.Size = new System.Drawing.Size(105, 23);
            this.diskReadButton.Tag = "DiskReadBytes";
            this.diskReadButton.Text = "Disk Read";
            this.diskReadButton.Click += new System.EventHandler(this.metricButton_Click);
            this.diskWriteButton.Location = new System.Drawing.Point(452, 165);
            this.diskWriteButton.Name = "diskWriteButton";
            this.diskWriteButton.Size = new System.Drawing.Size(105, 23);
            this.diskWriteButton.Tag = "DiskWriteBytes";
            this.diskWriteButton.Text = "Disk Write";
            this.diskWriteButton.Click += new System.EventHandler(this.metricButton_Click);
            // 
            // chartControl
            // 
            this.chartControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.chartControl.Location = new System.Drawing.Point(12, 196);
            this.chartControl.Name = "chartControl";
            this.chartControl.Size = new System.Drawing.Size(876, 360);
            this.chartControl.TabIndex = 6;
            // 
            // statusLabel
            // 
            this.statusLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.statusLabel.AutoSize = true;
            this.statusLabel.Location = new System.Drawing.Point(12, 566);
            this.statusLabel.Name = "statusLabel";
            // 
            // pollTimer
            // 
            this.pollTimer.Tick += new System.EventHandler(this.pollTimer_Tick);
            // 
            // graph
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 590);
            this.Controls.Add(this.instanceListView);
            this.Controls.Add(this.fromLabel);
            this.Controls.Add(this.fromDateTimePicker);
            this.Controls.Add(this.toLabel);
            this.Controls.Add(this.toDateTimePicker);
            this.Controls.Add(this.showButton);
            this.Controls.Add(this.startButton);
            this.Controls.Add(this.stopButton);
            this.Controls.Add(this.cpuButton);
            this.Controls.Add(this.networkInButton);
            this.Controls.Add(this.networkOutButton);
            this.Controls.Add(this.diskReadButton);
            this.Controls.Add(this.diskWriteButton);
            this.Controls.Add(this.chartControl);
            this.Controls.Add(this.statusLabel);
            this.Name = "graph";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Amazon EC2 Monitoring";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //
        //method:createMonitor---a MonitoringEC2 for the selected instance, reading the CloudWatch
        //of its region; null when no instance is selected
        private MonitoringEC2 createMonitor()
        {
            if (instanceListView.SelectedIndices.Count == 0)
                return null;
            RunningInstance x = instances[instanceListView.SelectedIndices[0]];
            // The region is the availability zone without its last letter.
            string region = x.AvailabilityZone.Substring(0, x.AvailabilityZone.Length - 1);
            MonitoringEC2 m = new MonitoringEC2(x.InstanceId, ps, cre, "https://monitoring." + region + ".amazonaws.com");
            m.cloudWatchEnabled = x.MonitoringEnabled;
            m.mdetails += new MonitoringEC2.MonitoringDetails(monitor_mdetails);
            m.statusMessage += new MonitoringEC2.PollingDetails(monitor_statusMessage);
            m.printException += new MonitoringEC2.monitoringException(monitor_printException);
            // A metric that a run does not reach keeps nothing of the last instance.
            model.CpuData = model.NetInData = model.NetOutData = model.DiskReadData = model.DiskWriteData = null;
            model.CpuDateTime = model.NetInDateTime = model.NetOutDateTime = model.DiskReadDateTime = model.DiskWriteDateTime = null;
            titles.Clear();
            return m;
        }

        private void showButton_Click(object sender, EventArgs e)
        {
            pollTimer.Stop();
            monitor = createMonitor();
            if (monitor == null)
                return;
            monitor.starttime = fromDateTimePicker.Value;
            monitor.endtime = toDateTimePicker.Value;
            monitor.monitoringInstances();
            drawChart();
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            pollTimer.Stop();
            monitor = createMonitor();
            if (monitor == null)
                return;
            // Started first, so that an error in the first poll stops it too.
            pollTimer.Interval = monitor.pollInterval * 1000;
            pollTimer.Start();
            pollTimer_Tick(sender, e);
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            pollTimer.Stop();
            statusLabel.Text = "Polling stopped, last poll at " + lastPolltime.ToString("HH:mm:ss");
        }

        private void pollTimer_Tick(object sender, EventArgs e)
        {
            monitor.liveMonitoringInstances();
            drawChart();
        }

        private void metricButton_Click(object sender, EventArgs e)
        {
            selectedMetric = (string)((Button)sender).Tag;
            drawChart();
        }

        //
        //method:monitor_mdetails---keeps a metric's values in the CommonModel pair of its name
        private void monitor_mdetails(InstanceDetails values)
        {
            switch (values.MeasureName)
            {
                case "CPUUtilization":
                    model.CpuData = values.MetricsMax;
                    model.CpuDateTime = values.Date;
                    break;
                case "NetworkIn":
                    model.NetInData = values.MetricsMax;
                    model.NetInDateTime = values.Date;
                    break;
                case "NetworkOut":
                    model.NetOutData = values.MetricsMax;
                    model.NetOutDateTime = values.Date;
                    break;
                case "DiskReadBytes":
                    model.DiskReadData = values.MetricsMax;
                    model.DiskReadDateTime = values.Date;
                    break;
                case "DiskWriteBytes":
                    model.DiskWriteData = values.MetricsMax;
                    model.DiskWriteDateTime = values.Date;
                    break;
            }
            titles[values.MeasureName] = values.MeasureName + " of " + values.InstanceID + ", period " + values.Period + " s" +
                (values.NoChart == 1 ? " (too few points for this period)" : "");
        }

        private void monitor_statusMessage(string message)
        {
            statusLabel.Text = message + ", last poll at " + lastPolltime.ToString("HH:mm:ss");
        }

        //
        //method:monitor_printException---stops the polling first, so that message boxes don't pile up
        private void monitor_printException(string message)
        {
            pollTimer.Stop();
            MyMessageBox.show(message);
        }

        //
        //method:drawChart---draws the selected metric from the CommonModel arrays, in local time,
        //from startDate to endDate
        private void drawChart()
        {
            double[] data = null;
            DateTime[] dates = null;
            switch (selectedMetric)
            {
                case "CPUUtilization":
                    data = model.CpuData;
                    dates = model.CpuDateTime;
                    break;
                case "NetworkIn":
                    data = model.NetInData;
                    dates = model.NetInDateTime;
                    break;
                case "NetworkOut":
                    data = model.NetOutData;
                    dates = model.NetOutDateTime;
                    break;
                case "DiskReadBytes":
                    data = model.DiskReadData;
                    dates = model.DiskReadDateTime;
                    break;
                case "DiskWriteBytes":
                    data = model.DiskWriteData;
                    dates = model.DiskWriteDateTime;
                    break;
            }
            PointPairList points = new PointPairList();
            for (int i = 0; data != null && i < data.Length; i++)
            {
                points.Add(XDate.DateTimeToXLDate(dates[i].ToLocalTime()), data[i]);
            }
            points.Sort();
            GraphPane pane = chartControl.GraphPane;
            string title;
            pane.Title.Text = titles.TryGetValue(selectedMetric, out title) ? title : selectedMetric;
            pane.CurveList.Clear();
            pane.AddCurve(selectedMetric, points, Color.Blue, SymbolType.Circle);
            pane.XAxis.Scale.Min = XDate.DateTimeToXLDate(startDate);
            pane.XAxis.Scale.Max = XDate.DateTimeToXLDate(endDate);
            chartControl.AxisChange();
            chartControl.Invalidate();
        }
    }
}
