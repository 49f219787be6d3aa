namespace Elvito.Lapis
{
	/// <summary>
	/// Abstract class for handling / dispatching a NetworkMessage to a client.
	/// </summary>
	/// <typeparam name="Message">The type of the client's NetworkMessage.</typeparam>
	/// <typeparam name="ClientPassThrough">The type of the passthrough object in the socket context.</typeparam>
	public abstract class EncapsulatedMessageHandler<Message, ClientPassThrough>
		where Message : NetworkMessage
	{
		/// <summary>
		/// Handle a single NetworkMessage.
		/// </summary>
		/// <param name="message">The NetworkMessage to handle.</param>
		/// <param name="client">The client passthrough object.</param>
		public abstract void HandleMessage(Message message, ClientPassThrough client);

		/// <summary>
		/// Method used to dispatch multiple NetworkMessages at once.
		/// </summary>
		/// <param name="messages">The MultiMessage object containing NetworkMessages to handle.</param>
		/// <param name="client">The client passthrough object.</param>
		public virtual void HandleMultiMessage(MultiMessage messages, ClientPassThrough client)
		{
		}
	}
}
