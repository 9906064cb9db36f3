/*
 * Runs FTPClient against the pyftpdlib fixture, which both tests share. It checks login with right
 * and wrong credentials and that used space is summed over a folder tree.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;
using Zallavia.Network.FTP;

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
        // The three files under Users\7 come to 1000 + 2345 + 10 = 3355 bytes. other.wav lies
        // outside that folder and is not counted.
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
            // The callback runs three times, once for each file counted.
            Assert.Equal(3355ul, ftp.GetUsedSpace("\\Users\\7", delegate { reported++; }));
            Assert.Equal(3, reported);
        }
    }

    [Fact]
    public void AWrongPasswordIsNotLogged()
    {
        using (var ftp = new FTPClient("127.0.0.1", server.Port, "radio", "wrong", InitializeType.Login))
            Assert.False(ftp.Logged);
        // InitializeType.None connects without logging in, so Logged stays false even with the
        // right password.
        using (var ftp = new FTPClient("127.0.0.1", server.Port, "radio", "secret", InitializeType.None))
            Assert.False(ftp.Logged);
    }
}
