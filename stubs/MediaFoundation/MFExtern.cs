// Stand-in for Windows Media Foundation (see Interop.cs): the platform's entry points.
using System;
using System.Runtime.InteropServices;

namespace MediaFoundation
{
    public static class MFExtern
    {
        public static HResult MFStartup(int version, MFStartup dwFlags)
        {
            return HResult.S_OK;
        }

        public static HResult MFShutdown()
        {
            return HResult.S_OK;
        }

        public static HResult MFCreateMediaSession(object pConfiguration, out IMFMediaSession ppMediaSession)
        {
            ppMediaSession = (IMFMediaSession)ComObject.Wrap(new MediaSession());
            return HResult.S_OK;
        }

        public static HResult MFCreateSourceResolver(out IMFSourceResolver ppISourceResolver)
        {
            ppISourceResolver = (IMFSourceResolver)ComObject.Wrap(new SourceResolver());
            return HResult.S_OK;
        }

        public static HResult MFCreateTopology(out IMFTopology ppTopo)
        {
            ppTopo = new Topology();
            return HResult.S_OK;
        }

        public static HResult MFCreateTopologyNode(MFTopologyType nodeType, out IMFTopologyNode ppNode)
        {
            ppNode = new TopologyNode();
            return HResult.S_OK;
        }

        public static HResult MFCreateAudioRendererActivate(out IMFActivate ppActivate)
        {
            ppActivate = new RendererActivate();
            return HResult.S_OK;
        }

        public static HResult MFCreateVideoRendererActivate(IntPtr hwndVideo, out IMFActivate ppActivate)
        {
            ppActivate = new RendererActivate();
            return HResult.S_OK;
        }

        public static HResult MFGetService(object punkObject, Guid guidService, Guid riid, out object ppvObject)
        {
            return ((IMFGetService)punkObject).GetService(guidService, riid, out ppvObject);
        }
    }

    /// <summary>
    /// Makes a managed object look like a COM object to Mono, so that Marshal.ReleaseComObject
    /// accepts it: a block of unmanaged memory with an IUnknown vtable whose QueryInterface hands
    /// every other interface to the object's own COM-callable wrapper. Reference counts are not
    /// kept; the block lives as long as the process. The wrapper is not finalized, so that it
    /// never releases interfaces of objects that the end of the process has already collected.
    /// </summary>
    static class ComObject
    {
        private delegate int QueryInterfaceDelegate(IntPtr self, ref Guid iid, out IntPtr ppv);
        private delegate int AddRefReleaseDelegate(IntPtr self);

        private static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");
        private static readonly QueryInterfaceDelegate queryInterface = QueryInterface;
        private static readonly AddRefReleaseDelegate addRefRelease = AddRefRelease;
        private static IntPtr vtable;

        public static object Wrap(object impl)
        {
            lock (queryInterface)
            {
                if (vtable == IntPtr.Zero)
                {
                    vtable = Marshal.AllocHGlobal(IntPtr.Size * 3);
                    Marshal.WriteIntPtr(vtable, 0, Marshal.GetFunctionPointerForDelegate(queryInterface));
                    Marshal.WriteIntPtr(vtable, IntPtr.Size, Marshal.GetFunctionPointerForDelegate(addRefRelease));
                    Marshal.WriteIntPtr(vtable, IntPtr.Size * 2, Marshal.GetFunctionPointerForDelegate(addRefRelease));
                }
            }
            IntPtr block = Marshal.AllocHGlobal(IntPtr.Size * 2);
            Marshal.WriteIntPtr(block, vtable);
            Marshal.WriteIntPtr(block, IntPtr.Size, GCHandle.ToIntPtr(GCHandle.Alloc(impl)));
            object rcw = Marshal.GetObjectForIUnknown(block);
            GC.SuppressFinalize(rcw);
            return rcw;
        }

        private static int QueryInterface(IntPtr self, ref Guid iid, out IntPtr ppv)
        {
            if (iid == IID_IUnknown)
            {
                ppv = self;
                return 0;
            }
            object impl = GCHandle.FromIntPtr(Marshal.ReadIntPtr(self, IntPtr.Size)).Target;
            IntPtr unknown = Marshal.GetIUnknownForObject(impl);
            int hr = Marshal.QueryInterface(unknown, ref iid, out ppv);
            Marshal.Release(unknown);
            return hr;
        }

        private static int AddRefRelease(IntPtr self)
        {
            return 1;
        }
    }
}
