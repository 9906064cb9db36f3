/*
 * Starts pyftpdlib on a free loopback port, serving a new temporary folder with write access. The
 * constructor waits until the server accepts connections. Dispose kills the process and deletes
 * the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>Debian's pyftpdlib on loopback, serving a temporary folder to user "radio" with password "secret".</summary>
public class FtpServer : IDisposable
{
    public readonly string Root = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
    public readonly int Port;
    readonly Process process;

    public FtpServer()
    {
        Directory.CreateDirectory(Root);
        // Port 0 lets the system choose a free port. The listener is stopped straight away so the
        // server can bind that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        process = Process.Start(new ProcessStartInfo("/usr/bin/python3",
            "-m pyftpdlib -i 127.0.0.1 -p " + Port + " -w -d " + Root + " -u radio -P secret")
        { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
        // An empty handler with asynchronous reading keeps the redirected error stream drained.
        process.ErrorDataReceived += delegate { };
        process.BeginErrorReadLine();
        // Up to 100 tries 100 ms apart, about ten seconds. The constructor returns at the first
        // accepted connection and also returns without error if none is ever accepted.
        for (int i = 0; i < 100; i++)
        {
            try { using (new TcpClient("127.0.0.1", Port)) return; }
            catch (SocketException) { Thread.Sleep(100); }
        }
    }

    public void Dispose()
    {
        process.Kill();
        Directory.Delete(Root, true);
    }
}
