/*
 * Builds APL text with CRLF line ends and writes it in the encoding given: [Count] holds Record,
 * the number of faders, and an item count for each fader, numbered from 1. Each item section is
 * numbered from 0 within its fader, has gtId 100 * f + i, and sets marks, stop action, state and
 * status to 0.
 */
using System;
using System.IO;
using System.Text;

/// <summary>APL playlist files as the playout editor writes them: INI sections [Count] and [Fader{n}_{i}].</summary>
static class Apl
{
    public static string Write(string path, Encoding encoding, params string[][] faders)
    {
        // Record is the number of faders; the converted array is only used for its length.
        var text = new StringBuilder("[Count]\r\nRecord=" + Array.ConvertAll(faders, f => f.Length).Length + "\r\n");
        for (int f = 0; f < faders.Length; f++)
            text.Append("Fader" + (f + 1) + "=" + faders[f].Length + "\r\n");
        for (int f = 0; f < faders.Length; f++)
            for (int i = 0; i < faders[f].Length; i++)
                text.Append("[Fader" + (f + 1) + "_" + i + "]\r\ngtId=" + (100 * f + i) + "\r\ngtPrg=7\r\ngtFilePath=" + faders[f][i] + "\r\ngtSrcFile=" + faders[f][i] +
                    "\r\ngtMarkIn=0\r\ngtMarkOut=0\r\ngtStopAction=0\r\ngtState=0\r\ngtStatus=0\r\n");
        File.WriteAllText(path, text.ToString(), encoding);
        return path;
    }
}
