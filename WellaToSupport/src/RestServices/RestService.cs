using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows.Forms;

namespace WellaTo.Support.RestServices
{
    /// <summary>
    /// This class is used to communicate to a REST service and receive information in the form of serialized JSON.
    /// </summary>
    public class RestService
    {
        #region Fields (1) 

        private ISynchronizeInvoke invoker;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="RestService" /> class.
        /// </summary>
        /// <param name="uriBase">The URI base.</param>
        /// <param name="invoker">The ISynchronizeInvoke object to use to sync the return call.</param>
        public RestService(string uriBase, ISynchronizeInvoke invoker = null)
        {
            this.invoker = invoker;

            Uri uri = new Uri(uriBase);
            string server = uri.GetComponents(UriComponents.SchemeAndServer, UriFormat.Unescaped);
            string folder = uri.GetComponents(UriComponents.Path, UriFormat.Unescaped);
            // The check is case-sensitive, so "default.aspx" is not stripped here; the last-slash
            // cut below still drops it as the final segment.
            if (folder.EndsWith("Default.aspx"))
            {
                folder = folder.Substring(0, folder.Length - "Default.aspx".Length);
            }
            int endIdx = folder.LastIndexOf('/');
            if (endIdx > -1)
            {
                folder = folder.Substring(0, endIdx);
            }

            if (!String.IsNullOrEmpty(folder))
            {
                UriBase = String.Format("{0}/{1}/", server, folder);
            }
            else
            {
                UriBase = String.Format("{0}/", server);
            }
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Gets or sets the URI base.
        /// </summary>
        /// <value>The URI base.</value>
        public string UriBase { get; set; }

        #endregion Properties 

        #region Methods (12) 

        // Public Methods (3) 

        /// <summary>
        /// Makes a REST service call to the specified controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <returns>
        /// Returns an object that houses the return call.
        /// </returns>
        public RestServiceCall Begin<T>(string controller, string methodName)
        {
            // Each call gets its own WebClient, because a WebClient handles only one asynchronous
            // operation at a time; this lets several calls run at once.
            WebClient client = new WebClient();
            RestServiceCall call = new RestServiceCall() { Type = typeof(T) };
            
            client.DownloadStringCompleted += new DownloadStringCompletedEventHandler(client_DownloadStringCompleted);
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
            // The call object travels as the user state, which is how the shared handlers find the
            // call that an event belongs to.
            client.DownloadStringAsync(new Uri(UriBase + controller + "/" + methodName, UriKind.Absolute), call);

            return call;
        }

        /// <summary>
        /// Makes a REST service call to the specified controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="values">The values for the post method, as alternating keys and values.</param>
        /// <returns>
        /// Returns an object that houses the return call.
        /// </returns>
        public RestServiceCall Begin<T>(string controller, string methodName, params string[] values)
        {
            // The low bit is set exactly when the count is odd, so a key without a value is
            // rejected before anything is sent.
            if ((values.Length & 1) == 1)
            {
                throw new ArgumentException("Values must be even.", "values");
            }

            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            for (int i = 0; i < values.Length; i += 2)
            {
                // An indexer assignment, not Add, so a repeated key keeps its last value and
                // raises no exception.
                dictionary[values[i]] = values[i + 1];
            }

            return Begin<T>(controller, methodName, dictionary);
        }
        
        /// <summary>
        /// Makes a REST service call to the specified controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="postValues">The dictionary of key value pairs to post. Can be null.</param>
        /// <returns>
        /// Returns an object that houses the return call.
        /// </returns>
        public RestServiceCall Begin<T>(string controller, string methodName, Dictionary<string, string> postValues)
        {
            // A null dictionary falls back to a GET; an empty dictionary still sends a POST with
            // an empty body.
            if (postValues == null)
            {
                return Begin<T>(controller, methodName);
            }

            WebClient client = new WebClient();
            RestServiceCall call = new RestServiceCall() { Type = typeof(T) };
            client.UploadStringCompleted += new UploadStringCompletedEventHandler(client_UploadStringCompleted);
            client.UploadProgressChanged += new UploadProgressChangedEventHandler(client_UploadProgressChanged);
            // The header must be set before the upload starts, since the server reads the body as
            // form fields.
            client.Headers["Content-Type"] = "application/x-www-form-urlencoded";
            string posts = PostValuesToString(postValues);

            client.UploadStringAsync(new Uri(UriBase + controller + "/" + methodName, UriKind.Absolute), "POST", posts, call);

            return call;
        }

        // Private Methods (5) 

        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            RestServiceCall call = e.UserState as RestServiceCall;
            // The progress event reports 0 to 100, which is scaled here to 0.0 to 1.0; for
            // example, 45 becomes 0.45.
            call.PercentComplete = e.ProgressPercentage / 100.0;
            InvokeCall(() => call.OnUpdated());
        }

