using System;
using System.Runtime.InteropServices;
using System.Threading;
using DirectShowLib;

namespace DaldaRa
{
    public partial class DirectShowSampleFeed
    {
        private const string DirectSoundRendererGuid = "{79376820-07D0-11CF-A24D-0020AFD79767}";

        /// <summary>
        /// Builds the graph that decodes the media into PCM at the sample grabber, with a null renderer (and the AC3
        /// decoder, where installed) instead of a sound device on Windows; reads the format and duration, and starts the graph
        /// and the thread that waits for its completion.
        /// </summary>
        private bool OpenGraph(string url)
        {
            try
            {
                _mFilterGraph = (IFilterGraph2)new FilterGraph();
                _mRot = new DsROTEntry(_mFilterGraph);
                InitAudioSampleGrabber();
                _mFilterGraph.AddFilter(_audioGrabberFilter, "Audio Grabber");
                // The installed DirectShow filters are COM classes, which exist on Windows only.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    IBaseFilter ac3 = GetAC3Filter();
                    if (ac3 != null)
                        _mFilterGraph.AddFilter(ac3, "AC3 Filter");
                    IBaseFilter nullRenderer = GetNullRendererFilter();
                    if (nullRenderer != null)
                        _mFilterGraph.AddFilter(nullRenderer, "Null Renderer");
                }
                if (_mFilterGraph.RenderFile(url, null) < 0)
                    return false;
                RemoveFilter(DirectSoundRendererGuid);

                AMMediaType mediaType = new AMMediaType();
                if (_audioGrabber.GetConnectedMediaType(mediaType) < 0)
                    return false;
                WaveFormatEx wave = (WaveFormatEx)Marshal.PtrToStructure(mediaType.formatPtr, typeof(WaveFormatEx));
                Marshal.FreeCoTaskMem(mediaType.formatPtr);
                format = new WaveFormat(wave.nChannels, wave.wBitsPerSample, wave.nSamplesPerSec);

                _mMediaCtrl = (IMediaControl)_mFilterGraph;
                _mSeek = (IMediaSeeking)_mFilterGraph;
                _position = (IMediaPosition)_mFilterGraph;
                _mEvent = (IMediaEvent)_mFilterGraph;
                double length;
                _position.get_Duration(out length);
                _duration = TimeSpan.FromSeconds(length);

                completionThread = new Thread(WaitForCompletion) { IsBackground = true, Name = "DirectShow completion" };
                completionThread.Start();
                return _mMediaCtrl.Run() >= 0;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
