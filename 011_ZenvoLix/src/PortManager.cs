using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;
using System.Threading;

namespace ZenvoLix
{
    #region Port Manager
    /// <summary>
    /// A class for handling microcontroller framed communications.
    /// </summary>
    public class PortManager : Component
    {
        /// <summary>
        /// A class for handling microcontroller framed communications.
        /// </summary>
        public PortManager()
            : this('@', '>', '\r', 1024 * 10)
        { }

        /// <summary>
        /// A class for handling microcontroller framed communications.
        /// </summary>
        /// <param name="bufferSize">Size of the Receive Buffer.</param>
        public PortManager(int bufferSize)
            : this('@', '>', '\r', bufferSize)
        { }

        /// <summary>
        /// A class for handling microcontroller framed communications.
        /// </summary>
        /// <param name="outputStartChar">The char that Output frames start with.</param>
        /// <param name="inputStartChar">The char that valid frames the port receives start with.</param>
        /// <param name="endOfFrame">The char that terminates a frame.</param>
        /// <param name="bufferSize">Size of the Receive Buffer.</param>

        public PortManager(char outputStartChar, char inputStartChar, char endOfFrame, int bufferSize)
        {
            // Chars are narrowed to a single byte, so only characters up to 0xFF can be matched
            // against the raw byte stream; higher chars lose their upper bits.
            this.outputStartChar = (byte)outputStartChar;
            this.inputStartChar = (byte)inputStartChar;
            this.endOfFrame = (byte)endOfFrame;
            // The scanner loop is started once per instance on a pool thread and runs for the life
            // of the process; it parks on scanPortBlockAR until a port is initialized and scanning
            // is enabled.
            ThreadPool.QueueUserWorkItem(ScanPort);
        }

        byte outputStartChar;
        byte inputStartChar;
        byte endOfFrame;

        SerialPort basePort;

        int portNumber;

        List<byte> receivedBuffer = new List<byte>();

        /// <summary>
        /// Scanner state: StateNormal discards bytes, StateRecieving collects them until the end
        /// byte arrives.
        /// </summary>
        int currentState = StateNormal;

        /// <summary>
        /// Count of callers currently inside Send, changed only through Interlocked so ClosePort
        /// can wait for it to reach zero.
        /// </summary>
        int sendingThreadCount = 0;

        /// <summary>
        /// Set by the scanner when a whole frame arrives, so a waiting sender can wake before its
        /// timeout runs out.
        /// </summary>
        AutoResetEvent eWaitHandle = new AutoResetEvent(false);
        /// <summary>
        /// Pulsed by each Send on exit so WaitForSendingThreadsToFinish can check the count again.
        /// </summary>
        ManualResetEvent sendingThreadsRE = new ManualResetEvent(false);

        /// <summary>
        /// Text of the most recent received frame; a waiting sender clears it before writing and
        /// treats it still being empty after the wait as a timeout.
        /// </summary>
        string lastRecieved;

        #region properties

        /// <summary>
        /// The time interval to wait for response.
        /// </summary>
        [DefaultValue(300)]
        public int TimeoutInterval
        {
            get { return timeoutInterval; }
            set { timeoutInterval = value; }
        }

        int timeoutInterval = 300;

        /// <summary>
        /// Number of times to retry sending the command incase of Error or Timeout.
        /// </summary>
        [DefaultValue(4)]
        public int ErrorRetryCount
        {
            get { return errorRetryCount; }
            set { errorRetryCount = value; }
        }

        int errorRetryCount = 4;


        /// <summary>
        /// Sets if the otput frame should be encoded to parse a byte array or send a raw stream.
        /// </summary>
        [DefaultValue(true)]
        public bool NoEncoding
        {
            get { return noEncoding; }
            set { noEncoding = value; }
        }

        bool noEncoding = true;

        /// <summary>
        /// Returns the port object.
        /// </summary>
        public SerialPort BasePort
        {
            get { return basePort; }
        }

