/*
 * Runs each action immediately on the calling thread and reports that it does not enable
 * threading.
 */
using System;
using System.Net.Sockets;

namespace Elvito.Lapis
{
	public class SingleThreadedInvoker : Invoker
	{
		
		public SingleThreadedInvoker() : base()
		{
		}
		
		
		public override void Invoke(Action action)
		{
			action.Invoke();
		}
		
		public override bool EnablesThreading
		{
			get { return false; }
		}
		
	}
}
