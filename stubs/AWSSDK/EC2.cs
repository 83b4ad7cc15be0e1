// Stand-in for the AWS SDK for .NET: the EC2 client and its model, only what the program calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Amazon.EC2;
using Amazon.EC2.Model;
using Amazon.Runtime;

namespace Amazon
{
    public static class AWSClientFactory
    {
        public static AmazonEC2 CreateAmazonEC2Client(string accessKey, string secretKey, AmazonEC2Config config)
        {
            return new AmazonEC2Client(accessKey, secretKey, config);
        }
    }
}

namespace Amazon.EC2
{
    public interface AmazonEC2
    {
        DescribeInstancesResponse DescribeInstances(DescribeInstancesRequest request);
    }

    public class AmazonEC2Config : ClientConfig
    {
        public AmazonEC2Config WithServiceURL(string serviceURL)
        {
            ServiceURL = serviceURL;
            return this;
        }
    }

    public class AmazonEC2Exception : AmazonServiceException
    {
        public AmazonEC2Exception(string message, HttpStatusCode status, string code, string type, string requestId, string xml)
            : base(message, status, code, type, requestId, xml)
        {
        }
    }

    internal class AmazonEC2Client : QueryClient, AmazonEC2
    {
        public AmazonEC2Client(string accessKey, string secretKey, AmazonEC2Config config)
            : base(accessKey, secretKey, config)
        {
        }

        protected override AmazonServiceException CreateException(string message, HttpStatusCode status, string code, string type, string requestId, string xml)
        {
            return new AmazonEC2Exception(message, status, code, type, requestId, xml);
        }

        /// <summary>
        /// The request argument is ignored and no parameters are sent, so every instance in the
        /// region is listed. The SDK instead sends the request's instance ids and filters.
        /// </summary>
        public DescribeInstancesResponse DescribeInstances(DescribeInstancesRequest request)
        {
            XElement root = Invoke("DescribeInstances", "2016-11-15", new KeyValuePair<string, string>[0]);
            DescribeInstancesResult result = new DescribeInstancesResult();
            foreach (XElement r in Children(Children(root, "reservationSet").FirstOrDefault(), "item"))
            {
                Reservation reservation = new Reservation();
                foreach (XElement i in Children(Children(r, "instancesSet").FirstOrDefault(), "item"))
                {
                    reservation.RunningInstance.Add(new RunningInstance
                    {
                        InstanceId = Find(i, "instanceId"),
                        State = Find(Children(i, "instanceState").FirstOrDefault(), "name"),
                        InstanceType = Find(i, "instanceType"),
                        AvailabilityZone = Find(i, "availabilityZone"),
                        MonitoringEnabled = Find(Children(i, "monitoring").FirstOrDefault(), "state") == "enabled"
                    });
                }
                result.Reservation.Add(reservation);
            }
            return new DescribeInstancesResponse { DescribeInstancesResult = result };
        }
    }
}

namespace Amazon.EC2.Model
{
    public class DescribeInstancesRequest
    {
    }

    public class DescribeInstancesResponse
    {
        public DescribeInstancesResult DescribeInstancesResult { get; set; }
    }

    public class DescribeInstancesResult
    {
        public List<Reservation> Reservation { get; } = new List<Reservation>();
    }

    public class Reservation
    {
        public List<RunningInstance> RunningInstance { get; } = new List<RunningInstance>();
    }

    public class RunningInstance
    {
        public string InstanceId { get; set; }
        public string State { get; set; }
        public string InstanceType { get; set; }
        public string AvailabilityZone { get; set; }
        public bool MonitoringEnabled { get; set; }
    }
}
