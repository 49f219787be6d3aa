/*
 * Declares the handler signature for REST service call events carrying a ServiceCallEventArgs.
 */
namespace WellaTo.Support.RestServices
{
    using System.Xml.XPath;
    using System.Runtime.Serialization.Json;

    public delegate void ServiceCallEventHandler(object sender, ServiceCallEventArgs e);
}
