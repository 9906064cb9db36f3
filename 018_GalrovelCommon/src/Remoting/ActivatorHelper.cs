/*
 * Gives clients remoting proxies that catch failed calls and let the application decide what
 * happens next. GetService wraps the remote object in a ManagedProxy, whose Invoke sends each call
 * to the target and sorts each failure into server unavailable or service not available. It raises
 * the matching event, then cancels, retries or retries with a recovered target, as the handler
 * chooses. Interfaces that calls hand back are wrapped the same way. The sink provider only passes
 * sink creation on to the next provider.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Galrovel.Common.Remoting
{
    /// <summary>
    /// Creates failure-aware proxies for remote services.
    /// </summary>
    public static class ActivatorHelper
    {
        /// <summary>
        /// The proxy of the object at string.Format(urlFormat, server, serviceName), watched for failed calls.
        /// </summary>
        public static T GetService<T>(string urlFormat, string server, string serviceName)
        {
            // urlFormat takes the server as {0} and the service name as {1}.
            string url = string.Format(urlFormat, server, serviceName);
            // The transparent proxy passes CanCastTo's check, so the cast to T works although the
            // proxy's base type is MarshalByRefObject.
            return (T)new ManagedProxy(typeof(T), (MarshalByRefObject)Activator.GetObject(typeof(T), url), new Uri(url)).GetTransparentProxy();
        }

        /// <summary>
        /// A RealProxy that receives every call made through its transparent proxy. It also answers
        /// the RemoteCallEvents interface itself.
        /// </summary>
        private class ManagedProxy : RealProxy, IRemotingTypeInfo, RemoteCallEvents
        {
            /// <summary>
            /// Not readonly: a RetryWithRecoveredProxy answer replaces it, and later calls go to
            /// the new target.
            /// </summary>
            private MarshalByRefObject target;
            private readonly Type serviceType;
            /// <summary>
            /// Kept so that a failure can test the server's host and port, and so that proxies for
            /// returned objects share it.
            /// </summary>
            private readonly Uri url;

            public event EventHandler<MethodCallFailureEventArgs> ServerUnavailable;
            public event EventHandler<MethodCallFailureEventArgs> ServiceNotAvailable;

            public ManagedProxy(Type serviceType, MarshalByRefObject target, Uri url)
                : base(typeof(MarshalByRefObject))
            {
                this.serviceType = serviceType;
                this.target = target;
                this.url = url;
            }

            // Some runtimes report a refused connection as a RemotingException, like a missing object.
            private bool ServerAnswers()
            {
                // A plain TCP connect to the service's host and port shows whether anything is
                // listening there; the client is closed either way.
                using (var client = new TcpClient())
                {
                    try
                    {
                        client.Connect(url.Host, url.Port);
                        return true;
                    }
                    catch (SocketException)
                    {
                        return false;
                    }
                }
            }

            public string TypeName
            {
                get { return serviceType.AssemblyQualifiedName; }
                // Writes are ignored; the type name always comes from serviceType.
                set { }
            }

            public bool CanCastTo(Type fromType, object o)
            {
                // Allows casts to the service type or any of its bases and interfaces, to
                // RemoteCallEvents for the failure events, and to MarshalByRefObject.
                return fromType.IsAssignableFrom(serviceType) || fromType == typeof(RemoteCallEvents) || fromType == typeof(MarshalByRefObject);
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var method = (MethodInfo)call.MethodBase;
                object[] args = call.Args;

                // The events are this proxy's own; everything else goes to the server.
                if (method.DeclaringType == typeof(RemoteCallEvents))
                    return new ReturnMessage(method.Invoke(this, args), null, 0, call.LogicalCallContext, call);

                // The loop repeats the call after a failure until it succeeds, fails with another
                // kind of error, or a handler cancels it.
                while (true)
                {
                    try
                    {
                        object result = method.Invoke(target, args);
                        // Remote objects handed back by a call are watched the same way.
                        if (result is MarshalByRefObject && method.ReturnType.IsInterface)
                            result = new ManagedProxy(method.ReturnType, (MarshalByRefObject)result, url).GetTransparentProxy();
                        // The args are returned so that out and ref parameters reach the caller.
                        return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
                    }
                    catch (TargetInvocationException ex)
                    {
                        Exception error = ex.InnerException;
                        EventHandler<MethodCallFailureEventArgs> handler;
                        // A socket error, or a remoting error while nothing answers on the port,
                        // counts as the server being down. A remoting error while the port answers
                        // means the server is up but the service is not, and any other error is
                        // rethrown to the caller unchanged.
                        if (error is SocketException || (error is RemotingException && !ServerAnswers()))
                            handler = ServerUnavailable;
                        else if (error is RemotingException)
                            handler = ServiceNotAvailable;
                        else
                            return new ReturnMessage(error, call);

                        var e = new MethodCallFailureEventArgs(error);
                        if (handler != null)
                            handler(GetTransparentProxy(), e);

                        if (e.ActionToTake == ServerUnavailableAction.CancelCall)
                            return new ReturnMessage(new ServiceCallCancelledException(error.Message, error), call);
                        if (e.ActionToTake == ServerUnavailableAction.RetryWithRecoveredProxy)
                            target = e.RecoveredPoxy;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The client's formatter sink provider: it sits before the formatter given as Next and
    /// hands on the sink that Next creates.
    /// </summary>
    public class ProxyManagerClientFormatterSinkProvider : IClientChannelSinkProvider
    {
        /// <summary>
        /// The constructor takes properties and provider data, the form channel configuration uses
        /// to create providers; both are ignored.
        /// </summary>
        public ProxyManagerClientFormatterSinkProvider(IDictionary properties, ICollection providerData)
        {
        }

        public IClientChannelSinkProvider Next { get; set; }

        public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData)
        {
            // Sink creation goes straight to Next, so Next must be set, or this throws
            // NullReferenceException.
            return Next.CreateSink(channel, url, remoteChannelData);
        }
    }
}