        /// <summary>
        /// Returns if the port is open or not.
        /// </summary>
        public bool IsOpen
        {
            get { return basePort.IsOpen; }
        }

        /// <summary>
        /// Gets the port number, if the port is opened.
        /// </summary>
        public int PortNumber
        {
            get { return portNumber; }
        }


        /// <summary>
        /// The char that terminates a frame.
        /// </summary>
        [DefaultValue('\r')]
        public char EndOfFrame
        {
            get { return ((char)endOfFrame); }
            set { endOfFrame = (byte)value; }
        }

        /// <summary>
        /// The char that valid frames the port receives start with.
        /// </summary>
        [DefaultValue('>')]
        public char InputStartChar
        {
            get { return ((char)inputStartChar); }
            set { inputStartChar = (byte)value; }
        }

        /// <summary>
        /// The char that Output frames start with.
        /// </summary>
        [DefaultValue('@')]
        public char OutputStartChar
        {
            get { return ((char)outputStartChar); }
            set { outputStartChar = (byte)value; }
        }
        #endregion

        /// <summary>
        /// Blocks until no Send call is in progress. The event is reset after each wake and the
        /// count checked again, because one Set can stand for several senders finishing.
        /// </summary>
        void WaitForSendingThreadsToFinish()
        {
            sendingThreadsRE.Reset();
            while (sendingThreadCount > 0)
            {
                sendingThreadsRE.WaitOne();
                sendingThreadsRE.Reset();
            }
        }

        /// <summary>
        /// Volatile because it is written by initializing and closing threads and read by the
        /// scanner thread without a lock.
        /// </summary>
        volatile bool scanPort;
        private const int StateNormal = 1;
        private const int StateRecieving = 2;




        /// <summary>
        /// Stores the frame text for a waiting sender and releases it before raising FrameRecieved,
        /// so the event fires for every frame, replies included.
        /// </summary>
        private void OnBufferRecieved(byte[] p)
        {
            lastRecieved = System.Text.Encoding.ASCII.GetString(p);
            eWaitHandle.Set();

            OnFrameRecieved(p);
        }

        #region Senders
        /// <summary>
        /// Writes the frame and waits up to TimeoutInterval for a reply, then parses the reply into
        /// frame.Response. The loop repeats while nTry is nonzero, stepping it modulo
        /// ErrorRetryCount: a send error or bad reply adds 1, a timeout adds 2. With
        /// ErrorRetryCount 4, four bad replies in a row give 1, 2, 3, 0 and the loop ends; two
        /// timeouts give 2, 0. A good reply sets nTry to 0 and ends the loop.
        /// </summary>
        private bool SendWaitingForResponse(SerialFrame frame)
        {
            bool hasResponse = false;
            // Raised to the reply length for the length of the exchange and put back to 1 after
            // the loop.
            BasePort.ReceivedBytesThreshold = frame.Response.Length;
            bool result;


            int nTry = 0;
            do
            {
                try
                {
                    hasResponse = false;
                    // Cleared before writing so a reply left over from an earlier exchange is not
                    // taken as this one's.
                    lastRecieved = string.Empty;
                    if (noEncoding)
                    {
                        // if the frame is not from the packets, then it doesn't contain the start and end char by itself.
                        byte[] frameData = frame.ToFramedByteArray();
                        // ToFramedByteArray leaves the first and last bytes empty; they are filled
                        // with the start and end bytes here.
                        frameData[0] = outputStartChar;
                        frameData[frameData.Length - 1] = endOfFrame;
                        BasePort.Write(frameData, 0, frameData.Length);
                    }
                    else
                    {
                        // In string mode the start and end chars are added around the text, and
                        // SerialPort.Write converts the string with the port's Encoding.
                        string frameStr = (char)outputStartChar + frame.GetStringValue() + (char)endOfFrame;
                        BasePort.Write(frameStr);
                    }
                    result = true;
                }
                catch (Exception ex)
                {
                    frame.SetResponse(ResponseStatus.Error, "Communication error while trying to send.\r\n" + ex.Message);
                    // With ErrorRetryCount 1 any value modulo 1 is 0, so a failed write is not
                    // retried; a value of 0 makes the modulo throw DivideByZeroException.
                    nTry = (nTry + 1) % ErrorRetryCount;
                    result = false;
                    continue;
                }

                // The event is reset only after writing, so a reply that lands between the write
                // and this reset is lost from the event, but lastRecieved still holds it and is
                // checked after the wait.
                eWaitHandle.Reset();

                eWaitHandle.WaitOne(TimeoutInterval, false);
                // Compared with string.Empty rather than by the wait's result, because the frame
                // text is what decides whether a reply came.
                if (lastRecieved == string.Empty) // still
                {
                    // no response in Timeout
                    OnTimout();
                    nTry = (nTry + 2) % ErrorRetryCount;
                }
                else
                {
                    // got Response;
                    hasResponse = true;
                    if (frame.SetResponse(ResponseStatus.Ok, lastRecieved) != ResponseStatus.Ok)
                    {
                        // gave error, so retry
                        nTry = (nTry + 1) % ErrorRetryCount;
                    }
                    else
                    {
                        nTry = 0;
                    }
                }
            } while (nTry > 0);

            // Set only when no attempt got any reply at all; a reply that failed to parse leaves
            // the Error status from SetResponse.
            if (!hasResponse)
            {
                frame.SetResponse(ResponseStatus.Timeout, "Timeout");
            }
            BasePort.ReceivedBytesThreshold = 1;
            return result;
        }

