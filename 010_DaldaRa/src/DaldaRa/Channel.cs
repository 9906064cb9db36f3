/*
 * Describes an audio endpoint by its direction and two descriptions, and each subclass adds its
 * own identity: a device GUID for DirectSound, left and right channel indices plus a driver name
 * for ASIO, and a device id for MME. Equality is layered. Equals(object) and == both route to the
 * virtual Equals(Channel). Each subclass override casts to its own type, calls the base direction
 * check, then compares its own fields. So a channel of one subclass shown here never equals a
 * channel of another.
 */
using System;

namespace DaldaRa
{
    [Serializable]
    public abstract class Channel
    {
        /// <summary>
        /// Direction and both descriptions are set only here and have private setters, so they stay
        /// fixed after construction.
        /// </summary>
        protected Channel(bool isInput, string description, string driverRelatedDesc)
        {
            this.IsInput     = isInput;
            this.Description = description;
            this.DriverRelatedDescription = driverRelatedDesc;
        }

        public bool   IsInput { get; private set; }
        public string Description { get; private set; }
        public string DriverRelatedDescription { get; private set; }
       
        /// <summary>
        /// Returns the driver-prefixed text, such as "Direct Sound:" plus the device description,
        /// or "ASIO: Left:In1 - Right:In2" for an ASIO input pair 0 and 1.
        /// </summary>
        public override string ToString()
        {
	        return this.DriverRelatedDescription;
        }

        public override bool Equals(object obj)
        {
	        // A non-Channel argument becomes null, which the virtual overload rejects.
	        Channel ch = obj as Channel;

	        return Equals(ch);
        }

        public virtual bool Equals(Channel ch)
        {
            // Subclass overrides call this after casting, so a null from a failed cast also ends
            // here as false; otherwise only the direction is compared.
            if (ch == null) return false;
            return (IsInput == ch.IsInput);
        }

        public static bool operator ==(Channel a, Channel b)
        {
            // Reference checks are used so this operator does not recurse into itself. Two nulls
            // are equal, one null is not, and otherwise the virtual Equals(Channel) decides.
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null)) return true;
            if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null)) return false;
            return a.Equals(b);
        }
        
        public static bool operator !=(Channel a, Channel b)
        {
            return !(a == b);
        }
    }

    [Serializable]
    public class DirectSoundChannel : Channel
    {
        internal DirectSoundChannel (Guid device, bool isInput, string description)
            :base (isInput, description, "Direct Sound:" + description)
        {
                DeviceGuid = device;
        }

        public Guid DeviceGuid { get; private set; }

        public override bool Equals(Channel ch)
        {
            // A channel of another subclass casts to null, and the typed overload then returns
            // false through the base null check.
            DirectSoundChannel dsCh = ch as DirectSoundChannel;

            return Equals(dsCh);
        }

        public bool Equals(DirectSoundChannel dCh)
        {
            if (!base.Equals(dCh))
                return false;

            return dCh.DeviceGuid.Equals(this.DeviceGuid);
        }
    }

    [Serializable]
    public class AsioChannel : Channel
    {
        private string driverName;

        /// <summary>
        /// Indices are shown plus one: left 0, right 1 and isInput true give "Left:In1 -
        /// Right:In2".
        /// </summary>
        public AsioChannel(string driverName, int leftChannel, int rightChannel, bool isInput)
            :base(isInput, string.Format("Left:{2}{0} - Right:{2}{1}",leftChannel+1, rightChannel+1, isInput? "In" : "Out"),
                string.Format("ASIO: Left:{2}{0} - Right:{2}{1}",leftChannel+1, rightChannel+1, isInput? "In" : "Out"))
        {
            LeftChannel = leftChannel;
            RightChannel = rightChannel;
            this.driverName = driverName;
        }

        /// <summary>
        /// Uses an empty driver name, so the channel equals only same-pair channels whose name is
        /// also empty.
        /// </summary>
        public AsioChannel(int leftChannel, int rightChannel, bool isInput) : this("", leftChannel, rightChannel, isInput)
        { }

        public int LeftChannel {get;private set;}
        public int RightChannel { get; private set; }

        /// <summary>
        /// Provide a means to avoid different Asio Driver having identical channel settings.
        /// It could be set to any safe string.
        /// </summary>
        public string DriverName
        {
            get { return this.driverName; }
            set { this.driverName = value; }
        }

        public override bool Equals(Channel ch)
        {
            AsioChannel aCh = ch as AsioChannel;

            return Equals (aCh);
        }

        /// <summary>
        /// The driver name is compared by string value, so identical channel pairs on different
        /// drivers stay distinct.
        /// </summary>
        public bool Equals(AsioChannel aCh)
        {
            if (!base.Equals(aCh))
                return false;

            return  aCh.LeftChannel  == this.LeftChannel &&
                    aCh.RightChannel == this.RightChannel &&
                    aCh.driverName == this.driverName;
        }
    }

    [Serializable]
    public class WMChannel : Channel
    {
        internal WMChannel(int deviceId, bool isInput, string description)
            :base (isInput, description, "MME:" + description)
        {
            DeviceID = deviceId;
        }
              
        public int DeviceID { get; private set; }

        public override bool Equals(Channel ch)
        {
            WMChannel dsCh = ch as WMChannel;

            return Equals(dsCh);
        }

        public bool Equals(WMChannel dCh)
        {
            if (!base.Equals(dCh))
                return false;

            return (dCh.DeviceID == this.DeviceID);
        }
    }
}
