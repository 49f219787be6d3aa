using System;
using System.Windows.Forms;
using System.Net.Sockets;

namespace Elvito.Lapis
{
	/// <summary>
	/// Event arguments used in a ClientMessageReceived event.
	/// </summary>
	public class ClientMessageReceivedEventArgs : EventArgs
	{
		/// <summary>
		/// The NetworkMessage received.
		/// </summary>
		private NetworkMessage memberMessage;
		/// <summary>
		/// Initializes a new instance of the <see cref="ClientMessageReceivedEventArgs"/> class.
		/// </summary>
		/// <param name="message">The NetworkMessage received.</param>
		public ClientMessageReceivedEventArgs(NetworkMessage message)
		{
			// The message is kept by reference, so every handler of the event sees the same
			// instance.
			memberMessage = message;
		}
		/// <summary>
		/// Gets the NetworkMessage received.
		/// </summary>
		/// <value>The message.</value>
		public NetworkMessage Message { get { return memberMessage; } }
	}
}
