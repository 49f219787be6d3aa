using System;
using System.Windows.Forms;
using System.Net.Sockets;

namespace Elvito.Lapis
{
	/// <summary>
	/// Event arguments used in a ClientClosed event.
	/// </summary>
	public class ClientClosedEventArgs : EventArgs
	{
		/// <summary>
		/// The reason the client was closed.
		/// </summary>
		private ClosureReason memberReason;
		/// <summary>
		/// Initializes a new instance of the <see cref="ClientClosedEventArgs"/> class.
		/// </summary>
		/// <param name="reason">The reason the client was closed.</param>
		public ClientClosedEventArgs(ClosureReason reason)
		{
			// The reason is fixed at construction and only exposed through a read-only property.
			memberReason = reason;
		}
		/// <summary>
		/// Gets the reason the client was closed.
		/// </summary>
		/// <value>The reason the client was closed.</value>
		public ClosureReason Reason { get { return memberReason; } }
	}
}
