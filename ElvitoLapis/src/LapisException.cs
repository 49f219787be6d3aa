using System;

namespace Elvito.Lapis
{
	/// <summary>
	/// Exception thrown when an Lapis-related exception occurs.
	/// </summary>
	public class LapisException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LapisException"/> class with a specified error message. 
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public LapisException(string message)
			: base(message)
		{
		}
	}
}
