// Stand-in for the MediaFoundation.NET wrapper over Windows Media Foundation, which these machines
// lack. Only the types and members that FF14TextReader's MFMoviePlayer uses are here. It decodes
// and draws nothing: the session plays the file's timeline (see Session.cs).
using System;
using System.Runtime.InteropServices;
using MediaFoundation.Alt;
using MediaFoundation.Misc;

namespace MediaFoundation
{
    /// <summary>
    /// This stub defines only five codes, while the library's HResult enumerates many more.
    /// </summary>
    public enum HResult
    {
        S_OK = 0,
        S_FALSE = 1,
        E_FAIL = unchecked((int)0x80004005),
        E_INVALIDARG = unchecked((int)0x80070057),
        E_FILENOTFOUND = unchecked((int)0x80070002)
    }

    public enum MFStartup { Full = 0 }
    public enum MFResolution { MediaSource = 1 }
    public enum MFObjectType { MediaSource = 0, Invalid = 2 }
    public enum MFTopologyType { OutputNode = 0, SourcestreamNode = 1 }
    public enum MFRateDirection { Forward = 0, Reverse = 1 }
    public enum MFTopoStatus { Invalid = 0, Ready = 100 }
    public enum MFASync { FastIOProcessingCallback = 1 }
    public enum MFAsyncCallbackQueue { Standard = 1 }

    [Flags]
    public enum MFSessionCapabilities { Seek = 0x2 }

    /// <summary>
    /// Events here are numbered 0 upward, which differs from Media Foundation's own event codes, so
    /// these numbers cannot be compared with platform values.
    /// </summary>
    public enum MediaEventType
    {
        MEUnknown = 0,
        MESessionTopologyStatus,
        MESessionStarted,
        MESessionPaused,
        MESessionStopped,
        MESessionClosed,
        MESessionEnded,
        MESessionRateChanged,
        MESessionScrubSampleComplete,
        MESessionCapabilitiesChanged
    }

    public static class MFMediaType
    {
        public static readonly Guid Audio = new Guid("cbff56a0-af66-4cbb-a674-71b891bd86d3");
        public static readonly Guid Video = new Guid("e24602b9-fa2b-4e53-9721-25e9b0133f36");
    }

    public static class MFAttributesClsid
    {
        public static readonly Guid MF_PD_DURATION = new Guid("8eb89b6d-8146-48ce-a077-be5f69469ba8");
        public static readonly Guid MF_EVENT_TOPOLOGY_STATUS = new Guid("fe165bdc-3b98-40de-9339-8f31fb586836");
        public static readonly Guid MF_TOPONODE_SOURCE = new Guid("390687d4-d555-49fb-aa9f-307d56fec7d7");
        public static readonly Guid MF_TOPONODE_PRESENTATION_DESCRIPTOR = new Guid("25d77db7-8f2d-452d-9550-81c852493395");
        public static readonly Guid MF_TOPONODE_STREAM_DESCRIPTOR = new Guid("ee437bea-2e6f-40d8-9ed2-8e331583d199");
    }

    public static class MFServices
    {
        public static readonly Guid MF_RATE_CONTROL_SERVICE = new Guid("92271fca-24a2-4f2e-a705-165510f2faa0");
        public static readonly Guid MR_VIDEO_RENDER_SERVICE = new Guid("64be61e9-3986-4c82-a1c0-3a17f55806e4");
    }

    // The interfaces that cross a COM object (the session, the source resolver, the video display
    // control) are COM interfaces, so that Mono marshals the calls to the managed objects behind.

