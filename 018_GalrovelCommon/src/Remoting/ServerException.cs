using System;

namespace Galrovel.Common.Remoting
{
    /// <summary>
    /// A failure in work that rests on the server, carrying the original error.
    /// </summary>
    [Serializable]
    public class ServerException : Exception
    {
        public ServerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ServerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
