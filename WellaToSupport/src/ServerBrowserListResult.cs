namespace WellaTo.Support
{
    using System;
    using System.Collections.Generic;
    using WellaTo.Support.RestServices;

    /// <summary>
    /// ServerBrowserListResult is the result returned by the server for getting a list of servers.
    /// </summary>
    [Serializable]
    public class ServerBrowserListResult : ResultBase
    {
        /// <summary>
        /// Filled only on success. With the failure constructor it stays null.
        /// </summary>
        public List<ServerItem> Servers;
        public ServerBrowserListResult()
        {
        }

        /// <summary>
        /// Used to build a failure or status result that has no server list.
        /// </summary>
        public ServerBrowserListResult(bool success, string message)
        {
            this.Success = success;
            this.Message = message;
        }
    }
}
