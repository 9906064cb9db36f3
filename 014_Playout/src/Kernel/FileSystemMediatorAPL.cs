/*
 * Maps one fader's play list onto an APL file through AplHandler, keeping the in-memory item list
 * and the file's Count section in step. Each fader stores its item count under a 1-based key, e.g.
 * fader index 0 uses "Fader1". Items are loaded by position, and removal renumbers later items so
 * positions stay contiguous.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Playout.Kernel {
	public enum FaderCloseActionInAPL {
		Pause,JumpToNext,Loop,
		/// <summary>
		/// Aliases share values: Switch is JumpToNext and Continue is Pause.
		/// </summary>
		Switch = JumpToNext,
		Continue = Pause
	}
	public enum ItemStatus {
		InQueue,Next,Current,Played,Corrupt,
		Playing = Current,
		Loaded = Next
	}
	public class AplFaderPlayList {
		int faderIndex = 1;
		string filePath;
		List<AplItem> items = new List<AplItem>();
		ReadOnlyCollection<AplItem> readonlyItems;
		internal AplFaderPlayList(string filePath,int faderIndex) {
			this.readonlyItems = new ReadOnlyCollection<AplItem>(items);
			this.faderIndex = faderIndex;
			this.filePath = filePath;
			string count = AplHandler.GetKeyValue(filePath, "Count", "Fader" + (faderIndex + 1));
			// A fader with no count key is created empty by writing "0" to the file.
			if (count == null) {
				AplHandler.WriteKeyValue(filePath, "Count", "Fader" + (faderIndex + 1), "0");
				return;	
			}
			RecollectItemsFromFile(filePath, faderIndex, count);
		}
		internal void RecollectItemsFromFile(string filePath,int faderIndex,string count) {
			items.Clear();
			// Throws FormatException if the stored count is not an integer.
			int iCount=int.Parse(count);
			for (int i = 0; i < iCount; i++) {
				items.Add(new AplItem(filePath, faderIndex, i, this));
			}			
		}
		public int FaderIndex {
			get { return faderIndex; }
			internal set {
				AplHandler.DeleteKey(filePath, "Count", "Fader" + (faderIndex + 1));
				AplHandler.WriteKeyValue(filePath, "Count", "Fader" + (value + 1), items.Count.ToString());
				faderIndex = value;
			}
		}
		public IList<AplItem> Items {
			get { return readonlyItems; }
		}
		public AplItem NewItem(string mediaPath) {
			// The new item's number is the current count, e.g. 3 items gives item number 3.
			AplItem item = new AplItem(filePath, faderIndex, items.Count, this);
			items.Add(item);
			item.FilePath = mediaPath;
			AplHandler.WriteKeyValue(filePath, "Count", "Fader" + (faderIndex + 1), items.Count.ToString());
			// Also bumps the file-wide Record counter, which must already exist.
			AplHandler.WriteKeyValue(filePath, "Count", "Record", (int.Parse(AplHandler.GetKeyValue(filePath, "Count", "Record")) + 1).ToString());
			return item;
		}
		public void RemoveItem(int index) {
			AplItem item = items[index];
			item.ClearFromFile();
			// Later items shift down one, e.g. removing index 1 of four renumbers items 2 and 3 to
			// 1 and 2.
			for (int i = index + 1; i < items.Count; i++) {
				items[i].ItemNumber--;
			}
			items.Remove(item);
			AplHandler.WriteKeyValue(filePath, "Count", "Fader" + (faderIndex + 1), items.Count.ToString());
		}
		internal void ClearFromFile() {
			foreach (AplItem item in items) {
				item.ClearWithoutShift();
			}
			AplHandler.DeleteKey(filePath, "Count", "Fader" + (faderIndex + 1));
		}
	}
}
