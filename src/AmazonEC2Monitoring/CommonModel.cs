/*
 * Gathers EC2 instances from a fixed list of regional endpoints and hands the results back through
 * events. It also holds chart series for CPU, network and disk. A caller first supplies a config,
 * credentials and a describe request through the setters, subscribes to the three events, and then
 * calls createConnection. That method builds a client for each endpoint on the shared config and
 * passes the first client to configure. It queries every endpoint, reports each failure through
 * printException and carries on, then raises response once with every instance it collected. The
 * chart arrays are plain storage that other code fills and reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Amazon.EC2.Model;
using Amazon.EC2;
using System.Security.Cryptography;
using Amazon;
using System.Diagnostics;


namespace AmazonEC2Monitoring
{
    //It contains common model required for all models and views
    public class CommonModel
    {
        /// <summary>
        /// Raised once per createConnection call with the client built for the first endpoint; it
        /// is invoked without a null check, so a handler must be attached before createConnection
        /// runs.
        /// </summary>
        public delegate void getAmazonEC2(AmazonEC2 config);
        public event getAmazonEC2 configure;

        /// <summary>
        /// Raised once at the end of createConnection with the instances from all endpoints
        /// combined; it also needs a subscriber before the call.
        /// </summary>
        public delegate void getAmazonEC2Response(List<RunningInstance> res);
        public event getAmazonEC2Response response;

        /// <summary>
        /// Receives a user-facing message for each endpoint whose query failed, so one run can
        /// raise it several times, up to once per entry in regions.
        /// </summary>
        public delegate void AmazonEC2ResponseException(string error);
        public event AmazonEC2ResponseException printException;

        //It is for  storing region configuration
        AmazonEC2Config aconfig = null;

        //It is for storing describeinstance request
        DescribeInstancesRequest request = null;

        //here we will get instances
        DescribeInstancesResponse ec2Response = null;

        //It is for storing credentials
        Credentials cre = null;

        //It is for storing charting parameters
        private double[] cpuData, netInData, netOutData, diskReadData, diskWriteData;
        /// <summary>
        /// Each data array is meant to pair by index with the DateTime array of the same metric;
        /// the properties below store and return the same array references, and nothing here checks
        /// that a pair has equal lengths.
        /// </summary>
        private DateTime[] cpuDateTime, netInDateTime, netOutDateTime, diskReadDateTime, diskWriteDateTime;

        //It is for retriving amazon regions list
        private String[] regions = {"https://ec2.us-east-1.amazonaws.com", "https://ec2.us-west-1.amazonaws.com",
                                        "https://ec2.eu-west-1.amazonaws.com",  "https://ec2.ap-southeast-1.amazonaws.com", 
                                        "https://ec2.ap-northeast-1.amazonaws.com", "https://ec2.ap-southeast-2.amazonaws.com", 
                                        "https://ec2.us-west-2.amazonaws.com", "https://ec2.sa-east-1.amazonaws.com"};

        //It is for storing the service object
        AmazonEC2 ec2 = null;

        //
        //Method:setAmazonEC2Config  -- parameters:AmazonEC2Config aconfig
        //This function required to be set from outside
        //
        public void setAmazonEC2Config(AmazonEC2Config aconfig)
        {
            // Must be called before createConnection, which dereferences this config and reuses
            // the same object for every endpoint.
            this.aconfig = aconfig;
        }

        //
        //Method:setCredentials  -- parameters:Credentials cres
        //This function required to be set from outside
        //
        public void setCredentials(Credentials cres)
        {
            // Must be set before createConnection, which reads both keys from it for every
            // endpoint.
            this.cre = cres;
        }

        //
        //Method:setDescribeInstancesRequest  -- parameters:DescribeInstancesRequest request is set from outside
        //
        public void setDescribeInstancesRequest(DescribeInstancesRequest request)
        {
            // The same request object is sent to every endpoint, so its filters apply to all
            // regions alike.
            this.request = request;
        }

        //
        //Method:Accessor and Mutator methods for storing data for charting
        public double[] CpuData
        {
            get
            {
                return cpuData;
            }
            set
            {
                cpuData = value;
            }
        }

        public DateTime[] CpuDateTime
        {
            get
            {
                return cpuDateTime;
            }
            set
            {
                cpuDateTime = value;
            }
        }

        public double[] NetInData
        {
            get
            {
                return netInData;
            }
            set
            {
                netInData = value;
            }
        }

        public DateTime[] NetInDateTime
        {
            get
            {
                return netInDateTime;
            }
            set
            {
                netInDateTime = value;
            }
        }

        public double[] NetOutData
        {
            get
            {
                return netOutData;
            }
            set
            {
                netOutData = value;
            }
        }

        public DateTime[] NetOutDateTime
        {
            get
            {
                return netOutDateTime;
            }
            set
            {
                netOutDateTime = value;
            }
        }

        public double[] DiskReadData
        {
            get
            {
                return diskReadData;
            }
            set
            {
                diskReadData = value;
            }
        }

        public DateTime[] DiskReadDateTime
        {
            get
            {
                return diskReadDateTime;
            }
            set
            {
                diskReadDateTime = value;
            }
        }

        public double[] DiskWriteData
        {
            get
            {
                return diskWriteData;
            }
            set
            {
                diskWriteData = value;
            }
        }

        public DateTime[] DiskWriteDateTime
        {
            get
            {
                return diskWriteDateTime;
            }
            set
            {
                diskWriteDateTime = value;
            }
        }

        //
        //Method:setAmazonEC2  -- parameters:AmazonEC2 ac is settings
        //
        public void setAmazonEC2(AmazonEC2 ac)
        {
            // createConnection overwrites this field for each endpoint, so after a run it holds
            // the client for the last endpoint, not the one passed here.
            ec2 = ac;
        }
        public void createConnection()
        {
            // A fresh list on each call, so results from an earlier run are not carried over.
            List<RunningInstance> instances = new List<RunningInstance>();
            //loop for checking all regions in amazon
            for (int i = 0; i < regions.Length; i++)
            {
                //
                //assign all regions into services
                aconfig.WithServiceURL(regions[i]);

                //loop for checking settings of proxy
                if (aconfig.ProxyHost != null && !aconfig.ProxyHost.Equals(""))
                {
                    //creating objects of ec2 with configurations
                    ec2 = AWSClientFactory.CreateAmazonEC2Client(cre.getAccessKey(), cre.getSecretKey(), aconfig);

                }
                else
                {
                    // Turns an empty proxy host into null before the client is built, so an empty
                    // string is not passed on as a host.
                    aconfig.ProxyHost = null;
                    // Reapplies the endpoint URL already set at the top of the loop; the two
                    // branches differ only in how the proxy host is handled.
                    ec2 = AWSClientFactory.CreateAmazonEC2Client(cre.getAccessKey(), cre.getSecretKey(),
                     aconfig.WithServiceURL(regions[i]));
                }
                //call back mathod for every region for taking ec2 object
                if (i == 0)
                    configure(ec2);
                //
                ec2Response = null;
                // A failure for one endpoint is caught and reported below, then the loop moves on,
                // so one unreachable region does not stop the others; ec2Response stays null on
                // any failure, which skips the merge step. The catches run from most to least
                // specific.
                try
                {
                    //using objects
                    ec2Response = ec2.DescribeInstances(request);
                }
                //
                catch (AmazonEC2Exception amazonEC2Exception)
                {
                    Debug.WriteLine("error message " + amazonEC2Exception.Message);
                    Debug.WriteLine("Request ID: " + amazonEC2Exception.RequestId);
                    Debug.WriteLine("XML: " + amazonEC2Exception.XML);
                    Debug.WriteLine("Response Status Code: " + amazonEC2Exception.StatusCode);
                    Debug.WriteLine("Error Code: " + amazonEC2Exception.ErrorCode);
                    Debug.WriteLine("Error Type: " + amazonEC2Exception.ErrorType);
                    // Compares the name of the HTTP status enum value, so a 407 from the proxy
                    // gets the proxy-credentials hint instead of the raw message.
                    if (amazonEC2Exception.StatusCode.ToString().Equals("ProxyAuthenticationRequired"))
                    {
                        printException("Sorry, Please fill or check the values of proxy credentials using proxy settings link");
                    }
                    else
                    {
                        printException(" Error : " + amazonEC2Exception.Message);
                    }
                }
                ///
                ///Web exception handler which is derived from IOexception
                catch (System.Net.WebException webException)
                {
                    Debug.WriteLine(" coming to web exception "+webException.Status+" and : "+webException.Response+" = "+webException.InnerException);
                    // Picks a hint by searching the inner exception's text for fixed phrases; both
                    // checks guard against a null inner exception, and anything unmatched falls
                    // back to the WebException's own message.
                    if (webException.InnerException != null && webException.InnerException.ToString().IndexOf("A connection attempt failed") != -1)
                    {
                        printException("Please fill the proxy credentials using Proxy Settings Link");
                    }
                    else if (webException.InnerException != null && webException.InnerException.ToString().IndexOf("unreachable network") != -1)
                    {
                        printException("Please check your proxy host details");
                    }
                    else
                    {
                        printException("  " + webException.Message);
                    }
                }
                //
                //Exception handler
                catch (Exception ex)
                {
                    Debug.WriteLine("error message " + ex.Message+" type "+ex.GetType()+"  "+ex.InnerException);
                    printException("  " + ex.Message);
                }
                //
                if (ec2Response != null && ec2Response.DescribeInstancesResult.Reservation != null)
                {
                    foreach (Reservation r in ec2Response.DescribeInstancesResult.Reservation)
                    {
                        foreach (RunningInstance x in r.RunningInstance)
                        {
                            instances.Add(x);
                        }
                    }
                }
            }
            //back to the calling interface
            response(instances); //deligate sending
      
        }
    }
}
