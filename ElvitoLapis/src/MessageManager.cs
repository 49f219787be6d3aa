/*
 * Maps message handlers by the short Name of a message type, so two types sharing a Name collide
 * and Dictionary.Add throws.
 */
using System;
using System.Collections.Generic;

namespace Elvito.Lapis
{

	public class MessageManager : Dictionary<string, MessageHandler>
	{
		
		public void Register(Type networkMessageType, MessageHandler handler)
		{
			Add(networkMessageType.Name, handler);
		}

        
		public void Unregister(Type networkMessageType)
		{
			Remove(networkMessageType.Name);
		}

	}

}
