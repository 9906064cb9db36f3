using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;

namespace ZenvoLix
{
    /// <summary>
    /// A serial port frame that is responsible for communicating port packets.
    /// </summary>
    public class SerialFrame
    {
        /// <summary>
        /// A serial port frame that is responsible for communicating port packets.
        /// </summary>
        public SerialFrame()
        {

        }

        /// <summary>
        /// The list of Frame Fields. Every frame contains one or more fields.
        /// </summary>
        public SerialFrameFieldCollection Fields
        {
            get { return fields; }
        }

        SerialFrameFieldCollection fields = new SerialFrameFieldCollection();

        bool isRecievedFrame;
        /// <summary>
        /// If true, the frame is treated as a container for an already recieved frame; hence, Response property will be empty, SetResponse method cannot be called and the frame can only be validated.
        /// <para>The IsRecievedFrame property is always true for recieved frames.</para>
        /// </summary>
        public bool IsRecievedFrame
        {
            get { return isRecievedFrame; }
            internal set { isRecievedFrame = value; }
        }

        object tag;
        /// <summary>
        /// Gets or sets a user-defined object to be used later for any purpose.
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        bool waitForResponse;
        /// <summary>
        /// Specifies whether the port manager sending this Frame should wait for a response or not.
        /// </summary>
        public bool WaitForResponse
        {
            get { return waitForResponse; }
            set { waitForResponse = value; }
        }



        SerialFrame response;
        /// <summary>
        /// The response of the frame, which is a parallel frame that will be populated with the response of the recieving port, incase the port manager waited for a command.
        /// </summary>
        public SerialFrame Response
        {
            get
            {
                // Created on first access and marked as received, so reading Response never gives
                // null.
                if (response == null)
                {
                    response = new SerialFrame();
                    response.IsRecievedFrame = true;
                }
                return response;
            }
            protected set { response = value; }
        }


        string lastErrorMessage;
        /// <summary>
        /// Gets the last error that this frame has accured.
        /// This error can come from an invalid response while waiting, internal error while parsing the response for a Response frame,
        /// or a timeout while waiting for a response. According to these causes, the value may be one of :
        /// <para>Error while parsing response of frame: ..., response is: ...</para>
        /// <para>Timeout</para>
        /// </summary>
        public string LastErrorMessage
        {
            get { return lastErrorMessage; }
            protected set { lastErrorMessage = value; }
        }

        internal ResponseStatus lastResponseStatus;
        /// <summary>
        /// <para>Last state of the frame, after trying to send. </para>
        /// <para>Waiting for an invalid response, or an internal error while parsing will result in Status = Error</para>
        /// <para>Waiting for a valid response will result in Status = Ok</para>
        /// <para>Waiting for a response without recieving it in time period, or timeout event raising on the Port Manager sending this frame will result in Status = Timeout</para>
        /// </summary>
        public ResponseStatus RecievedFrameStatus
        {
            get { return lastResponseStatus; }
        }


        /// <summary>
        /// Length of the Frame. This is the sum of the lengths of all Fields, excluding the Start and End Characters.
        /// </summary>
        public int Length
        {
            // Adds the declared field lengths, not the current value lengths, so a field holding a
            // shorter value still counts its full length.
            get
            {
                int result = 0;
                foreach (SerialFrameField field in fields)
                {
                    result += field.Length;
                }
                return result;
            }
        }

        bool isOptimized;


        /// <summary>
        /// Determined whether the value byte array of this frame is populated on a change of a field or calculated each time the byte array is requested.
        /// Setting this to true will result in all fields being locked and not editable by public users.
        /// </summary>
        public bool IsOptimized
        {
            get { return isOptimized; }
            // Locks the fields before the cached value is built; after this, the cache is rebuilt
            // only by EndEdit, so outside an edit the bytes reflect the fields at that point.
            set
            {
                fields.IsOptimized = value;
                isOptimized = value;
                if (value == true)
                {
                    PopulateValue();
                }
            }
        }

