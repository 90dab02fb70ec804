// Stand-in for Windows Media Foundation (see Interop.cs): the media session. It renders nothing; it
// runs the presentation clock over the file's length and sends the session's events, one for each
// BeginGetEvent, through IMFAsyncCallback.Invoke on another thread.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using MediaFoundation.Alt;
using MediaFoundation.EVR;
using MediaFoundation.Misc;

namespace MediaFoundation
{
    /// <summary>
    /// Fixed at Seek alone in this stub; the real session reports the capabilities of the loaded
    /// sources and its own state, such as start, pause and rate changes.
    /// </summary>
    class MediaSession : IMFMediaSession, IMFGetService, IMFPresentationClock, IMFRateControl, IMFRateSupport
    {
        private const float FASTEST_RATE = 8.0f;

        /// <summary>
        /// Events reach the callback this long after the call that caused them, as from a real
        /// session, so the caller has set its pending state before the event arrives.
        /// </summary>
        private const int EVENT_DELAY_MS = 10;

        private readonly object sync = new object();
        private readonly Queue<MediaEvent> events = new Queue<MediaEvent>();
        private IMFAsyncCallback callback;

        private long duration;
        /// <summary>Clock position when the clock was last started, paused or changed rate.</summary>
        private long position;
        private readonly Stopwatch sinceAnchor = new Stopwatch();
        private bool running;
        private float rate = 1.0f;
        private Timer endTimer;
        /// <summary>Only a topology with a video stream has a video renderer to ask for.</summary>
        private bool hasVideo;

        public HResult SetTopology(int dwSetTopologyFlags, IMFTopology pTopology)
        {
            foreach (TopologyNode node in ((Topology)pTopology).Nodes)
            {
                object source;
                if (node.Attributes.TryGetValue(MFAttributesClsid.MF_TOPONODE_SOURCE, out source))
                {
                    duration = ((MediaSource)source).Duration;
                }
                object stream;
                Guid majorType;
                if (node.Attributes.TryGetValue(MFAttributesClsid.MF_TOPONODE_STREAM_DESCRIPTOR, out stream)
                    && ((StreamDescriptor)stream).GetMajorType(out majorType) == HResult.S_OK && majorType == MFMediaType.Video)
                {
                    hasVideo = true;
                }
            }
            lock (sync)
            {
                endTimer = new Timer(CheckEnded, null, 50, 50);
                Send(new MediaEvent(MediaEventType.MESessionTopologyStatus) { TopologyStatus = MFTopoStatus.Ready });
            }
            return HResult.S_OK;
        }

        public HResult BeginGetEvent(IMFAsyncCallback pCallback, object punkState)
        {
            lock (sync)
            {
                callback = pCallback;
                Dispatch();
            }
            return HResult.S_OK;
        }

        public HResult EndGetEvent(IMFAsyncResult pResult, out IMFMediaEvent ppEvent)
        {
            ppEvent = (MediaEvent)pResult;
            return HResult.S_OK;
        }

        public HResult GetSessionCapabilities(out MFSessionCapabilities pdwCaps)
        {
            pdwCaps = MFSessionCapabilities.Seek;
            return HResult.S_OK;
        }

        public HResult GetClock(out IMFClock ppClock)
        {
            ppClock = this;
            return HResult.S_OK;
        }

        public HResult Start(Guid pguidTimeFormat, PropVariant pvarStartPosition)
        {
            lock (sync)
            {
                position = pvarStartPosition.IsEmpty ? Now() : Math.Max(0, Math.Min(duration, pvarStartPosition.GetLong()));
                sinceAnchor.Restart();
                running = true;
                Send(new MediaEvent(MediaEventType.MESessionStarted));
                if (rate == 0)
                {
                    Send(new MediaEvent(MediaEventType.MESessionScrubSampleComplete));
                }
            }
            return HResult.S_OK;
        }

        public HResult Pause()
        {
            lock (sync)
            {
                position = Now();
                running = false;
                Send(new MediaEvent(MediaEventType.MESessionPaused));
            }
            return HResult.S_OK;
        }

        public HResult Stop()
        {
            lock (sync)
            {
                position = 0;
                running = false;
                Send(new MediaEvent(MediaEventType.MESessionStopped));
            }
            return HResult.S_OK;
        }

        public HResult Close()
        {
            lock (sync)
            {
                running = false;
                if (endTimer != null)
                {
                    endTimer.Dispose();
                }
                Send(new MediaEvent(MediaEventType.MESessionClosed));
            }
            return HResult.S_OK;
        }

        public HResult Shutdown()
        {
            // Does nothing here, and the session stays usable. The real session releases its
            // resources, and later calls on it fail.
            return HResult.S_OK;
        }