        /// <summary>
        /// Writes without waiting for a reply. Retries follow the same modulo step as
        /// SendWaitingForResponse but only on a write exception, so with ErrorRetryCount 4 it tries
        /// at most four times.
        /// </summary>
        private bool SendFrame(SerialFrame frame)
        {
            bool result;
            int nTry = 0;
            do
            {
                try
                {
                    if (noEncoding)
                    {
                        // if the frame is not from the packets, then it doesn't contain the start and end char by itself.
                        byte[] frameData = frame.ToFramedByteArray();
                        frameData[0] = outputStartChar;
                        frameData[frameData.Length - 1] = endOfFrame;
                        BasePort.Write(frameData, 0, frameData.Length);
                    }
                    else
                    {
                        string frameStr = (char)outputStartChar + frame.GetStringValue() + (char)endOfFrame;
                        BasePort.Write(frameStr);
                    }
                    result = true;
                }
                catch (Exception ex)
                {
                    frame.SetResponse(ResponseStatus.Error, "Communication error while trying to send.\r\n" + ex.Message);
                    nTry = (nTry + 1)%ErrorRetryCount;
                    result = false;
                    continue;
                }

            } while (nTry > 0);

            return result;

        }

        #endregion

        #region Scanner
        AutoResetEvent scanPortBlockAR = new AutoResetEvent(false);
        /// <summary>
        /// Reads the port byte by byte on its own thread and cuts frames out of the stream. The
        /// start byte begins (or restarts) a frame, the end byte ends it, and bytes outside a
        /// frame are dropped; the start and end bytes are never stored.
        /// </summary>
        private void ScanPort(object obj)
        {
            while (true)
            {
                #region Scan the buffer for data.

                // Parks while there is nothing to read; InitializePort sets scanPortBlockAR to
                // wake it.
                if ((!scanPort) || (basePort == null) || (!basePort.IsOpen))
                {
                    scanPortBlockAR.WaitOne();
                    continue;
                }
                byte current;
                try
                {
                    // ReadByte blocks until a byte arrives or the port's ReadTimeout passes; an
                    // exception here, including one from closing the port, just restarts the loop.
                    current = (byte)basePort.ReadByte();
                }
                catch
                {
                    // port closed in midst of going,
                    continue;
                }
                int action = 0;
                // A repeated start byte inside a frame drops what was collected so far, since
                // action stays 0 and the buffer is cleared.
                if (current == inputStartChar)
                {
                    currentState = StateRecieving;
                }
                else if (current == endOfFrame)
                {
                    if (currentState == StateRecieving)
                    {
                        action = 2;
                    }
                    currentState = StateNormal;
                }
                else
                {
                    if (currentState == StateRecieving)
                        action = 1;
                }

                switch (action)
                {
                    case 0: receivedBuffer.Clear();
                        break;
                    case 1: receivedBuffer.Add(current);
                        break;
                    case 2:
                        // Events are raised on this scanner thread, or marshalled to Owner; no
                        // further bytes are read until the handlers return.
                        OnBufferRecieved(receivedBuffer.ToArray());
                        receivedBuffer.Clear();
                        break;
                }
                #endregion
            }

        }
        #endregion

