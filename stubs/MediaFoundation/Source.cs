// Stand-in for Windows Media Foundation (see Interop.cs): the source side. A media source knows the
// file's length and its audio and video streams, read with TagLibSharp; nothing is decoded.
using System;
using System.Collections.Generic;
using System.IO;

namespace MediaFoundation
{
    class SourceResolver : IMFSourceResolver
    {
        public HResult CreateObjectFromURL(string pwszURL, MFResolution dwFlags, object pProps, out MFObjectType pObjectType, out object ppObject)
        {
            pObjectType = MFObjectType.Invalid;
            ppObject = null;
            if (!File.Exists(pwszURL))
            {
                return HResult.E_FILENOTFOUND;
            }
            try
            {
                using (TagLib.File file = TagLib.File.Create(pwszURL))
                {
                    List<Guid> streams = new List<Guid>();
                    foreach (TagLib.ICodec codec in file.Properties.Codecs)
                    {
                        // TagLibSharp lists a missing audio or video track as null.
                        if (codec == null)
                        {
                            continue;
                        }
                        if ((codec.MediaTypes & TagLib.MediaTypes.Video) != 0)
                        {
                            streams.Add(MFMediaType.Video);
                        }
                        else if ((codec.MediaTypes & TagLib.MediaTypes.Audio) != 0)
                        {
                            streams.Add(MFMediaType.Audio);
                        }
                    }
                    ppObject = new MediaSource(file.Properties.Duration.Ticks, streams);
                }
            }
            catch (Exception)
            {
                return HResult.E_FAIL;
            }
            pObjectType = MFObjectType.MediaSource;
            return HResult.S_OK;
        }
    }

    class MediaSource : IMFMediaSource, IMFPresentationDescriptor
    {
        /// <summary>Length in 100-ns units.</summary>
        public readonly long Duration;

        private readonly List<Guid> streams;

        public MediaSource(long duration, List<Guid> streams)
        {
            Duration = duration;
            this.streams = streams;
        }

        public HResult CreatePresentationDescriptor(out IMFPresentationDescriptor ppPresentationDescriptor)
        {
            ppPresentationDescriptor = this;
            return HResult.S_OK;
        }

        public HResult Shutdown()
        {
            // Does nothing here; the real source stops and releases its streams, and later calls
            // on it fail.
            return HResult.S_OK;
        }

        public HResult GetUINT64(Guid guidKey, out long punValue)
        {
            punValue = (guidKey == MFAttributesClsid.MF_PD_DURATION) ? Duration : 0;
            // Other keys give 0 and E_INVALIDARG here, where the real IMFAttributes returns
            // MF_E_ATTRIBUTENOTFOUND.
            return (guidKey == MFAttributesClsid.MF_PD_DURATION) ? HResult.S_OK : HResult.E_INVALIDARG;
        }

        public HResult GetStreamDescriptorCount(out int pdwDescriptorCount)
        {
            pdwDescriptorCount = streams.Count;
            return HResult.S_OK;
        }

        public HResult GetStreamDescriptorByIndex(int dwIndex, out bool pfSelected, out IMFStreamDescriptor ppDescriptor)
        {
            pfSelected = true;
            // Every stream is reported selected, and an index past the end throws
            // ArgumentOutOfRangeException from the list, where the real descriptor returns
            // E_INVALIDARG.
            ppDescriptor = new StreamDescriptor(dwIndex, streams[dwIndex]);
            return HResult.S_OK;
        }
    }

    class StreamDescriptor : IMFStreamDescriptor, IMFMediaTypeHandler
    {
        private readonly int id;
        private readonly Guid majorType;

        public StreamDescriptor(int id, Guid majorType)
        {
            this.id = id;
            this.majorType = majorType;
        }

        public HResult GetStreamIdentifier(out int pdwStreamIdentifier)
        {
            pdwStreamIdentifier = id;
            return HResult.S_OK;
        }

        public HResult GetMediaTypeHandler(out IMFMediaTypeHandler ppMediaTypeHandler)
        {
            ppMediaTypeHandler = this;
            return HResult.S_OK;
        }

        public HResult GetMajorType(out Guid pguidMajorType)
        {
            pguidMajorType = majorType;
            return HResult.S_OK;
        }
    }

    class Topology : IMFTopology
    {
        public readonly List<TopologyNode> Nodes = new List<TopologyNode>();

        public HResult AddNode(IMFTopologyNode pNode)
        {
            Nodes.Add((TopologyNode)pNode);
            return HResult.S_OK;
        }
    }

    class TopologyNode : IMFTopologyNode
    {
        public readonly Dictionary<Guid, object> Attributes = new Dictionary<Guid, object>();

        public HResult SetUnknown(Guid guidKey, object pUnknown)
        {
            Attributes[guidKey] = pUnknown;
            return HResult.S_OK;
        }

        public HResult SetObject(object pObject)
        {
            return HResult.S_OK;
        }

        public HResult ConnectOutput(int dwOutputIndex, IMFTopologyNode pDownstreamNode, int dwInputIndexOnDownstreamNode)
        {
            // Links nothing here, unlike a real topology node, which connects this output to the
            // downstream node's input.
            return HResult.S_OK;
        }
    }

    class RendererActivate : IMFActivate
    {
    }
}