        public HResult GetService(Guid guidService, Guid riid, out object ppvObject)
        {
            ppvObject = null;
            if (guidService == MFServices.MF_RATE_CONTROL_SERVICE)
            {
                ppvObject = this;
            }
            else if (guidService == MFServices.MR_VIDEO_RENDER_SERVICE && hasVideo)
            {
                ppvObject = ComObject.Wrap(new VideoDisplayControl());
            }
            // An unknown service, or the video service on an audio-only topology, gives
            // E_INVALIDARG here; the real IMFGetService returns MF_E_UNSUPPORTED_SERVICE.
            return (ppvObject != null) ? HResult.S_OK : HResult.E_INVALIDARG;
        }

        public HResult GetTime(out long phnsClockTime)
        {
            lock (sync)
            {
                phnsClockTime = Now();
            }
            return HResult.S_OK;
        }

        public HResult SetRate(bool fThin, float flRate)
        {
            lock (sync)
            {
                position = Now();
                sinceAnchor.Restart();
                rate = flRate;
                Send(new MediaEvent(MediaEventType.MESessionRateChanged));
            }
            return HResult.S_OK;
        }

        public HResult GetRate(ref bool pfThin, out float pflRate)
        {
            lock (sync)
            {
                pflRate = rate;
            }
            return HResult.S_OK;
        }

        public HResult GetSlowestRate(MFRateDirection eDirection, bool fThin, out float pflRate)
        {
            pflRate = 0;
            return HResult.S_OK;
        }

        public HResult GetFastestRate(MFRateDirection eDirection, bool fThin, out float pflRate)
        {
            pflRate = (eDirection == MFRateDirection.Forward) ? FASTEST_RATE : -FASTEST_RATE;
            return HResult.S_OK;
        }

        public HResult IsRateSupported(bool fThin, float flRate, object pflNearestSupportedRate)
        {
            // Ignores fThin, never fills pflNearestSupportedRate and refuses with E_INVALIDARG.
            // The real IMFRateSupport returns MF_E_UNSUPPORTED_RATE and can give the nearest
            // supported rate.
            return (Math.Abs(flRate) <= FASTEST_RATE) ? HResult.S_OK : HResult.E_INVALIDARG;
        }

        /// <summary>
        /// The clock: held while paused or stopped, moving with real time times the rate while
        /// started, always within 0..duration. Called under the lock.
        /// </summary>
        private long Now()
        {
            if (!running)
            {
                return position;
            }
            long now = position + (long)(sinceAnchor.Elapsed.Ticks * (double)rate);
            return Math.Max(0, Math.Min(duration, now));
        }

        /// <summary>
        /// At the end the clock stops and goes back to 0, and MESessionEnded is sent.
        /// </summary>
        private void CheckEnded(object state)
        {
            lock (sync)
            {
                if (running && rate > 0 && Now() >= duration)
                {
                    running = false;
                    position = 0;
                    Send(new MediaEvent(MediaEventType.MESessionEnded));
                }
            }
        }

        /// <summary>Called under the lock.</summary>
        private void Send(MediaEvent e)
        {
            events.Enqueue(e);
            Dispatch();
        }

        /// <summary>Called under the lock.</summary>
        private void Dispatch()
        {
            if (callback == null || events.Count == 0)
            {
                return;
            }
            IMFAsyncCallback cb = callback;
            MediaEvent e = events.Dequeue();
            callback = null;
            ThreadPool.QueueUserWorkItem(delegate
            {
                Thread.Sleep(EVENT_DELAY_MS);
                cb.Invoke(e);
            });
        }
    }

    /// <summary>
    /// One session event; it is also the asynchronous result that EndGetEvent reads it from.
    /// </summary>
    class MediaEvent : IMFMediaEvent, IMFAsyncResult
    {
        private readonly MediaEventType type;

        public MFTopoStatus TopologyStatus { get; set; }

        public MediaEvent(MediaEventType type)
        {
            this.type = type;
        }

        public HResult GetType(out MediaEventType pmet)
        {
            pmet = type;
            return HResult.S_OK;
        }

        public HResult GetStatus(out HResult phrStatus)
        {
            // Always success in this stub; a real session event carries the status of the
            // operation it reports, which can be a failure.
            phrStatus = HResult.S_OK;
            return HResult.S_OK;
        }

        public HResult GetUINT32(Guid guidKey, out int punValue)
        {
            punValue = (int)TopologyStatus;
            // Writes the topology status for any key and only flags the wrong key in the result;
            // the real IMFAttributes returns MF_E_ATTRIBUTENOTFOUND for a key the event lacks.
            return (guidKey == MFAttributesClsid.MF_EVENT_TOPOLOGY_STATUS) ? HResult.S_OK : HResult.E_INVALIDARG;
        }
    }

    /// <summary>
    /// There is no video to draw, so repainting and placing it succeed and do nothing.
    /// </summary>
    class VideoDisplayControl : IMFVideoDisplayControl
    {
        public HResult SetVideoPosition(MFVideoNormalizedRect pnrcSource, MFRect prcDest)
        {
            return HResult.S_OK;
        }

        public HResult RepaintVideo()
        {
            return HResult.S_OK;
        }
    }
}
