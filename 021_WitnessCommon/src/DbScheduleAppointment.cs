using System;
using Syncfusion.Schedule;

namespace Witness.Common
{
    /// <summary>
    /// A program on a radio's schedule, with the format it is extracted in. DirtyChanging and
    /// DirtyChanged are raised around its change from clean to dirty.
    /// </summary>
    [Serializable]
    public class DbScheduleAppointment : ScheduleAppointment
    {
        [field: NonSerialized]
        public event EventHandler DirtyChanging;
        [field: NonSerialized]
        public event EventHandler DirtyChanged;

        public DbScheduleAppointment()
        {
            BitsPerSample = 16;
            SampleRate = 44100;
            ExportWav = true;
            Mp3Bitrate = 128;
        }

        public short BitsPerSample { get; set; }
        public int SampleRate { get; set; }
        public bool ExportWav { get; set; }
        public bool ExportMP3 { get; set; }
        public int Mp3Bitrate { get; set; }

        public override bool Dirty
        {
            get { return base.Dirty; }
            set
            {
                bool becomesDirty = value && !base.Dirty;
                if (becomesDirty && DirtyChanging != null)
                    DirtyChanging(this, EventArgs.Empty);
                base.Dirty = value;
                if (becomesDirty && DirtyChanged != null)
                    DirtyChanged(this, EventArgs.Empty);
            }
        }
    }
}