    [ComImport, Guid("f7d32462-4632-476f-9427-1a9629a6ed25"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFMediaSession
    {
        [PreserveSig] HResult SetTopology(int dwSetTopologyFlags, IMFTopology pTopology);
        [PreserveSig] HResult BeginGetEvent(IMFAsyncCallback pCallback, [MarshalAs(UnmanagedType.IUnknown)] object punkState);
        [PreserveSig] HResult EndGetEvent(IMFAsyncResult pResult, out IMFMediaEvent ppEvent);
        [PreserveSig] HResult GetSessionCapabilities(out MFSessionCapabilities pdwCaps);
        [PreserveSig] HResult GetClock(out IMFClock ppClock);
        [PreserveSig] HResult Start(Guid pguidTimeFormat, PropVariant pvarStartPosition);
        [PreserveSig] HResult Pause();
        [PreserveSig] HResult Stop();
        [PreserveSig] HResult Close();
        [PreserveSig] HResult Shutdown();
    }

    [ComImport, Guid("6eae14c1-ffd3-447e-9e6a-e7ec87de7805"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFGetService
    {
        [PreserveSig] HResult GetService(Guid guidService, Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object ppvObject);
    }

    [ComImport, Guid("b716ee15-f4e2-4480-b8b9-adefb14967c2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFSourceResolver
    {
        [PreserveSig] HResult CreateObjectFromURL(string pwszURL, MFResolution dwFlags, [MarshalAs(UnmanagedType.IUnknown)] object pProps, out MFObjectType pObjectType, [MarshalAs(UnmanagedType.IUnknown)] out object ppObject);
    }

    [ComImport, Guid("9b4d15ef-1041-43e0-b3c9-9e8d145dedb2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFTopology
    {
        [PreserveSig] HResult AddNode(IMFTopologyNode pNode);
    }

    [ComImport, Guid("5816fb6b-d914-4fad-85a8-200b6d3d8bc5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFTopologyNode
    {
        [PreserveSig] HResult SetUnknown(Guid guidKey, [MarshalAs(UnmanagedType.IUnknown)] object pUnknown);
        [PreserveSig] HResult SetObject([MarshalAs(UnmanagedType.IUnknown)] object pObject);
        [PreserveSig] HResult ConnectOutput(int dwOutputIndex, IMFTopologyNode pDownstreamNode, int dwInputIndexOnDownstreamNode);
    }

    /// <summary>
    /// The interface is empty in this stub, whereas the platform's IMFActivate inherits
    /// IMFAttributes and adds ActivateObject, ShutdownObject and DetachObject.
    /// </summary>
    [ComImport, Guid("c96eac88-fd1c-42e6-b5b1-42f889fcc376"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFActivate
    {
    }

    [ComImport, Guid("c8705b7e-2720-41f8-b5b5-bb23a0978145"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFMediaSource
    {
        [PreserveSig] HResult CreatePresentationDescriptor(out IMFPresentationDescriptor ppPresentationDescriptor);
        [PreserveSig] HResult Shutdown();
    }

    [ComImport, Guid("16c2b984-9f86-477e-bfbf-5c93b554acd5"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFPresentationDescriptor
    {
        [PreserveSig] HResult GetUINT64(Guid guidKey, out long punValue);
        [PreserveSig] HResult GetStreamDescriptorCount(out int pdwDescriptorCount);
        [PreserveSig] HResult GetStreamDescriptorByIndex(int dwIndex, out bool pfSelected, out IMFStreamDescriptor ppDescriptor);
    }

    [ComImport, Guid("355d77ed-8afd-42db-8cdf-6478c58f34b4"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFStreamDescriptor
    {
        [PreserveSig] HResult GetStreamIdentifier(out int pdwStreamIdentifier);
        [PreserveSig] HResult GetMediaTypeHandler(out IMFMediaTypeHandler ppMediaTypeHandler);
    }

    [ComImport, Guid("fc6f44bb-66b1-4813-b924-1d194d18f5e2"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFMediaTypeHandler
    {
        [PreserveSig] HResult GetMajorType(out Guid pguidMajorType);
    }

    [ComImport, Guid("8fe4af6e-33e4-482b-af20-d66f1a0dac6b"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFMediaEvent
    {
        [PreserveSig] HResult GetType(out MediaEventType pmet);
        [PreserveSig] HResult GetStatus(out HResult phrStatus);
        [PreserveSig] HResult GetUINT32(Guid guidKey, out int punValue);
    }

    /// <summary>
    /// The interface is empty in this stub, whereas the platform's IMFClock exposes clock
    /// characteristics, correlated time, continuity key, state and properties.
    /// </summary>
    [ComImport, Guid("a1f63f91-2c35-45a8-839f-ecce04ec106d"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFClock
    {
    }

    [ComImport, Guid("dea2d747-fa02-4777-ba50-e1dac52e82f3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFPresentationClock : IMFClock
    {
        [PreserveSig] HResult GetTime(out long phnsClockTime);
    }

    [ComImport, Guid("d70153db-d64d-4793-b470-6c2f5cc0580c"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFRateControl
    {
        [PreserveSig] HResult SetRate(bool fThin, float flRate);
        [PreserveSig] HResult GetRate(ref bool pfThin, out float pflRate);
    }

    [ComImport, Guid("f65ccba1-3c29-4a76-b67d-5b3b14b90726"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFRateSupport
    {
        [PreserveSig] HResult GetSlowestRate(MFRateDirection eDirection, bool fThin, out float pflRate);
        [PreserveSig] HResult GetFastestRate(MFRateDirection eDirection, bool fThin, out float pflRate);
        [PreserveSig] HResult IsRateSupported(bool fThin, float flRate, [MarshalAs(UnmanagedType.IUnknown)] object pflNearestSupportedRate);
    }
}

namespace MediaFoundation.Alt
{
    [ComImport, Guid("7821b694-3e3a-4033-b0bd-e5fe4dbcebb0"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFAsyncCallback
    {
        [PreserveSig] HResult GetParameters(out MFASync pdwFlags, out MFAsyncCallbackQueue pdwQueue);
        [PreserveSig] HResult Invoke(IMFAsyncResult pAsyncResult);
    }

    /// <summary>
    /// The interface is empty in this stub, whereas the platform's IMFAsyncResult offers GetState,
    /// GetStatus, SetStatus, GetObject and GetStateNoAddRef.
    /// </summary>
    [ComImport, Guid("567246fd-4a57-44eb-912e-30958a02e5e9"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFAsyncResult
    {
    }
}

namespace MediaFoundation.EVR
{
    [ComImport, Guid("a6734233-f63c-49cc-97ab-03e435d5c8fc"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMFVideoDisplayControl
    {
        [PreserveSig] HResult SetVideoPosition(MediaFoundation.Misc.MFVideoNormalizedRect pnrcSource, MediaFoundation.Misc.MFRect prcDest);
        [PreserveSig] HResult RepaintVideo();
    }
}

namespace MediaFoundation.Misc
{
    public class COMBase
    {
        public static bool Succeeded(HResult hr)
        {
            return hr >= 0;
        }

        /// <summary>
        /// Releases a COM object; plain managed objects are left to the garbage collector.
        /// </summary>
        public static void SafeRelease(object o)
        {
            if (o != null && Marshal.IsComObject(o))
            {
                Marshal.ReleaseComObject(o);
            }
        }
    }

    /// <summary>
    /// Casting a failed HResult to MFError throws, so a chain of casts stops at the first failure.
    /// </summary>
    public class MFError
    {
        private readonly HResult hr;

        private MFError(HResult hr)
        {
            this.hr = hr;
        }

        public static explicit operator MFError(HResult hr)
        {
            ThrowExceptionForHR(hr);
            return new MFError(hr);
        }

        public static void ThrowExceptionForHR(HResult hr)
        {
            if (Failed(hr))
            {
                throw new COMException("Media Foundation error 0x" + ((int)hr).ToString("X8"), (int)hr);
            }
        }

        public static bool Failed(HResult hr)
        {
            return hr < 0;
        }
    }

    /// <summary>
    /// A start position in 100-ns units, or empty for "from the current position".
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PropVariant
    {
        /// <summary>
        /// This stub holds only a 64-bit value or nothing, unlike the library's PropVariant, which
        /// wraps a Windows PROPVARIANT able to carry many value types.
        /// </summary>
        private long value;
        private int hasValue;

        public PropVariant()
        {
        }

        public PropVariant(long value)
        {
            this.value = value;
            this.hasValue = 1;
        }

        internal bool IsEmpty
        {
            get { return hasValue == 0; }
        }

        internal long GetLong()
        {
            return value;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public class MFRect
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class MFVideoNormalizedRect
    {
        public float left;
        public float top;
        public float right;
        public float bottom;
    }
}
