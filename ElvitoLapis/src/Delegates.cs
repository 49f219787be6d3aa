namespace Elvito.Lapis
{
	/// <summary>
	/// Handles an error that occurred on a client.
	/// </summary>
	public delegate void ClientErrorEventHandler(object sender, ClientErrorEventArgs e);

	/// <summary>
	/// Handles the closing of a client's connection.
	/// </summary>
	public delegate void ClosedEventHandler(object sender, ClientClosedEventArgs e);

	/// <summary>
	/// Handles a received NetworkMessage.
	/// </summary>
	public delegate void MessageReceivedEventHandler(object sender, ClientMessageReceivedEventArgs e);

	/// <summary>
	/// Handles a received MultiMessage.
	/// </summary>
	public delegate void MultiMessageReceivedEventHandler(object sender, ClientMultiMessageReceivedEventArgs e);

	/// <summary>
	/// Receives the progress of a buffered send.
	/// </summary>
	public delegate void ClientSendBufferedHandler(Client client, long sendIdentifier, int bytesSent, int bytesTotal);

	/// <summary>
	/// Handles a message registered by type name in a MessageManager.
	/// </summary>
	public delegate void MessageHandler(Client client, object message);

	/// <summary>
	/// Handles a client accepted by a server.
	/// </summary>
	public delegate void ServerNewClientEventHandler(object sender, ServerNewClientEventArgs e);

	/// <summary>
	/// Handles an error that occurred while a server was pumping its clients.
	/// </summary>
	public delegate void ServerErrorEventHandler(object sender, ServerErrorEventArgs e);
}
