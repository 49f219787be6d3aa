using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elvito.Lapis
{
	/// <summary>
	/// Class for multi-threaded clients.
	/// </summary>
	public class MultiThreadedInvoker : Invoker
	{
		/// <summary>
		/// Form implementing ISynchronizeInvoke.
		/// </summary>
		protected ISynchronizeInvoke form;

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiThreadedInvoker"/> class  with
		/// the specified object implementing ISynchronizeInvoke.
		/// </summary>
		public MultiThreadedInvoker(ISynchronizeInvoke form)
		{
			this.form = form;
		}

		/// <summary>
		/// Invokes the specified action on the specified client class level.
		/// </summary>
		/// <param name="action">The action to invoke.</param>
		public override void Invoke(Action action)
		{
			// Refuse to marshal onto a control that has already been disposed. Its handle is gone,
			// so Invoke could not deliver the call.
			if (form is Control && (form as Control).IsDisposed)
				throw new InvalidOperationException("Form was disposed.");

			// InvokeRequired is true when the caller is not on the thread that created the form's
			// handle. Only then is marshalling needed; otherwise the action runs inline.
			if (form.InvokeRequired)
			{
				// Invoke is synchronous. The caller blocks until the action has run on the form's
				// thread, and an exception from the action surfaces here.
				form.Invoke(new MethodInvoker(delegate()
				{
					action();
				}), null);
			}
			else action();
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="MultiThreadedInvoker"/> is enables multi-threading.
		/// </summary>
		/// <value><c>true</c> if enables multi-threading; otherwise, <c>false</c>.</value>
		public override bool EnablesThreading { get { return true; } }
	}

	/// <summary>
	/// Class for clients connected from the same thread (e.g. console application).
	/// Creates a "synchronization" form that manages threading issues.
	/// </summary>
	public class DummyFormInvoker : MultiThreadedInvoker, IDisposable
	{
		/// <summary>
		/// The dummy form.
		/// </summary>
		private Form synchronizer;

		/// <summary>
		/// Initializes a new instance of the <see cref="DummyFormInvoker" /> class, creating
		/// and hiding a dummy form.
		/// </summary>
		public DummyFormInvoker()
			: base(null)
		{
			// The creating thread owns this window. Marshalled actions run only while that thread
			// processes window messages.
			synchronizer = new Form();
			synchronizer.WindowState = FormWindowState.Normal;
			synchronizer.ShowInTaskbar = false;
			synchronizer.FormBorderStyle = FormBorderStyle.None;
			synchronizer.StartPosition = FormStartPosition.Manual;
			synchronizer.ControlBox = false;
			synchronizer.ShowIcon = false;
			// A 1x1 size at a far off-screen location keeps the brief Show from being visible.
			synchronizer.Size = new System.Drawing.Size(1, 1);
			synchronizer.Location = new System.Drawing.Point(-50000, -50000);
			// Show then Hide forces the window handle to be created. Without a handle,
			// InvokeRequired and Invoke cannot marshal to this thread.
			synchronizer.Show();
			synchronizer.Hide();
			form = synchronizer;
		}

		/// <summary>
		/// Invokes the specified action on the specified client class level.
		/// </summary>
		/// <param name="action">The action to invoke.</param>
		public override void Invoke(Action action)
		{
			if (form.InvokeRequired)
			{
				form.Invoke(new MethodInvoker(delegate()
				{
					action();
				}), null);
			}
			else action();
		}

		/// <summary>
		/// Disposes the synchronizer form.
		/// </summary>
		public void Dispose()
		{
			if (synchronizer != null)
			{
				// The synchronizer null check makes repeated Dispose calls do nothing.
				form = null;
				synchronizer.Dispose();
				synchronizer = null;
			}
		}
	}
}