        #region Port Initializing

        /// <summary>
        /// Tells the port to use the specified serial port object to communicate.
        /// </summary>
        /// <param name="basePort">Port to use for communicating.</param>
        /// <returns>True if successfull.</returns>
        public bool InitializePort(SerialPort basePort)
        {
            return InitializePort(null, basePort);
        }


        /// <summary>
        /// Tells the port to use the specified serial port object to communicate.
        /// </summary>
        /// <param name="owner">The owner, for interacting of Timeouts or Frame Recieved events with UI.</param>
        /// <param name="basePort">Port to use for communicating.</param>
        /// <returns>True if successfull.</returns>
        public bool InitializePort(Control owner, SerialPort basePort)
        {
            if (basePort == null)
            {
                throw new NullReferenceException("baseport cannot be null");
            }
            this.owner = owner;
            try
            {
                this.basePort = basePort;
                // Takes the text after the first three characters of the port name as its number,
                // e.g. "COM12" gives 12; a name in any other form makes this throw and the method
                // returns false.
                this.portNumber = int.Parse(basePort.PortName.Substring(3));
                basePort.ReceivedBytesThreshold = 1;
                // The given port is not opened here; the scanner waits until it is open and data
                // arrives.
                basePort.DataReceived += delegate { scanPortBlockAR.Set(); };
                scanPort = true;
                scanPortBlockAR.Set();
                return true;
            }
            catch
            {
                return false;
            }

        }

        Control owner;
        /// <summary>
        /// The owner, for interacting of Timeouts or Frame Recieved events with UI.
        /// </summary>
        public Control Owner
        {
            get { return owner; }

        }


        /// <summary>
        /// Tells the port to open the specified port with default configuration.
        /// </summary>
        /// <param name="owner">The owner, for interacting of Timeouts or Frame Recieved events with UI.</param>
        /// <param name="portNumber">The number of the COM port, for example 3.</param>
        /// <returns>True if successful.</returns>
        public bool InitializePort(Control owner, int portNumber)
        {
            return InitializePort(owner, portNumber, SerialConfigInfo.CreateDefault());
        }

        /// <summary>
        /// Tells the port to open the specified port with the specified configuration.
        /// </summary>
        /// <param name="owner">The owner, for interacting of Timeouts or Frame Recieved events with UI.</param>
        /// <param name="portNumber">The number of the COM port, for example 3.</param>
        /// <param name="configInfo">The config to be used for the communications.</param>
        /// <returns>True if successful.</returns>
        public bool InitializePort(Control owner, int portNumber, SerialConfigInfo configInfo)
        {
            this.owner = owner;
            try
            {
                // Stops the scanner from reading while the port object is replaced.
                scanPort = false;
                if (basePort != null)
                    basePort.Close();

                // Opening a port that is busy or missing throws and the method returns false;
                // basePort then points to the new port, which is disposed.
                basePort = new SerialPort("COM" + portNumber.ToString(),
                    configInfo.Baudrate, configInfo.Parity, configInfo.DataBits, configInfo.StopBits);

                this.portNumber = portNumber;

                BasePort.Handshake = configInfo.HandShake;
                basePort.ReceivedBytesThreshold = 1;
                basePort.Open();
                scanPort = true;
                scanPortBlockAR.Set();
                return true;
            }
            catch
            {
                if (basePort != null)
                    basePort.Dispose();
                return false;
            }
        }

