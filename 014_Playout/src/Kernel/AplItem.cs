using System;

namespace Playout.Kernel
{
    /// <summary>
    /// Apl Item Class defines an array element in .apl file.
    /// </summary>
    public class AplItem
    {
        /// <summary>
        /// Format used to point out a certain section in APL file.
        /// </summary>
        private const string sectionFormat = "Fader{0}_{1}";

        /// <summary>
        /// An expression that points out a certain item in .apl file.
        /// Sets FaderNumber and ItemNumber properties in proper format.
        /// </summary>
        private string sectionSpecifier;

        /// <summary>
        /// Internal link to APL file.
        /// </summary>
        internal string aplFilePath;

        /// <summary>
        /// APL Fader playlist instance that holds this specific Apl item.
        /// </summary>
        private AplFaderPlayList parentList;

        /// <summary>
        /// The file numbers faders from one but uses the item number as given, so fader 0, item 3
        /// lives in section Fader1_3.
        /// </summary>
        private int itemNumber;
        /// <summary>
        /// Gets or sets order in fadings sequense.
        /// </summary>
        public int ItemNumber
        {
            get
            {
                return itemNumber;
            }

            // Changing the number also moves the item to another section, so later reads and
            // writes go to the new section.
            internal set
            {
                itemNumber = value;
                sectionSpecifier = string.Format(sectionFormat, faderNumber + 1, itemNumber);
            }
        }

        /// <summary>
        /// Gets the APL Fader playlist instance that holds this specific Apl item.
        /// </summary>
        public AplFaderPlayList ParentList
        {
            get
            {
                return parentList;
            }
        }

        private int faderNumber;

        /// <summary>
        /// Initialises an APL item.
        /// </summary>
        /// <param name="aplFilePath"> Full apl file aplFilePath to be worked on</param>
        /// <param name="faderNumber"> Future references to Apl items will be recognized as faders' item</param>
        /// <param name="itemNumber">Order in the item list</param>
        /// <param name="parentList">The actual fader list</param>
        internal AplItem(string aplFilePath, int faderNumber, int itemNumber, AplFaderPlayList parentList)
        {
            // faderNumber must be set before ItemNumber, because the ItemNumber setter builds the
            // section name from it.
            this.faderNumber = faderNumber;
            ItemNumber = itemNumber;
            this.parentList = parentList;
            this.aplFilePath = aplFilePath;
        }

        /// <summary>
        /// Retrieves or sets ID
        /// </summary>
        public int ID
        {
            // ID and FilePath throw NotFoundInAplException when their key is missing. All other
            // properties read a missing key as "0". A value that is not a number makes int.Parse
            // throw.
            get { return int.Parse(GetValue("gtId", true)); }
            set { SetValue("gtId", value.ToString()); }
        }

        /// <summary>
        /// Retrieves or sets the file path
        /// </summary>
        public string FilePath
        {
            get { return GetValue("gtFilePath", true); }
            set { SetValue("gtFilePath", value); }
        }

        /// <summary>
        /// Retrieves or sets the source of content
        /// </summary>
        public string Source
        {
            // A missing key returns the text "0", not null or an empty string.
            get { return GetValue("gtSrcFile"); }
            set { SetValue("gtSrcFile", value); }
        }

        /// <summary>
        /// Gets or sets the MarkIn
        /// </summary>
        public TimeSpan MarkIn
        {
            // Stored in tenths of a second and truncated. 12.34 s is written as 123 and read back
            // as 12.3 s. A missing key reads as zero.
            set { SetValue("gtMarkIn", ((int)(value.TotalSeconds * 10)).ToString()); }
            get { return TimeSpan.FromSeconds((double)(double.Parse(GetValue("gtMarkIn")) / 10)); }
        }

        /// <summary>
        /// Gets or sets Mark Out Time. Unit:s/10
        /// </summary>
        public TimeSpan MarkOut
        {
            // Uses the same tenths-of-a-second encoding as MarkIn.
            set { SetValue("gtMarkOut", ((int)(value.TotalSeconds * 10)).ToString()); }
            get { return TimeSpan.FromSeconds((double)(double.Parse(GetValue("gtMarkOut")) / 10)); }
        }

        /// <summary>
        /// Gets or sets Fader Close Action
        /// </summary>
        public FaderCloseActionInAPL FaderClose
        {
            // Stored as the enum's integer value, so a missing key reads as value 0.
            set { SetValue("gtStopAction", ((int)value).ToString()); }
            get { return (FaderCloseActionInAPL)int.Parse(GetValue("gtStopAction")); }
        }

