// Stand-in for the Witness server, the separate program that records the radios and that the
// WitnessPresenter talks to; it is not rebuilt. It serves the Witness.Common services over .NET
// Remoting (TCP 4001) and the extraction of recordings over HTTP (4000), on this machine only,
// from the in-memory data of Store and the tone that ToneStream makes for each radio.
using System;
using System.Collections;
using System.Net;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;

namespace Witness.Server
{
    /// <summary>Starts and stops the server; made in another AppDomain by tests.</summary>
    public class Host : MarshalByRefObject
    {
        private TcpChannel channel;
        private Extraction extraction;

        /// <summary>Serves on host (the client's ServerName), bound to this machine's loopback.</summary>
        public void Start(string host)
        {
            IDictionary props = new Hashtable();
            props["name"] = "witness";
            props["port"] = 4001;
            props["bindTo"] = IPAddress.Loopback.ToString();
            props["machineName"] = host;
            channel = new TcpChannel(props, new BinaryClientFormatterSinkProvider(), new BinaryServerFormatterSinkProvider { TypeFilterLevel = TypeFilterLevel.Full });
            ChannelServices.RegisterChannel(channel, false);
            RemotingServices.Marshal(new RadiosService(), "RadiosService.rem");
            RemotingServices.Marshal(new UserManagementService(), "UserManagerService.rem");
            RemotingServices.Marshal(new RemoteScheduleProviderFactory(), "RemoteScheduleProviderFactory.rem");
            RemotingServices.Marshal(new AutoExportService(), "AutoExportService.rem");
            RemotingServices.Marshal(new BackupService(), "BackupService.rem");
            RemotingServices.Marshal(new LogService(), "LogService.rem");
            extraction = new Extraction(host);
            Store.Log("Server started on " + host);
        }

        public void Stop()
        {
            extraction.Stop();
            ChannelServices.UnregisterChannel(channel);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public static void Main(string[] args)
        {
            string host = args.Length > 0 ? args[0] : "localhost";
            new Host().Start(host);
            Console.WriteLine("Witness server stand-in on {0}: remoting tcp 4001, extraction http 4000; user admin, password admin.", host);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
