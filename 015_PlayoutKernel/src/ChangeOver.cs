/*
 * Keeps a serial changeover link alive and decides whether this playout system or its partner owns
 * the output. ReInitializeChangeover opens a PortManager and waits for a first response. A signal
 * thread then writes a one-byte heartbeat about every 5 ms. The port's frame event fills a shared
 * response frame whose Tag holds the time of the last good frame. A check thread compares that
 * time with the timeout every half timeout and sets IsCorrupt. Both threads loop only while the
 * changeover is initialized and enabled, so clearing either flag lets them end on their own.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using ZenvoLix;
using System.Threading;

namespace Playout.Kernel
{
    public static class ChangeOver
    {
        /// <summary>
        /// Null means no verdict yet; IsCorrupt and IsOutputOnMe both read null as corrupt.
        /// </summary>
        static bool? isCorrupt = null;
        static bool remoteSystemAvailable = false;
        /// <summary>
        /// Timeout in ms, used twice: for the initial wait for a first response, and for how old
        /// the last good frame may be before the link counts as corrupt. The check thread polls at
        /// half of it, 500 ms for 1000.
        /// </summary>
        static int timeOut = 1000;
        /// <summary>
        /// Until this moment passes, RemoteSystemAvailable reads true and ignores changes;
        /// AcceptRemoteSystemAbsence moves it forward.
        /// </summary>
        static DateTime acceptRemoteDueTime = DateTime.Now;

        static PortManager portMan;
        /// <summary>
        /// Shared by the frame handler and the check thread; its Tag holds the DateTime of the last
        /// correct frame, or null after a faulty one.
        /// </summary>
        static SerialFrame responseFrame;
        static bool isInitialized = false;

        static SystemType systemType;

        static Thread signalThread;
        static Thread corrupnessCheckThread;

        static bool isOutputOnMe;
        /// <summary>
        /// Previous output owner, kept so the frame handler can tell whether ownership changed.
        /// </summary>
        static bool oldIsOutputOnMe;

        /// <summary>
        /// -1 means no pause is pending; it is written by callers and read and reset on the signal
        /// thread.
        /// </summary>
        static volatile int signalingPauseDuration = -1;

        static bool isEnabled = true;

        /// <summary>
        /// enables or disables the functionality  of the changeover
        /// </summary>
        public static bool Enabled
        {
            get 
            {
                return ChangeOver.isEnabled; 
            }
            set 
            {
                // Repeated assignments of the same value do nothing.
                if (isEnabled == value)
                    return;

                ChangeOver.isEnabled = value;
                // Only turning on needs work here, since both loops test isEnabled and stop by
                // themselves when it goes false. A thread found not Running is replaced by a new
                // one, because a finished Thread object cannot be started again.
                if (value && isInitialized)
                {
                    if (signalThread.ThreadState != ThreadState.Running)
                    {
                        CreateSignalThread();
                        signalThread.Start(portMan);
                    }

                    if (corrupnessCheckThread.ThreadState != ThreadState.Running)
                    {
                        CreateCorruptnessCheckThread();
                        // The thread should exit when either (not initialized or not enabled)
                        corrupnessCheckThread.Start();
                    }
                }
            }
        }

        internal static bool IsInitialized { get { return isInitialized; } }

        /// <summary>
        /// Gets if the changeover is disconnected or corrupt
        /// </summary>
        public static bool IsCorrupt 
        {
            get
            {
                return isCorrupt ?? true;
            }
            private set 
            {
                // Fires the event only on a real change; the first assignment after null always
                // fires.
                if (isCorrupt.HasValue && isCorrupt.Value == value)
                    return;
                
                isCorrupt = value;
                if (IsCorruptChanged != null)
                    IsCorruptChanged();
            }
        }

        internal static bool RemoteSystemAvailable
        { 
            get 
            {
                // Inside the accepted absence window the remote system is reported present
                // whatever was last received.
                if (!HasRemoteSystemAbsenceExpired())
                    return true;
                return remoteSystemAvailable; 
            }
            private set 
            {
                // Changes are dropped while the window is open, so a status ending in 0 received
                // then leaves the stored value as it was.
                if (value == remoteSystemAvailable || !HasRemoteSystemAbsenceExpired())
                    return;

                remoteSystemAvailable = value;
                SyncKernel.Trace.Verbose("Changeover:RemotesystemAvailable:{0}", value);
                if (RemoteSystemStatusChanged != null)
                    RemoteSystemStatusChanged();
            }
        }

        public static bool IsOutputOnMe
        {
            // returns if the ouput channel is set on this system 
            // it returns always true if the changeover is corrupt or if remote system is not available

            get
            {
                // Reads the raw remoteSystemAvailable field rather than the property, so the
                // absence window does not affect this result.
                if ((isCorrupt ?? true) || !remoteSystemAvailable)
                    return true;
                return ChangeOver.isOutputOnMe; 
            }
        }

        public static int GetPortNumber()
        {
            // Returns -1 until a port manager exists.
            if (portMan == null) return -1;
            return portMan.PortNumber;
        }
        // Initialization

        internal static bool ReInitializeChangeover(SerialPort basePort)
        {
            if (isInitialized)
            {
                // Clearing isInitialized first makes the old signal and check threads leave their
                // loops. Detaching the handler stops frames from the old port touching
                // responseFrame while that port closes on a pool thread.
                isInitialized = false;
                SyncKernel.Trace.Information("Stopping Change over for reinitialization");
                portMan.FrameRecieved -= new FrameRecievedHandler(portMan_FrameRecieved);
                ThreadPool.QueueUserWorkItem(new WaitCallback(pm => ((PortManager)pm).ClosePort(true)), portMan);
                SyncKernel.Trace.Information("Reinitializing Changeover for port:{0}...", basePort.PortName);
            }
            else
            {
                SyncKernel.Trace.Information("Initializing Changeover...");
            }

            portMan = new PortManager();
            // On failure isInitialized stays false, no threads start, IsCorrupt becomes true and
            // false is returned.
            if (!portMan.InitializePort(basePort))
            {
                IsCorrupt = true;
                SyncKernel.Trace.Critical("Changeover Reinitialization Failed. Could not initialize port manager on port:{0}", basePort.PortName);
                return false;
            }

            responseFrame = CreateResponseFrame();
            isInitialized = true;

            CreateCorruptnessCheckThread();
            CreateSignalThread();
            if (isEnabled)
            {
                // The thread will exits if either (not initialized or not enabled)
                corrupnessCheckThread.Start();
                SyncKernel.Trace.Verbose("Changeover Corruptness check thread started.");

                signalThread.Start(portMan);
                SyncKernel.Trace.Verbose("Changeover Signal Thread started.");
            }

            systemType = Settings.CurrentSetting.Type;

            // wait for some time for the system to inilialize
            int waited = 0;
            // Cleared so the wait below succeeds only on a frame received after the handler is
            // attached.
            responseFrame.Tag = null;

            Thread.Sleep(20);
            SyncKernel.Trace.Information("Waiting for Changeover to respond.");

            // systemType is already set at this point, so every frame the handler interprets sees
            // the right role.
            portMan.FrameRecieved += new FrameRecievedHandler(portMan_FrameRecieved);

            // Polls every 5 ms. The counter adds 5 before each test, so with timeOut 1000 it gives
            // up on the 200th pass, after 199 sleeps. A frame arriving first marks the link
            // healthy.
            while (isEnabled)
            {
                waited += 5;
                if (waited >= timeOut)
                {
                    SyncKernel.Trace.Warning("Changeover didn't respond in a timely manner.timeout is:{0}", timeOut);
                    IsCorrupt = true;
                    break;
                }

                if (responseFrame.Tag != null)
                {
                    SyncKernel.Trace.Verbose("changeover responded after:{0}ms", waited);
                    IsCorrupt = false;
                    break;
                }
                Thread.Sleep(5);
            }

            // A disabled changeover skips or leaves the wait and is reported as not corrupt.
            if (!isEnabled)
                IsCorrupt = false;

            // The placeholders are numbered out of order: {2} is the enabled flag, {0} the output
            // owner, {1} the port name.
            SyncKernel.Trace.Information(string.Format("Changeover Initialization Result:Enabled:{2} ,isOutputOnMe:{0} , On port:{1}", isOutputOnMe.ToString(), portMan.BasePort.PortName, isEnabled));
            return true;
        }

        //Threads
        #region threads
        
        static void CreateSignalThread()
        {
            signalThread = new Thread(SignalCallback);
            signalThread.IsBackground = true;
            signalThread.Priority = ThreadPriority.Highest;
            signalThread.Name = "SignalThread";
        }

        static void CreateCorruptnessCheckThread()
        {
            corrupnessCheckThread = new Thread(CorruptnessCheckCallback);
            corrupnessCheckThread.IsBackground = true;
            corrupnessCheckThread.Name = "CorruptnessCheckThread";
        }
        #endregion

        internal static void AcceptRemoteSystemAbsence(int p)
        {
            SyncKernel.Trace.Verbose("Accepting Remote system absence for:{0}", p);
            // For example, p = 3000 keeps RemoteSystemAvailable true for the next three seconds.
            acceptRemoteDueTime = DateTime.Now.AddMilliseconds(p);
        }

        internal static void PauseSignaling(int duration)
        {
            // The signal thread picks this up once, sleeps that long before its next byte, then
            // resets it to -1.
            signalingPauseDuration = duration;
        }

        static bool HasRemoteSystemAbsenceExpired()
        {
            return (DateTime.Now > acceptRemoteDueTime);
        }

        static void SignalCallback(object obj)
        {
            PortManager pm = (PortManager)obj;
            // The heartbeat is this single byte, written again on every pass.
            byte[] b = new byte[] { 15 };
            try
            {
                do
                {
                    if (signalingPauseDuration != -1)
                    {
                        SyncKernel.Trace.Information("Pausing signaling for:{0}ms", signalingPauseDuration);
                        Thread.Sleep(signalingPauseDuration);
                        signalingPauseDuration = -1;
                    }

                    try
                    {
                        // A failed write ends the loop, and the finally block then logs an
                        // abnormal exit if the changeover is still initialized and enabled.
                        pm.BasePort.Write(b, 0, 1);
                    }
                    catch { break; }

                    // sleeps for 5 ms 
                    Thread.Sleep(5);
                }
                while (pm.BasePort.IsOpen && isInitialized && isEnabled);
            }
            finally
            {
                // Separates a requested stop, where a flag was cleared, from an exit caused by the
                // port closing or a write failing.
                if (isInitialized && isEnabled)
                    SyncKernel.Trace.Critical("Signal Thread Exited abnormally.");
                else
                    SyncKernel.Trace.Verbose("Signal Thread Exited normally.");
            }
        }

        static void CorruptnessCheckCallback()
        {
            try
            {
                do
                {
                    Thread.Sleep(timeOut / 2); // sleeps half the timeout time 

                    // Read once, since a faulty frame may clear it on the serial thread meanwhile.
                    object tag = responseFrame.Tag;
                    if (tag == null)
                    {
                        IsCorrupt = true;
                    }
                    else
                    {
                        // For example, with timeOut 1000, a last frame 600 ms ago leaves the link
                        // healthy and one 1200 ms ago marks it corrupt.
                        double df = DateTime.Now.Subtract((DateTime)tag).TotalMilliseconds; // time passed from the last response
                        IsCorrupt = df > timeOut;
                    }

                    // Raise the output channel changed ofly if it was changed 
                    if (raiseOuputChangedEvent && OutputChannelChanged != null)
                        OutputChannelChanged();
                }
                while (isInitialized && isEnabled);
            }
            finally
            {
                if (isInitialized && isEnabled)
                    SyncKernel.Trace.Critical("Changeover Corruptness Check Thread Exited abnormally.");
                else
                    SyncKernel.Trace.Verbose("Changeover Corruptness Check Thread Exited normally.");
            }
        }

        #region private functions

        /// <summary>
        /// Lays out the three named fields, each of size 2, that FillResponseFrame fills and the
        /// handler reads by name.
        /// </summary>
        private static SerialFrame CreateResponseFrame()
        {
            SerialFrame frame = new SerialFrame();
            SerialFrameField f;

            f = new SerialFrameField(2);
            // status code shows what is the state of the current system and what state the remote system is
            // 1st digit : me
            //           0 - disabled
            //           1 - slave
            //           2 - master
            // 2nd digit : remote
            //           0 - disabled
            //           1 - slave
            //           2 - master  only one can be this (it's the case we have an unintended crash)
            //           3 - health check
            frame.Fields.Add(f, "Status");

            f = new SerialFrameField(2);
            frame.Fields.Add(f, "SN");

            f = new SerialFrameField(2);
            frame.Fields.Add(f, "Checksum");

            return frame;
        }


        static void portMan_FrameRecieved(object sender, FrameRecievedEventArgs e)
        {
            e.FillResponseFrame(ref responseFrame);

            // On a bad frame the Tag is cleared so the check thread also sees corruption, and
            // output is forced onto this system.
            if (responseFrame.RecievedFrameStatus != ResponseStatus.Correct)
            {
                responseFrame.Tag = null;

                IsCorrupt = true;
                oldIsOutputOnMe = isOutputOnMe;
                isOutputOnMe = true;
            }
            else
            {
                // The time at which the last response was recieved
                // NOTE: on a faulty frame, it's value is null
                responseFrame.Tag = DateTime.Now;

                int iResp = responseFrame.Fields["Status"].IntegerValue;
                // Status is two hex digits: the last is the remote state, e.g. Status 21 gives 1;
                // digits 4 to F leave the current availability unchanged. The first tells which
                // machine has the output.
                switch (iResp % 16)
                {
                    case 0: RemoteSystemAvailable = false;
                        break;
                    // A remote slave counts as a partner only when this machine is the master, and
                    // case 2 is the mirror of this.
                    case 1: RemoteSystemAvailable = systemType == SystemType.Master;
                        break;
                    case 2: RemoteSystemAvailable = systemType == SystemType.Slave;
                        break;
                    case 3: RemoteSystemAvailable = true;
                        break;
                    default:
                        break;
                }

                // The high digit names the owner: for example, with Status 0x21 a master gets 2,
                // not 1, so the output is not on it, while a slave gets true.
                oldIsOutputOnMe = isOutputOnMe;
                if (systemType == SystemType.Master)
                    isOutputOnMe = (iResp / 16 == 1);
                else
                    isOutputOnMe = (iResp / 16 == 2);
            }

            // Recomputed on every frame, so a later frame with no change clears the flag and the
            // check thread stops raising the event.
            raiseOuputChangedEvent = oldIsOutputOnMe == isOutputOnMe ? false : true;
        }

        #endregion

        #region events
        /// <summary>
        /// These events are raised on whichever thread changes the value: the check thread, the
        /// port's frame thread or the initializing caller.
        /// </summary>
        public static event MethodInvoker IsCorruptChanged;

        internal static event MethodInvoker RemoteSystemStatusChanged;

        public static event MethodInvoker OutputChannelChanged;

        /// <summary>
        /// Written by the frame handler and read by the check thread.
        /// </summary>
        static volatile bool raiseOuputChangedEvent = false;

        #endregion
    }

}
