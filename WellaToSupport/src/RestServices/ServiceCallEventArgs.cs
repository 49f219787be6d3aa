using System;

namespace WellaTo.Support.RestServices
{
    /// <summary>
    /// Represents the event args for a service call to a RestService instance.
    /// </summary>
    public class ServiceCallEventArgs : EventArgs
    {
        #region Fields (1) 

        /// <summary>
        /// Set once in the constructor and never changed afterwards, so Call always returns the
        /// call that raised the event.
        /// </summary>
        private RestServiceCall memberCall;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceCallEventArgs" /> class.
        /// </summary>
        /// <param name="call">The call.</param>
        public ServiceCallEventArgs(RestServiceCall call)
        {
            // A null call is stored as given; the call is not checked here.
            this.memberCall = call;
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Gets the call.
        /// </summary>
        /// <value>The call.</value>
        public RestServiceCall Call
        {
            get
            {
                return memberCall;
            }
        }

        #endregion Properties
    }
}
