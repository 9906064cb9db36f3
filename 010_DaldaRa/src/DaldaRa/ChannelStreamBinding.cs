/*
 * Ties a mnemonic and a stream to rows of channel packs; each row is an array of packs, and the
 * row position is what the lookups report. The lookups compare packs with the packs' own Equals,
 * which uses direction and channel number only. GetChannelPacks merges several bindings into one
 * list of distinct packs. Close closes the attached stream only when one was assigned.
 */
using System.IO;
using System.Collections.Generic;
namespace DaldaRa
{
    /// <summary>
    /// InputOutput Channel -> XStream, using the inner markup NamedStream.
    /// </summary>
    public class ChannelStreamBinding
    {
        private long firstSamplePositionInStream;
        
        Stream underlyingStream;
        /// <summary>
        /// Jagged array: the outer index is the row that IsUnderlyingStreamBoundTo reports, and
        /// each inner array holds that row's packs. The array passed to the constructor is kept by
        /// reference.
        /// </summary>
        InputOutputChannelPack[][] boundChannels;
        private string mnemonic;

        public long FirstSamplePositionInStream
        {
            get { return firstSamplePositionInStream; }
            set { firstSamplePositionInStream = value; }
        }

        public string Mnemonic
        {
            get { return this.mnemonic; }
        }

        public ChannelStreamBinding(string mnemonic, params InputOutputChannelPack[][] boundChannels)
        {
            this.mnemonic = mnemonic;    
            this.boundChannels = boundChannels;
        }

        public InputOutputChannelPack[][] BoundChannels
        {
            get {return this.boundChannels;}
        }

        public Stream UnderlyingStream
        {
            get { return this.underlyingStream; }
            set { this.underlyingStream = value; }
        }

        /// <summary>
        /// Test whether an InputOutputChannelPack is bound to the underlying stream
        /// and return the rowIndex
        /// </summary>
        public int IsUnderlyingStreamBoundTo(InputOutputChannelPack pk)
        {
            // Scans rows in order and returns the first row holding an equal pack, so a pack
            // present in rows 1 and 2 yields 1. Returns -1 when no row matches.
            for (int i = 0; i < boundChannels.Length; i++)
            {
                foreach (InputOutputChannelPack p in boundChannels[i])
                {
                    if (p.Equals(pk))
                        return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Test whether an InputOutputChannelPack is bound to the underlying stream within the specific rows
        /// </summary>
        public bool IsUnderlyingStreamBoundTo(int rowIndex, InputOutputChannelPack pk)
        {
            // rowIndex must lie within boundChannels, since an out-of-range index throws
            // IndexOutOfRangeException.
            foreach (InputOutputChannelPack p in boundChannels[rowIndex])
            {
                if (p.Equals(pk))
                    return true;
            }
            return false;
        }

        public void Close()
        {
            // Does nothing until UnderlyingStream has been assigned.
            if (underlyingStream == null) return;

            underlyingStream.Close();
        }

        internal static InputOutputChannelPack[] GetChannelPacks(ChannelStreamBinding[] streams)
        {
            // Keeps the first occurrence of each pack in binding, row and column order. A later
            // pack with the same direction and channel number is dropped even if its buffer
            // differs. The inner scan makes this quadratic in the number of packs.
            List<InputOutputChannelPack> packs = new List<InputOutputChannelPack>();

            foreach (ChannelStreamBinding ab in streams)
            {
                foreach (InputOutputChannelPack[] cc in ab.boundChannels)
                { 
                    foreach(InputOutputChannelPack i in cc)
                    {
                        bool found = false;
                        foreach (InputOutputChannelPack p in packs)
                        {
                            if (p.Equals(i))
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                            packs.Add(i);
                    }
                }
            }

            return packs.ToArray();
        }
    }
}
