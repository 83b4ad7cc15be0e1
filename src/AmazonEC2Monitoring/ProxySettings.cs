namespace AmazonEC2Monitoring
{
    /// <summary>
    /// Plain holder for proxy values. Setters store what they are given without checks, so null
    /// strings and any int, including negatives or values above 65535, are kept as passed.
    /// </summary>
    public class ProxySettings
    {
        //
        //method : setProxyUserName(string username)
        //param : username- username, it is string type
        //return : nothing
        //function : used to set UserName
        //
        public void setProxyUserName(string username)
        {
            // Stored as given; an empty name is kept as an empty string, not turned into null.
            this.proxyUserName = username;
        }

        //
        //method : getProxyUserName()
        //param : nothing
        //return : proxyUserName-user name for prxoy
        //function : used to get proxy UserName
        //

        public string getProxyUserName()
        {
            return this.proxyUserName;
        }

        //
        //method : setProxyPassword(string password)
        //param : password- proxy password, it is string type
        //return : nothing
        //function : used to set proxy password
        //
        public void setProxyPassword(string password)
        {
            this.proxyPassword = password;
        }

        //
        //method : getProxyPassword()
        //param : nothing
        //return : this.proxyPassword-proxy password
        //function : used to get proxy password
        //
        public string getProxyPassword()
        {
            return this.proxyPassword;
        }

        //
        //method : setProxyHost(string host)
        //param : host- proxy host, it is string type
        //return : nothing
        //function : used to store proxy host
        //
        public void setProxyHost(string host)
        {
            this.proxyHost = host;
        }

        //
        //method : getProxyHost()
        //param : nothing
        //return : this.proxyHost- proxy host
        //function : used to get proxy host
        //
        public string getProxyHost()
        {
            return this.proxyHost;
        }

        //
        //method : setProxyPort(int port)
        //param : port-proxy port, it is int type
        //return : nothing
        //function : used to store proxy port
        //
        public void setProxyPort(int port)
        {
            // No range check here; a caller that needs a valid TCP port must limit it to 1 to
            // 65535 itself.
            this.proxyPort = port;
        }

        //
        //method : getProxyPort()
        //param : nothing
        //return : this.proxyPort-proxy port
        //function : used to get proxy port
        //
        public int getProxyPort()
        {
            return this.proxyPort;
        }

        /// <summary>
        /// A fresh instance has empty strings and port 0 until the setters are called.
        /// </summary>
        private string proxyUserName = "";
        private string proxyHost = "";
        private string proxyPassword = "";
        private int proxyPort = 0;
    }
}
