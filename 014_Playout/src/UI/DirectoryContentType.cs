namespace Playout.UI {
	/// <summary>
	/// Whether a directory entry is a file or a folder.
	/// </summary>
	public enum DirectoryContentType {
		File, Folder
	}
}