        /// <summary>
        /// Begins the editing of the Frame. After this call, changes are enabled on the frame and its fields.
        /// </summary>
        public void BeginEdit()
        {
            fields.BeginEdit();

        }

        /// <summary>
        /// Ends editing the frame, back to default state of the instance.
        /// </summary>
        public void EndEdit()
        {
            // The cache is rebuilt while editing is still enabled, then the fields are locked
            // again.
            PopulateValue();
            fields.EndEdit();
        }



        /// <summary>
        /// Gets the string value of the frame, which is all of the fields concanated with no spaces.
        /// </summary>
        /// <returns>A string representing the frame.</returns>
        public override string ToString()
        {
            return GetStringValue();
        }

        /// <summary>
        /// Gets the byte array for this frame, which does NOT include the Start and End characters.
        /// </summary>
        /// <returns>The byte array of the frame.</returns>
        public byte[] ToByteArray()
        {
            // Without optimization the bytes are rebuilt on every call, so each call returns a new
            // array.
            if (!isOptimized)
            {
                PopulateValue();
            }
            return byteValue;

        }

        /// <summary>
        /// Gets the byte array for this frame, which includes room for BOTH the Start and End characters.
        /// </summary>
        /// <returns>The byte array of the frame.</returns>
        public byte[] ToFramedByteArray()
        {
            if (!isOptimized)
            {
                PopulateValue();
            }
            return framedByteValue;

        }

        /// <summary>
        /// Joins the field values in order and builds both arrays from it. Each char is cut to one
        /// byte. The framed array is two bytes longer, with index 0 and the last index left zero
        /// for the start and end bytes. For example, values "A" and "01" give "A01", a 3-byte array
        /// and a 5-byte framed array. A field whose value was never set adds nothing, so the frame
        /// is then shorter than Length.
        /// </summary>
        private void PopulateValue()
        {
            StringBuilder resultBuilder = new StringBuilder();
            foreach (SerialFrameField field in fields)
            {
                resultBuilder.Append(field.ToString());
            }
            value = resultBuilder.ToString();
            byteValue = new byte[value.Length];
            framedByteValue = new byte[value.Length + 2];
            for (int i = 0; i < byteValue.Length; i++)
            {
                framedByteValue[i + 1] = byteValue[i] = (byte)value[i];
            }
        }

        string value;
        byte[] byteValue;
        byte[] framedByteValue;

        internal string GetStringValue()
        {
            if (!isOptimized)
            {
                PopulateValue();
            }
            return value;
        }

        /// <summary>
        /// Records the outcome of a send. For Ok the raw text is parsed into Response, and the
        /// result of that parse replaces the passed state, so an Ok call can still return Error.
        /// </summary>
        internal ResponseStatus SetResponse(ResponseStatus state, string rawResponse)
        {
            switch (state)
            {
                case ResponseStatus.Timeout:
                    {
                        LastErrorMessage = "Timeout";
                        break;
                    }

                case ResponseStatus.Error:
                    {
                        lastErrorMessage = rawResponse;
                        break;
                    }
                case ResponseStatus.Ok:
                    {
                        try
                        {
                            state = Response.SetFrameValue(rawResponse);

                        }
                        catch (Exception ex)
                        {
                            LastErrorMessage = "Internal error while trying to parse result:" + ex.Message;
                            state = ResponseStatus.Error;
                        }
                        break;
                    }
            }
            lastResponseStatus = state;
            return lastResponseStatus;
        }

