using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Text;

namespace Elvito.Lapis
{
    /// <summary>
    /// A client, it can connect out to a server, or be hosted by the server itself.
    /// </summary>
    public class Client
    {
        private static int currentClientIdentifier = 0;
        private static object clientIdentifierSync = new object();
        private static long currentSendIdentifier = 0;
        private static object sendIdentifierSync = new object();

        private TcpClient socket;
        private NetworkBuffer buffer;
        internal Invoker invoker;

        private volatile bool connecting;

        private int memberIdentifier;
        private bool memberIsConnected;
        private IServer memberServer;
        private UpdateMethod memberUpdateMethod;
        /// <summary>
        /// Default poll interval of 32 ms. UpdateThread reads it only when it starts.
        /// </summary>
        private TimeSpan memberPollInterval = TimeSpan.FromMilliseconds(32);
        private string memberAddress;
        private int memberPort;
        private Dictionary<string, Type> memberNetworkMessageTypes = new Dictionary<string, Type>();
        private int memberSendBufferSize = 8192;
        private int memberReceiveBufferSize = 8192;
        private Thread updater;
        private Encoding memberTextEncoder = Encoders.ANSIEncoder;
        /// <summary>
        /// 15 × 1024 × 1024 = 15728640 bytes.
        /// </summary>
        private int memberMessageSizeHardLimit = 15728640; // 15MB
        private MessageManager memberMessageHandlers = new MessageManager();
        private EncapsulatedMessageHandlerManager memberEncapsulatedMessageHandlers = new EncapsulatedMessageHandlerManager();
        private bool memberEnablePingPong = true;
        private TimeSpan memberPingTimeout = TimeSpan.FromSeconds(60);
        private TimeSpan memberPingInterval = TimeSpan.FromSeconds(10);
        internal bool hasPinged = false;
        internal int pingTimeOutAt;
        private int pingStartTime = Environment.TickCount;

        private bool closeAfterSend = false;
        int closeAtTime;

        /// <summary>
        /// Construct a client.
        /// </summary>
        public Client()
        {
            // The invoker stays null here. It must be set through SwitchInvoker before Connect,
            // which reads invoker.EnablesThreading.
            this.memberIdentifier = GetNextClientIdentifier();
        }

        /// <summary>
        /// Construct a client with a custom invoker object.
        /// </summary>
        /// <param name="invoker">The custom invoker</param>
        public Client(Invoker invoker)
        {
            // Null is rejected because events are marshalled through the invoker.
            if (invoker == null)
                throw new LapisException("You must specify an invoker, simply use MultiThreadedInvoker or SingleThreadedInvoker depending on your update method and threadedness.");

            this.invoker = invoker;
            this.memberIdentifier = GetNextClientIdentifier();
        }

        #region Events

        /// <summary>
        /// Event that is fired when a client successfully connects.
        /// </summary>
        public event EventHandler Connected;

