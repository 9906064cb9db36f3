/*
 * File system queries shared by a single mediator and the merger, letting callers ignore which one
 * they hold.
 */
using System.IO;
using DaldaRa;

namespace Playout.Kernel
{
	#region File copy listner interface
	public interface IFileSystemProvider {
		string[] GetFiles(string directoryPath, string pattern);
		string[] GetDirectories(string path);
		bool FileExists(string path);
		bool DirectoryExists(string path);
		WaveInfo GetWaveInfo(string path);
	} 
	#endregion
}
