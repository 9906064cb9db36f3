using System;

namespace Galrovel.Common.Remoting
{
    /// <summary>
    /// What a caller does when a remote call fails: give up, call again, or call again on the
    /// proxy the handler recovered.
    /// </summary>
    public enum ServerUnavailableAction
    {
        CancelCall,
        RetryCall,
        RetryWithRecoveredProxy
    }

    public class MethodCallFailureEventArgs : EventArgs
    {
        public MethodCallFailureEventArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; private set; }

        /// <summary>
        /// The call is cancelled unless a handler asks for a retry.
        /// </summary>
        public ServerUnavailableAction ActionToTake { get; set; }

        public MarshalByRefObject RecoveredPoxy { get; set; }
    }

    /// <summary>
    /// Thrown to the caller of a remote call that was cancelled after it failed.
    /// </summary>
    [Serializable]
    public class ServiceCallCancelledException : Exception
    {
        public ServiceCallCancelledException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ServiceCallCancelledException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Every proxy from ActivatorHelper can be cast to this: ServerUnavailable is raised when the
    /// server cannot be reached, ServiceNotAvailable when it answers but the object is gone.
    /// </summary>
    public interface RemoteCallEvents
    {
        event EventHandler<MethodCallFailureEventArgs> ServerUnavailable;
        event EventHandler<MethodCallFailureEventArgs> ServiceNotAvailable;
    }
}
