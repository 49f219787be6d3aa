/*
 * Event argument types that each carry one value: the client a server reports as newly arrived, or
 * the exception it reports as an error.
 */
using System;

namespace Elvito.Lapis
{

	public class ServerNewClientEventArgs : EventArgs
	{
		
		private Client memberClient;
		
		public ServerNewClientEventArgs(Client client)
		{
			memberClient = client;
		}
		
		public Client Client
		{
			get { return memberClient; }
		}
		
	}
	
	public class ServerErrorEventArgs : EventArgs
	{
		
		private Exception memberException;
		
		public ServerErrorEventArgs(Exception exception)
		{
			memberException = exception;
		}
		
		public Exception Exception
		{
			get { return memberException; }
		}
		
	}

}
