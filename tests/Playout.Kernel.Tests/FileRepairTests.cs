/*
 * Serves a FileSystemMediator over .NET Remoting on a loopback TCP channel and reaches it through
 * a transparent proxy, as a partner machine's file system. A copy whose source is already closed
 * is queued first, then the partner's 300 KB file is copied through FileCopier into a new local
 * subfolder. The copy's monitor must report the full length and several progress steps, and the
 * copied bytes must match. The finally block disconnects the served object and unregisters the
 * channel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Playout.Kernel;
using Xunit;

/// <summary>
/// Tests in one xUnit collection do not run in parallel with each other.
/// </summary>
[Collection("Kernel")]
public class FileRepairTests
{
    [Fact]
    public void AFileIsFetchedFromThePartnersFileSystemWithProgressPastABadOne()
    {
        string partner = Audio.TempFolder(), local = Audio.TempFolder();
        byte[] content = new byte[300 * 1024];
        new Random(3).NextBytes(content);
        File.WriteAllBytes(Path.Combine(partner, "news.wav"), content);

        // Port 0 lets the system choose a free port, and the listener is stopped so the remoting
        // channel can bind to that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var channel = new TcpChannel(new Dictionary<string, object> { { "port", port }, { "bindTo", "127.0.0.1" }, { "name", "repair" } }, null, null);
        ChannelServices.RegisterChannel(channel, false);
        var served = new FileSystemMediator();
        try
        {
            RemotingServices.Marshal(served, "FileSystem.rem");
            var remote = (FileSystemMediator)Activator.GetObject(typeof(FileSystemMediator), "tcp://127.0.0.1:" + port + "/FileSystem.rem");
            Assert.True(RemotingServices.IsTransparentProxy(remote));
            // The proxy forwards FileExists to the served object, which sees the partner folder.
            Assert.True(remote.FileExists(Path.Combine(partner, "news.wav")));

            // A copy whose source is already gone comes first; it must not hold up the repair.
            FileStream gone = File.Create(Path.Combine(local, "gone.wav"));
            gone.Close();
            FileStream never = File.Create(Path.Combine(local, "never.wav"));
            FileCopier.AddToCopyQueue(gone, never);

            FileStream source = remote.OpenRead(Path.Combine(partner, "news.wav"));
            var localFileSystem = new FileSystemMediator();
            string target = Path.Combine(local, "sub", "news.wav");
            // The file is created with the source's length, so the monitor's TotalLength is known
            // before copying, 307200 bytes.
            FileStream destination = localFileSystem.CreateFile(target, source.Length);
            FileCopyProgressMonitor monitor = localFileSystem.GetTransactionMonitor(target);
            Assert.Equal(content.Length, monitor.TotalLength);
            var progress = new List<long>();
            monitor.ProgressChanged += delegate { progress.Add(monitor.CurrentProgress); };
            FileCopier.AddToCopyQueue(source, destination);

            // The monitor may be disposed once the copy completes, so either state ends the wait.
            Assert.True(Audio.WaitFor(() => monitor.IsDisposed || monitor.CurrentProgress == content.Length, 20));
            // Reading can fail with IOException while the copier still holds the file open, so
            // that counts as not yet done.
            Assert.True(Audio.WaitFor(() => { try { return File.ReadAllBytes(target).Length == content.Length; } catch (IOException) { return false; } }, 10));
            Assert.Equal(content, File.ReadAllBytes(target));
            // More than one progress event means the file was copied in several pieces.
            Assert.True(progress.Count > 1);
            // The copy that could not be made closed the stream it was handed.
            Assert.False(never.CanWrite);
        }
        finally
        {
            RemotingServices.Disconnect(served);
            ChannelServices.UnregisterChannel(channel);
        }
    }
}
