/*
 * Builds a process-wide cache of audio channels for DirectSound, wave (WM) and ASIO devices, which
 * the read-only properties then hand out. EnumerateDevices fills the cache once per process. For
 * ASIO it loads each installed driver in turn, reads its input and output channels and closes it
 * again. That is why no ASIO driver may already be loaded when it starts.
 */
using System;
using System.Collections.Generic;
using DaldaRa;

namespace Playout.Kernel
{
    public static class DeviceEnumerator
    {
        #region Fields

        /// <summary>
        /// Maps a driver name to its channels. A driver is added to both maps or to neither.
        /// </summary>
        static Dictionary<string, Channel[]> asioInputDrivers = new Dictionary<string, Channel[]>();
        static Dictionary<string, Channel[]> asioOutputDrivers = new Dictionary<string, Channel[]>();

        static Channel[] directsoundInputDevices;
        static Channel[] directsoundOutputDevices;
        static Channel[] waveinDevices;
        static Channel[] waveoutDevices;

        #endregion

        #region Properties

        public static Channel[] WaveoutDevices
        {
            get { return waveoutDevices; }
        }
        public static Channel[] WaveinDevices
        {
            get { return waveinDevices; }
        }

        public static Channel[] DirectsoundInputDevices
        {
            get { return directsoundInputDevices; }
        }
        public static Channel[] DirectsoundOutputDevices
        {
            get { return directsoundOutputDevices; }
        }

        public static Dictionary<string, Channel[]> AsioInputDrivers
        {
            get { return asioInputDrivers; }
        }

        public static Dictionary<string, Channel[]> AsioOutputDrivers
        {
            get { return asioOutputDrivers; }
        }

        #endregion
     
        internal static void EnumerateDevices()
        {
            // The DirectSound input list doubles as the "already enumerated" flag, so later calls
            // return at once.
            if (directsoundInputDevices != null) return;

            directsoundOutputDevices = DirectSoundPlayer.GetOutputChannels(false);
            directsoundInputDevices = DirectSoundRecorder.GetInputChannels(false);

            waveoutDevices = WMPlayer.GetOutputChannels(false);
            waveinDevices = WMRecorder.GetInputChannels(false);

            // The loop below loads and closes drivers itself, so it refuses to run while another
            // driver is current.
            if (AsioAudioManager.DriverManager.GetCurrentDriverIndex() != -1)
                throw new InvalidOperationException("Cannot Enumerate Asio Channels while an Asio driver is already loaded.");

            string[] drivers = AsioAudioManager.DriverManager.GetDriverNames();

            foreach (string driver in drivers)
            {
                try
                {
                    // A driver that fails to load is skipped. The finally block still closes the
                    // driver afterwards.
                    if (AsioAudioManager.DriverManager.LoadDriver(driver))
                    {
                        Channel[] inputs;
                        Channel[] outputs;

                        try
                        {
                            inputs = AsioRecorder.GetInputChannels();
                            outputs = AsioPlayer.GetOutputChannels();
                        }
                        catch
                        {
                            // A driver whose channel query throws is left out. The continue still
                            // runs the outer finally, so that driver is closed too.
                            continue;
                        }
                        // Drivers reporting no input and no output channels are not listed.
                        if (inputs.Length == 0 && outputs.Length == 0)
                            continue;

                        // Dictionary.Add throws on a name already present, so the driver names
                        // returned by GetDriverNames are expected to be distinct.
                        asioInputDrivers.Add(driver, inputs);
                        asioOutputDrivers.Add(driver, outputs);
                    }
                }
                finally
                {
                    AsioAudioManager.CloseAudioDriver();
                }
            }
        }
    }
}
