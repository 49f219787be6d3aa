namespace Elvito.Lapis
{
	/// <summary>
	/// The socket operation during which an error occurred.
	/// </summary>
	public enum SocketErrorOperation
	{
		None,
		Connect,
		ReadHeader,
		Receive,
		MessageAssemble,
		MessageHandler,
		Send
	}

	/// <summary>
	/// Why a client's connection was closed.
	/// </summary>
	public enum ClosureReason
	{
		None,
		ForceClosed,
		ReadFailure,
		WriteFailure,
		InvalidMessageStream,
		PingTimeout
	}

	/// <summary>
	/// The state of a client.
	/// </summary>
	public enum ClientState
	{
		Closed = 0,
		Disconnected = Closed,
		Connecting,
		Connected
	}

	/// <summary>
	/// Who calls a client's Update.
	/// </summary>
	public enum UpdateMethod
	{
		/// <summary>
		/// The caller pumps Update.
		/// </summary>
		Invoked = 0,
		/// <summary>
		/// The client polls Update from its own thread, through its invoker.
		/// </summary>
		Threaded
	}
}
