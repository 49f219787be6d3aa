using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;
using WellaTo.Support;

namespace PixelArtWhiteboard
{
    /// <summary>
    /// The server that Hub hosts: a ClientOnServer for each connection, handled by
    /// PixelArtWhiteboard.ServerMessageHandlers.
    /// </summary>
    public class ServerApplication : Server<ClientOnServer>
    {
        public ArtManager ArtManager = new ArtManager();

        private ServerBrowserService publisher;

        public ServerApplication(Invoker invoker)
            : base(invoker)
        {
            // The art is loaded at Listen, since textures need Hub.Game, which does not exist yet.
            RegisterMessageTypes(typeof(Login).Assembly);
        }

        protected override void OnNewClient(ClientOnServer client)
        {
            client.RegisterEncapsulatedMessageHandlers(typeof(ServerApplication).Assembly, "PixelArtWhiteboard.ServerMessageHandlers", client);
            client.Closed += (sender, e) => UpdateClientCount();
            base.OnNewClient(client);
            UpdateClientCount();
        }

        /// <summary>
        /// Loads the art folder, listens, and announces the server in the public list when the
        /// listen settings say so.
        /// </summary>
        public override void Listen(int port, int backlog)
        {
            ArtManager.Load();
            base.Listen(port, backlog);

            ListenWindow settings = Hub.Settings.ListenWindow;
            if (settings.Publish)
            {
                publisher = new ServerBrowserService(VersionManager.LapisProtocolVersion.ToString());
                publisher.BeginPublishing(settings.ServerName, settings.Port, "Creative", !settings.AllowGuests, (short)Clients.Count, (short)settings.MaximumConnections);
            }
        }

        /// <summary>
        /// Stops listening, withdraws the server from the public list and saves the modified art.
        /// </summary>
        public override void Close()
        {
            base.Close();

            if (publisher != null)
            {
                publisher.EndPublishing();
                publisher.Dispose();
                publisher = null;
            }

            ArtManager.SaveAll();
            ArtManager.DisposeArt();
        }

        /// <summary>
        /// Sends the message to every client that has the art open, the sender included.
        /// </summary>
        public void BroadcastToSubscribers(NetworkMessage message, Art art, Client except = null)
        {
            foreach (ClientOnServer client in Clients.ToArray())
                if (client != except && client.IsSubscribed(art.Name))
                    client.Send(message);
        }

        private void UpdateClientCount()
        {
            if (publisher != null)
                publisher.SetClientCount((short)Clients.Count);
        }
    }
}