        /// <summary>
        /// Decides whether item will insert a loop connection before making next automatic fading.
        /// </summary>
        public bool IsContinuous
        {
            // Written as "1" or "0". Any other stored text reads as false.
            set { SetValue("gtState", (value ? 1 : 0).ToString()); }
            get { return GetValue("gtState") == "1"; }
        }

        /// <summary>
        /// Gets or sets item status.
        /// </summary>
        public ItemStatus Status
        {
            set
            {
                // Reads the file first, so setting an unchanged status causes no write.
                if (Status != value)
                {
                    SetValue("gtStatus", ((int)value).ToString());
                }
            }
            get
            {
                return (ItemStatus)int.Parse(GetValue("gtStatus"));
            }
        }

        /// <summary>
        /// Gets Apl file aplFilePath in which item exists.
        /// </summary>
        public string AplFilePath
        {
            get { return aplFilePath; }
        }

        /// <summary>
        /// Sets a specific key's value in this item specific area.
        /// </summary>
        /// <param name="field">Key whose value will be changed</param>
        /// <param name="value">New value</param>
        private void SetValue(string field, string value)
        {
            AplHandler.WriteKeyValue(this.aplFilePath, this.sectionSpecifier, field, value);
        }

        /// <summary>
        /// Gets a specific key's value in this item specific area.
        /// </summary>
        /// <param name="field">Key whose value will be read.</param>
        /// <returns>A key's value</returns>
        private string GetValue(string field)
        {
            return GetValue(field, false);
        }

        /// <summary>
        /// Gets a specific key's value in this item specific area
        /// </summary>
        /// <param name="field">Key whose value will be read</param>
        /// <param name="throwExceptionOnNotFound">Whether an exception will be thrown if queried key was not found</param>
        /// <returns>A key's value</returns>
        private string GetValue(string field, bool throwExceptionOnNotFound)
        {
            // Null means the key is absent. An empty value is returned as an empty string.
            string value = AplHandler.GetKeyValue(this.aplFilePath, this.sectionSpecifier, field);
            if (value == null)
            {
                if (throwExceptionOnNotFound)
                {
                    throw new NotFoundInAplException(field);
                }
                else
                {
                    return "0";
                }
            }
            return value;
        }

        /// <summary>
        /// Clears this APL item's section from the file and shifts the others.
        /// </summary>
        internal void ClearFromFile()
        {
            // The own section is deleted first. The shift below renames every header with an index
            // at or above this item's, so a header still carrying this item's number would be
            // moved onto its lower neighbour.
            ClearWithoutShift();
            // Matches every [FaderN_k] header of the parent's current fader, ignoring case. The
            // underscore ends the fader number, so Fader1 does not match Fader10.
            System.Text.RegularExpressions.Regex regx = new System.Text.RegularExpressions.Regex(string.Format("\\[Fader{0}_(?<ItemIndex>\\d+)\\]", parentList.FaderIndex + 1), System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.ExplicitCapture | System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.Encoding encoding = AplHandler.FileEncoding(this.aplFilePath);
            string fileText = System.IO.File.ReadAllText(this.aplFilePath, encoding);
            // Headers after the removed item move down by one. Removing item 2 turns [Fader1_3]
            // into [Fader1_2] and [Fader1_4] into [Fader1_3]. Only the file text changes here, and
            // the ItemNumber of other instances is left as it is.
            fileText = regx.Replace(fileText,
                (System.Text.RegularExpressions.Match m) =>
                {
                    int itemIndex = int.Parse(m.Groups["ItemIndex"].Value);
                    if(itemIndex < this.itemNumber)
                    {
                        return m.Value;
                    }
                    else
                    {
                        return string.Format("[Fader{0}_{1}]", parentList.FaderIndex + 1, itemIndex - 1);
                    }
                }
                );
            System.IO.File.WriteAllText(this.aplFilePath, fileText, encoding);
        }

        /// <summary>
        /// Clears this file's section from the file without shifting. This should not be used unless you want to make empty field at the middle of APL list.
        /// This tends to break ordering of APL file.
        /// </summary>
        internal void ClearWithoutShift()
        {
            AplHandler.DeleteSection(this.aplFilePath, sectionSpecifier);
        }
    }

    /// <summary>
    /// Thrown when a key at the APL section was not found.
    /// </summary>
    public class NotFoundInAplException : System.ApplicationException
    {
        /// <summary>
        /// Simple constructor of exception.
        /// </summary>
        /// <param name="fieldName">Field of section that was not found</param>
        public NotFoundInAplException(string fieldName)
            : base("Field \"" + fieldName + "\" was not found in specified section of APL file")
        {
        }
     }

}
