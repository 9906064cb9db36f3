// Part of the Witness server stand-in (see Program.cs): the extraction of a recorded range over HTTP.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Witness.Server
{
    /// <summary>
    /// Answers GET /shahed_{start yyyyMMdd}-{HHmmss}~{end yyyyMMdd}-{HHmmss}-{bits}-{rate}.wav?RadioID={id},
    /// dates in the Persian calendar, with a stereo WAV of the range, or 406 "No Witness" when the
    /// radio has no recording of all of it.
    /// </summary>
    public class Extraction
    {
        private static readonly Regex request = new Regex(@"^/shahed_(\d{8}-\d{6})~(\d{8}-\d{6})-(\d+)-(\d+)\.wav$");
        private readonly HttpListener listener = new HttpListener();

        public Extraction(string host)
        {
            listener.Prefixes.Add("http://" + host + ":4000/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "Extraction" }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(delegate { Answer(context); });
            }
        }

        private static DateTime ParsePersian(string text)
        {
            var calendar = new PersianCalendar();
            int[] n = { int.Parse(text.Substring(0, 4)), int.Parse(text.Substring(4, 2)), int.Parse(text.Substring(6, 2)),
                int.Parse(text.Substring(9, 2)), int.Parse(text.Substring(11, 2)), int.Parse(text.Substring(13, 2)) };
            return calendar.ToDateTime(n[0], n[1], n[2], n[3], n[4], n[5], 0);
        }

        private static void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                Match match = request.Match(context.Request.Url.AbsolutePath);
                int radioID;
                if (!match.Success || !int.TryParse(context.Request.QueryString["RadioID"], out radioID))
                {
                    response.StatusCode = 404;
                    return;
                }
                DateTime start = ParsePersian(match.Groups[1].Value), end = ParsePersian(match.Groups[2].Value);
                int bits = int.Parse(match.Groups[3].Value), rate = int.Parse(match.Groups[4].Value);
                bool recorded;
                lock (Store.Lock)
                    recorded = Store.IsRecorded(radioID, start, end);
                if (!recorded)
                {
                    response.StatusCode = 406;
                    response.StatusDescription = "No Witness for radio " + radioID;
                    return;
                }
                const short channels = 2;
                long dataLength = (long)((end - start).TotalSeconds * rate) * channels * (bits / 8);
                response.ContentType = "audio/wav";
                response.ContentLength64 = 44 + dataLength;
                using (var writer = new BinaryWriter(response.OutputStream, Encoding.ASCII))
                {
                    writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                    writer.Write((uint)(36 + dataLength));
                    writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                    writer.Write(16);
                    writer.Write((short)1);
                    writer.Write(channels);
                    writer.Write(rate);
                    writer.Write(rate * channels * (bits / 8));
                    writer.Write((short)(channels * (bits / 8)));
                    writer.Write((short)bits);
                    writer.Write(Encoding.ASCII.GetBytes("data"));
                    writer.Write((uint)dataLength);
                    new ToneStream(radioID, start, rate, bits, channels, false, dataLength).CopyTo(writer.BaseStream, 65536);
                }
                Store.Log("Extracted radio " + radioID + " " + start + " - " + end);
            }
            catch (Exception e)
            {
                Store.Log("Extraction failed: " + e.Message);
            }
            finally
            {
                try { response.Close(); } catch (Exception) { }
            }
        }
    }
}