        /// <summary>
        /// Splits value into pieces of the given lengths and writes them into the fields in order.
        /// Returns false, leaving the fields unchanged, when the lengths don't add up to the text's
        /// length.
        /// </summary>
        private bool EvaluateByStringSequence(string value, uint[] sequence)
        {
            string[] str = SplitByStencil(value, sequence);
            if (str == null)
            {
                return false;
            }


            for (int i = 0; i < fields.Count; i++)
            {
                fields[i].Value = str[i];
            }
            return true;
        }
        /// <summary>
        /// Sets the value to this frame, as a response from port manager. This is internal and hence not accessable from other classes.
        /// </summary>
        /// <param name="value">The received text to split into the fields.</param>
        /// <returns>Ok if the value fits the fields, otherwise Error.</returns>
        internal virtual ResponseStatus SetFrameValue(string value)
        {
            try
            {
                // A reply must be exactly the sum of the field lengths; for fields 2 and 4 long
                // the reply must be 6 characters.
                if (!EvaluateByStringSequence(value, fields.GetLengthArray()))
                {
                    this.lastErrorMessage = "Invalid Length of Response to frame:" + this.ToString() + ", response is:" + value;
                    return ResponseStatus.Error;
                }
                return ResponseStatus.Ok;
            }
            catch (Exception ex)
            {
                // Also catches the field setter throwing when the frame is optimized and not being
                // edited.
                this.lastErrorMessage = "Error while parsing response of frame:" + this.ToString() + ", response is:" + value + "\r\n" + ex.Message;
                return ResponseStatus.Error;
            }

        }

        /// <summary>
        /// Splits a string according to length.
        /// </summary>
        /// <param name="sString">The string to work on.</param>
        /// <param name="stencil">The stencil, which includes lengths of all the sub-strings to split.</param>
        /// <returns>The sub-strings, or null if the lengths don't add up to the string's length.</returns>
        protected string[] SplitByStencil(string sString, params uint[] stencil)
        {
            int c = 0;
            List<string> result = new List<string>();
            foreach (uint i in stencil)
            {
                int val = (int)i;
                c += val;
            }
            // The text must fill the lengths exactly; a shorter or longer text returns null and
            // nothing is split. An empty stencil fits only an empty string.
            if (c != sString.Length)
                return null;
            c = 0;
            foreach (uint i in stencil)
            {
                int val = (int)i;
                result.Add(sString.Substring(c, val));
                c += val;
            }
            return result.ToArray();
        }
    }


    /// <summary>
    /// Represents a field on a SerialFrame
    /// <para>Each field is a region of the SerialFrame as a number of chars, which are the default pattern of communication.</para>
    /// </summary>
    /// 
    public class SerialFrameField
    {
        /// <summary>
        /// Represents a field on a SerialFrame
        /// <para>Each field is a region of the SerialFrame as a number of chars, which are the default pattern of communication.</para>
        /// </summary>
        /// <param name="length">The initial length of the field.</param>
        public SerialFrameField(int length)
        {
            if (!ValidateLength(length))
            {
                throw new ArgumentException("Invalid length");
            }
            this.length = length;
        }

        /// <summary>
        /// Zero and negative lengths are refused.
        /// </summary>
        private bool ValidateLength(int len)
        {
            return len >= 1;
        }

        int length;

        /// <summary>
        /// Gets or sets the Length of the SerialFrameField.
        /// </summary>
        public int Length
        {
            get { return length; }
            set
            {
                // Field changes are refused only while the owning frame is optimized and not being
                // edited.
                if (isOptimized && !isEditing)
                    throw new InvalidOperationException("Frame is not in Edit mode.");
                if (!ValidateLength(value))
                {
                    throw new ArgumentException("Invalid length");
                }
                length = value;
            }
        }

        /// <summary>
        /// Gets whether the value of the field is a hexadecimal number.
        /// </summary>
        public virtual bool IsValueInteger
        {
            get { return reg.IsMatch(value); }
        }

