using System;
using System.Net;
using System.IO;
using XStreams;
namespace DaldaRa
{
    public struct MediaURI
    {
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
                // This is only a prefix check, so "https" and "ftps" count too. Any such URI is
                // cast to HttpWebRequest, so an ftp URI fails with InvalidCastException.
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
                HttpWebRequest req;
                try
                {
                   req = (HttpWebRequest)WebRequest.Create(uri);
                   req.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.1;.NET CLR 2.0.50727)";
                   req.CookieContainer = new CookieContainer();
                   req.ContentType = "audio/wav";
                   return new StreamWrapper(req); 
                }
                catch(WebException ex)
                {
                   throw new ReachMediaFailedException(uri, ex);
                }
                catch(ProtocolViolationException ex)
                {
                   throw new ReachMediaFailedException(uri, ex);
                }
            }
            else
            {
                // FileShare.ReadWrite lets the file be opened while another process or stream is
                // still writing it.
                return new FileStream(uri, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
        }
    }
}
