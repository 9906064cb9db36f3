using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using Zallavia.Network.FTP;

/// <summary>Debian's pyftpdlib on loopback, serving a temporary folder to user "radio" with password "secret".</summary>
public class FtpServer : IDisposable
{
    public readonly string Root = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
    public readonly int Port;
    readonly Process process;

    public FtpServer()
    {
        Directory.CreateDirectory(Root);
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        process = Process.Start(new ProcessStartInfo("/usr/bin/python3",
            "-m pyftpdlib -i 127.0.0.1 -p " + Port + " -w -d " + Root + " -u radio -P secret")
        { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
        process.ErrorDataReceived += delegate { };
        process.BeginErrorReadLine();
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

public class FTPClientTests : IClassFixture<FtpServer>
{
    readonly FtpServer server;

    public FTPClientTests(FtpServer server)
    {
        this.server = server;
    }

    [Fact]
    public void UsedSpaceSumsTheFilesUnderAFolderAndItsSubfolders()
    {
        string user = Path.Combine(server.Root, "Users", "7");
        Directory.CreateDirectory(Path.Combine(user, "a", "b"));
        File.WriteAllBytes(Path.Combine(user, "one.wav"), new byte[1000]);
        File.WriteAllBytes(Path.Combine(user, "a", "two.wav"), new byte[2345]);
        File.WriteAllBytes(Path.Combine(user, "a", "b", "three.wav"), new byte[10]);
        File.WriteAllBytes(Path.Combine(server.Root, "Users", "other.wav"), new byte[50]);

        using (var ftp = new FTPClient("127.0.0.1", server.Port, "radio", "secret", InitializeType.Login))
        {
            Assert.True(ftp.Logged);
            int reported = 0;
            Assert.Equal(3355ul, ftp.GetUsedSpace("\\Users\\7", delegate { reported++; }));
            Assert.Equal(3, reported);
        }
    }

    [Fact]
    public void AWrongPasswordIsNotLogged()
    {
        using (var ftp = new FTPClient("127.0.0.1", server.Port, "radio", "wrong", InitializeType.Login))
            Assert.False(ftp.Logged);
        using (var ftp = new FTPClient("127.0.0.1", server.Port, "radio", "secret", InitializeType.None))
            Assert.False(ftp.Logged);
    }
}
