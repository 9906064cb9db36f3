/*
 * Chains sound filters so the whole list behaves as one filter. The collection's input format goes
 * to the first filter and each filter's output format to the next. The last filter's output, or
 * the input format when the list is empty, is the collection's output. Adding, inserting,
 * removing, clearing, or a member's own format change re-links the formats and raises
 * OutputFormatChanged when the overall output may have changed. Apply runs the chain under a lock,
 * using two reused memory streams between stages, and event raising can be suspended and later
 * resumed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Collections;

namespace DaldaRa
{
    public class FilterCollection : IList<ISoundFilter>, ISoundFilter
    {
        #region Variables

        List<ISoundFilter> filters = new List<ISoundFilter>();
        WaveFormat inputSampleFormat;
        byte[] internalBuffer;
        int totalBytesRead;
        int bytesToRead;
        int len;

        /// <summary>
        /// Intermediate buffers for chains of two or more filters. They are created on first use
        /// and swapped so that memStream1 always holds the latest stage's output.
        /// </summary>
        MemoryStream memStream1;
        MemoryStream memStream2;
        MemoryStream tempStream;

        /// <summary>
        /// While true, OnOutputFormatChanged raises nothing; outputFormatOnSuspend holds the format
        /// recorded at suspension for the comparison on resume.
        /// </summary>
        bool outputFormatChangeSuspend = false;
        WaveFormat outputFormatOnSuspend;

        #endregion

        #region IList<ISoundFilter> Members

        public int IndexOf(ISoundFilter item)
        {
            return filters.IndexOf(item);
        }

        public void RemoveAt(int index)
        {
            ISoundFilter removedItem = filters[index];
            // Unsubscribed first, so later changes in the removed filter no longer re-link the
            // chain.
            removedItem.OutputFormatChanged -= new EventHandler(item_OutputFormatChanged);
            filters.RemoveAt(index);
            // A following filter takes over the removed filter's input format; if that filter is
            // last and its output changes, its own event reaches the client. If the removed filter
            // was last, the new output equals its input, so the event fires only when its input
            // and output differed.
            if (index < filters.Count)
            {
                filters[index].SetInputFormat(removedItem.InputFormat);
            }
            else if (!removedItem.InputFormat.Equals(removedItem.OutputFormat))
            {
                OnOutputFormatChanged(EventArgs.Empty);
            }
        }

        public ISoundFilter this[int index]
        {
            get
            {
                return filters[index];
            }
            set
            {
                // Replacing an item is rejected; callers remove and insert instead.
                throw new NotSupportedException("Changing at item in filter collection is not supported.");
            }
        }

        public void Insert(int index, ISoundFilter item)
        {
            filters.Insert(index, item);
            // As the sole filter it takes the collection's input format, which was the output
            // until now. So the output changed exactly when the filter's input and output differ.
            if (filters.Count == 1)
            {
                //First filter added after precedingStreamProcessPoint
                //NormalStreamProcessPoint change
                //Inform new Filter about the NormalStreamProcessPoint
                item.SetInputFormat(inputSampleFormat);
                WaveFormat outputFormat = item.InputFormat;
                if (!outputFormat.Equals(item.OutputFormat))
                {
                    OnOutputFormatChanged(EventArgs.Empty);
                }
            }
            else if (index == filters.Count - 1)
            {
                //Inform new Filter about its InputFormat(last Filter.OutputFormat)
                item.SetInputFormat(filters[index - 1].OutputFormat);

                //check if OutputFormat has changed and send new EventArgs
                WaveFormat outputFormat = item.InputFormat;
                // When appended, the old output was the previous filter's output, which is now
                // this filter's input. A differing input and output therefore means a new overall
                // output.
                if (!outputFormat.Equals(item.OutputFormat))
                {
                    OnOutputFormatChanged(EventArgs.Empty);
                }
            }
            else if (index == 0)
            {
                //Inform new Filter about the NormalStreamProcessPoint
                item.SetInputFormat(inputSampleFormat);

                //Inform (previously first) Filter about (newly inserted Filter)'s OutputFormat
                filters[index + 1].SetInputFormat(item.OutputFormat);
            }
            else
            {
                //Inform new Filter about its InputFormat(Previous Filter.OutputFormat)
                item.SetInputFormat(filters[index - 1].OutputFormat);

                //check if OutputFormat has changed                
                if (!item.InputFormat.Equals(item.OutputFormat))
                {
                    OnOutputFormatChanged(EventArgs.Empty);
                }
            }
            // Subscribed only after its input format is set, so format changes during insertion do
            // not pass through item_OutputFormatChanged.
            item.OutputFormatChanged += new EventHandler(item_OutputFormatChanged);
        }

        #endregion

        #region ICollection<ISoundFilter> Members

        public void Add(ISoundFilter item)
        {
            //Check precondition
            ICollection<ISoundFilter> fl = filters;
            // Captured before adding; with no filters this is the collection's input format.
            WaveFormat currentOutputFormat = OutputFormat;
            fl.Add(item);
            if (filters.Count > 1)
            {
                item.SetInputFormat(filters[filters.Count - 2].OutputFormat);
            }
            else
            {
                item.SetInputFormat(inputSampleFormat);
            }

            // Fires when the new last filter's output differs from the captured output.
            if (!item.OutputFormat.Equals(currentOutputFormat))
            {
                OnOutputFormatChanged(EventArgs.Empty);
            }
            item.OutputFormatChanged += new EventHandler(item_OutputFormatChanged);
        }

        public bool Contains(ISoundFilter item)
        {
            ICollection<ISoundFilter> fl = filters;
            return fl.Contains(item);
        }

        /// <summary>
        /// Returns false and changes nothing when the same instance is already present, as Contains
        /// finds it.
        /// </summary>
        public bool UniquelyAdd(ISoundFilter item)
        {
            if (Contains(item))
            {
                return false;
            }
            else
            {
                Add(item);
                return true;
            }
        }

        public bool UniquelyInsert(int index, ISoundFilter item)
        {
            if (Contains(item))
            {
                return false;
            }
            else
            {
                Insert(index, item);
                return true;
            }
        }

        void ICollection<ISoundFilter>.CopyTo(ISoundFilter[] array, int arrayIndex)
        {
            ICollection<ISoundFilter> fl = filters;
            fl.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return filters.Count; }
        }

        bool ICollection<ISoundFilter>.IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(ISoundFilter item)
        {
            int index = filters.IndexOf(item);
            // Removes only the first occurrence, and returns false when the item is absent.
            if (index == -1)
            {
                return false;
            }
            else
            {
                RemoveAt(index);
                return true;
            }
        }

        public void Clear()
        {
            // An empty collection has nothing to unlink, and its output cannot change.
            if (filters.Count == 0)
            {
                return;
            }
            WaveFormat currentOutputFormat = OutputFormat;
            foreach (ISoundFilter fil in filters)
            {
                fil.OutputFormatChanged -= new EventHandler(item_OutputFormatChanged);
            }
            filters.Clear();
            // After clearing, the output is the input format again, so the event fires only if the
            // chain had changed it.
            if (!inputSampleFormat.Equals(currentOutputFormat))
            {
                OnOutputFormatChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region IEnumerable<ISoundFilter> Members

        IEnumerator<ISoundFilter> IEnumerable<ISoundFilter>.GetEnumerator()
        {
            IEnumerable<ISoundFilter> f1 = filters;
            return f1.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            IEnumerable f1 = filters;
            return f1.GetEnumerator();
        }

        #endregion

        #region ISoundFilter Members

        void item_OutputFormatChanged(object sender, EventArgs e)
        {
            ISoundFilter item = sender as ISoundFilter;
            int index = IndexOf(item);
            // A member's new output becomes the next filter's input, which may cascade through
            // that filter's own event. A change in the last filter is reported to the client.
            if (index < Count - 1)
            {
                filters[index + 1].SetInputFormat(item.OutputFormat);
            }
            if (index == Count - 1)
            {
                //Last filter's output format changed,inform our client...
                OnOutputFormatChanged(EventArgs.Empty);
            }
        }

        public long QueryOutputLength(long inputLength)
        {
            foreach (ISoundFilter fil in filters)
            {
                // Each filter's output length becomes the next filter's input length. For example,
                // one 16-to-24-bit filter turns 4096 bytes into 6144.
                inputLength = fil.QueryOutputLength(inputLength);
            }
            return inputLength;
        }

        /// <summary>
        /// The input length the whole chain needs for an output length.
        /// </summary>
        public long QueryInputLength(long outputLength)
        {
            // From the last filter back to the first, each giving the input its output needs.
            for (int i = filters.Count - 1; i >= 0; i--)
            {
                outputLength = filters[i].QueryInputLength(outputLength);
            }
            return outputLength;
        }

        public uint QueryInputSampleCount(uint outputSampleCount)
        {
            // From the last filter back to the first, as QueryInputLength.
            for (int i = filters.Count - 1; i >= 0; i--)
            {
                outputSampleCount = filters[i].QueryInputSampleCount(outputSampleCount);
            }
            return outputSampleCount;
        }

        public uint QueryOutputSampleCount(uint inputSampleCount)
        {
            foreach (ISoundFilter fil in filters)
            {
                inputSampleCount = fil.QueryOutputSampleCount(inputSampleCount);
            }
            return inputSampleCount;
        }

        public void SetInputFormat(WaveFormat inputSampleFormat)
        {
            // An unchanged format returns early, with no re-link and no event.
            if (this.inputSampleFormat.Equals(inputSampleFormat))
            {
               return;
            }
            // Compared after re-linking, so the event fires only when the chain's final output
            // actually changes.
            WaveFormat currentOutputFormat = OutputFormat;
            this.inputSampleFormat = inputSampleFormat;
            //Set Filters input formats appropriately...
            SetFiltersInputFormats();

            if (!currentOutputFormat.Equals(OutputFormat))
            {
                OnOutputFormatChanged(EventArgs.Empty);
            }           
        }

        public WaveFormat InputFormat
        {
            get { return inputSampleFormat; }
        }

        public WaveFormat OutputFormat
        {
            get
            {
                // An empty chain passes data unchanged, so its output format is its input format.
                if (filters.Count == 0)
                {
                    return inputSampleFormat;
                }
                //Set Filters input formats appropriately...
                SetFiltersInputFormats();
                // The getter re-links every filter's input format before reading the last output,
                // so reading this property can make member filters raise their own
                // OutputFormatChanged.
                return filters[filters.Count - 1].OutputFormat;
            }
        }
        
        private void SetFiltersInputFormats()
        {
            if (filters.Count == 0)
            {
                return;
            }
            // Formats flow front to back: each filter is set only after its predecessor's output
            // is known.
            filters[0].SetInputFormat(inputSampleFormat);
            for (int i = 1; i < filters.Count; i++)
            {
                filters[i].SetInputFormat(filters[i - 1].OutputFormat);
            }
        }
        
        public int Apply(Stream input, Stream output, int inputSampleBlockCountToProcess)
        {
             // Locking the instance serializes Apply calls, which share the internal buffer and
             // the memory streams.
             lock (this)
             {
                 int x;
                 if (filters.Count == 0)
                 {
                     // BlockAlign 0 means no input format has been set, so the bytes per block
                     // cannot be known.
                     if(inputSampleFormat.BlockAlign == 0)
                     {
                         throw new InvalidOperationException("Cannot Apply filter when there " +
                                                   "no filter is added to filter collection, " +
                                                   "please add one or more filters or set InputFormat property for neutral.");
                     }
                     
                     bytesToRead = inputSampleBlockCountToProcess * inputSampleFormat.BlockAlign;
                     
                     if (internalBuffer == null || internalBuffer.Length < bytesToRead)
                     {
                         internalBuffer = new byte[bytesToRead];
                     }

                     totalBytesRead = 0;
                     len = 1;
                     // Reads until the requested byte count or end of stream. For example, 1024
                     // blocks at BlockAlign 4 ask for 4096 bytes, and a stream that ends after
                     // 1000 bytes returns 250 blocks.
                     while (len != 0 && totalBytesRead < bytesToRead)
                     {
                         len = input.Read(internalBuffer, totalBytesRead, bytesToRead - totalBytesRead);
                         totalBytesRead += len;
                     }
                     
                     output.Write(internalBuffer, 0, totalBytesRead);
                    
                     // A block count, as the filters return.
                     return totalBytesRead / inputSampleFormat.BlockAlign;
                 }
                 else if (filters.Count == 1)
                 {
                     // A single filter reads and writes the caller's streams directly, with no
                     // intermediate copy.
                     return filters[0].Apply(input, output, inputSampleBlockCountToProcess);
                 }
                 else
                 {
                     if (memStream1 == null)
                     {
                         // The capacity is only an initial size taken from the first call;
                         // MemoryStream grows as later stages write more.
                         memStream1 = new MemoryStream(inputSampleBlockCountToProcess * 
                                                      inputSampleFormat.BlockAlign);
                         memStream2 = new MemoryStream(inputSampleBlockCountToProcess * 
                                                      inputSampleFormat.BlockAlign);
                     }
                     
                     //Set Filters input formats appropriately...
                     SetFiltersInputFormats();
                     // The first stage writes into memStream1, and each stage's returned block
                     // count is passed as the next stage's count.
                     len = filters[0].Apply(input, memStream1, inputSampleBlockCountToProcess);
                     for (int i = 1; i < filters.Count - 1; i++)
                     {
                         // Each middle stage reads memStream1 from the start into memStream2, then
                         // memStream1 is emptied and the two swap. With filters A, B and C, A
                         // fills memStream1, B moves that into memStream2, the swap makes it
                         // memStream1, and C reads it into the output.
                         memStream1.Seek(0, SeekOrigin.Begin);
                         len = filters[i].Apply(memStream1, memStream2,len);
                         memStream1.SetLength(0);
                         tempStream = memStream1;
                         memStream1 = memStream2;
                         memStream2 = tempStream;

                     }

                     memStream1.Seek(0, SeekOrigin.Begin);
                     x = filters[filters.Count - 1].Apply(memStream1, output, len);
                     // Emptied so the next call starts with both intermediate streams empty.
                     memStream1.SetLength(0);
                     return x;
                 }
             }
        }
        #endregion        

        #region Events

        private EventHandler OutputFormatChangedEvent;

        public event EventHandler OutputFormatChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                OutputFormatChangedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                OutputFormatChangedEvent -= value;
            }
        }

        protected virtual void OnOutputFormatChanged(EventArgs e)
        {
            // While suspended, changes are not reported one by one; ResumeOutputFormatChange
            // reports them at most once.
            if (!outputFormatChangeSuspend)
            {
                if (OutputFormatChangedEvent != null)
                {
                    OutputFormatChangedEvent(this, e);
                }
            }
        }

        public void SuspendOutputFormatChange()
        {
           // A second call before resuming replaces the recorded format.
           outputFormatOnSuspend = OutputFormat;
           outputFormatChangeSuspend = true;
        }

        public void ResumeOutputFormatChange()
        {
            outputFormatChangeSuspend = false;
            // Fires only if the output now differs from the format at suspension, so a change made
            // and undone while suspended raises nothing.
            if (!OutputFormat.Equals(outputFormatOnSuspend))
            {
                OnOutputFormatChanged(EventArgs.Empty);
            }
                     
        }

        #endregion
    }
}
