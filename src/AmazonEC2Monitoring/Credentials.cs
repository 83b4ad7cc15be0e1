namespace AmazonEC2Monitoring
{
    //
    //Class:Credentials - to store credential information which are given by user
    public class Credentials
    {
        //
        //Mehtod:setAccessKey-parameter:string access-access key given by user
        //Function : used for setting accesskey
        public void setAccessKey(string access)
        {
            // Stored unchanged; no trimming or format check is done.
            this.accessKey = access;
        }

        //Mehtod:getAccessKey-parameter:------
        //Function : used for getting accesssKey
        public string getAccessKey()
        {
            return this.accessKey;
        }

        //
        //Mehtod:setSecretKey-parameter:string secret-secret key given by user
        //Function : used for setting secretKey
        public void setSecretKey(string secret)
        {
            this.secretKey = secret;
        }

        //Mehtod:getSecretKey-parameter:------
        //Function : used for getting secretKey
        public string getSecretKey()
        {
            return this.secretKey;
        }

        /// <summary>
        /// Both start empty. createConnection passes whatever is here to the client factory for
        /// every region, so set them first.
        /// </summary>
        private string accessKey = "";
        private string secretKey = "";
    }
}
