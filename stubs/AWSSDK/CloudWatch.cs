// Stand-in for the AWS SDK for .NET: the CloudWatch client and its model, only what the program calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;
using Amazon.CloudWatch.Model;
using Amazon.Runtime;

namespace Amazon.CloudWatch
{
    public class AmazonCloudWatchConfig : ClientConfig
    {
        // Kept for the program's setting; this replacement holds the secret key as given.
        public bool UseSecureStringForAwsSecretKey { get; set; }
    }

    // An error reply whose code has no exception of its own.
    public class AmazonCloudWatchException : AmazonServiceException
    {
        public AmazonCloudWatchException(string message, HttpStatusCode status, string code, string type, string requestId, string xml)
            : base(message, status, code, type, requestId, xml)
        {
        }
    }

    public class AmazonCloudWatchClient : QueryClient
    {
        public AmazonCloudWatchClient(string accessKey, string secretKey, AmazonCloudWatchConfig config)
            : base(accessKey, secretKey, config)
        {
        }

        protected override AmazonServiceException CreateException(string message, HttpStatusCode status, string code, string type, string requestId, string xml)
        {
            switch (code)
            {
                case "InvalidParameterValue":
                    return new InvalidParameterValueException(message, status, code, type, requestId, xml);
                case "InternalServiceError":
                    return new InternalServiceException(message, status, code, type, requestId, xml);
                case "InvalidParameterCombination":
                    return new InvalidParameterCombinationException(message, status, code, type, requestId, xml);
                case "MissingParameter":
                    return new MissingRequiredParameterException(message, status, code, type, requestId, xml);
                default:
                    return new AmazonCloudWatchException(message, status, code, type, requestId, xml);
            }
        }

        public GetMetricStatisticsResponse GetMetricStatistics(GetMetricStatisticsRequest request)
        {
            List<KeyValuePair<string, string>> p = new List<KeyValuePair<string, string>>();
            p.Add(new KeyValuePair<string, string>("Namespace", request.Namespace));
            p.Add(new KeyValuePair<string, string>("MetricName", request.MetricName));
            p.Add(new KeyValuePair<string, string>("StartTime", XmlConvert.ToString(request.StartTime, XmlDateTimeSerializationMode.Utc)));
            p.Add(new KeyValuePair<string, string>("EndTime", XmlConvert.ToString(request.EndTime, XmlDateTimeSerializationMode.Utc)));
            p.Add(new KeyValuePair<string, string>("Period", request.Period.ToString(CultureInfo.InvariantCulture)));
            for (int i = 0; i < request.Statistics.Count; i++)
                p.Add(new KeyValuePair<string, string>("Statistics.member." + (i + 1), request.Statistics[i]));
            for (int i = 0; i < request.Dimensions.Count; i++)
            {
                p.Add(new KeyValuePair<string, string>("Dimensions.member." + (i + 1) + ".Name", request.Dimensions[i].Name));
                p.Add(new KeyValuePair<string, string>("Dimensions.member." + (i + 1) + ".Value", request.Dimensions[i].Value));
            }
            XElement root = Invoke("GetMetricStatistics", "2010-08-01", p);
            GetMetricStatisticsResult result = new GetMetricStatisticsResult();
            XElement points = root.Descendants().FirstOrDefault(e => e.Name.LocalName == "Datapoints");
            foreach (XElement m in Children(points, "member"))
            {
                // Only Timestamp, Average and Maximum are read. The SDK's Datapoint also has
                // Minimum, Sum, SampleCount and Unit, which this stub never fills. A missing
                // Average or Maximum becomes 0 here.
                result.Datapoints.Add(new Datapoint
                {
                    Timestamp = XmlConvert.ToDateTime(Find(m, "Timestamp"), XmlDateTimeSerializationMode.Utc),
                    Average = double.Parse(Find(m, "Average") ?? "0", CultureInfo.InvariantCulture),
                    Maximum = double.Parse(Find(m, "Maximum") ?? "0", CultureInfo.InvariantCulture)
                });
            }
            return new GetMetricStatisticsResponse { GetMetricStatisticsResult = result };
        }
    }
}

namespace Amazon.CloudWatch.Model
{
    /// <summary>
    /// The SDK's GetMetricStatisticsRequest also carries Unit, which this stub lacks, so no Unit is
    /// ever sent.
    /// </summary>
    public class GetMetricStatisticsRequest
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public List<string> Statistics { get; set; }
        public string Namespace { get; set; }
        public int Period { get; set; }
        public string MetricName { get; set; }
        public List<Dimension> Dimensions { get; } = new List<Dimension>();

        public GetMetricStatisticsRequest WithDimensions(params Dimension[] dimensions)
        {
            Dimensions.AddRange(dimensions);
            return this;
        }
    }

    public class Dimension
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class GetMetricStatisticsResponse
    {
        public GetMetricStatisticsResult GetMetricStatisticsResult { get; set; }
    }

    public class GetMetricStatisticsResult
    {
        public List<Datapoint> Datapoints { get; } = new List<Datapoint>();
    }

    public class Datapoint
    {
        public DateTime Timestamp { get; set; }
        public double Average { get; set; }
        public double Maximum { get; set; }
    }

    public class InvalidParameterValueException : AmazonCloudWatchException
    {
        public InvalidParameterValueException(string message, HttpStatusCode status, string code, string type, string requestId, string xml)
            : base(message, status, code, type, requestId, xml)
        {
        }
    }

    public class InternalServiceException : AmazonCloudWatchException
    {
        public InternalServiceException(string message, HttpStatusCode status, string code, string type, string requestId, string xml)
            : base(message, status, code, type, requestId, xml)
        {
        }
    }

    public class InvalidParameterCombinationException : AmazonCloudWatchException
    {
        public InvalidParameterCombinationException(string message, HttpStatusCode status, string code, string type, string requestId, string xml)
            : base(message, status, code, type, requestId, xml)
        {
        }
    }

    public class MissingRequiredParameterException : AmazonCloudWatchException
    {
        public MissingRequiredParameterException(string message, HttpStatusCode status, string code, string type, string requestId, string xml)
            : base(message, status, code, type, requestId, xml)
        {
        }
    }
}