        string value;
        /// <summary>
        /// Gets or sets the text value of the field.
        /// </summary>
        public string Value
        {
            get { return value; }
            set
            {
                if (isOptimized && !isEditing)
                    throw new InvalidOperationException("Frame is not in Edit mode.");
                // A value may be shorter than Length but not longer; an empty value passes, and
                // null throws NullReferenceException.
                if (value.Length > length)
                {
                    throw new InvalidOperationException("Invalid length of for value");
                }
                this.value = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the field as a hexadecimal number.
        /// </summary>
        public virtual int IntegerValue
        {
            // Parsed as hexadecimal, so "1F" gives 31; a value that isn't hex, or is null, throws.
            get { return Convert.ToInt32(value, 16); }
            set
            {
                if (isOptimized && !isEditing)
                    throw new InvalidOperationException("Frame is not in Edit mode.");
                // Written as uppercase hex padded with zeros to the field length, e.g. 31 in a
                // 4-long field gives "001F". A negative number takes all eight hex digits, such as
                // "FFFFFFFF", and fails a shorter field.
                string str = ToStandardNumber(value, length);
                if (str.Length > length)
                {
                    throw new ArgumentException("Value doesn't fit in length");
                }
                this.value = str;
            }
        }

        protected string ToStandardNumber(int number, int byteCount)
        {
            string str = Convert.ToString(number, 16).ToUpper();
            return str.PadLeft(byteCount, '0');
        }

        /// <summary>
        /// Gets the text representation of this field,which is the same as the SerialFrameField.Value property.
        /// </summary>
        /// <returns>The text representation of this field.</returns>
        public override string ToString()
        {
            return value;
        }

        /// <summary>
        /// Case-insensitive and anchored at both ends, so the whole value must be hex digits; an
        /// empty value does not match.
        /// </summary>
        static Regex reg = new Regex("^[0-9a-f]+$", RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Compiled);

        bool isEditing;
        internal bool isOptimized;

        internal void BeginEdit()
        {
            isEditing = true;
        }

        internal void EndEdit()
        {
            isEditing = false;
        }
    }



    /// <summary>
    /// A collection for SerialFrameFields.
    /// </summary>
    public class SerialFrameFieldCollection : IEnumerable<SerialFrameField>
    {

        /// <summary>
        /// Kept in step with names: every change updates both lists at the same index, so a field's
        /// name sits at the same position as the field.
        /// </summary>
        List<SerialFrameField> list = new List<SerialFrameField>();
        List<string> names = new List<string>();

        internal SerialFrameFieldCollection()
        {
        }
        /// <summary>
        /// Gets the start index of a field inside the frame, to be used for display or other purposes.
        /// </summary>
        /// <param name="fieldIndex">Index of the field whose start character is requested.</param>
        /// <returns>Start position of the field in frame.</returns>
        public int GetFieldStartIndexInFrame(int fieldIndex)
        {
            // Only the upper bound is checked; a negative index returns 0.
            if (fieldIndex > list.Count - 1)
                throw new IndexOutOfRangeException();

            var result = 0;
            for (int i = 0; i < fieldIndex; i++)
            {
                result += list[i].Length;
            }
            return result;
        }

        /// <summary>
        /// Gets the start index of a field inside the frame, to be used for display or other purposes.
        /// </summary>
        /// <param name="fieldName">Name of the field whose start character is requested.</param>
        /// <returns>Start position of the field in frame.</returns>
        public int GetFieldStartIndexInFrame(string fieldName)
        {
            var val = names.IndexOf(fieldName);
            if (val != -1)
            {
                return GetFieldStartIndexInFrame(val);
            }
            throw new KeyNotFoundException();
        }
        /// <summary>
        /// Gets the start index of a field inside the frame, to be used for display or other purposes.
        /// </summary>
        /// <param name="field">Field whose start character is requested.</param>
        /// <returns>Start position of the field in frame.</returns>
        public int GetFieldStartIndexInFrame(SerialFrameField field)
        {
            var val = list.IndexOf(field);
            if (val != -1)
            {
                return GetFieldStartIndexInFrame(val);
            }
            throw new KeyNotFoundException("Frame Not Found");
        }

        /// <summary>
        /// Determines whether the collection has a field by the specified name.
        /// </summary>
        /// <param name="name">The name of the field.</param>
        /// <returns>True if a field by that name exists.</returns>
        public bool HasFieldName(string name)
        {
            return names.Contains(name);
        }

        bool isEditing;
        bool isOptimized;

        /// <summary>
        /// Pushed into every current field. Fields added later keep their own flag, so they are not
        /// locked until this is set again.
        /// </summary>
        internal bool IsOptimized
        {
            get
            {
                return isOptimized;
            }
            set
            {
                isOptimized = value;
                foreach (SerialFrameField item in list)
                {
                    item.isOptimized = value;
                }

            }
        }

        internal void BeginEdit()
        {
            foreach (SerialFrameField item in list)
            {
                item.BeginEdit();
            }

            isEditing = true;
        }

        internal void EndEdit()
        {
            foreach (SerialFrameField item in list)
            {
                item.EndEdit();
            }
            isEditing = false;
        }

        public int IndexOf(SerialFrameField item)
        {
            return list.IndexOf(item);
        }

        public void Insert(int index, SerialFrameField item, string name)
        {
            if (isOptimized && !isEditing)
                throw new InvalidOperationException("Frame is not in Edit mode.");
            // Names must be unique on Insert; Add does not check, and when names repeat, name
            // lookup finds the first one.
            if (HasFieldName(name))
                throw new ArgumentException("Name already exists");
            list.Insert(index, item);
            names.Insert(index, name);
        }

        public void RemoveAt(int index)
        {
            if (isOptimized && !isEditing)
                throw new InvalidOperationException("Frame is not in Edit mode.");
            list.RemoveAt(index);
            names.RemoveAt(index);
        }

        public SerialFrameField this[int index]
        {
            get
            {
                return list[index];
            }
            set
            {
                if (isOptimized && !isEditing)
                    throw new InvalidOperationException("Frame is not in Edit mode.");
                // Replaces the field but keeps the name at that index.
                list[index] = value;
            }
        }

        public SerialFrameField this[string fieldName]
        {
            get
            {
                var val = names.IndexOf(fieldName);
                if (val != -1)
                {
                    return list[val];
                }
                throw new KeyNotFoundException("ّFrame does not have specified frame field.");
            }
            set
            {
                if (isOptimized && !isEditing)
                    throw new InvalidOperationException("Frame is not in Edit mode.");
                var val = names.IndexOf(fieldName);
                if (val != -1)
                {
                    list[val] = value;
                    return;
                }
                throw new KeyNotFoundException("ّFrame does not have specified frame field.");
            }
        }

        public void Add(SerialFrameField item, string name)
        {
            if (isOptimized && !isEditing)
                throw new InvalidOperationException("Frame is not in Edit mode.");
            list.Add(item);
            names.Add(name);
        }

        public void Clear()
        {
            if (isOptimized && !isEditing)
                throw new InvalidOperationException("Frame is not in Edit mode.");
            list.Clear();
            names.Clear();
        }

        public bool Contains(SerialFrameField item)
        {
            return list.Contains(item);
        }

        public void CopyTo(SerialFrameField[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(SerialFrameField item)
        {
            if (isOptimized && !isEditing)
                throw new InvalidOperationException("Frame is not in Edit mode.");
            int index = list.IndexOf(item);
            if (index == -1)
                return false;
            list.RemoveAt(index);
            names.RemoveAt(index);
            return true;
        }

        public IEnumerator<SerialFrameField> GetEnumerator()
        {
            return list.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            IEnumerable<SerialFrameField> list = this.list;
            return list.GetEnumerator();
        }

        /// <summary>
        /// Field lengths in field order, used to split a received reply into the fields.
        /// </summary>
        internal uint[] GetLengthArray()
        {
            uint[] result = new uint[list.Count];
            for (int i = 0; i < Count; i++)
            {

                result[i] = (uint)list[i].Length;
            }
            return result;
        }
    }
}
