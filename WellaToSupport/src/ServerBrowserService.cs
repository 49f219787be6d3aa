/*
 * Talks to a server directory over a RestService, both to fetch the list of servers and to
 * advertise this host in it. List starts an asynchronous call and reports the outcome through the
 * ListDownloaded or ListFailed event. BeginPublishing caches the host's details, publishes them at
 * once, and repeats the publish from a Windows Forms timer. EndPublishing stops the timer and asks
 * the server to drop the entry for the cached port. SetClientCount changes only the cached count,
 * so the new value reaches the server on the next publish.
 */
namespace WellaTo.Support
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;
    using WellaTo.Support.RestServices;

    #region Delegates
    public delegate void ListDownloadedEventHandler(object sender, ServerBrowserServiceListDownloadedEventArgs e);
    public delegate void ListFailedEventHandler(object sender, ServerBrowserServiceListFailedEventArgs e);
    #endregion

    #region EventArgs Classes
    /// <summary>
    /// Carries the servers from a successful list call to ListDownloaded handlers.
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
    /// Carries the message of a failed list call, either a transport error or the server's own
    /// reply.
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

    public enum ClientType
    {
        Clients,
        Players,
    }

    public class ServerBrowserService : IDisposable
    {
        private RestService service;
        /// <summary>
        /// The fields from name to maxClients hold the values last given to BeginPublishing or
        /// SetClientCount; every timer tick sends them again unchanged.
        /// </summary>
        private string protocolVersion;
        private string name;
        private short port;
        private string mode;
        private bool locked;
        private short clients;
        private short maxClients;
        /// <summary>
        /// Null whenever no publishing is running; EndPublishing uses this to tell whether
        /// BeginPublishing was called.
        /// </summary>
        private Timer timer;

        public event ListDownloadedEventHandler ListDownloaded;
        protected void OnListDownloaded(List<ServerItem> servers)
        {
            if(ListDownloaded != null)
                ListDownloaded(this, new ServerBrowserServiceListDownloadedEventArgs(servers));
        }

        public event ListFailedEventHandler ListFailed;
        protected void OnListFailed(string reason)
        {
            if(ListFailed != null)
                ListFailed(this, new ServerBrowserServiceListFailedEventArgs(reason));
        }

        /// <summary>
        /// The invoker is passed through to RestService, and the directory address is read from the
        /// shared application settings at construction time.
        /// </summary>
        public ServerBrowserService(string protocolVersion, ISynchronizeInvoke invoker=null)
        {
            service = new RestService(WellaToApplication.ServerBrowserAddress, invoker);
            this.protocolVersion = protocolVersion;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Not really")]
        public void List()
        {
            // Each call gets its own handlers; the typed result lets listCall_Completed read the
            // Servers list.
            var listCall = service.Begin<ServerBrowserListResult>(
                "ServerBrowser", "List",
                "protocolVersion", protocolVersion,
                "appName", WellaToApplication.ApplicationProductName);

            listCall.Completed += listCall_Completed;
            listCall.Errored += listCall_Errored;
        }

        private void listCall_Errored(object sender, ServiceCallEventArgs e)
        {
            RestServiceCall call = (RestServiceCall)sender;

            // The failure is reported with only the exception message, not the exception itself.
            OnListFailed(call.Error.Message);
        }

        private void listCall_Completed(object sender, ServiceCallEventArgs e)
        {
            RestServiceCall call = (RestServiceCall)sender;
            ServerBrowserListResult result = call.Result as ServerBrowserListResult;

            // A reply that arrived but has Success false counts as a failure and carries the
            // server's Message instead of a list.
            if(!result.Success)
            {
                OnListFailed(result.Message);
                return;
            }

            OnListDownloaded(result.Servers);
        }

        public void BeginPublishing(string name, short port, string mode, bool locked, short clients, short maxClients)
        {
            this.name = name;
            this.port = port;
            this.mode = mode;
            this.locked = locked;
            this.clients = clients;
            this.maxClients = maxClients;

            // Any earlier timer is stopped and disposed so that only one refresh loop publishes at
            // a time.
            if(timer != null)
            {
                timer.Stop();
                timer.Dispose();
            }

            // Refresh server to avoid 10-minute timeout.
            timer = new Timer();
            // 9.5 minutes is 570000 ms.
            timer.Interval = (int)TimeSpan.FromMinutes(9.5).TotalMilliseconds;
            timer.Tick += timer_Tick;
            timer.Start();

            // Publishing straight away puts the server in the list now, instead of after the first
            // 9.5-minute interval.
            timer_Tick(null, null);
        }

        void timer_Tick(object sender, EventArgs e)
        {
            PublishSingle(name, port, mode, locked, clients, maxClients);
        }

        public void EndPublishing()
        {
            // Guards against stopping twice, since the first EndPublishing sets the timer back to
            // null.
            if(timer == null)
                throw new InvalidOperationException("Must call BeginPublishing before EndPublishing.");
            
            timer.Stop();
            timer.Dispose();
            timer = null;

            // The removal identifies the entry only by protocol version, application name and
            // port.
            RemoveSingle(port);
        }

        /// <summary>
        /// Nothing is sent here; for example, with 4 clients cached, SetClientCount(5) reaches the
        /// server only at the next tick, up to 9.5 minutes later.
        /// </summary>
        public void SetClientCount(short clients)
        {
            this.clients = clients;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Not really")]
        public void PublishSingle(string name, short port, string mode, bool locked, short clients, short maxClients)
        {
            service.Begin<ResultBase>(
                "ServerBrowser", "Publish",
                "protocolVersion", protocolVersion,
                "appName", WellaToApplication.ApplicationProductName,
                "name", name,
                "port", port.ToString(),
                "mode", mode.ToString(),
                "locked", locked.ToString(),
                "clients", clients.ToString(),
                "maxClients", maxClients.ToString());
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="Not really")]
        public void RemoveSingle(short port)
        {
            service.Begin<ResultBase>(
                "ServerBrowser", "Remove",
                "protocolVersion", protocolVersion,
                "appName", WellaToApplication.ApplicationProductName,
                "port", port.ToString());
        }

        /// <summary>
        /// Disposing only releases the refresh timer; it does not call RemoveSingle, so an entry
        /// already published is not withdrawn from here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ServerBrowserService()
        {
            Dispose(false);
        }
    }
}