        /// <summary>
        /// Handler for the connected event.
        /// </summary>
        protected virtual void OnConnected()
        {
            // The delegate is copied first, so an unsubscribe on another thread between the check
            // and the call cannot cause a null call.
            EventHandler handler = Connected;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event handler for errors that occur on a client.
        /// </summary>
        public event ClientErrorEventHandler Error;

        /// <summary>
        /// Protected method that fires the error event.
        /// </summary>
        /// <param name="exception">The exception, same as the exception passed into the event.</param>
        /// <param name="operation">The operation being performed.</param>
        protected virtual void OnError(Exception exception, SocketErrorOperation operation)
        {
            ClientErrorEventHandler handler = Error;
            if (handler != null)
                handler(this, new ClientErrorEventArgs(exception, operation));
        }

        /// <summary>
        /// Event handler for when the socket is closed.
        /// </summary>
        public event ClosedEventHandler Closed;

        /// <summary>
        /// Protected method that fires the closed event.
        /// </summary>
        /// <param name="reason">The reason for the closing of the socket.</param>
        protected virtual void OnClosed(ClosureReason reason)
        {
            ClosedEventHandler handler = Closed;
            if (handler != null)
                handler(this, new ClientClosedEventArgs(reason));
        }

        /// <summary>
        /// Event handler for when a message is received.
        /// </summary>
        public event MessageReceivedEventHandler MessageReceived;

        /// <summary>
        /// Protected method that fires the MessageReceived event.
        /// </summary>
        /// <param name="message">The message (you'll likely want to cast this to the specific message type)</param>
        protected virtual void OnMessageReceived(NetworkMessage message)
        {
            MessageReceivedEventHandler handler = MessageReceived;
            if (handler != null)
                handler(this, new ClientMessageReceivedEventArgs(message));
        }

        /// <summary>
        /// Event handler for when a multi-message is received.
        /// </summary>
        public event MultiMessageReceivedEventHandler MultiMessageReceived;

        /// <summary>
        /// Protected method that fires the MultiMessageReceived event.
        /// </summary>
        /// <param name="multimessage">The multi-message (you'll likely want to cast this to the specific message type)</param>
        protected virtual void OnMultiMessageReceived(MultiMessage multimessage)
        {
            MultiMessageReceivedEventHandler handler = MultiMessageReceived;
            if (handler != null)
                handler(this, new ClientMultiMessageReceivedEventArgs(multimessage));
        }

        #endregion

        /// <summary>
        /// This clients unique identifier (local to the machine).
        /// </summary>
        public int Identifier { get { return memberIdentifier; } }

        /// <summary>
        /// True if the client is connected to a host.
        /// </summary>
        public bool IsConnected { get { return this.memberIsConnected; } }

        /// <summary>
        /// The server that created this client.
        /// </summary>
        public IServer Server { get { return this.memberServer; } }

        /// <summary>
        /// True if the client is standalone (not attached to a server).
        /// </summary>
        public bool IsStandalone { get { return this.memberServer == null; } }

        /// <summary>
        /// The update method this client uses.
        /// </summary>
        public UpdateMethod UpdateMethod
        {
            get { return this.memberUpdateMethod; }
            set
            {
                // The update thread is chosen only when the connection is made, so a later change
                // would have no effect.
                if (this.IsConnected)
                    throw new LapisException("You cannot change the UpdateMethod once the client has connected. Please configure this value before calling Connect.");

                this.memberUpdateMethod = value;
            }
        }

        /// <summary>
        /// The polling interval this client uses.
        /// </summary>
        public TimeSpan PollInterval
        {
            get { return this.memberPollInterval; }
            set { this.memberPollInterval = value; }
        }

        /// <summary>
        /// Remote address.
        /// </summary>
        public string Address { get { return this.memberAddress; } }

        /// <summary>
        /// Remote port.
        /// </summary>
        public int Port { get { return this.memberPort; } }

        /// <summary>
        /// A list of network messages that can be sent. You need to either use the RegisterMessageTypes method or register types manually prior to exchanging data.
        /// </summary>
        public Dictionary<string, Type> NetworkMessageTypes { get { return memberNetworkMessageTypes; } }

        /// <summary>
        /// The size of the send buffer on the Client.
        /// </summary>
        public int SendBufferSize { get { return this.memberSendBufferSize; } set { this.memberSendBufferSize = value; } }

        /// <summary>
        /// The size of the receive buffer on the Client.
        /// </summary>
        public int ReceiveBufferSize { get { return this.memberReceiveBufferSize; } set { this.memberReceiveBufferSize = value; } }

        /// <summary>
        /// The local IP (the first address of the local host).
        /// </summary>
        public string LocalIP
        {
            get
            {
                string strHostName = System.Net.Dns.GetHostName();
                IPHostEntry ipEntry = System.Net.Dns.GetHostEntry(strHostName);
                return ipEntry.AddressList[0].ToString();
            }
        }

        public string RemoteIP
        {
            get
            {
                // Returns an empty string when there is no connection.
                if (this.socket != null && this.IsConnected)
                {
                    IPEndPoint ep = (IPEndPoint)this.socket.Client.RemoteEndPoint;
                    if (ep != null && ep.Address != null)
                        return ep.Address.ToString();
                }
                
                return string.Empty;
            }
        }

        /// <summary>
        /// Encoder/decoder used to serialize text.
        /// </summary>
        public Encoding TextEncoder { get { return memberTextEncoder; } set { memberTextEncoder = value; } }

        /// <summary>
        /// The maximum size of a message that the client will parse.
        /// </summary>
        public int MessageSizeHardLimit { get { return memberMessageSizeHardLimit; } set { memberMessageSizeHardLimit = value; } }

        /// <summary>
        /// Message handler manager for this client.
        /// </summary>
        public MessageManager MessageHandlers { get { return this.memberMessageHandlers; } }

        /// <summary>
        /// Encapsulated message handler manager for this client.
        /// </summary>
        public EncapsulatedMessageHandlerManager EncapsulatedMessageHandlers { get { return this.memberEncapsulatedMessageHandlers; } }

        /// <summary>
        /// Current state of the client.
        /// </summary>
        public ClientState State
        {
            get
            {
                // Connected is checked first. A connection that has just been made reports
                // Connected even while connecting is still set.
                if (IsConnected) return ClientState.Connected;
                if (connecting) return ClientState.Connecting;
                return ClientState.Closed;
            }
        }

        /// <summary>
        /// Enable ping/pong for disconnect detection. The default is true.
        /// </summary>
        public bool EnablePingPong { get { return memberEnablePingPong; } set { memberEnablePingPong = value; } }

        /// <summary>
        /// Maximum timeout of a ping before disconnect. The default is 60 seconds.
        /// </summary>
        public TimeSpan PingTimeout { get { return this.memberPingTimeout; } set { this.memberPingTimeout = value; } }

        /// <summary>
        /// Interval that a ping is attempted. The default is every 10 seconds.
        /// </summary>
        public TimeSpan PingInterval { get { return memberPingInterval; } set { this.memberPingInterval = value; } }

        /// <summary>
        /// Connect to a remote host.
        /// </summary>
        /// <param name="address">IP address to connect to, can be hostnames etc too.</param>
        /// <param name="port">Port to connect to.</param>
        public virtual void Connect(string address, int port)
        {
            // A server-attached client cannot connect out.
            if (this.connecting) throw new LapisException("Already trying to connect, please close this Client and create a new client if a new connection is required.");
            if (!this.IsStandalone) throw new LapisException("You cannot connect out with a server-attached Client, please create a new Client object first.");

            // This tears down any previous socket first. If that client was connected, Closed
            // fires with ClosureReason.None.
            this.Close(ClosureReason.None);

            // A fresh buffer keeps leftover partial bytes from an earlier connection out of the
            // new stream.
            this.buffer = new NetworkBuffer();
            this.connecting = true;
            this.memberAddress = address;
            this.memberPort = port;
            this.socket = new TcpClient();
            // This disables Nagle's algorithm, so small frames such as pings and pongs go out
            // without delay.
            this.socket.NoDelay = true;
            // The ping interval is measured from the start of this connection.
            this.pingStartTime = Environment.TickCount;
            this.hasPinged = false;

            // A threading invoker connects asynchronously. Otherwise the connect blocks the
            // caller's thread.
            if (this.invoker.EnablesThreading)
            {
                this.socket.BeginConnect(address, port, ConnectAsync, null);
            }
            else
            {
                ConnectAsync(null);
            }
        }

        private void ConnectAsync(IAsyncResult result)
        {
            try
            {
                // The socket is null if Close ran before this point.
                if (this.socket != null)
                {
                    // A null result means the synchronous path from Connect. Otherwise this is the
                    // BeginConnect callback.
                    if (result != null)
                    {
                        this.socket.EndConnect(result);
                    }
                    else
                    {
                        this.socket.Connect(this.memberAddress, this.memberPort);
                    }

                    // The connecting flag is cleared on the connecting thread. IsConnected, the
                    // update thread and Connected are set through the invoker, so they happen
                    // wherever the invoker runs its work.
                    this.connecting = false;

                    this.invoker.Invoke(() =>
                    {
                        this.memberIsConnected = true;

                        // This must follow setting memberIsConnected, because MaintainThread
                        // starts the update thread only when IsConnected is true.
                        this.MaintainThread();

                        this.OnConnected();
                    });
                }
            }
            catch (Exception exception)
            {
                // Clearing the flag allows another Connect. No Closed event follows, because
                // memberIsConnected was never set.
                this.connecting = false;

                this.invoker.Invoke(() =>
                {
                    this.OnError(exception, SocketErrorOperation.Connect);
                });
            }
        }

        /// <summary>
        /// Read data from the network.
        /// </summary>
        public void Update()
        {
            byte[] data = null;
            try
            {
                if (this.socket != null)
                {
                    // Only bytes already available are read, so Update does not wait for data.
                    int availableBytes = this.socket.Available;
                    if (availableBytes > 0)
                    {
                        data = new byte[availableBytes];
                        this.socket.GetStream().Read(data, 0, availableBytes);
                    }
                }
            }
            catch (Exception exception)
            {
                // Error is raised before Close, so handlers still see the connection state at the
                // time of the failure.
                this.OnError(exception, SocketErrorOperation.Receive);
                this.Close(ClosureReason.ReadFailure);
                return;
            }

            if (data != null)
            {
                bool gotPing;
                bool gotPong;
                List<byte[]> messages = null;
                try
                {
                    // The buffer holds bytes across calls and returns only complete messages. It
                    // reports ping and pong frames through the out flags. An exception here means
                    // the stream can no longer be framed, so the connection is closed.
                    messages = this.buffer.Add(data, out gotPing, out gotPong);
                }
                catch (Exception exception)
                {
                    this.OnError(exception, SocketErrorOperation.MessageAssemble);
                    this.Close(ClosureReason.InvalidMessageStream);
                    return;
                }

                // A ping is answered within the same Update call that received it.
                if (gotPing)
                {
                    this.Pong();
                }

                if (gotPong)
                {
                    // A pong clears the pending ping, so the timeout check at the end of Update no
                    // longer closes the connection.
                    this.hasPinged = false;
                }

                if (messages != null)
                {
                    foreach (byte[] messageData in messages)
                    {
                        bool multimessage = MessageStructure.PeekIsMultiMessage(messageData);

                        if (!multimessage)
                        {
                            // it's a simple network message.
                            NetworkMessage parsedMessage = NetworkMessage.DeserializeSingle(messageData, this.memberNetworkMessageTypes, this.memberTextEncoder, this.memberMessageSizeHardLimit);

                            // Delivery order is the MessageReceived event, then encapsulated
                            // handlers, then the registered handler. Only the registered handler's
                            // exceptions are caught and reported through Error. Others leave
                            // Update.
                            if (this.MessageReceived != null)
                                this.OnMessageReceived(parsedMessage);

                            this.memberEncapsulatedMessageHandlers.InvokeHandleMessage(parsedMessage);

                            if (this.memberMessageHandlers.Count > 0)
                            {
                                MessageHandler handler;
                                if (parsedMessage != null && this.memberMessageHandlers.TryGetValue(parsedMessage.GetType().Name, out handler))
                                {
                                    try
                                    {
                                        handler(this, parsedMessage);
                                    }
                                    catch (Exception exception)
                                    {
                                        this.OnError(exception, SocketErrorOperation.MessageHandler);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // two or more network messages
                            MultiMessage parsedMessages = MultiMessage.DeserializeMulti(this, messageData, this.memberNetworkMessageTypes);
                            if (parsedMessages != null)
                            {
                                if (this.MultiMessageReceived != null)
                                    this.OnMultiMessageReceived(parsedMessages);

                                this.memberEncapsulatedMessageHandlers.InvokeHandleMessages(parsedMessages);

                                if (this.memberMessageHandlers.Count > 0)
                                {
                                    MessageHandler handler;
                                    if (this.memberMessageHandlers.TryGetValue(parsedMessages.MessageType.Name, out handler))
                                    {
                                        try
                                        {
                                            handler(this, parsedMessages);
                                        }
                                        catch (Exception exception)
                                        {
                                            this.OnError(exception, SocketErrorOperation.MessageHandler);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Only standalone clients send pings. Server-attached clients only answer them through
            // Pong.
            if (this.memberEnablePingPong && this.IsStandalone)
            {
                // Example: with pingStartTime at 1000 and the default 10 s interval, a ping is due
                // once TickCount passes 11000.
                int pingDueAt = this.pingStartTime + (int)this.memberPingInterval.TotalMilliseconds;
                if (Environment.TickCount - pingDueAt > 0)
                {
                    this.pingStartTime = Environment.TickCount;
                    // No new ping is sent while one is unanswered. Ping resets pingTimeOutAt, so
                    // pinging again would keep pushing the deadline back.
                    if (!this.hasPinged)
                        this.Ping((int)this.memberPingTimeout.TotalMilliseconds);
                }
            }

            // A pending SendAndClose takes priority, and the ping timeout is not checked while it
            // waits. Close resets closeAfterSend.
            if (this.closeAfterSend)
            {
                if (Environment.TickCount - this.closeAtTime >= 0)
                {
                    this.Close(ClosureReason.ForceClosed);
                }
            }
            else if (this.hasPinged && Environment.TickCount - pingTimeOutAt > 0)
            {
                this.Close(ClosureReason.PingTimeout);
            }
        }

        /// <summary>
        /// Updates for a period.
        /// </summary>
        /// <param name="periodMilliseconds">How long to update for (2 seconds by default).</param>
        /// <param name="intervalMilliseconds">How long each update should loop for. (60 msec default).</param>
        public void UpdateForPeriod(int periodMilliseconds = 2000, int intervalMilliseconds = 60)
        {
            // Update runs on the caller's thread, not through the invoker. Example: with the
            // defaults of 2000 and 60 there are about 33 updates, and the last sleep can run past
            // the period by up to one interval.
            int periodEnd = Environment.TickCount + periodMilliseconds;
            while (Environment.TickCount - periodEnd < 0)
            {
                this.Update();
                System.Threading.Thread.Sleep(intervalMilliseconds);
            }
        }

        private void MaintainThread()
        {
            // Without a connection, any running update thread is stopped. Abort is needed because
            // UpdateThread loops forever, and Join waits until it has left. UpdateThread swallows
            // the resulting ThreadAbortException.
            if (!this.IsConnected)
            {
                if (this.updater != null)
                {
                    this.updater.Abort();
                    this.updater.Join();
                    this.updater = null;
                }
            }
            else
            {
                // Only a standalone client with UpdateMethod.Threaded gets its own thread.
                // Server-attached clients and every other update method rely on the caller to run
                // Update.
                if (this.updater == null && this.IsStandalone)
                {
                    switch (this.memberUpdateMethod)
                    {
                        case UpdateMethod.Threaded:
                            this.updater = new Thread(UpdateThread);
                            this.updater.Start();
                            break;
                        default:
                            return;
                    }
                }
            }
        }

        private void UpdateThread()
        {
            // The interval is read once, so changing PollInterval does not affect a thread that is
            // already running.
            int wait = (int)this.memberPollInterval.TotalMilliseconds;
            try
            {
                while (true)
                {
                    // Each poll goes through the invoker, so message events and handlers run where
                    // the invoker dispatches them.
                    this.invoker.Invoke(() =>
                    {
                        this.Update();
                    });

                    Thread.Sleep(wait);
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception exception)
            {
                // Any other exception, from reading a message or from a handler, also ends the
                // polling loop; it is reported through Error and the client is closed. This thread
                // ends by itself, so Close must not abort it. When a debugger is attached, it
                // breaks here first.
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                this.updater = null;
                this.invoker.Invoke(() =>
                {
                    this.OnError(exception, SocketErrorOperation.Receive);
                    this.Close(ClosureReason.ReadFailure);
                });
            }
        }

        internal static int GetNextClientIdentifier()
        {
            lock (clientIdentifierSync)
            {
                // The counter is incremented before it is returned, so the first client gets 1.
                // The lock keeps identifiers unique across threads.
                currentClientIdentifier++;
                return currentClientIdentifier;
            }
        }

        internal static long GetNextSendIdentifier()
        {
            // Shared by all clients in the process. The lock keeps the increment atomic.
            lock (sendIdentifierSync)
            {
                currentSendIdentifier++;
                return currentSendIdentifier;
            }
        }

        /// <summary>
        /// This sets up the server side of a connection. The receive and send buffer sizes, text
        /// encoder, size limit and handlers are taken from the server. No update thread is started,
        /// because the client is not standalone.
        /// </summary>
        internal static Client FromTcpClient(Client precreatedClient, TcpClient socket, IServer server)
        {
            precreatedClient.buffer = new NetworkBuffer();
            precreatedClient.socket = socket;

            precreatedClient.memberIsConnected = true;
            precreatedClient.memberServer = server;
            precreatedClient.memberReceiveBufferSize = server.ReceiveBufferSize;
            precreatedClient.memberSendBufferSize = server.SendBufferSize;
            // The server's own dictionary is used, so types registered on either side are visible
            // to both.
            precreatedClient.memberNetworkMessageTypes = server.NetworkMessageTypes;
            precreatedClient.memberTextEncoder = server.TextEncoder;
            precreatedClient.memberMessageSizeHardLimit = server.MessageSizeHardLimit;
            precreatedClient.memberMessageHandlers = server.MessageHandlers;

            return precreatedClient;
        }

        /// <summary>
        /// Close the client, this will also disconnect the client from the host.
        /// </summary>
        public void Close()
        {
            this.Close(ClosureReason.ForceClosed);
        }

        internal void Close(ClosureReason reason)
        {
            // Captured before the flag is cleared, so Closed fires only for a connection that was
            // actually up. A failed or repeated Close raises no event.
            bool pastIsConnected = this.memberIsConnected;

            // Cleared before MaintainThread at the end, which stops the update thread only when
            // IsConnected is false.
            this.memberIsConnected = false;
            this.connecting = false;

            if (this.socket != null)
            {
                try
                {
                    // A failing socket close is ignored so that the rest of the teardown still
                    // runs.
                    this.socket.Close();
                }
                catch
                {
                }
                this.socket = null;
                // The server is told before memberServer is cleared. Afterwards the client counts
                // as standalone.
                if (this.memberServer != null)
                    this.memberServer.AlertClosure(this);
                this.memberServer = null;
                this.buffer = null;
                this.memberAddress = null;
                this.memberPort = 0;
                this.closeAfterSend = false;
                this.closeAtTime = 0;

                if (pastIsConnected)
                {
                    this.OnClosed(reason);
                }
            }

            // Runs even when there was no socket, so a leftover update thread is still stopped.
            this.MaintainThread();
        }

        /// <summary>
        /// Send a ping to the remote host, must be ponged within a certain amount of time to avoid termination.
        /// </summary>
        public void Ping(int maximumTimeout)
        {
            // The ping is marked pending before it is sent. A send failure closes the client
            // inside SendRaw.
            this.hasPinged = true;
            this.pingTimeOutAt = Environment.TickCount + maximumTimeout;
            // The frame is a bare 4-byte int in machine byte order (BitConverter), not a packaged
            // message.
            byte[] packet = BitConverter.GetBytes(-1); // -1 = ping
            this.SendRaw(packet);
        }

        internal void Pong()
        {
            byte[] packet = BitConverter.GetBytes(-2); // -2 = pong
            this.SendRaw(packet);
        }

        /// <summary>
        /// Send data raw to host (no network message, you cannot receive messages this way). This method is for very internal uses!
        /// </summary>
        /// <param name="data">Data to send.</param>
        public void SendRaw(byte[] data)
        {
            // When there is no socket, the data is silently dropped.
            if (this.socket != null)
            {
                try
                {
                    this.socket.GetStream().Write(data, 0, data.Length);
                }
                catch (Exception exception)
                {
                    // Close runs before Error, so Error handlers already see IsConnected as false.
                    this.Close(ClosureReason.WriteFailure);
                    this.OnError(exception, SocketErrorOperation.Send);
                }
            }
        }

        /// <summary>
        /// Sends a message to the remote host.
        /// </summary>
        /// <param name="message">The message to send.</param>
        /// <param name="compress">If true, the message will be compressed.</param>
        public void Send(NetworkMessage message, bool compress = false)
        {            
            byte[] serialized = message.Serialize();
            // The packet is labelled with the type's simple name. The receiver finds the type by
            // that name in its NetworkMessageTypes, so both ends must register the same names.
            byte[] package = MessageStructure.PackageMessage(message.GetType().Name, compress, false, this.memberTextEncoder, serialized);

            try
            {
                // After Close the socket is null. The resulting exception is caught here and
                // reported as a Send error.
                this.socket.GetStream().Write(package, 0, package.Length);
            }
            catch (Exception exception)
            {
                this.Close(ClosureReason.WriteFailure);
                this.OnError(exception, SocketErrorOperation.Send);
            }
        }

        /// <summary>
        /// Sends a message and closes the connection after the specified time period. Useful for final messages.
        /// </summary>
        /// <param name="message">Message to send.</param>
        /// <param name="compress">Should the message be compressed.</param>
        /// <param name="timeoutMilliseconds">Amount of time before the connection is force closed.</param>
        public void SendAndClose(NetworkMessage message, bool compress = false, int timeoutMilliseconds = 1000)
        {
            // The flag is set before sending, because a failed Send calls Close, which resets it.
            // The actual close happens in a later Update once TickCount reaches closeAtTime.
            // Example: with the default of 1000 ms it happens about one second later.
            this.closeAfterSend = true;
            this.closeAtTime = Environment.TickCount + timeoutMilliseconds;
            this.Send(message, compress);
        }

        /// <summary>
        /// Send multiple NetworkMessages simultaneously in one packet.
        /// </summary>
        /// <param name="messages">Message to send (must have at least 1 message or it won't be sent.</param>
        /// <param name="compress">Whether or not to compress.</param>
        public void Send(MultiMessage messages, bool compress = false)
        {
            messages.Send(this, compress);
        }

        /// <summary>
        /// Sends a buffered update.
        /// </summary>
        /// <param name="message">The message to send.</param>
        /// <param name="compress">Whether or not to attempt compression.</param>
        /// <param name="chunkSize">The size of the chunks to send at once.</param>
        /// <param name="progress">Receives progress updates on this message send.</param>
        /// <returns>An identifier that you can use to cancel this frame send later.</returns>
        public long SendBuffered(NetworkMessage message, bool compress = false, int chunkSize = 4096, ClientSendBufferedHandler progress = null)
        {
            throw new NotImplementedException("Not done yet, needs a send queue buffer");
        }

        /// <summary>
        /// Change the invoker type from the one specified in the constructor (do this before attempting to add/remove event handlers).
        /// </summary>
        /// <param name="newInvoker">The new invoker to use for event handling.</param>
        public void SwitchInvoker(Invoker newInvoker)
        {
            // The new invoker applies to connects and update-thread polls started after this call.
            this.invoker = newInvoker;
        }

        /// <summary>
        /// Register message and function combinations.
        /// </summary>
        /// <param name="assembly">Assembly to look at.</param>
        /// <param name="namespacePath">Namespace of the functions.</param>
        /// <param name="clientPassthrough">An optional object that is passed through as a single parameter to the message handler.</param>
        public void RegisterEncapsulatedMessageHandlers(Assembly assembly, string namespacePath, object clientPassthrough)
        {
            this.memberEncapsulatedMessageHandlers.RegisterAllInNamespace(assembly, namespacePath, clientPassthrough);
        }

        /// <summary>
        /// Automatically register all messages in an assembly in the given namespace.
        /// </summary>
        /// <param name="assembly">Assembly to register from.</param>
        /// <param name="namespacePath">The namespace in this assembly to register from, if this is null all are registered..</param>
        public void RegisterMessageTypes(Assembly assembly, string namespacePath = null)
        {
            // GetTypes throws ReflectionTypeLoadException if any type in the assembly fails to
            // load.
            Type[] types = assembly.GetTypes();
            foreach (Type type in types)
            {
                // Only direct subclasses of NetworkMessage are registered. Types deriving from
                // them further down are skipped.
                if (type.BaseType == typeof(NetworkMessage))
                {
                    if (namespacePath == null || type.Namespace == namespacePath)
                    {
                        // Keys are simple type names. The first type found with a given name wins,
                        // even if another type in a different namespace has the same name.
                        if (!this.memberNetworkMessageTypes.ContainsKey(type.Name))
                        {
                            this.memberNetworkMessageTypes.Add(type.Name, type);
                        }
                    }
                }
            }
        }
    }
}
