// Stand-in for the AWS SDK for .NET: what the EC2 and CloudWatch clients share. Each call is an
// AWS Query API request (form-encoded POST of Action, Version and the parameters), signed with
// Signature Version 4 and sent over HTTP, through the configured proxy. The environment variable
// AWS_ENDPOINT_URL, when set, is where requests go instead of the service URL's host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Amazon.Runtime
{
    public class ClientConfig
    {
        public string ServiceURL { get; set; }
        public string ProxyHost { get; set; }
        public int ProxyPort { get; set; }
        public string ProxyUsername { get; set; }
        public string ProxyPassword { get; set; }
    }

    // An error reply: its HTTP status, code, type, request id and XML.
    public class AmazonServiceException : Exception
    {
        public AmazonServiceException(string message, HttpStatusCode status, string code, string type, string requestId, string xml)
            : base(message)
        {
            StatusCode = status;
            ErrorCode = code;
            ErrorType = type;
            RequestId = requestId;
            XML = xml;
        }

        public HttpStatusCode StatusCode { get; private set; }
        public string ErrorCode { get; private set; }
        public string ErrorType { get; private set; }
        public string RequestId { get; private set; }
        public string XML { get; private set; }
    }

    public abstract class QueryClient
    {
        private const string ContentType = "application/x-www-form-urlencoded; charset=utf-8";
        private readonly string accessKey;
        private readonly string secretKey;
        private readonly ClientConfig config;

        protected QueryClient(string accessKey, string secretKey, ClientConfig config)
        {
            this.accessKey = accessKey;
            this.secretKey = secretKey;
            this.config = config;
        }

        // Builds the exception that an error reply is turned into.
        protected abstract AmazonServiceException CreateException(string message, HttpStatusCode status, string code, string type, string requestId, string xml);

        // Sends one call and returns the root element of the reply. An error reply becomes
        // CreateException's exception; a call that gets no reply at all keeps its WebException.
        protected XElement Invoke(string action, string version, IEnumerable<KeyValuePair<string, string>> parameters)
        {
            // The service URL's host names the service and the region, e.g. ec2.eu-west-1.amazonaws.com.
            Uri service = new Uri(config.ServiceURL);
            string[] host = service.Host.Split('.');
            string endpoint = Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL");
            Uri target = string.IsNullOrEmpty(endpoint) ? service : new Uri(endpoint);

            StringBuilder body = new StringBuilder("Action=" + action + "&Version=" + version);
            foreach (KeyValuePair<string, string> p in parameters)
                body.Append('&').Append(Uri.EscapeDataString(p.Key)).Append('=').Append(Uri.EscapeDataString(p.Value));
            byte[] payload = Encoding.UTF8.GetBytes(body.ToString());

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(target);
            request.Method = "POST";
            request.ContentType = ContentType;
            request.Proxy = string.IsNullOrEmpty(config.ProxyHost) ? null : new ConfiguredProxy(config);
            string amzDate = DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
            request.Headers["X-Amz-Date"] = amzDate;
            request.Headers["Authorization"] = Authorization(target, amzDate, host[1], host[0], payload);
            using (Stream s = request.GetRequestStream())
                s.Write(payload, 0, payload.Length);

            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    return XDocument.Load(response.GetResponseStream()).Root;
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response == null)
                    throw;
                string xml;
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    xml = reader.ReadToEnd();
                XElement root = null;
                try
                {
                    root = XElement.Parse(xml);
                }
                catch (XmlException)
                {
                    // Not an AWS reply, such as a proxy's own error page.
                }
                string message = Find(root, "Message") ?? response.StatusDescription;
                throw CreateException(message, response.StatusCode, Find(root, "Code"), Find(root, "Type"),
                    Find(root, "RequestId") ?? Find(root, "RequestID"), xml);
            }
        }

        // Signature Version 4 over the method, path, the three signed headers and the body.
        private string Authorization(Uri target, string amzDate, string region, string serviceName, byte[] payload)
        {
            string scope = amzDate.Substring(0, 8) + "/" + region + "/" + serviceName + "/aws4_request";
            const string signedHeaders = "content-type;host;x-amz-date";
            string canonical = "POST\n" + target.AbsolutePath + "\n\n" +
                "content-type:" + ContentType + "\nhost:" + target.Authority + "\nx-amz-date:" + amzDate + "\n\n" +
                signedHeaders + "\n" + Hex(SHA256.Create().ComputeHash(payload));
            string toSign = "AWS4-HMAC-SHA256\n" + amzDate + "\n" + scope + "\n" +
                Hex(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(canonical)));
            byte[] key = Encoding.UTF8.GetBytes("AWS4" + secretKey);
            foreach (string part in scope.Split('/'))
                key = new HMACSHA256(key).ComputeHash(Encoding.UTF8.GetBytes(part));
            string signature = Hex(new HMACSHA256(key).ComputeHash(Encoding.UTF8.GetBytes(toSign)));
            return "AWS4-HMAC-SHA256 Credential=" + accessKey + "/" + scope + ", SignedHeaders=" + signedHeaders + ", Signature=" + signature;
        }

        private static string Hex(byte[] bytes)
        {
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }

        // The child elements of that name, whatever the reply's XML namespace.
        protected static IEnumerable<XElement> Children(XElement parent, string name)
        {
            return parent == null ? Enumerable.Empty<XElement>() : parent.Elements().Where(e => e.Name.LocalName == name);
        }

        // The text of the first element of that name below parent, or null.
        protected static string Find(XElement parent, string name)
        {
            XElement e = parent == null ? null : parent.DescendantsAndSelf().FirstOrDefault(x => x.Name.LocalName == name);
            return e == null ? null : e.Value;
        }

        // The configured proxy for every address: WebProxy would skip it for loopback ones.
        private class ConfiguredProxy : IWebProxy
        {
            private readonly Uri address;

            public ConfiguredProxy(ClientConfig config)
            {
                address = new Uri("http://" + config.ProxyHost + ":" + config.ProxyPort);
                Credentials = new NetworkCredential(config.ProxyUsername, config.ProxyPassword);
            }

            public ICredentials Credentials { get; set; }

            public Uri GetProxy(Uri destination)
            {
                return address;
            }

            public bool IsBypassed(Uri host)
            {
                return false;
            }
        }
    }
}
