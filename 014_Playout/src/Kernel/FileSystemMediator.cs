/*
 * Serves file queries and file streams on one machine and reports every monitored open or create
 * to subscribers. OnFileTransaction registers the stream's monitor in a shared list, queues an
 * event and signals a background thread started by the constructor. That thread raises
 * FileTransaction for each queued item in order, so handlers run off the caller's thread.
 * GetTransactionMonitor later looks a monitor up by path and prunes disposed ones.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using DaldaRa;

namespace Playout.Kernel {
	#region File System Mediator
	public class FileSystemMediator : MarshalByRefObject, IFileSystemProvider {
		internal static readonly TraceHelper Trace = new TraceHelper(typeof(FileSystemMediator).Name);
		Thread th;

		public FileSystemMediator() {
			// Background thread, so it does not keep the process alive; it loops for the
			// mediator's lifetime.
			th = new Thread(EventRaiser);
			th.IsBackground = true;
			th.Start();
		}
		AutoResetEvent autoRstEv = new AutoResetEvent(false);
		Queue<FileTransactionEventArgs> eventsQueue = new Queue<FileTransactionEventArgs>();
		#region FileSystemMediator Members

		List<FileCopyProgressMonitor> transactionMonitors = new List<FileCopyProgressMonitor>();

		/// <summary>
		/// Returns the first live monitor whose path matches exactly; disposed monitors are removed
		/// only when no match is found, since a match returns before pruning.
		/// </summary>
		public FileCopyProgressMonitor GetTransactionMonitor(string path) {
			lock (transactionMonitors) {
				List<FileCopyProgressMonitor> garbage = new List<FileCopyProgressMonitor>();
				foreach (FileCopyProgressMonitor monitor in transactionMonitors) {
					if (monitor.IsDisposed) {
						garbage.Add(monitor);
						continue;
					}
					if (monitor.Path == path && !monitor.IsDisposed) {
						return monitor;
					}
				}
				Trace.Verbose("Garbaging {0} of Total {1} of Transaction monitors.", garbage.Count, transactionMonitors.Count);
				foreach (FileCopyProgressMonitor monitor in garbage) {
					transactionMonitors.Remove(monitor);
				}
				return null;
			}
		}
		public DateTime GetCreationDate(string path) {
			try {
				return File.GetCreationTime(path);
			} catch (IOException ex) {
				Trace.Error("Error: Requested for getting creation date of a file that doesn't exist:{0}",path);
				throw ex;
			} catch (Exception ex) {
				Trace.Error("Unexpected error while trying to get CreationDate of file:{0}",ex,path);
				throw ex;
			}
		}
		/// <summary>
		/// Returns an empty array, not null, both for a missing directory and for any error, so
		/// callers cannot tell the two apart.
		/// </summary>
		public string[] GetDirectories(string path) {
			try {
				if (Directory.Exists(path)) {
					return Directory.GetDirectories(path);
				} else {
					Trace.Error("Requesting for directories of a directory that doesn't exist:{0}",path);
				}
			} catch (Exception ex) {
				Trace.Error("Unexpected error while trying to get Directory list of a directory:{0}",ex, path);
 			}
			return new string[0];
		}
		public bool FileExists(string path) {
			return File.Exists(path);
		}
		public bool DirectoryExists(string path) {
			return Directory.Exists(path);
		}
		public string[] GetFiles(string directoryPath, string pattern) {
			try {
				if (Directory.Exists(directoryPath)) {
					// Only the top level is searched; subdirectories are not included.
					return Directory.GetFiles(directoryPath, pattern, SearchOption.TopDirectoryOnly);
				}else{
					Trace.Error("Requesting for Files of a directory that doesn't exist:{0}",directoryPath);
				}
			} catch (Exception ex) {
				Trace.Error("Unexpected error while trying to get File list of a directory:{0}",ex, directoryPath);
			}
			return new string[0];
		}
		public FileStream OpenRead(string path) {
			try {
				MonitorableFileStream m;
				m = new MonitorableFileStream(path, FileMode.Open, FileAccess.Read);
				Trace.Information("Request for opening file serviced:{0}",path);
				// The monitor is registered and the event queued only after the stream opened, so
				// a failed open raises no transaction.
				OnFileTransaction(path, m.Monitor);
				return m;
			} catch (Exception ex) {
				Trace.Error("Unexpected error while trying to service file open request:{0}",ex, path);
				throw ex;
			}
		}
		/// <summary>
		/// Plain FileStream with no monitor and no transaction event; the parent directory is
		/// created first because FileMode.Create does not create missing directories.
		/// </summary>
		public FileStream CreateFile(string path) {
			try {
				string directory = Path.GetDirectoryName(path);
				if (!DirectoryExists(directory)) {
					Directory.CreateDirectory(directory);
				}
				FileStream ms = new FileStream(path, FileMode.Create, FileAccess.Write);
				Trace.Information("Request for creating file (Without monitor) serviced:{0}", path);
				return ms;
			} catch (Exception ex) {
				Trace.Error("Unexpected error while trying to service file create (without monitor) request:{0}", ex, path);
				throw ex;
			}
		}
		public FileStream CreateFile(string path, long estimatedLength) {
			try {
				string directory = Path.GetDirectoryName(path);
				if (!DirectoryExists(directory)) {
					Directory.CreateDirectory(directory);
				}
				MonitorableFileStream m;
				m = new MonitorableFileStream(path, FileMode.Create, FileAccess.Write);
				// Sets the length the monitor splits into progress sections; a wrong estimate
				// shifts when progress events fire.
				m.Monitor.TotalLength = estimatedLength;
				OnFileTransaction(path, m.Monitor);
				Trace.Information("Request for creating file serviced:{0}", path);
				return m;
			} catch (Exception ex) {
				Trace.Error("Unexpected error while trying to service file create request:{0}", ex, path);
				throw ex;
			}
		}
		#endregion

		#region FileCopyProvider Members
		/// <summary>
		/// Returns WaveInfo as read by the DaldaRa library, or null if the file doesn't exist.
		/// </summary>
		/// <param name="path">Path of the target audio file.</param>
		public WaveInfo GetWaveInfo(string path) {
			if (!File.Exists(path)) return null;
			return WaveInfo.OpenWave(new MediaURI(path));
		}
		#endregion

		private void EventRaiser() {
			try {
				while (true) {
					// Sleeps until OnFileTransaction signals; the loop re-checks the count, so one
					// signal after several enqueues still drains them one per pass.
					while (eventsQueue.Count == 0) {
						autoRstEv.WaitOne();
					}
					FileTransactionEventArgs e;
					lock (eventsQueue) {
						e=eventsQueue.Dequeue();
					};
					// Handlers run on this thread; an exception thrown by one ends the loop and
					// leaves the thread stopped.
					if (FileTransaction != null) FileTransaction(this, e);
				}
			} finally {
				Trace.Critical("File Mediator event raiser thread exited.");
			}
		}

		public event EventHandler<FileTransactionEventArgs> FileTransaction;

		protected void OnFileTransaction(string path, FileCopyProgressMonitor monitor) {
			lock (transactionMonitors) {
				transactionMonitors.Add(monitor);
			}
			lock (eventsQueue) {
				eventsQueue.Enqueue(new FileTransactionEventArgs(path,monitor));
			}
			// Signal after enqueueing so the raiser never wakes to an empty queue for this item.
			autoRstEv.Set();
		}

		#region IRemoteSerializable Members

		/// <summary>
		/// In .NET remoting, returning null gives the object an infinite lease, so the remote proxy
		/// never expires.
		/// </summary>
		public override object InitializeLifetimeService() {
			return null;
		}

		#endregion

		#region IFileSystemProvider Members


		public long GetFileSize(string path) {
			return (new FileInfo(path)).Length;
		}

		#endregion
	}

	public class FileTransactionEventArgs : EventArgs {
		FileCopyProgressMonitor monitor;
		TransactionType type;
		string path;
		public FileCopyProgressMonitor Monitor {
			get { return monitor; }
		}
		public TransactionType Type {
			get { return type; }
		}
		public string Path {
			get { return path; }
		}
		internal FileTransactionEventArgs(string path,FileCopyProgressMonitor monitor) {
			// With a null monitor, Type stays at its default, Read.
			if (monitor != null) {
				this.monitor = monitor;
				type = monitor.TransactionType;
			}
			this.path = path;
		}
	}
	#endregion
}
