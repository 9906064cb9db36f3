using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using DaldaRa;

namespace Playout.CommonComponents
{
    /// <summary>
    /// The sound desk's fader contacts, wired to the CD, DSR and CTS pins of a serial port: a fader is open while its
    /// pin is held. A change counts once it has held for DebounceTimeInterval ms; then the fader's open or close
    /// action runs on its player (a close with no action pauses it) and FaderOpened or FaderClosed is raised. A disabled fader is followed but does
    /// nothing; changes during a critical section wait until it ends.
    /// </summary>
    public class SoundDeskAdapter
    {
        readonly object sync = new object();
        readonly FaderOnPin[] pins;
        DaldaRa.Player[] players;
        readonly Dictionary<FaderOnPin, FaderAction> openActions = new Dictionary<FaderOnPin, FaderAction>();
        readonly Dictionary<FaderOnPin, FaderAction> closeActions = new Dictionary<FaderOnPin, FaderAction>();
        readonly Dictionary<FaderOnPin, bool> open = new Dictionary<FaderOnPin, bool>();
        readonly Dictionary<FaderOnPin, bool> latest = new Dictionary<FaderOnPin, bool>();
        readonly Dictionary<FaderOnPin, int> changeCount = new Dictionary<FaderOnPin, int>();
        readonly Dictionary<FaderOnPin, bool> enabled = new Dictionary<FaderOnPin, bool>();
        readonly List<FaderOnPin> waiting = new List<FaderOnPin>();
        int critical;
        SerialPort port;

        public SoundDeskAdapter(FaderOnPin[] pins, DaldaRa.Player[] players)
        {
            this.pins = pins;
            this.players = players;
            foreach (FaderOnPin pin in pins)
            {
                openActions[pin] = FaderAction.Play;
                closeActions[pin] = FaderAction.None;
                open[pin] = latest[pin] = false;
                changeCount[pin] = 0;
                enabled[pin] = true;
            }
        }

        public event FaderChangedHandler FaderOpened;
        public event FaderChangedHandler FaderClosed;

        public int DebounceTimeInterval { get; set; }

        public SerialPort Port
        {
            get { return port; }
        }

        public void AttachNewAudioUnits(DaldaRa.Player[] players)
        {
            lock (sync)
                this.players = players;
        }

        /// <summary>Follows the pins of the port, opening it if need be; false when it can't be opened.</summary>
        public bool Initialize(SerialPort basePort)
        {
            if (port != null)
                port.PinChanged -= port_PinChanged;
            port = basePort;
            try
            {
                if (!port.IsOpen)
                    port.Open();
                port.PinChanged += port_PinChanged;
                lock (sync)
                    foreach (FaderOnPin pin in pins)
                        open[pin] = latest[pin] = IsHeld(pin);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        bool IsHeld(FaderOnPin pin)
        {
            switch (pin)
            {
                case FaderOnPin.CD:
                    return port.CDHolding;
                case FaderOnPin.DSR:
                    return port.DsrHolding;
                default:
                    return port.CtsHolding;
            }
        }

        void port_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            FaderOnPin pin;
            switch (e.EventType)
            {
                case SerialPinChange.CDChanged:
                    pin = FaderOnPin.CD;
                    break;
                case SerialPinChange.DsrChanged:
                    pin = FaderOnPin.DSR;
                    break;
                case SerialPinChange.CtsChanged:
                    pin = FaderOnPin.CTS;
                    break;
                default:
                    return;
            }
            OnPinChanged(pin, IsHeld(pin));
        }

        /// <summary>A pin now reads held or not; it counts if it still reads so after the debounce time.</summary>
        internal void OnPinChanged(FaderOnPin pin, bool held)
        {
            int change;
            lock (sync)
            {
                if (!latest.ContainsKey(pin))
                    return;
                latest[pin] = held;
                change = ++changeCount[pin];
            }
            ThreadPool.QueueUserWorkItem(delegate
            {
                Thread.Sleep(DebounceTimeInterval);
                lock (sync)
                {
                    if (changeCount[pin] != change || latest[pin] == open[pin])
                        return;
                    if (critical > 0)
                    {
                        if (!waiting.Contains(pin))
                            waiting.Add(pin);
                        return;
                    }
                }
                Apply(pin);
            });
        }

        void Apply(FaderOnPin pin)
        {
            DaldaRa.Player player;
            FaderAction action;
            bool isOpen;
            lock (sync)
            {
                isOpen = open[pin] = latest[pin];
                if (!enabled[pin])
                    return;
                action = isOpen ? openActions[pin] : closeActions[pin];
                // A closed fader silences its player unless its close action does more.
                if (!isOpen && action == FaderAction.None)
                    action = FaderAction.Pause;
                int index = Array.IndexOf(pins, pin);
                player = index < players.Length ? players[index] : null;
            }
            if (player != null)
                Run(player, action);
            FaderChangedHandler handler = isOpen ? FaderOpened : FaderClosed;
            if (handler != null)
                handler(this, new FaderChangedEventArgs(pin));
        }

        static void Run(DaldaRa.Player player, FaderAction action)
        {
            switch (action)
            {
                case FaderAction.Play:
                    if (player.HasMediaLoaded)
                        player.Play();
                    break;
                case FaderAction.Pause:
                    player.Pause();
                    break;
                case FaderAction.Stop:
                    player.Stop(true);
                    break;
                case FaderAction.Next:
                    player.Next(false);
                    break;
                case FaderAction.PauseOnNext:
                    player.Next(true);
                    break;
            }
        }

        public void SetOpenAction(FaderOnPin pin, FaderAction action)
        {
            lock (sync)
                openActions[pin] = action;
        }

        public void SetCloseAction(FaderOnPin pin, FaderAction action)
        {
            lock (sync)
                closeActions[pin] = action;
        }

        public bool IsFaderOpen(FaderOnPin pin)
        {
            lock (sync)
                return open[pin];
        }

        public void SetEnabled(FaderOnPin pin, bool isEnabled)
        {
            lock (sync)
                enabled[pin] = isEnabled;
        }

        public bool GetEnabled(FaderOnPin pin)
        {
            lock (sync)
                return enabled[pin];
        }

        public void SetAllFadersDisabled()
        {
            lock (sync)
                foreach (FaderOnPin pin in pins)
                    enabled[pin] = false;
        }

        /// <summary>Holds fader changes back until the matching EndCritical.</summary>
        public void BeginCritical()
        {
            lock (sync)
                critical++;
        }

        public void EndCritical()
        {
            FaderOnPin[] due;
            lock (sync)
            {
                if (critical == 0 || --critical > 0)
                    return;
                due = waiting.ToArray();
                waiting.Clear();
            }
            foreach (FaderOnPin pin in due)
                Apply(pin);
        }
    }
}
