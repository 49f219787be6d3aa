using System;
using System.Windows.Forms;
using System.Net.Sockets;

namespace Elvito.Lapis
{
	/// <summary>
	/// Event arguments used in a ClientMultiMessageReceived event.
	/// </summary>
	public class ClientMultiMessageReceivedEventArgs : EventArgs
	{
		/// <summary>
		/// The MultiMessage received.
		/// </summary>
		private MultiMessage memberMultiMessage;
		/// <summary>
		/// Initializes a new instance of the <see cref="ClientMultiMessageReceivedEventArgs"/> class.
		/// </summary>
		/// <param name="multimessage">The MultiMessage received.</param>
		public ClientMultiMessageReceivedEventArgs(MultiMessage multimessage)
		{
			// The batch is kept by reference, so handlers all share one MultiMessage and any
			// changes they make to it.
			memberMultiMessage = multimessage;
		}
		/// <summary>
		/// Gets the MultiMessage.
		/// </summary>
		/// <value>The MultiMessage.</value>
		public MultiMessage MultiMessage { get { return memberMultiMessage; } }
	}
}