        /// <summary>
        /// Tells the port to open the specified port with default configuration.
        /// </summary>
        /// <param name="portNumber">The number of the COM port, for example 3.</param>
        /// <returns>True if successful.</returns>
        public bool InitializePort(int portNumber)
        {
            return InitializePort(null, portNumber, SerialConfigInfo.CreateDefault());
        }

        /// <summary>
        /// Tells the port to open the specified port with the specified configuration.
        /// </summary>
        /// <param name="portNumber">The number of the COM port, for example 3.</param>
        /// <param name="configInfo">The config to be used for the communications.</param>
        /// <returns>True if successful.</returns>
        public bool InitializePort(int portNumber, SerialConfigInfo configInfo)
        {
            return InitializePort(null, portNumber, configInfo);
        }
        #endregion

        #region Sending
        /// <summary>
        /// Sends the speciferd frame, and waits for response if WaitForResponse is true.
        /// </summary>
        /// <param name="frame">The frame to send.</param>
        /// <returns>True if successful.</returns>
        public bool Send(SerialFrame frame)
        {
            var result = false;
            Interlocked.Increment(ref sendingThreadCount);
            // Locks on the port object, so sends through the same port run one at a time; a null
            // port throws here after the counter was raised.
            lock (basePort)
            {
                try
                {
                    if (!IsOpen)
                    {
                        frame.SetResponse(ResponseStatus.Error, "Communication error while trying to send. Port is closed.");
                    }
                    else
                    {
                        if (frame.WaitForResponse)
                        {
                            result = SendWaitingForResponse(frame);
                        }
                        else
                        {
                            result = SendFrame(frame);
                        }
                    }
                    return result; // if sending threads are over, notify
                }
                finally
                {
                    // Decremented inside the lock, before the lock is released, and the event set so a
                    // waiting ClosePort can check again.
                    Interlocked.Decrement(ref sendingThreadCount);
                    sendingThreadsRE.Set();
                }
            }
        }
        #endregion

        #region Closing
        /// <summary>
        /// Closes the current port.
        /// </summary>
        /// <param name="forceSendersToClose">Specity true to close the port along with all sending operations incase there are ones currently running. In false, the port will be closed after all current sending operations are done.</param>
        public void ClosePort(bool forceSendersToClose)
        {
            // Without force, waits for every current Send to finish; senders arriving meanwhile
            // extend the wait.
            if (!forceSendersToClose)
            {
                WaitForSendingThreadsToFinish();
            }
            // Cleared before closing so the scanner parks instead of reading from the closed port.
            scanPort = false;
            if (basePort != null && basePort.IsOpen)
                basePort.Close();

        }

        #endregion

        /// <summary>
        /// Event raised when the PortManager has timed out while waiting for a framed response.
        /// </summary>
        public event EventHandler Timeout;

        /// <summary>
        /// Event raised when the port manager has recieved a non-echo frame from given port. the event's Frame property indicates the recieved frame.
        /// </summary>
        public event FrameRecievedHandler FrameRecieved;

