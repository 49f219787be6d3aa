using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Elvito.Lapis
{
	/// <summary>
	/// Finds the EncapsulatedMessageHandlers of a namespace and dispatches messages to them, one
	/// handler per message type.
	/// </summary>
	public class EncapsulatedMessageHandlerManager
	{
		private class Registration
		{
			public object Handler;
			public object Passthrough;
			public MethodInfo HandleMessage;
			public MethodInfo HandleMultiMessage;
		}

		private Dictionary<Type, Registration> registrations = new Dictionary<Type, Registration>();

		/// <summary>
		/// Registers every handler whose namespace is exactly the given one.
		/// </summary>
		/// <param name="assembly">Assembly to look at.</param>
		/// <param name="namespacePath">Namespace of the handlers.</param>
		/// <param name="clientPassthrough">The object handed to each handler with every message.</param>
		public void RegisterAllInNamespace(Assembly assembly, string namespacePath, object clientPassthrough)
		{
			foreach (Type type in assembly.GetTypes())
			{
				if (type.IsAbstract || type.Namespace != namespacePath)
					continue;

				for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
				{
					if (!baseType.IsGenericType || baseType.GetGenericTypeDefinition() != typeof(EncapsulatedMessageHandler<,>))
						continue;

					Type[] arguments = baseType.GetGenericArguments();
					if (clientPassthrough != null && !arguments[1].IsInstanceOfType(clientPassthrough))
						break;

					registrations[arguments[0]] = new Registration
					{
						Handler = Activator.CreateInstance(type),
						Passthrough = clientPassthrough,
						HandleMessage = baseType.GetMethod("HandleMessage"),
						HandleMultiMessage = baseType.GetMethod("HandleMultiMessage")
					};
					break;
				}
			}
		}

		/// <summary>
		/// Hands a message to the handler of its type.
		/// </summary>
		public void InvokeHandleMessage(NetworkMessage message)
		{
			if (message != null)
				Invoke(message.GetType(), r => r.HandleMessage, message);
		}

		/// <summary>
		/// Hands a MultiMessage to the handler of its message type.
		/// </summary>
		public void InvokeHandleMessages(MultiMessage messages)
		{
			if (messages != null && messages.MessageType != null)
				Invoke(messages.MessageType, r => r.HandleMultiMessage, messages);
		}

		private void Invoke(Type messageType, Func<Registration, MethodInfo> method, object argument)
		{
			Registration registration;
			if (!registrations.TryGetValue(messageType, out registration))
				return;

			try
			{
				method(registration).Invoke(registration.Handler, new object[] { argument, registration.Passthrough });
			}
			catch (TargetInvocationException exception)
			{
				ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
			}
		}
	}
}
