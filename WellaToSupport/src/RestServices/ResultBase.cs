/*
 * Carries a success flag, message and error code for REST replies; both message constructors mark
 * the result failed, and the default leaves Success false.
 */
using System;
namespace WellaTo.Support.RestServices
{
	[Serializable()]
	public class ResultBase
	{
		public bool Success;
		public string Message;
		public int ErrorCode;

		public ResultBase()
		{
		}

		public ResultBase(bool success)
		{
			Success = success;
		}

		public ResultBase(string message)
		{
			Success = false;
			Message = message;
		}

		public ResultBase(string message, int errorCode)
		{
			Success = false;
			Message = message;
			ErrorCode = errorCode;
		}
	}
}