        /// <summary>
        /// Raised on the sending thread, or posted through Owner.BeginInvoke when the owner has a
        /// live handle, so the sender does not wait for the UI thread to run the handler.
        /// </summary>
        protected void OnTimout()
        {
            if (this.Timeout == null)
            {
                return;
            }

            if (Owner != null && Owner.IsHandleCreated && !Owner.IsDisposed)
            {
                Owner.BeginInvoke(Timeout, this, EventArgs.Empty);
            }
            else
            {
                this.Timeout(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised on the scanner thread, or through Owner.Invoke when the owner has a live handle,
        /// so a busy UI thread holds up reading.
        /// </summary>
        protected void OnFrameRecieved(byte[] frame)
        {
            if (this.FrameRecieved == null)
            {
                return;
            }

            var evt = new FrameRecievedEventArgs(frame);
            if (Owner != null && Owner.IsHandleCreated && !Owner.IsDisposed)
            {
                Owner.Invoke(FrameRecieved, this, evt);
            }
            else
            {
                FrameRecieved(this, evt);
            }
        }

        /// <summary>
        /// Frees the resources by disposing the Base Port.
        /// </summary>
        public new void Dispose()
        {
            // Component.Dispose closes the port through Dispose(bool).
            base.Dispose();
        }

        /// <summary>
        /// Closes the Base Port when disposed through IDisposable or a container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ClosePort(true);
            base.Dispose(disposing);
        }
    }
    #endregion

    /// <summary>
    /// The status of an operation.
    /// </summary>
    public enum ResponseStatus
    {
        /// <summary>
        /// The operation was successful.
        /// </summary>
        Ok = 0,
        Correct = Ok,
        /// <summary>
        /// The operation failed.
        /// </summary>
        Error = 1,
        /// <summary>
        /// The operation didn't get a response in time.
        /// </summary>
        Timeout = 2

    }

    /// <summary>
    /// Handles a Frame Recieved event.
    /// </summary>
    public delegate void FrameRecievedHandler(object sender, FrameRecievedEventArgs e);


    /// <summary>
    /// Represents a Response Recieved event.
    /// </summary>
    public class FrameRecievedEventArgs : EventArgs
    {
        byte[] frame;
        string frameString;


        /// <summary>
        /// The recieved frame byte array.
        /// </summary>
        public byte[] Frame
        { get { return frame; } }


        /// <summary>
        /// The recieved frame string.
        /// </summary>
        public string FrameString
        { get { return frameString; } }

        /// <summary>
        /// Base constructor.
        /// </summary>
        /// <param name="p">The recieved frame.</param>
        internal FrameRecievedEventArgs(byte[] p)
        {
            frame = p;
            // Bytes above 0x7F cannot be shown in ASCII and turn into '?' in FrameString, while
            // Frame keeps the raw bytes.
            frameString = System.Text.Encoding.ASCII.GetString(p);
        }

        /// <summary>
        /// Uses the current event's arguments to fill in a response frame. this is the proper wat to transfer recieved data into a response frame.
        /// </summary>
        /// <param name="recievedFrame">The response frame to fill in.</param>
        public void FillResponseFrame(ref SerialFrame recievedFrame)
        {
            recievedFrame.lastResponseStatus = recievedFrame.SetFrameValue(frameString);
            recievedFrame.IsRecievedFrame = true;
        }
    }



    /// <summary>
    /// Stores the configuration of a serial port.
    /// </summary>
    public struct SerialConfigInfo
    {

        /// <summary>
        /// Nine thousand six hundred baud, 8 data bits, no parity, one stop bit, no handshake. A
        /// struct made with new SerialConfigInfo() instead has every field zero.
        /// </summary>
        static public SerialConfigInfo CreateDefault()
        {
            return new SerialConfigInfo()
            {
                baudrate = 9600,
                dataBits = 8,
                parity = Parity.None,
                stopBits = StopBits.One,
                handShake = System.IO.Ports.Handshake.None
            };
        }

        int baudrate;
        int dataBits;
        Parity parity;
        StopBits stopBits;
        Handshake handShake;

        /// <summary>
        /// Number of data bits of the port.
        /// </summary>
        public int DataBits
        {
            get { return dataBits; }
            set { dataBits = value; }
        }

        /// <summary>
        /// Port baudrate.
        /// </summary>
        public int Baudrate
        {
            get { return baudrate; }
            set { baudrate = value; }
        }

        /// <summary>
        /// Parity of the port.
        /// </summary>
        public Parity Parity
        {
            get { return parity; }
            set { parity = value; }
        }

        /// <summary>
        /// Stop bits of the port.
        /// </summary>
        public StopBits StopBits
        {
            get { return stopBits; }
            set { stopBits = value; }
        }

        /// <summary>
        /// Handshake style of the port.
        /// </summary>
        public Handshake HandShake
        {
            get { return handShake; }
            set { handShake = value; }
        }
    }


}
