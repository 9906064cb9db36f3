/*
 * Decodes Base64 text to bytes, then reads those bytes as UTF-16 little-endian characters.
 */
using System;
using Zallavia.Data;

internal class StringHelper
{
    internal static string DecodeBase64Unicode(string l)
    {
        var bytes = Convert.FromBase64String(l);
        var chars = System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
        return chars;
    }
}
