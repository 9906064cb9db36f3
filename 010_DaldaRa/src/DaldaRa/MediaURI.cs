/*
 * Wraps a media location string and opens it as a stream. Locations starting with ftp or http go
 * through a WebRequest wrapped in a StreamWrapper; anything else is opened as a local file.
 */
using System;
using System.Net;
using System.IO;
using XStreams;
namespace DaldaRa
{
    public struct MediaURI
    {
        /// <summary>
        /// Its uri is null, so IsOverNetwork throws NullReferenceException on this value.
        /// </summary>
        public static MediaURI Empty = new MediaURI();
        private string uri;

        public MediaURI(string uri)
        {
            this.uri = uri;
        }

        public string URI
        {
            get
            {
                 return uri;
            }
        }

        public bool IsOverNetwork
        {
            get
            {
                // This is only a prefix check, so "https" and "ftps" count too. Both http and
                // ftp URIs are read through a StreamWrapper, which seeks by requesting anew.
                return uri.StartsWith("ftp", StringComparison.OrdinalIgnoreCase) ||
                       uri.StartsWith("http", StringComparison.OrdinalIgnoreCase);
            }
        }

        public string FileName
        {
            get
            {
                return Path.GetFileName(uri);
            }
        }

        internal Stream CreateStream()
        {
            if (IsOverNetwork)
            {
                WebRequest req;
                try
                {
                   req = WebRequest.Create(uri);
                   HttpWebRequest httpReq = req as HttpWebRequest;
                   if (httpReq != null)
                   {
                       // HTTP requests get a fixed user agent, a fresh cookie container and an
                       // audio/wav content type; FTP requests get none of these.
                       httpReq.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.1;.NET CLR 2.0.50727)";
                       httpReq.CookieContainer = new CookieContainer();
                       httpReq.ContentType = "audio/wav";
                   }
                   return new StreamWrapper(req); 
                }
                catch(WebException ex)
                {
                   // Both request failures are rethrown as ReachMediaFailedException, built from
                   // the uri and the original exception.
                   throw new ReachMediaFailedException(uri, ex);
                }
                catch(ProtocolViolationException ex)
                {
                   throw new ReachMediaFailedException(uri, ex);
                }
            }
            else
            {
                // The file opens read-only, but FileShare.ReadWrite lets other handles keep
                // reading and writing it while it is open.
                return new FileStream(uri, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
        }
    }
}
