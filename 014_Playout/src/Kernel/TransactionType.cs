namespace Playout.Kernel {
	/// <summary>
	/// Direction of a monitored file transfer; Send and Receive are aliases, equal to Read and
	/// Write.
	/// </summary>
	public enum TransactionType {
		/// <summary>
		/// From Server to Client.
		/// </summary>
		Read,
		/// <summary>
		/// From Client To Server.
		/// </summary>
		Write,
		/// <summary>
		/// The file arrives here from the other machine: Write.
		/// </summary>
		FileToBeTransferedToRemoteSystem = Write,
		Receive = Write,
		Send = Read
	}
}
