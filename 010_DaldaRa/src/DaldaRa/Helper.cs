/*
 * Reads and writes little-endian unsigned numbers and ASCII strings at given offsets in byte
 * arrays.
 */
using System.Text;

namespace DaldaRa
{
    /// <summary>
    /// Little-endian numbers and ASCII strings inside byte arrays, as RIFF files hold them.
    /// </summary>
    public static class Helper
    {
        public static uint ExtractNumberFromRange(byte[] bytes, int start, int length)
        {
            uint value = 0;
            // Works from the last byte down, so the bytes 0x10 0x27 0x00 0x00 give 0x2710 = 10000;
            // with more than 4 bytes, the high ones are shifted out of the uint.
            for (int i = start + length - 1; i >= start; i--)
                value = (value << 8) | bytes[i];
            return value;
        }

        public static string ExtractString(byte[] bytes, int start, int length)
        {
            return Encoding.ASCII.GetString(bytes, start, length);
        }

        public static void WriteString(byte[] bytes, int offset, string value)
        {
            Encoding.ASCII.GetBytes(value, 0, value.Length, bytes, offset);
        }

        public static void WriteNumber(byte[] bytes, int offset, int length, long value)
        {
            // Writes the lowest byte first, so 10000 with length 2 gives 0x10 0x27; bytes above
            // length are dropped.
            for (int i = 0; i < length; i++)
                bytes[offset + i] = (byte)(value >> (8 * i));
        }
    }
}
