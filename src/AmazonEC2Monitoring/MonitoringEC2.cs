/*
 * Fetches metrics for one EC2 instance from Amazon CloudWatch and hands each metric's datapoints
 * to subscribers through events. The constructor builds a CloudWatch client, optionally through a
 * proxy. A caller then either sets starttime and endtime and calls monitoringInstances, or calls
 * liveMonitoringInstances, which computes a one-hour window itself. Both paths create one request,
 * let configureParameters fill in the window, statistics and period and record the window length
 * in timegap, then call processResponse once per metric name. Results and errors leave the class
 * only through the mdetails, printException and statusMessage events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web;
using Newtonsoft.Json;
using Amazon.CloudWatch;
using Amazon.CloudWatch.Model;
using Amazon.Runtime;
using Amazon.EC2;
using Amazon.EC2.Model;
using ServerSettingsDll;
using GUI;

namespace AmazonEC2Monitoring
{
    class MonitoringEC2
    {
        /// <summary>
        /// Window bounds in local time; configureParameters converts them to UTC.
        /// monitoringInstances relies on the caller setting both, while liveMonitoringInstances
        /// overwrites them.
        /// </summary>
        public DateTime starttime;
        public DateTime endtime;
        public string rangetime = "none";
        /// <summary>
        /// Window length in seconds, written by configureParameters and read by processResponse to
        /// estimate the expected datapoint count, so configureParameters must run first.
        /// </summary>
        private double timegap = 0.0;
        private AmazonCloudWatchConfig acwconfig = null;

        private ProxySettings ps = null;
        private Credentials cre = null;

        /// <summary>
        /// Queried in this order; callers stop at the first metric that fails or returns no
        /// datapoints, so the later ones are then skipped.
        /// </summary>
        private string[] metrics = { "CPUUtilization","NetworkIn","NetworkOut","DiskReadBytes","DiskWriteBytes"};
        /// <summary>
        /// One request object is shared by all metrics; only MetricName changes between calls.
        /// </summary>
        private GetMetricStatisticsRequest request = null;
        private AmazonCloudWatchClient client = null;
        private GetMetricStatisticsResponse response = null;
        private string dateFormat = "yyyy-MM-dd'T'HH:mm:ss";
        private string instanceID = null;
        public int pollInterval = 1;
        /// <summary>
        /// When false, windows of five hours or less get a 300-second period instead of 60.
        /// </summary>
        public bool cloudWatchEnabled = true;
        public delegate void monitoringException(string message);
        public delegate void PollingDetails(string message);
        public delegate void MonitoringDetails(InstanceDetails values);
        public event monitoringException printException;
        public event PollingDetails statusMessage;
        public event MonitoringDetails mdetails;
        public MonitoringEC2(string instance, ProxySettings pss, Credentials cres, string regionSpecific)
        {
            ps = pss;
            cre = cres;
            acwconfig = new AmazonCloudWatchConfig();
            acwconfig.UseSecureStringForAwsSecretKey = true;
            acwconfig.ServiceURL = regionSpecific;
            // An empty proxy host means a direct connection, and ProxyHost is then cleared
            // explicitly.
            if (!ps.getProxyHost().Equals(""))
            {
                acwconfig.ProxyHost = ps.getProxyHost();
                acwconfig.ProxyPort = ps.getProxyPort();
                acwconfig.ProxyUsername = ps.getProxyUserName();
                acwconfig.ProxyPassword = ps.getProxyPassword();
                client = new AmazonCloudWatchClient(cre.getAccessKey(), cre.getSecretKey(), acwconfig);
            }
            else
            {
                acwconfig.ProxyHost = null;
                client = new AmazonCloudWatchClient(cre.getAccessKey(), cre.getSecretKey(), acwconfig);
            }
            this.instanceID = instance;
        }

        public void monitoringInstances()
        {
            request = new GetMetricStatisticsRequest();
            configureParameters(request);
            graph.startDate = starttime;
            graph.endDate = endtime;
            foreach (string mname in metrics)
            {
                double[] xMetricValues = processResponse(request, mname);
                // A null result means the call threw and an empty one means no data; either ends
                // the loop.
                if (xMetricValues == null || xMetricValues.Length < 1)
                    break;
            }
        }

        public void liveMonitoringInstances()
        {
            request = new GetMetricStatisticsRequest();

            /// Set live monitoring details - default values start time - 1H ago End time - Current time
            starttime = DateTime.Now.AddHours(-1);
            endtime = DateTime.Now;
            DateTime currtime = DateTime.Now;
            // Minute within its ten-minute block, 0 to 9, used to snap the window to five-minute
            // boundaries.
            int nMin = currtime.Minute % 10;
            ///start date

            graph.startDate = starttime;
            graph.endDate = endtime;
            #region to make timer graph smooth
            if (nMin <= 9)
            {
                ///Adding minutes to get the perfect plot graphs
                int timeadd = 0;
                // For minutes below 5, timeadd reaches the next five-minute mark and nMin becomes
                // the negative offset back to the ten-minute mark; minute 3 gives timeadd 2 and
                // nMin -3.
                if (nMin < 5)
                {
                    timeadd = 5 - nMin;
                    nMin = 0 - nMin;
                }
                else if (nMin >= 5 && nMin <= 10)
                {
                    // Minute 5 is already aligned and keeps nMin 5 with timeadd 0; minutes 6 to 9
                    // snap back to the five-minute mark and forward to the next ten, so 10:37
                    // gives nMin -2 and timeadd 3.
                    if (nMin > 5)
                    {
                        timeadd = 10 - nMin;
                        nMin = 5 - nMin;
                    }
                }
                currtime = currtime.AddMinutes(nMin);
                // Minutes ending in 0 or 5 keep the plain now-minus-one-hour window. Otherwise
                // 10:37 yields start 9:35 and end 10:40 with seconds kept, a window of about 65
                // minutes.
                if (!(nMin == 0 || nMin == 5))
                {
                    ///Align the window to the next five-minute boundary
                    starttime = currtime.AddHours(-1);
                    endtime = DateTime.Now.AddMinutes(timeadd);
                }
            }
            #endregion
            ///Initiating an polling arch initially instead of waiting
            graph.startDate = starttime;
            graph.endDate = endtime;
            graph.lastPolltime = DateTime.Now;
            // Must run after the window is final, since it reads starttime and endtime and sets
            // timegap.
            configureParameters(request);
            this.statusMessage("Try to start the polling for every " + pollInterval + " seconds");
            foreach (string mname in metrics)
            {
                double[] xMetricValues = processResponse(request, mname);
                if (xMetricValues == null || xMetricValues.Length < 1)
                    break;
            }
        }

        public void configureParameters(GetMetricStatisticsRequest request)
        {
            try
            {
                // Both StartTime and EndTime are sent in UTC.
                request.StartTime = starttime.ToUniversalTime();
                List<string> statistics = new List<string>();
                statistics.Add("Average");
                statistics.Add("Maximum");
                Dimension dim = new Dimension();
                dim.Name = "InstanceId";
                dim.Value = instanceID;
                request.Statistics = statistics;
                request.Namespace = "AWS/EC2";
                request.WithDimensions(new Dimension[] { dim });
                TimeSpan timediff = endtime.Subtract(starttime);
                double totalHours = timediff.TotalHours;
                // Hours are truncated, and below days are truncated too, so 25 to 47 hours counts
                // as one day.
                int hours = (int) totalHours;
                // Windows over 24 hours use coarser periods by whole days: up to 2 days 3600 s, 3
                // days 7200, 4 days 10800, 5 to 8 days 14400, 9 to 11 days 21600, 12 to 14 days
                // 28800; beyond 14 days Period keeps its earlier value.
                if (hours > 24)
                {
                    request.EndTime = endtime.ToUniversalTime();
                    int days = (int) timediff.TotalDays;
                    if (days <= 2)
                    {
                        request.Period = 3600;
                    }
                    else if (days == 3)
                    {
                        request.Period = 7200;
                    }
                    else if (days == 4)
                    {
                        request.Period = 10800;
                    }
                    else if (days < 9)
                    {
                        request.Period = 14400;
                    }
                    else if (days < 11)
                    {
                        request.Period = 21600;
                    }
                    else if (days == 11)
                    {
                        request.Period = 21600;
                    }
                    else if (days <= 14)
                    {
                        request.Period = 28800;
                    }
                }
                else
                {
                    request.EndTime = endtime.ToUniversalTime();
                    // Sixty seconds per whole hour, so 3 hours gives 180 s and 24 hours 1440 s;
                    // under one hour this is 0 and is replaced below.
                    request.Period = 60 * hours;
                }
                timegap = timediff.TotalSeconds;
                // Short windows are reset: with CloudWatch enabled, at most one hour uses 60 s
                // while 1 to 5 hours keep the value above; when disabled, 300 s applies.
                if (totalHours <= 5)// defaults to the frequent polling 60 sec 
                {
                    if (cloudWatchEnabled)
                    {
                        if (totalHours <= 1)
                        {
                            request.Period = 60;
                        }
                    }
                    else
                    {
                        request.Period = 300;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are only written to the console, so the request can be left partly
                // filled while the caller still goes on to fetch.
                Console.WriteLine("Caught Exception:exp1 " + ex.Message);
                Console.WriteLine("coming to exception " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Queries one metric with the shared request, turns its datapoints into parallel date and
        /// value arrays, raises mdetails with them and returns the values, or null when the service
        /// call throws.
        /// </summary>
        public double[] processResponse(GetMetricStatisticsRequest request, string measurename)
        {
            double[] xMetricValues = null;
            DateTime[] xMetricDate = null;
            request.MetricName = measurename;
            InstanceDetails idet = new InstanceDetails();
            idet.Period = request.Period;
            idet.MeasureName = measurename;
            // Expected datapoint count for the window, e.g. 3600 s / 60 s = 60.
            double counts = timegap / request.Period;
            /// For each of the metrics we first need to call the GetMetricStatistics API operation
            try
            {
                response = client.GetMetricStatistics(request);
                GetMetricStatisticsResult mstat = response.GetMetricStatisticsResult;
                List<Datapoint> datapoints = mstat.Datapoints;
              
                xMetricValues = new double[datapoints.Count];
                xMetricDate = new DateTime[datapoints.Count];
                for (int j = 0; j < datapoints.Count; j++)
                {
                    xMetricDate[j] = datapoints[j].Timestamp;
                    // Network metrics report the Maximum statistic, the others the Average.
                    if (measurename.Equals("NetworkIn") || measurename.Equals("NetworkOut"))
                    {
                        xMetricValues[j] = datapoints[j].Maximum;
                    }
                    else
                    {
                        xMetricValues[j] = datapoints[j].Average;
                    }
                    
                }
                idet.Date = xMetricDate;
                idet.MetricsMax = xMetricValues;
                idet.InstanceID = this.instanceID;
                // Flags the result when more than two expected points are missing; with 60
                // expected, 57 or fewer returned sets NoChart.
                if (xMetricValues.Length < (counts - 2))
                {
                    idet.NoChart = 1;
                }
                this.mdetails(idet);
            }
            catch (Amazon.CloudWatch.Model.InvalidParameterValueException ex)
            {
                // Service errors go to printException; when the call itself throws, xMetricValues
                // stays null, which stops the caller's metric loop.
                this.printException(ex.Message);
            }
            catch (Amazon.CloudWatch.Model.InternalServiceException ex)
            {
                this.printException(ex.Message);
            }
            catch (Amazon.CloudWatch.Model.InvalidParameterCombinationException ex)
            {

                this.printException(ex.Message);
            }
            catch (Amazon.CloudWatch.Model.MissingRequiredParameterException ex)
            {
                this.printException(ex.Message);
            }
            catch (Exception ex)
            {
                // Any other error is logged to the console with its inner exception before being
                // reported.
                Console.WriteLine("Caught Exception:exp1 " + ex.Message);
                Console.WriteLine("error   " + ex.InnerException + "   next   " + ex.Data);
                this.printException(ex.Message);
            }
            return xMetricValues;
        }
    }
}
