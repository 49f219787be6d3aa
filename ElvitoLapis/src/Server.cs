using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Elvito.Lapis
{
	/// <summary>
	/// A server, it listens on a port and hosts a client for every connection it accepts.
	/// </summary>
	/// <typeparam name="TClient">The client class created for each connection.</typeparam>
	public class Server<TClient> : IServer
		where TClient : Client, new()
	{
		private Invoker invoker;
		private TcpListener listener;
		private volatile bool memberIsListening;
		private List<TClient> memberClients = new List<TClient>();
		private Dictionary<string, Type> memberNetworkMessageTypes = new Dictionary<string, Type>();
		private MessageManager memberMessageHandlers = new MessageManager();
		private int memberSendBufferSize = 8192;
		private int memberReceiveBufferSize = 8192;
		private Encoding memberTextEncoder = Encoders.ANSIEncoder;
		private int memberMessageSizeHardLimit = 15728640; // 15MB
		private TimeSpan memberPollInterval = TimeSpan.FromMilliseconds(16);

		/// <summary>
		/// Construct a server. With a threading invoker the server pumps itself through it;
		/// otherwise the caller runs Update.
		/// </summary>
		/// <param name="invoker">The invoker that client messages are handled through.</param>
		public Server(Invoker invoker)
		{
			this.invoker = invoker;
		}

		/// <summary>
		/// Event that is fired when a connection is accepted.
		/// </summary>
		public event ServerNewClientEventHandler NewClient;

		/// <summary>
		/// Event that is fired when accepting or updating a client fails.
		/// </summary>
		public event ServerErrorEventHandler Error;

		/// <summary>
		/// Called for each accepted client, after it joined Clients.
		/// </summary>
		protected virtual void OnNewClient(TClient client)
		{
			ServerNewClientEventHandler handler = NewClient;
			if (handler != null)
				handler(this, new ServerNewClientEventArgs(client));
		}

		/// <summary>
		/// Called when accepting or updating a client throws.
		/// </summary>
		protected virtual void OnError(Exception exception)
		{
			ServerErrorEventHandler handler = Error;
			if (handler != null)
				handler(this, new ServerErrorEventArgs(exception));
		}

		/// <summary>
		/// The connected clients.
		/// </summary>
		public List<TClient> Clients { get { return this.memberClients; } }

		/// <summary>
		/// True while the server listens.
		/// </summary>
		public bool IsListening { get { return this.memberIsListening; } }

		/// <summary>
		/// How long the pump waits between updates.
		/// </summary>
		public TimeSpan PollInterval { get { return this.memberPollInterval; } set { this.memberPollInterval = value; } }

		public int ReceiveBufferSize { get { return this.memberReceiveBufferSize; } set { this.memberReceiveBufferSize = value; } }

		public int SendBufferSize { get { return this.memberSendBufferSize; } set { this.memberSendBufferSize = value; } }

		public Dictionary<string, Type> NetworkMessageTypes { get { return this.memberNetworkMessageTypes; } }

		public Encoding TextEncoder { get { return this.memberTextEncoder; } set { this.memberTextEncoder = value; } }

		public int MessageSizeHardLimit { get { return this.memberMessageSizeHardLimit; } set { this.memberMessageSizeHardLimit = value; } }

		public MessageManager MessageHandlers { get { return this.memberMessageHandlers; } }

		/// <summary>
		/// Start listening on every address of this machine.
		/// </summary>
		/// <param name="port">Port to listen on.</param>
		/// <param name="backlog">Maximum length of the queue of pending connections.</param>
		public virtual void Listen(int port, int backlog)
		{
			this.listener = new TcpListener(IPAddress.Any, port);
			this.listener.Start(backlog);
			this.memberIsListening = true;

			if (this.invoker != null && this.invoker.EnablesThreading)
			{
				Thread pump = new Thread(Pump);
				pump.IsBackground = true;
				pump.Start(this.listener);
			}
		}

		private void Pump(object owner)
		{
			// The pump ends when the server closes or listens again, or once the invoker's form is gone.
			int wait = (int)this.memberPollInterval.TotalMilliseconds;
			try
			{
				while (this.memberIsListening && this.listener == owner)
				{
					this.invoker.Invoke(Update);
					Thread.Sleep(wait);
				}
			}
			catch (InvalidOperationException)
			{
				// ObjectDisposedException is one too.
			}
		}

		/// <summary>
		/// Accepts pending connections and reads every client's messages.
		/// </summary>
		public void Update()
		{
			if (!this.memberIsListening)
				return;

			try
			{
				while (this.listener.Pending())
				{
					TcpClient socket = this.listener.AcceptTcpClient();
					socket.NoDelay = true;
					TClient client = (TClient)Client.FromTcpClient(new TClient(), socket, this);
					this.memberClients.Add(client);
					this.OnNewClient(client);
				}
			}
			catch (Exception exception)
			{
				this.OnError(exception);
			}

			// A snapshot, because a client that closes removes itself from the list.
			foreach (TClient client in this.memberClients.ToArray())
			{
				try
				{
					client.Update();
				}
				catch (Exception exception)
				{
					this.OnError(exception);
				}
			}
		}

		/// <summary>
		/// Close every client.
		/// </summary>
		public void DisconnectAll()
		{
			foreach (TClient client in this.memberClients.ToArray())
				client.Close();
		}

		/// <summary>
		/// Stop listening.
		/// </summary>
		public virtual void Close()
		{
			this.memberIsListening = false;
			if (this.listener != null)
				this.listener.Stop();
		}

		/// <summary>
		/// Send a message to every connected client.
		/// </summary>
		/// <param name="message">The message to send.</param>
		/// <param name="except">A client that is left out.</param>
		/// <param name="compress">If true, the message will be compressed.</param>
		public void Broadcast(NetworkMessage message, Client except = null, bool compress = false)
		{
			foreach (TClient client in this.memberClients.ToArray())
				if (client != except && client.IsConnected)
					client.Send(message, compress);
		}

		/// <summary>
		/// Send a MultiMessage to every connected client.
		/// </summary>
		/// <param name="messages">The messages to send.</param>
		/// <param name="except">A client that is left out.</param>
		/// <param name="compress">If true, the messages will be compressed.</param>
		public void Broadcast(MultiMessage messages, Client except = null, bool compress = false)
		{
			foreach (TClient client in this.memberClients.ToArray())
				if (client != except && client.IsConnected)
					client.Send(messages, compress);
		}

		/// <summary>
		/// Automatically register all messages in an assembly in the given namespace.
		/// </summary>
		/// <param name="assembly">Assembly to register from.</param>
		/// <param name="namespacePath">The namespace in this assembly to register from, if this is null all are registered.</param>
		public void RegisterMessageTypes(Assembly assembly, string namespacePath = null)
		{
			foreach (Type type in assembly.GetTypes())
				if (type.BaseType == typeof(NetworkMessage) && (namespacePath == null || type.Namespace == namespacePath) && !this.memberNetworkMessageTypes.ContainsKey(type.Name))
					this.memberNetworkMessageTypes.Add(type.Name, type);
		}

		public void AlertClosure(Client client)
		{
			this.memberClients.Remove((TClient)client);
		}
	}
}
