namespace Playout.Kernel {
	public enum TransactionType {
		/// <summary>
		/// From Server to Client.
		/// </summary>
		Read,
		/// <summary>
		/// From Client To Server.
		/// </summary>
		Write
	}
}