        private void client_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            RestServiceCall call = e.UserState as RestServiceCall;
            call.PercentComplete = e.ProgressPercentage / 100.0;
            InvokeCall(() => call.OnUpdated());
        }

        private void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            RestServiceCall call = e.UserState as RestServiceCall;
            // On failure, Result stays unset and only Errored is raised; e.Result would throw if
            // read after an error.
            if (e.Error != null)
            {
                call.Error = e.Error;
                InvokeCall(() => call.OnErrored());
                return;
            }

            InvokeCall(() => HandleDownloadUploadComplete(call, e.Result));
        }

        private void client_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            RestServiceCall call = e.UserState as RestServiceCall;
            if (e.Error != null)
            {
                call.Error = e.Error;
                InvokeCall(() => call.OnErrored());
                return;
            }

            InvokeCall(() => HandleDownloadUploadComplete(call, e.Result));
        }

        /// <summary>
        /// This runs through InvokeCall, so JSON parsing also takes place on the UI thread when an
        /// invoker is given. A reply that does not parse is reported through Errored.
        /// </summary>
        private static void HandleDownloadUploadComplete(RestServiceCall call, string result)
        {
            // The "as" cast leaves Result null when the target type does not derive from
            // ResultBase, while Completed still fires.
            try
            {
                call.Result = RestService.FromJSON(result, call.Type) as ResultBase;
            }
            catch (Exception ex)
            {
                call.Error = ex;
                call.OnErrored();
                return;
            }
            call.OnCompleted();
        }

        // Public Static Methods (2) 

        /// <summary>
        /// Converts the received JSON into the given object type.
        /// </summary>
        /// <param name="data">The serialized JSON obtained from RestService.Begin.</param>
        /// <param name="type">The type to build the JSON data as.</param>
        /// <returns>
        /// Returns an object that can then be casted to T.
        /// </returns>
        public static object FromJSON(string data, Type type)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(type);
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(data)); 

            try
            {
                object resultObj = ser.ReadObject(ms);
                // Only the exact type is accepted; a derived type read from the payload, or the
                // literal null, is rejected here as well.
                if (resultObj == null || resultObj.GetType() != type)
                {
                    throw new InvalidCastException("The output from the services call to Begin could not convert to type: " + type.FullName);
                }

                return resultObj;
            }
            finally
            {
                ms.Dispose();
            }
        }

        /// <summary>
        /// Converts a data object to JSON serialized data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>Returns string of the serialized JSON.</returns>
        public static string ToJSON(object data)
        {
            DataContractJsonSerializer ser = new DataContractJsonSerializer(data.GetType());

            using (MemoryStream ms = new MemoryStream())
            {
                ser.WriteObject(ms, data);
                ms.Flush();
                ms.Seek(0, SeekOrigin.Begin);

                using (StreamReader sr = new StreamReader(ms, Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }
            }
        }
        
        // Private Methods (2) 

        private void InvokeCall(Action action)
        {
            // Without an invoker, handlers run on whichever thread WebClient raised the event on.
            if (invoker == null)
            {
                action();
                return;
            }

            if (invoker.InvokeRequired)
            {
                // A disposed form would make Invoke throw, so the notice is dropped and the
                // caller's handlers never run.
                if (invoker is Form && (invoker as Form).IsDisposed)
                {
                    return;
                }

                // Invoke blocks the worker until the UI thread has run the action. A form that
                // closes after the check above makes Invoke throw ObjectDisposedException or
                // InvalidOperationException; that notice is dropped as well.
                try
                {
                    invoker.Invoke(new MethodInvoker(() => action()), null);
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Converts the post values dictionary to a string to send to the service
        /// </summary>
        /// <param name="postValues">The post values dictionary.</param>
        /// <returns>Returns a key=value&amp;key=value string</returns>
        private static string PostValuesToString(Dictionary<string, string> postValues)
        {
            StringBuilder sb = new StringBuilder();
            string delimiter = String.Empty;

            foreach (KeyValuePair<string, string> kvp in postValues)
            {
                sb.Append(delimiter);
                // Keys and values are percent-escaped separately, so "&" or "=" inside them cannot
                // split a pair.
                sb.Append(Uri.EscapeDataString(kvp.Key));
                sb.Append("=");
                sb.Append(Uri.EscapeDataString(kvp.Value));
                delimiter = "&";
            }

            return sb.ToString();
        }

        #endregion Methods 
    }
}
