using System;

namespace WellaTo.Support.RestServices
{
    /// <summary>
    /// Represents a service call from a RestService instance.
    /// </summary>
    public class RestServiceCall
    {
        #region Events (3) 

        /// <summary>
        /// Occurs when the call is completed.
        /// </summary>
        public event ServiceCallEventHandler Completed;

        /// <summary>
        /// Raises the <see cref="E:Completed" /> event.
        /// </summary>
        /// <param name="call">The call.</param>
        protected void OnCompleted(RestServiceCall call)
        {
            // Raises the event with this instance as sender, and the given call as the args' call.
            if (Completed != null)
            {
                Completed(this, new ServiceCallEventArgs(call));
            }
        }
        
        /// <summary>
        /// The internal entry point raises Completed with this call as both the sender and the
        /// args' call.
        /// </summary>
        internal void OnCompleted()
        {
            if (Completed != null)
            {
                OnCompleted(this);
            }
        }

        /// <summary>
        /// Occurs when the call errors.
        /// </summary>
        public event ServiceCallEventHandler Errored;

        /// <summary>
        /// Raises the <see cref="E:Errored" /> event.
        /// </summary>
        /// <param name="call">The call.</param>
        protected void OnErrored(RestServiceCall call)
        {
            if (Errored != null)
            {
                Errored(this, new ServiceCallEventArgs(call));
            }
        }

        /// <summary>
        /// Called after Error is set, so handlers can read the exception from the call.
        /// </summary>
        internal void OnErrored()
        {
            if (Errored != null)
            {
                OnErrored(this);
            }
        }
        
        /// <summary>
        /// Occurs when the call is updated.
        /// </summary>
        public event EventHandler Updated;

        /// <summary>
        /// Raised on each progress step, after PercentComplete has been updated, and through the
        /// same invoker as the other events.
        /// </summary>
        internal void OnUpdated()
        {
            if (Updated != null)
            {
                Updated(this, EventArgs.Empty);
            }
        }

        #endregion Events 

        #region Properties (5) 

        /// <summary>
        /// Gets the result value.  Returns null if the call hasn't finished or errored.
        /// </summary>
        /// <value>The result.</value>
        public ResultBase Result { get; internal set; }

        /// <summary>
        /// Gets or sets a value indicating whether this call is blocking.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is blocking; otherwise, <c>false</c>.
        /// </value>
        public bool IsBlocking { get; set; }

        /// <summary>
        /// The type to cast the result to
        /// </summary>
        /// <value>
        /// The type to cast the result to.
        /// </value>
        public Type Type { get; internal set; }

        /// <summary>
        /// Gets the percent complete.  Can be used to update a progress bar on non-blocking calls.
        /// </summary>
        /// <value>The percent complete.</value>
        public double PercentComplete { get; internal set; }

        /// <summary>
        /// The error if the service fails.
        /// </summary>
        /// <value>
        /// The error.
        /// </value>
        public Exception Error { get; internal set; }

        #endregion Properties
    }
}
