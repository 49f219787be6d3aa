using System;
using System.Linq;
using System.Windows.Forms;
using System.Net.Sockets;

namespace Elvito.Lapis
{
	/// <summary>
	/// Event arguments used in a ClientError event.
	/// </summary>
	public class ClientErrorEventArgs : EventArgs
	{
		/// <summary>
		/// The encountered exception.
		/// </summary>
		private Exception memberException;
		/// <summary>
		/// The encountered error type.
		/// </summary>
		private SocketErrorOperation memberOperation;
		/// <summary>
		/// Initializes a new instance of the <see cref="ClientErrorEventArgs"/> class.
		/// </summary>
		/// <param name="exception">The encountered exception.</param>
		/// <param name="operation">The operation from which the exception occurred.</param>
		public ClientErrorEventArgs(Exception exception, SocketErrorOperation operation)
		{
			// Both values are stored as given, with no null check. Operation tells handlers which
			// socket step failed, so they can tell send, receive or connect errors apart.
			memberException = exception;
			memberOperation = operation;
		}
		/// <summary>
		/// Gets the exception.
		/// </summary>
		/// <value>The exception.</value>
		public Exception Exception { get { return memberException; } }
		/// <summary>
		/// Gets the socket error type.
		/// </summary>
		/// <value>The socket error type.</value>
		public SocketErrorOperation Operation { get { return memberOperation; } }
	}
}
