/*
 * Tracks how far a file transfer has progressed and raises ProgressChanged only when progress
 * crosses into another twentieth of the total length, or when completion changes. Errors reach
 * subscribers through FileCopyError. Dispose only marks the monitor as disposed, which
 * FileSystemMediator uses to drop it from its list.
 */
using System;
using System.IO;

namespace Playout.Kernel {
	#region File Copy Progress Monitor
	public class FileCopyProgressMonitor : IDisposable {
		/// <summary>
		/// The total length is divided into this many sections, so a full transfer raises about
		/// twenty progress events.
		/// </summary>
		private const int sectionCount = 20;
		private long progressUnit;
		private long progressCount;
		private long temp;
		private string path;
		private bool isDisposed;
		public string Path {
			get { return path; }
		}
		public FileCopyProgressMonitor(string path, long total, TransactionType type) {
			this.path = path;
			this.transactionType = type;
			progressCount = 0;
			TotalLength = total;
		}
		private long totalLength;
		private long currentProgress;
		private bool isTransactionCompleted;
		private TransactionType transactionType;
		#region Properties
		public long CurrentProgress {
			get { return currentProgress; }
			internal set {
				if (currentProgress == value) {
					return;
				}
				currentProgress = value;
				// Maps progress to a section number, e.g. total 1000 gives unit 50, so 120 and 140
				// both land in section 2 and raise no second event; a total below 20 gives unit 0,
				// so every change fires.
				temp = progressUnit > 0 ? currentProgress / progressUnit : currentProgress;
				if (temp != progressCount) {
					progressCount = temp;
					OnProgressChanged();
				}
			}
		}
		public long TotalLength {
			get { return totalLength; }
			internal set { totalLength = value;
				// Integer division, so the sections cover only whole multiples; changing the total
				// does not recompute progressCount.
				progressUnit = value / sectionCount;
			}
		}
		public bool IsTransactionCompleted {
			get { return isTransactionCompleted; }
			internal set {
				if (isTransactionCompleted == value) {
					return;
				}
				isTransactionCompleted = value;
				OnProgressChanged();
			}
		}
		public long ProgressUnitLength {
			get { return progressUnit; }
		}
		public TransactionType TransactionType {
			get { return transactionType; }
		}
		#endregion
		public event EventHandler ProgressChanged;
		public event EventHandler<FileCopyErrorEventArgs> FileCopyError;
		protected void OnProgressChanged() {
			if (ProgressChanged != null) {
				ProgressChanged(this, EventArgs.Empty);
			}
		}
		internal void ErrorHasOccured(Exception ex) {
			if (FileCopyError != null) {
				FileCopyError(this, new FileCopyErrorEventArgs(ex));
			}
		}
		#region IDisposable Members

		public void Dispose() {
			isDisposed = true; 
		}

		public bool IsDisposed {
			get { return isDisposed; }
		}
		#endregion
	} 
	#endregion
	#region File Copy Error Event
	public class FileCopyErrorEventArgs : EventArgs {
		private Exception ex;

		internal FileCopyErrorEventArgs(Exception ex) {
			this.ex = ex;
		}
		public Exception Exception {
			get { return ex; }
		}
	}
	#endregion
}
