namespace WellaTo.Support
{
    using System;
    using System.Collections.Generic;
    using WellaTo.Support.RestServices;

    #region Delegates
    public delegate void ListDownloadedEventHandler(object sender, ServerBrowserServiceListDownloadedEventArgs e);
    public delegate void ListFailedEventHandler(object sender, ServerBrowserServiceListFailedEventArgs e);
    #endregion

    #region EventArgs Classes
    /// <summary>
    /// Carries the server list from a successful download.
    /// </summary>
    public class ServerBrowserServiceListDownloadedEventArgs : EventArgs
    {
        private List<ServerItem> memberServers;
        public ServerBrowserServiceListDownloadedEventArgs(List<ServerItem> servers)
        {
            memberServers = servers;
        }

        public List<ServerItem> Servers
        {
            get { return memberServers; }
        }
    }
    /// <summary>
    /// Carries a text reason when the server list could not be fetched.
    /// </summary>
    public class ServerBrowserServiceListFailedEventArgs : EventArgs
    {
        private string memberReason;
        public ServerBrowserServiceListFailedEventArgs(string reason)
        {
            memberReason = reason;
        }

        public string Reason
        {
            get { return memberReason; }
        }
    }
    #endregion

    /// <summary>
    /// Chooses how occupancy is labelled in the server browser.
    /// </summary>
    public enum ClientType
    {
        Clients,
        Players,
    }
}
