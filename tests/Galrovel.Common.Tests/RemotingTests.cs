/*
 * Serves an EchoService over a TCP remoting channel and calls it through client proxies from
 * ActivatorHelper.GetService. The client channel is built like the presenter's, and both channels
 * must be registered before any proxy is made. When a call fails, the proxy raises
 * ServiceNotAvailable or ServerUnavailable and acts on the ActionToTake the handler sets: retry on
 * a proxy it supplies, retry the call, or cancel it with ServiceCallCancelledException.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Galrovel.Common.Remoting;
using Xunit;

public interface IEcho
{
    string Echo(string text);
    IEcho Child();
}

public class EchoService : MarshalByRefObject, IEcho
{
    public string Echo(string text) { return text; }
    public IEcho Child() { return new EchoService(); }
}

public class RemotingTests
{
    /// <summary>
    /// Binding port 0 lets the system pick a free loopback port, which is then released; it is only
    /// known to be free at that moment.
    /// </summary>
    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void AFailedCallIsRetriedOnTheRecoveredProxyOrCancelledAsTheHandlerAnswers()
    {
        int port = FreePort();
        // The channel names differ from the client's, since remoting allows only one registered
        // channel per name.
        ChannelServices.RegisterChannel(new TcpChannel(new Hashtable { { "port", port }, { "name", "server" } }, null, new BinaryServerFormatterSinkProvider()), false);
        RemotingServices.Marshal(new EchoService(), "Echo.rem");

        // The client's channel as the presenter's ServiceLocator sets it up.
        IDictionary props = new Hashtable { { "name", "client" } };
        IClientChannelSinkProvider sinkProvider = new ProxyManagerClientFormatterSinkProvider(props, null);
        sinkProvider.Next = new BinaryClientFormatterSinkProvider();
        ChannelServices.RegisterChannel(new TcpChannel(props, sinkProvider, null), false);

        string format = "tcp://{0}:" + port + "/{1}";
        IEcho echo = ActivatorHelper.GetService<IEcho>(format, "127.0.0.1", "Echo.rem");
        Assert.Equal("a", echo.Echo("a"));
        IEcho child = echo.Child();
        // A MarshalByRefObject returned from a remote call comes back wrapped too, so its failures
        // can be handled the same way.
        Assert.NotNull(child as RemoteCallEvents);
        Assert.Equal("b", child.Echo("b"));

        // Gone.rem is never marshalled, so the server answers but has no such service; only
        // ServiceNotAvailable fires and unavailable stays 0.
        IEcho gone = ActivatorHelper.GetService<IEcho>(format, "127.0.0.1", "Gone.rem");
        int unavailable = 0;
        ((RemoteCallEvents)gone).ServerUnavailable += delegate { unavailable++; };
        ((RemoteCallEvents)gone).ServiceNotAvailable += (s, e) =>
        {
            // The handler hands back the working child proxy, so the retried call echoes "c".
            e.RecoveredPoxy = (MarshalByRefObject)(object)child;
            e.ActionToTake = ServerUnavailableAction.RetryWithRecoveredProxy;
        };
        Assert.Equal("c", gone.Echo("c"));
        Assert.Equal(0, unavailable);

        // A second FreePort call gives a port nobody listens on, so the connection itself fails.
        IEcho down = ActivatorHelper.GetService<IEcho>("tcp://{0}:" + FreePort() + "/{1}", "127.0.0.1", "Echo.rem");
        int asked = 0;
        ((RemoteCallEvents)down).ServerUnavailable += (s, e) =>
        {
            asked++;
            // Retrying on the first failure and cancelling on the second makes the handler run
            // exactly twice before the exception.
            e.ActionToTake = asked == 1 ? ServerUnavailableAction.RetryCall : ServerUnavailableAction.CancelCall;
        };
        Assert.Throws<ServiceCallCancelledException>(() => down.Echo("d"));
        Assert.Equal(2, asked);
    }
}
