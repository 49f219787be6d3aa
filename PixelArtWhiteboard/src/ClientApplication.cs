/*
 * Network client for the whiteboard. The constructor registers message types and the handler
 * classes in one namespace, then sets how updates run. On connecting it sends a Login built from
 * saved settings. Closing or an error disposes all art and disconnects the hub. A close also
 * resets the local user, the peers and the login flag.
 */
using System;
using System.Collections.Generic;
using Elvito.Lapis;
using PixelArtWhiteboard.NetworkMessages;

namespace PixelArtWhiteboard
{
	public class ClientApplication : Client
	{
		public User Me;
		public Dictionary<int, User> Peers = new Dictionary<int, User>();
		public ServerDetails ServerDetails;

		public bool LoggedIn;

		public ArtManager ArtManager = new ArtManager();

		public ClientApplication(Invoker invoker)
			: base(invoker)
		{
			RegisterMessageTypes(typeof(Login).Assembly);
			// Handlers are discovered in the given namespace of this assembly and bound to this
			// client instance.
			RegisterEncapsulatedMessageHandlers(GetType().Assembly, "PixelArtWhiteboard.ClientMessageHandlers", this);

			UpdateMethod = UpdateMethod.Invoked;
			PollInterval = TimeSpan.FromMilliseconds(8);
		}

		public void DisposeAllArtAndDocuments()
		{
			// Loops over a snapshot array, so the loop does not depend on AllArt staying unchanged
			// while each art closes.
			foreach (Art art in ArtManager.AllArt.ToArray()) art.Close();
			ArtManager.DisposeArt();
		}

		protected override void OnClosed(ClosureReason reason)
		{
			base.OnClosed(reason);

			DisposeAllArtAndDocuments();

			Hub.Disconnect(false);

			Me = null;

			Hub.ChatDock.WriteServerLog("You have disconnected from the server.");
			Hub.LogDock.WriteLine(LogType.Client, "Disconnected from server.");

			Peers.Clear();
			LoggedIn = false;
		}

		protected override void OnError(Exception exception, SocketErrorOperation operation)
		{
			base.OnError(exception, operation);

			DisposeAllArtAndDocuments();

			// Failures while connecting or reading a header are not written to the log. Art is
			// disposed and the hub disconnected for every operation.
			if (operation != SocketErrorOperation.ReadHeader &&
				operation != SocketErrorOperation.Connect)
			{
				Hub.Log(exception.Message, LogType.Error);
			}

			Hub.Disconnect(false);
		}

		protected override void OnConnected()
		{
			base.OnConnected();

			Hub.Log("Connected to server: " + RemoteIP, LogType.Client);

			// ProtocolVersion lets the server compare its version with the client's.
			Send(new Login
			{
				Name = Hub.Settings.LoginWindow.Username,
				Password = Hub.Settings.LoginWindow.Password,
				ProtocolVersion = VersionManager.LapisProtocolVersion
			});
		}

		protected override void OnMessageReceived(NetworkMessage message)
		{
			base.OnMessageReceived(message);
		}

		protected override void OnMultiMessageReceived(MultiMessage multimessage)
		{
			base.OnMultiMessageReceived(multimessage);
		}
	}
}
