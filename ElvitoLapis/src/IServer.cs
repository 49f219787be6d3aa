using System;
using System.Collections.Generic;
using System.Text;

namespace Elvito.Lapis
{
	/// <summary>
	/// What a server-attached client reads from the server that accepted it.
	/// </summary>
	public interface IServer
	{
		int ReceiveBufferSize { get; }
		int SendBufferSize { get; }
		Dictionary<string, Type> NetworkMessageTypes { get; }
		Encoding TextEncoder { get; }
		int MessageSizeHardLimit { get; }
		MessageManager MessageHandlers { get; }

		/// <summary>
		/// Called by a client when it closes, so the server drops it from its list.
		/// </summary>
		void AlertClosure(Client client);
	}
}
