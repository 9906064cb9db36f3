/*
 * Presents several FileSystemMediator instances as one file system. Listings are the union of each
 * mediator's results, without duplicates and sorted. Existence checks succeed if any mediator has
 * the path. Wave information comes from the first mediator that finds the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DaldaRa;

namespace Playout.Kernel {
	#region File System Merger
	public class FileSystemMerger : IFileSystemProvider {
		private FileSystemMediator[] mediators;

		public FileSystemMerger(params FileSystemMediator[] mediators) {
			this.mediators = mediators;
		}

		public FileSystemMediator[] Mediators {
			get { return mediators; }
		}

		#region IFileSystemProvider Members

		public string[] GetDirectories(string path) {
			// Throws when no mediator has the directory, unlike FileSystemMediator, which returns
			// an empty array.
			if (!DirectoryExists(path)) {
				throw new DirectoryNotFoundException();
			}
			List<string> directories = new List<string>();
			foreach (FileSystemMediator mediator in mediators) {
				if (mediator.DirectoryExists(path)) {
					AddNonExistingToCollection(directories, mediator.GetDirectories(path));
				}
			}
			directories.Sort();
			return directories.ToArray();
		}

		public string[] GetFiles(string directoryPath, string pattern) {
			if (!DirectoryExists(directoryPath)) {
				throw new DirectoryNotFoundException();
			}
			List<string> directories = new List<string>();
			foreach (FileSystemMediator mediator in mediators) {
				if (mediator.DirectoryExists(directoryPath)) {
					AddNonExistingToCollection(directories, mediator.GetFiles(directoryPath, pattern));
				}
			}
			directories.Sort();
			return directories.ToArray();
		}

		private void AddNonExistingToCollection(List<string> col, string[] items) {
			// The first batch is added whole, so duplicates within one mediator's list are kept.
			if (col.Count == 0) {
				col.AddRange(items);
				return;
			}
			foreach (string i in items) {
				bool exists = false;
				foreach (string j in col) {
					// Exact, case-sensitive string match, so paths differing only in case both
					// appear.
					if (i == j) {
						exists = true;
						break;
					}
				}
				if (!exists) {
					col.Add(i);
				}
			}
		}

		public bool FileExists(string path) {
			foreach (FileSystemMediator mediator in mediators) {
				if (mediator.FileExists(path)) {
					return true;
				}
			} 
			return false;
		}

		public bool DirectoryExists(string path) {
			foreach (FileSystemMediator mediator in mediators) {
				if (mediator.DirectoryExists(path)) {
					return true;
				}
			} 
			return false;
		}
		#endregion

		#region IFileCopyListner Members

		public WaveInfo GetWaveInfo(string path) {
			WaveInfo format = null;
			foreach (FileSystemMediator mediator in mediators) {
				// Mediators are tried in constructor order; the first non-null result wins.
				if ((format = mediator.GetWaveInfo(path)) != null) {
					break;
				}
			}
			return format;
		}

		#endregion
	}
	#endregion
}
