using System;

namespace Elvito.Lapis
{
	/// <summary>
	/// Abstract class for invoking on a client's NetworkMessages.
	/// </summary>
	public abstract class Invoker
	{
		/// <summary>
		/// Gets a value indicating whether this <see cref="Invoker"/> is enables multi-threading.
		/// </summary>
		/// <value><c>true</c> if enables multi-threading; otherwise, <c>false</c>.</value>
		public abstract bool EnablesThreading { get; }

		/// <summary>
		/// Invokes the specified action on the specified client class level.
		/// </summary>
		/// <param name="action">The action to invoke.</param>
		public abstract void Invoke(Action action);
	}
}
