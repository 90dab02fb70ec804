/*
 * Plays a media file through a Media Foundation session and reports progress to a host window by
 * posted messages. OpenURL builds a session, a source and a topology with one renderer per
 * selected stream. Session events arrive on a Media Foundation thread through Invoke, which moves
 * the player state and calls TryRunQueue. Play, Pause, Stop, the rate methods and the scrub
 * methods only enqueue MovieCommand objects, and RunQueue executes them one at a time, halting
 * while a pending state shows an operation in flight. ClearResources tears everything down to
 * Ready, and Shutdown pairs the MFStartup call made in the constructor.
 */
using System;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using System.Collections.Generic;

using MediaFoundation;
using MediaFoundation.Misc;
using MediaFoundation.EVR;
using MediaFoundation.Alt;

using Calvivel.Lib.Win32;

namespace FF14TextReader
{
    /// <summary>
    /// Implements IMFAsyncCallback on itself, so the same object both issues session requests and
    /// receives their completion events. At any moment an instance holds at most one session and
    /// one source, plus the services taken from them.
    /// </summary>
    public class MFMoviePlayer : MediaFoundation.Misc.COMBase, IMFAsyncCallback
    {
        // Message values for async events
        public const int WM_APP = 0x8000;
        /// <summary>
        /// Sent to hwndEvent with the new PlayerState as wParam whenever the state changes.
        /// </summary>
        public const int WM_APP_NOTIFY = WM_APP + 1;
        /// <summary>
        /// Posted to hwndEvent with the failing HRESULT as wParam, after ClearResources has already
        /// reset the player.
        /// </summary>
        public const int WM_APP_ERROR = WM_APP + 2;
        public const int WAIT_TIMEOUT = 258;
        /// <summary>
        /// Version value handed to MFStartup in the constructor.
        /// </summary>
        public const int MF_VERSION = 0x00010070;
        /// <summary>
        /// Top step of BASE_RATE_LIST, so UpBaseRate never goes past it.
        /// </summary>
        public const float DEFAULT_FAST_FORWARD_RATE = 3.0f;

        /// <summary>
        /// The value travels as wParam of WM_APP_NOTIFY, so the numeric order of these members is
        /// what the host window receives.
        /// </summary>
        public enum PlayerState
        {
            Ready,         // No file loaded
            OpenPending,   // Opening a file
            /// <summary>
            /// Set once the topology is resolved and GetMovieAttributes has run, before the first
            /// start command. DoCommandStart accepts it, while DoCommandSeek and StartScrub refuse
            /// it.
            /// </summary>
            AttrbuteReady,
            StartPending,  // Playing from a stopped state
            Started,       // Playing
            PausePending,  // Pausing from running state
            Paused,        // Paused
            StopPending,   // Stopping
            Stopped,       // Stopped
            StopEnded,     // Stopped because it ended
            RatePending,   // Updating rate
            SeekPending,   // PositionControl PositionChange
        };
        public enum Command
        {
            /// <summary>
            /// RunQueue has no branch for CmdNone, so such a command is dequeued and dropped with
            /// S_OK.
            /// </summary>
            CmdNone = 0,
            CmdStart = 1,
            CmdUpdateRate = 2,
            CmdStop = 3,
            CmdPause = 4,
            CmdSeek = 5
        };

        /// <summary>
        /// Raised by SetBaseRate with the new rate, on the thread that changed it, before the rate
        /// command is queued.
        /// </summary>
        public event EventHandler<GenericEventArgs> UpdateBaseRate;

        /// <summary>
        /// Ordered steps walked by UpBaseRate and DownBaseRate. The current base rate is found here
        /// by exact float equality, which matches because the rates set through those methods come
        /// from this array or are 1.0.
        /// </summary>
        public float[] BASE_RATE_LIST = new float[]
                                        {  0.1f,
                                           0.25f,
                                           0.5f,
                                           0.75f,
                                           1.0f,
                                           2.0f,
                                           DEFAULT_FAST_FORWARD_RATE};

        private object lockObject = new object();


        /// <summary>
        /// Filled by GetMovieAttributes once the topology is ready and reset by ClearResources;
        /// Duration is in the 100-nanosecond units that MF_PD_DURATION gives.
        /// </summary>
        public MovieInnterAttributes MovieInnerAttr = new MovieInnterAttributes();
        private Queue<float>          rateQueue      = new Queue<float>();
        /// <summary>
        /// Guarded by lockForCommandQueue, since both the caller's thread and the Media Foundation
        /// callback thread add and remove entries; RunQueue removes one entry per step.
        /// </summary>
        private Queue<MovieCommand>   commandQueue   = new Queue<MovieCommand>();
        private object                lockForCommandQueue = new object();


        /// <summary>
        /// State restored by OnSessionRateChanged. DoCommandUpdateRate stores the current state
        /// here before RatePending replaces it.
        /// </summary>
        private PlayerState  stateAfterRateUpdated = PlayerState.Started;
        /// <summary>
        /// Started or Paused as recorded by StartScrub. EndScrub queues a start only when it is
        /// Started, so playback resumes only if it was running when scrubbing began.
        /// </summary>
        private PlayerState  stateAfterScrub       = PlayerState.Started;

        /// <summary>
        /// User-selected playback rate, restored by EndScrub after scrubbing at rate 0.
        /// OnTopologyReady sets it back to 1 for each opened file.
        /// </summary>
        private float baseRate = 1.0f;

        /// <summary>
        /// hVideo is the window the video renderer draws into, and hEvent the window that receives
        /// WM_APP_NOTIFY and WM_APP_ERROR. Media Foundation is started here and stopped in
        /// Shutdown.
        /// </summary>
        public  MFMoviePlayer( IntPtr hVideo, IntPtr hEvent )
        {
            mSession    = null;
            mSource     = null;
            vdControl   = null;
            hwndVideo   = hVideo;
            hwndEvent   = hEvent;
            state       = PlayerState.Ready;
            caps        = 0;
            // Auto-reset event set by OnSessionClosed; ClearResources waits on it after closing
            // the session. While it is non-null, Shutdown knows teardown has not yet completed.
            hCloseEvent = new AutoResetEvent(false);
            
            this.rateQueue.Clear();
            this.commandQueue.Clear();
            this.stateAfterRateUpdated = PlayerState.Started;
            this.stateAfterScrub       = PlayerState.Started;

            MFExtern.MFStartup(MF_VERSION, MFStartup.Full);
        }
        /// <summary>
        /// Runs on the finalizer thread; after a successful explicit Shutdown the hCloseEvent guard
        /// makes this call do nothing.
        /// </summary>
        ~MFMoviePlayer()
        {
            this.Shutdown();
        }

        /// <summary>
        /// Opening is asynchronous, and S_OK means only that the topology was handed to the
        /// session. Playback begins later, when a ready topology status reaches OnTopologyReady and
        /// a start is queued. Any previously opened file is released first.
        /// </summary>
        public HResult OpenURL(string sURL)
        {
            HResult hr       = HResult.S_OK;
            IMFTopology topo = null;

            ClearResources();

            try
            {
                this.CreateSession();
                this.CreateMediaSource(sURL);
                this.CreateTopologyFromSource(out topo);

                hr = mSession.SetTopology(0, topo);
                MFError.ThrowExceptionForHR(hr);

                state = PlayerState.OpenPending;
                NotifyState();
            }
            catch (Exception e)
            {
                // NotifyError already runs ClearResources, which posts Ready and releases whatever
                // was created before the failure. The second ClearResources call below finds every
                // interface field null and only posts Ready again.
                hr = (HResult)Marshal.GetHRForException(e);
                NotifyError(hr);
                state = PlayerState.Ready;
                ClearResources();
                
            }
            finally
            {
                // The local topology reference is released on success and failure alike.
                if (topo != null) SafeRelease(topo);
            }

            return hr;
        }

        /// <summary>
        /// wParam carries the PlayerState as an int. The posted form returns at once; the sent
        /// form, used by OnTopologyReady, blocks until the host window has handled the message.
        /// </summary>
        private void NotifyState(bool isAsync=true)
        {
            if (isAsync)
            {
                User32.PostMessage(hwndEvent, WM_APP_NOTIFY, (int)state, 0 );
            }
            else
            {
                User32.SendMessage(hwndEvent, WM_APP_NOTIFY, (int)state, IntPtr.Zero);
            }

        }

        /// <summary>
        /// Tears the player down before reporting, so by the time the host handles WM_APP_ERROR the
        /// state is Ready and a new OpenURL is needed. The host also receives the Ready
        /// notification from ClearResources.
        /// </summary>
        private void NotifyError(HResult hr, bool isAsync=true)
        {
            ClearResources();

            int hrValue = (int)hr;
            if (isAsync)
            {
                User32.PostMessage(hwndEvent, WM_APP_ERROR, hrValue, 0);
            }
            else
            {
                User32.SendMessage(hwndEvent, WM_APP_ERROR, hrValue, (IntPtr)0 );
            }
        }

        // Create a new instance of the media session.
        private void CreateSession()
        {
            // The first BeginGetEvent starts the event loop. Each Invoke then requests the next
            // event, so events keep arriving until the session closes.
            MFError hr;
            hr = (MFError)MFExtern.MFCreateMediaSession(null, out mSession);

            hr = (MFError)mSession.BeginGetEvent(this, null);
        }

        /// <summary>
        /// The resolver creates a media source for the URL and is released in finally whether or
        /// not resolution succeeded. The source is kept in mSource for topology building and for
        /// ClearResources.
        /// </summary>
        private void CreateMediaSource(string sURL)
        {
            IMFSourceResolver pSourceResolver;
            MFError.ThrowExceptionForHR(MFExtern.MFCreateSourceResolver(out pSourceResolver));
            try
            {
                Object pSource;
                MFObjectType ObjectType = MFObjectType.Invalid;
                MFError.ThrowExceptionForHR(pSourceResolver.CreateObjectFromURL(sURL, MFResolution.MediaSource, null, out ObjectType, out pSource));
                mSource = (IMFMediaSource)pSource;
            }
            finally
            {
                Marshal.ReleaseComObject(pSourceResolver);
            }
        }

         // Create a playback topology from the media source.
        private void
            CreateTopologyFromSource(
            out IMFTopology ppTopology
            )
        {
            // Builds a partial topology holding only source and output nodes, one pair per
            // selected stream, for the session to resolve after SetTopology. On failure the
            // half-built topology is released and the exception rethrown; on success the caller
            // owns it.
            IMFTopology pTopology = null;
            IMFPresentationDescriptor pSourcePD = null;
            int cStreams = 0;

            MFError hr;
            try
            {
                hr = (MFError)MFExtern.MFCreateTopology(out pTopology);

                hr = (MFError)mSource.CreatePresentationDescriptor(out pSourcePD);

                hr = (MFError)pSourcePD.GetStreamDescriptorCount(out cStreams);

                for (int i = 0; i < cStreams; i++)
                {
                    AddBranchToPartialTopology(pTopology, pSourcePD, i);
                }

                ppTopology = pTopology;
            }
            catch
            {
                SafeRelease(pTopology);
                throw;
            }

            finally
            {
                // The presentation descriptor is needed only while the nodes are created, so it is
                // released on every path.
                SafeRelease(pSourcePD);
            }
        }

        // Add a topology branch for one stream, if the stream is selected.
        private void
            AddBranchToPartialTopology(
            IMFTopology pTopology, // Topology.
            IMFPresentationDescriptor pSourcePD, // Presentation descriptor.
            int iStream
            )   // Stream number.
        {
            // The stream descriptor and both nodes are local references, released in finally on
            // every path after the nodes have been added.
            IMFStreamDescriptor pSourceSD = null;
            IMFTopologyNode pSourceNode = null;
            IMFTopologyNode pOutputNode = null;
            bool fSelected = false;

            try
            {
                MFError hr;

                hr = (MFError)pSourcePD.GetStreamDescriptorByIndex(iStream, out fSelected, out pSourceSD);

                // Streams that are not selected get no branch, so they are never rendered.
                if (fSelected == true)
                {
                    CreateSourceStreamNode(pSourcePD, pSourceSD, out pSourceNode);

                    CreateOutputNode(pSourceSD, out pOutputNode);

                    hr = (MFError)pTopology.AddNode(pSourceNode);

                    hr = (MFError)pTopology.AddNode(pOutputNode);

                    // Output stream 0 of the source node feeds input 0 of the renderer node, the
                    // single connection each branch has.
                    hr = (MFError)pSourceNode.ConnectOutput(0, pOutputNode, 0);

                }
            }
            finally
            {
                SafeRelease(pSourceSD);
                SafeRelease(pSourceNode);
                SafeRelease(pOutputNode);
            }
        }

        /// <summary>
        /// Creates a source-stream node and gives it the three attributes that identify its data:
        /// the media source, the presentation descriptor and the stream descriptor. The caller owns
        /// the returned node; on failure it is released and the exception rethrown.
        /// </summary>
        private void
            CreateSourceStreamNode(
            IMFPresentationDescriptor pSourcePD, // Presentation descriptor for the media source.
            IMFStreamDescriptor pSourceSD, // Stream descriptor for the stream.
            out IMFTopologyNode ppNode // Receives the node pointer.
            )
        {
            IMFTopologyNode pNode = null;

            try
            {
                MFError hr;

                hr = (MFError)MFExtern.MFCreateTopologyNode(MFTopologyType.SourcestreamNode, out pNode);

                hr = (MFError)pNode.SetUnknown(MFAttributesClsid.MF_TOPONODE_SOURCE, mSource);

                hr = (MFError)pNode.SetUnknown(MFAttributesClsid.MF_TOPONODE_PRESENTATION_DESCRIPTOR, pSourcePD);

                hr = (MFError)pNode.SetUnknown(MFAttributesClsid.MF_TOPONODE_STREAM_DESCRIPTOR, pSourceSD);

                ppNode = pNode;
            }
            catch
            {
                SafeRelease(pNode);
                throw;
            }
        }

        private void
            CreateOutputNode(
                IMFStreamDescriptor pSourceSD,  // Stream descriptor for the stream.
                out IMFTopologyNode ppNode    // Receives the node pointer.
             )
        {
            // Chooses the renderer from the stream's major type: audio goes to the audio renderer,
            // and video goes to a renderer drawing into hwndVideo. Any other major type throws
            // E_FAIL, which aborts the whole topology and makes OpenURL report an error. The node
            // holds an activation object, not a created renderer.
            IMFMediaTypeHandler pHandler = null;
            IMFActivate pActivate = null;
            IMFTopologyNode pNode = null;

            Guid guidMajorType = Guid.Empty;
            int streamId = 0;

            try
            {
                // Get the stream identifier.
                MFError.Failed(pSourceSD.GetStreamIdentifier(out streamId));  // Just for debugging, ignore any failures.

                // Get the media type handler for the stream, which is required to
                // find the major type for the stream.

                MFError hr;

                hr = (MFError)pSourceSD.GetMediaTypeHandler(out pHandler);

                // Get the major type.
                hr = (MFError)pHandler.GetMajorType(out guidMajorType);

                hr = (MFError)MFExtern.MFCreateTopologyNode(MFTopologyType.OutputNode, out pNode);

                // Create an output node for the renderer.
                if (MFMediaType.Audio == guidMajorType)
                {
                    // Create the audio renderer.
                    hr = (MFError)MFExtern.MFCreateAudioRendererActivate(out pActivate);
                }
                else if (MFMediaType.Video == guidMajorType)
                {
                    // Create the video renderer.
                    hr = (MFError)MFExtern.MFCreateVideoRendererActivate(hwndVideo, out pActivate);
                }
                else
                {
                    // Unknown stream type. 
                    throw (new COMException("Unknown format", (int)HResult.E_FAIL));
                }

                // Set the IActivate object on the output node.
                hr = (MFError)pNode.SetObject(pActivate);

                ppNode = pNode;
            }
            catch
            {
                SafeRelease(pNode);
                throw;
            }
            finally
            {
                SafeRelease(pHandler);
                SafeRelease(pActivate);
            }
        }

        /// <summary>
        /// Reads session capabilities, duration, clock and rate services once the topology is
        /// ready. Any exception is only written to the console, so fields after the failing step
        /// stay unset, and rateControl or rateSupport may stay null; the methods that use them
        /// check for null.
        /// </summary>
        private void GetMovieAttributes()
        {
            HResult                   hr      = HResult.S_OK;
            IMFClock                  pClock  = null;
            IMFPresentationDescriptor pPD     = null;

            hr = mSession.GetSessionCapabilities( out caps );

            try
            {
                hr = mSource.CreatePresentationDescriptor(out pPD);
                MFError.ThrowExceptionForHR(hr);
                long duration = 0;
                hr = pPD.GetUINT64(MFAttributesClsid.MF_PD_DURATION, out duration );
                MovieInnerAttr.Duration = duration;

                hr = mSession.GetClock(out pClock);
                clock = (IMFPresentationClock)pClock;

                Object pService;

                // Rate control and rate support are both obtained through the session's
                // rate-control service, one interface per lookup.
                hr = MFExtern.MFGetService(mSession, MFServices.MF_RATE_CONTROL_SERVICE, typeof(IMFRateControl).GUID, out pService);
                MFError.ThrowExceptionForHR(hr);

                rateControl = pService as IMFRateControl;

                hr = MFExtern.MFGetService(mSession, MFServices.MF_RATE_CONTROL_SERVICE, typeof(IMFRateSupport).GUID, out pService);
                MFError.ThrowExceptionForHR(hr);

                rateSupport = pService as IMFRateSupport;

                float rate = 0;
                // Rate limits in both directions are read with thinning allowed.
                rateSupport.GetFastestRate( MFRateDirection.Forward, true, out rate );
                MovieInnerAttr.FwdFastestRate = rate;
                rateSupport.GetSlowestRate( MFRateDirection.Forward, true, out rate );
                MovieInnerAttr.FwdSlowestRate = rate;
                
                rateSupport.GetFastestRate( MFRateDirection.Reverse, true, out rate );
                MovieInnerAttr.RwdFastestRate = rate;
                rateSupport.GetSlowestRate( MFRateDirection.Reverse, true, out rate );
                MovieInnerAttr.RwdSlowestRate = rate;

                // Rate 0 is scrubbing, where frames are shown while the clock stands still;
                // CanScrub later reports whether the session accepted it.
                hr = rateSupport.IsRateSupported(true, 0, null );
                MovieInnerAttr.CanScrub = Succeeded(hr);

            }
            catch ( Exception ex )
            {
                Console.WriteLine( ex.Message );
            }
            finally
            {
                if ( pPD != null )
                {
                    SafeRelease(pPD);
                }
            }
        }

        // IMFAsyncCallback methods

        // Tells Media Foundation how the callback is to be dispatched.
        HResult IMFAsyncCallback.GetParameters(out MFASync pdwFlags, out MFAsyncCallbackQueue pdwQueue)
        {
            // The callback runs on the standard Media Foundation work queue, not on the thread
            // that called OpenURL or Play.
            pdwFlags = MFASync.FastIOProcessingCallback;
            pdwQueue = MFAsyncCallbackQueue.Standard;  // This example always uses stand queue.

            return HResult.S_OK;
        }

        // Called by Media Foundation when an asynchronous operation is completed.
        HResult IMFAsyncCallback.Invoke(IMFAsyncResult pResult)
        {
            // Each call takes one session event, dispatches it by type and requests the next.
            // Handlers here run on a Media Foundation thread and notify the host by PostMessage,
            // except OnTopologyReady, which sends synchronously.
            IMFMediaEvent pEvent = null;

            MediaEventType meType = MediaEventType.MEUnknown;

            HResult hrStatus = HResult.S_OK;

            MFTopoStatus tStatus = MFTopoStatus.Invalid;

            MFError error;

            try
            {
                error = (MFError)mSession.EndGetEvent(pResult, out pEvent);

                error = (MFError)pEvent.GetType(out meType);

                error = (MFError)pEvent.GetStatus(out hrStatus);

                Console.WriteLine("MediaEvent: " + meType);

                if (COMBase.Succeeded(hrStatus))
                {
                    switch (meType)
                    {
                        case MediaEventType.MESessionTopologyStatus:
                            Int32 topoStatus;
                            error = (MFError)pEvent.GetUINT32(MFAttributesClsid.MF_EVENT_TOPOLOGY_STATUS, out topoStatus);
                            tStatus = (MFTopoStatus)topoStatus;
                            // Only the Ready topology status starts the attribute read and
                            // playback; other status values are ignored.
                            if ( tStatus == MFTopoStatus.Ready )
                            {
                                OnTopologyReady(pEvent);
                            }

                            break;

                        case MediaEventType.MESessionStarted:
                            OnSessionStarted(pEvent);
                            break;

                        case MediaEventType.MESessionPaused:
                            OnSessionPaused(pEvent);
                            break;

                        case MediaEventType.MESessionStopped:
                            OnSessionStopped(pEvent);
                            break;

                        case MediaEventType.MESessionClosed:
                            // se está fechado, não faz loop infinito
                            OnSessionClosed(pEvent);
                            break;

                        case MediaEventType.MESessionRateChanged:
                            OnSessionRateChanged(pEvent);
                            break;

                        case MediaEventType.MESessionEnded:
                            OnSessionEnded();
                            break;

                        case MediaEventType.MESessionCapabilitiesChanged:
                            OnSessionCapabilitiesChanged(pEvent);
                            break;

                        case MediaEventType.MESessionScrubSampleComplete:
                            OnScrubSampleComplete(pEvent);
                            break;


                    }
                }
                else
                {
                    // A failed event, such as a topology that cannot be resolved, is reported to
                    // the host like any other error.
                    NotifyError(hrStatus);
                }
            }
            finally
            {
                // An error handled on this thread has already released the session.
                if (meType != MediaEventType.MESessionClosed && mSession != null)
                {
                    // No further event is requested after MESessionClosed, which ends the loop
                    // begun in CreateSession.
                    error = (MFError)mSession.BeginGetEvent(this, null);
                }

                if (pEvent != null)
                {
                    SafeRelease(pEvent);
                }
            }

            return HResult.S_OK;
        }

        /// <summary>
        /// Runs on the callback thread once the topology is resolved. The synchronous notification
        /// lets the host read MovieInnerAttr before any command runs. A base rate of 1 and a start
        /// are then queued under one lock, so no other command lands between them. Example: at
        /// session rate 1, both rate commands return S_FALSE and are skipped, and the start issues
        /// Session.Start and leaves StartPending. At another rate, SetRate runs first and the start
        /// waits for MESessionRateChanged.
        /// </summary>
        private void OnTopologyReady(IMFMediaEvent pEvent)
        {
            GetMovieAttributes();
            
            this.state = PlayerState.AttrbuteReady;
            NotifyState(false);
            
            HResult hr;
            try
            {
                Object pVdc;
                // HasVideo, Repaint and ResizeVideo all test vdControl for null, so a failed
                // lookup only disables those.
                hr = MFExtern.MFGetService(mSession, MFServices.MR_VIDEO_RENDER_SERVICE, typeof(IMFVideoDisplayControl).GUID, out pVdc);
                MFError.ThrowExceptionForHR(hr);

                vdControl = pVdc as IMFVideoDisplayControl;
            }
            catch (Exception)
            {
                // vdControl remains null, as for a file without video
                vdControl = null;
            }

            try
            {
                lock ( this.lockForCommandQueue )
                {
                    SetBaseRate(1);
                    baseRate = 1;
                    if (rateControl != null && rateSupport != null)
                    {
                        this.commandQueue.Enqueue(new MovieCommand() { 
                                                        Command = Command.CmdUpdateRate,
                                                        Rate = baseRate});
                    }
                    
                    this.commandQueue.Enqueue( new MovieCommand() { Command = Command.CmdStart} );
                }

                TryRunQueue();
            }
            catch (Exception e )
            {

                hr = (HResult)Marshal.GetHRForException(e);
                NotifyError(hr);
            }
        }

        private HResult OnSessionStarted( IMFMediaEvent pEvent )
        {
            // A seek is issued as Session.Start. At the scrub rate of 0 its MESessionStarted is
            // ignored here: the state stays SeekPending until OnScrubSampleComplete moves it on,
            // and the queue stays blocked until then. At any other rate no scrub sample follows,
            // so this event ends the seek.
            bool bThin = false;
            float rate = 1.0f;
            // If GetRate fails, the event is treated as the end of the seek.
            if (this.state == PlayerState.SeekPending
                && rateControl != null && rateControl.GetRate(ref bThin, out rate) >= 0 && rate == 0)
            {
                return HResult.S_OK;
            }
            
            this.state = PlayerState.Started;
            NotifyState();
            return TryRunQueue();
        }

        /// <summary>
        /// Ends a seek made at rate 0. The state returns to Started even though the clock stands
        /// still at that rate, and the next queued command, such as a newer Seek, may run.
        /// </summary>
        private HResult OnScrubSampleComplete(IMFMediaEvent pEvent)
        {
            this.state = PlayerState.Started;
            NotifyState();
            return TryRunQueue();
        }

        private HResult OnSessionPaused(IMFMediaEvent pEvent)
        {
            this.state = PlayerState.Paused;
            NotifyState();
            return TryRunQueue();
        }

        private HResult OnSessionStopped(IMFMediaEvent pEvent)
        {
            this.state = PlayerState.Stopped;
            NotifyState();
            return TryRunQueue();
        }

        /// <summary>
        /// The end of playback is reported as Stopped, not StopEnded, so DoCommandStart accepts a
        /// following Play.
        /// </summary>
        private HResult OnSessionEnded()
        {
            this.state = PlayerState.Stopped;
            NotifyState();
            return TryRunQueue();
        }

        /// <summary>
        /// Releases the wait in ClearResources; no state change or queue run follows.
        /// </summary>
        private HResult OnSessionClosed(IMFMediaEvent pEvent)
        {
            hCloseEvent.Set();
            return HResult.S_OK;
        }

        /// <summary>
        /// Returns to the state recorded by DoCommandUpdateRate before SetRate, for example Paused
        /// during StartScrub, and lets the next queued command proceed.
        /// </summary>
        private HResult OnSessionRateChanged(IMFMediaEvent pEvent)
        {
            this.state = this.stateAfterRateUpdated;
            NotifyState();
            return TryRunQueue();
        }

        private HResult OnSessionCapabilitiesChanged(IMFMediaEvent pEvent)
        {
            HResult hr = HResult.S_OK;
            if (mSession != null)
            {
                hr = mSession.GetSessionCapabilities(out caps);
            }
            return hr;
        }

        private HResult OnPresentationEnded(IMFMediaEvent pEvent)
        {
            this.state = PlayerState.StopEnded;
            NotifyState();
            return TryRunQueue();
        }

        /// <summary>
        /// Commands run only in Ready, AttrbuteReady, Started, Paused, Stopped or StopEnded. In a
        /// pending state the command waits until the matching completion handler calls back here.
        /// </summary>
        private HResult TryRunQueue()
        {
            HResult hr = HResult.S_OK;

            // If there's no asynchronous operation in flight, then it's okay to 
            // run the next command from the queue. The UI thread and the event handlers both
            // come here, so the check and the command it runs are taken under one lock.
            lock ( lockForCommandQueue )
            {
                if (PlayerState.OpenPending != this.state
                    && PlayerState.StartPending != this.state
                    && PlayerState.PausePending != this.state
                    && PlayerState.StopPending != this.state
                    && PlayerState.RatePending != this.state
                    && PlayerState.SeekPending != this.state )
                {
                    hr = RunQueue();
                }
            }
            return hr;
        }

        /// <summary>
        /// Takes one command per call. A command that starts an async operation stops the chain,
        /// and the completion handler calls TryRunQueue again. A command returning S_FALSE was a
        /// no-op, so the next one runs at once by recursion.
        /// </summary>
        private HResult RunQueue()
        {
            HResult hr = HResult.S_OK;
            MovieCommand mc = null;
            lock ( lockForCommandQueue )
            {
                // An empty queue is the normal end of a chain started by an event handler.
                if (commandQueue.Count == 0) return HResult.S_OK;

                mc = commandQueue.Dequeue();
            }
            if (mc == null) return HResult.S_OK;

            Console.WriteLine( "Command: " + mc.Command );
            
            if (Command.CmdUpdateRate == mc.Command)
            {
                hr = DoCommandUpdateRate( mc );
                if (HResult.S_FALSE == hr)
                {
                    hr = RunQueue();
                }
            }
            else if (Command.CmdStart == mc.Command )
            {
                hr = DoCommandStart( mc );
                if (HResult.S_FALSE == hr)
                {
                    hr = RunQueue();
                }
                else if (hr < 0)
                {
                    // A start that fails, whether refused by its state check or by the session,
                    // discards every remaining command.
                    lock ( lockForCommandQueue )
                    {
                        commandQueue.Clear();
                    }
                }
            }
            else if (Command.CmdPause == mc.Command)
            {
                hr = DoCommandPause( mc );
                if (HResult.S_FALSE == hr)
                {
                    hr = RunQueue();
                }
            }
            else if (Command.CmdStop == mc.Command)
            {
                hr = DoCommandStop( mc );
                if (HResult.S_FALSE == hr)
                {
                    hr = RunQueue();
                }
            }
            else if (Command.CmdSeek == mc.Command)
            {
                hr = DoCommandSeek( mc );
                if (HResult.S_FALSE == hr)
                {
                    hr = RunQueue();
                }
            }

            return hr;
        }

        /// <summary>
        /// Valid from Paused, Stopped or AttrbuteReady, and a no-op returning S_FALSE when already
        /// Started. Any other state, StopEnded included, returns a failure code without notifying
        /// the host.
        /// </summary>
        private HResult DoCommandStart( MovieCommand mc )
        {
            HResult hr = HResult.S_OK;

            if (mSession == null || mSource == null)
            {
                return unchecked((HResult)0x8000FFFF);
            }

            if (PlayerState.Started == this.state)
            {
                return HResult.S_FALSE;
            }
            else if (PlayerState.Paused != this.state 
                     && PlayerState.Stopped != this.state 
                     && PlayerState.AttrbuteReady != state)
            {
                return unchecked((HResult)0xC00D36B2);
            }

            try
            {
                PropVariant pvStart;
                // Position -1, the default of Play, gives an empty PropVariant, which the session
                // takes as resuming from the current position. Other values are absolute positions
                // in 100-nanosecond units.
                if (-1 == mc.Position)
                {
                    pvStart = new PropVariant();
                }
                else
                {
                    pvStart = new PropVariant(mc.Position);
                }

                hr = mSession.Start(Guid.Empty, pvStart);
                MFError.ThrowExceptionForHR( hr );
                
                // The state moves to StartPending only after Start succeeds; OnSessionStarted
                // later sets Started and runs the queue again.
                this.state = PlayerState.StartPending;
                NotifyState();
            }
            catch ( Exception e )
            {
                hr = (HResult)Marshal.GetHRForException(e);
                NotifyError(hr);
            }

            return hr;
        }

        /// <summary>
        /// Pausing an already paused, stopped or ended player returns S_FALSE, so RunQueue moves
        /// straight on to the next command. Only Started proceeds to Session.Pause; other states
        /// return a failure code, which ends the current run of the queue.
        /// </summary>
        private HResult DoCommandPause( MovieCommand mc )
        {
            HResult hr = HResult.S_OK;

            if (mSession == null || mSource == null)
            {
                return unchecked((HResult)0x8000FFFF);
            }

            if (PlayerState.Paused == this.state)
            {
                return HResult.S_FALSE;
            }
            else if (PlayerState.Stopped == this.state || PlayerState.StopEnded == this.state)
            {
                return HResult.S_FALSE;
            }
            else if (PlayerState.Started != this.state)
            {
                return unchecked((HResult)0xC00D36B2);
            }

            try
            {
                hr = mSession.Pause();
                MFError.ThrowExceptionForHR( hr );

                this.state = PlayerState.PausePending;
                NotifyState();
            }
            catch ( Exception e )
            {
                hr = (HResult)Marshal.GetHRForException(e);
                NotifyError( hr );
            }

            return hr;
        }

        /// <summary>
        /// Stopping a stopped or ended player is a no-op, and Stop is issued only from Started or
        /// Paused.
        /// </summary>
        private HResult DoCommandStop( MovieCommand mc )
        {
            HResult hr = HResult.S_OK;

            if (mSession == null || mSource == null)
            {
                return unchecked((HResult)0x8000FFFF);
            }
            
            if (PlayerState.Stopped == this.state || PlayerState.StopEnded == this.state)
            {
                return HResult.S_FALSE;
            }
            else if (PlayerState.Started != this.state 
                     && PlayerState.Paused != this.state )
            {
                return unchecked((HResult)0xC00D36B2);
            }

            try
            {
                hr = mSession.Stop();
                MFError.ThrowExceptionForHR( hr );
                
                this.state = PlayerState.StopPending;
                NotifyState();
            }
            catch ( Exception e )
            {
                hr = (HResult)Marshal.GetHRForException(e);
                NotifyError(hr);
            }
            return hr;
        }

        /// <summary>
        /// Reads the current rate and returns S_FALSE when the rate is already equal; otherwise it
        /// checks support and calls SetRate. Negative rates are tried thinned, then unthinned. For
        /// zero or higher, bThin starts false, so the retry repeats the same check. Example: from
        /// 1.0, a request for 0 with scrubbing supported saves the state, calls SetRate(false, 0)
        /// and enters RatePending until MESessionRateChanged.
        /// </summary>
        private HResult DoCommandUpdateRate( MovieCommand mc )
        {
            HResult hr = HResult.S_OK;

            if (mSession == null || mSource == null 
                || rateControl == null || rateSupport == null)
            {
                // Without the rate services a rate command fails and ends the current run of the
                // queue; EndScrub checks for them before queuing one.
                return unchecked((HResult)0xC00D36B2);
            }

            bool bThin = false;
            float curRate = this.baseRate;
            // A failed GetRate is retried once with bThin reset to false; if both calls fail, the
            // error is returned and the rate is left unchanged.
            hr = rateControl.GetRate( ref bThin, out curRate );
            if (hr < 0)
            {
                bThin = false;
                hr = rateControl.GetRate( ref bThin, out curRate );
                if (hr < 0) return hr;
            }

            if (curRate == mc.Rate) return HResult.S_FALSE;

            bThin = false;
            if (mc.Rate < 0) bThin = true;
            hr = rateSupport.IsRateSupported( bThin, mc.Rate, null );

            if (hr < 0)
            {
                bThin = false;
                hr = rateSupport.IsRateSupported( bThin, mc.Rate, null );
                if (hr < 0) return hr;
            }

            // Saved before RatePending overwrites it, so OnSessionRateChanged can restore it.
            this.stateAfterRateUpdated = this.state;
            hr = rateControl.SetRate( bThin, mc.Rate );
            this.state = PlayerState.RatePending;

            NotifyState();

            return hr;
        }

        /// <summary>
        /// Refused before attributes are read. Otherwise the seek is a Session.Start at
        /// mc.Position, in 100-nanosecond units, with SeekPending until OnSessionStarted or
        /// OnScrubSampleComplete ends it.
        /// </summary>
        private HResult DoCommandSeek( MovieCommand mc )
        {
            HResult hr = HResult.S_OK;

            if (mSession == null || mSource == null)
            {
                return unchecked((HResult)0x8000FFFF);
            }

            if ( this.state == PlayerState.Ready
                || PlayerState.OpenPending == this.state
                || PlayerState.AttrbuteReady == this.state ) 
            {
                return unchecked((HResult)0xC00D36B2);
            }

            try
            {
                PropVariant pvPosition = new PropVariant(mc.Position);

                hr = mSession.Start(Guid.Empty, pvPosition);
                MFError.ThrowExceptionForHR( hr );

                this.state = PlayerState.SeekPending;
                NotifyState();
            }
            catch ( Exception e )
            {
                hr = (HResult)Marshal.GetHRForException(e);
                NotifyError( hr );
            }

            return hr;
        }

        /// <summary>
        /// Returns S_OK once the command is queued; the result of running the queue is not passed
        /// back. Session failures reach the host only as WM_APP_ERROR.
        /// </summary>
        public HResult Play( long position = -1 )
        {
            Console.WriteLine("PlayerAction: Play");

            HResult hr = HResult.S_OK;

            lock ( lockForCommandQueue )
            {
                commandQueue.Enqueue( new MovieCommand() { 
                                            Command  = Command.CmdStart,
                                            Position = position } );
            }

            TryRunQueue();

            return hr;
        }

        public HResult Pause()
        {
            Console.WriteLine( "PlayerAction: Pause" );

            HResult hr = HResult.S_OK;

            lock ( lockForCommandQueue )
            {
                commandQueue.Enqueue( new MovieCommand() { Command = Command.CmdPause } );
            }

            TryRunQueue();

            return hr;
        }

        public HResult Stop()
        {
            Console.WriteLine( "PlayerAction: Stop" );

            HResult hr = HResult.S_OK;

            lock (lockForCommandQueue)
            {
                commandQueue.Enqueue(new MovieCommand() { Command = Command.CmdStop });
            }

            TryRunQueue();

            return hr;
        }

        /// <summary>
        /// Prepares scrubbing by queuing a pause and a switch to rate 0; Scrub then queues seeks,
        /// and EndScrub restores the base rate. stateAfterScrub is reset to Ready first, so after a
        /// refused call EndScrub does not restart playback.
        /// </summary>
        public HResult StartScrub()
        {
            HResult hr = HResult.S_OK;

            stateAfterScrub = PlayerState.Ready;
            if (mSession == null || mSource == null
                || rateControl == null || rateSupport == null )
            {
                return unchecked((HResult)0xC00D36B2);
            }

            if ( !CanScrub() )
            {
                return unchecked((HResult)0xC00D36B2);
            }

            if ( this.state == PlayerState.Ready
                 || PlayerState.OpenPending == this.state
                 || PlayerState.AttrbuteReady == this.state )
            {
                return unchecked((HResult)0xC00D36B2);
            }

            // StartPending counts as playing, so a scrub begun while a start is still in flight
            // resumes playback at the end.
            if (PlayerState.Started == this.state || PlayerState.StartPending == this.state)
            {
                stateAfterScrub = PlayerState.Started;
            }
            else
            {
                stateAfterScrub = PlayerState.Paused;
            }

            lock ( lockForCommandQueue )
            {
                commandQueue.Enqueue( new MovieCommand() { Command = Command.CmdPause } );
                commandQueue.Enqueue( new MovieCommand() { Command = Command.CmdUpdateRate, Rate = 0 } );
            }
             
            TryRunQueue();
            return hr;
        }

        /// <summary>
        /// Keeps only the newest seek: earlier queued seeks are removed, and other commands keep
        /// their order. Example: a queue of Pause, Seek 10 and Seek 20 becomes Pause and Seek 30
        /// after Scrub(30).
        /// </summary>
        public HResult Scrub( long position )
        {
            HResult hr = HResult.S_OK;

            lock ( lockForCommandQueue )
            {
                MovieCommand[] mcArr = commandQueue.ToArray();
                commandQueue.Clear();
                foreach (MovieCommand mc in mcArr )
                {
                    if (mc.Command != Command.CmdSeek)
                    {
                        commandQueue.Enqueue( mc );
                    }
                }

                commandQueue.Enqueue( new MovieCommand() { Command=Command.CmdSeek, Position= position } );
            }

            TryRunQueue();
            
            return hr;
        }

        /// <summary>
        /// Queues a pause, the saved base rate and, if playback was running when StartScrub ran, a
        /// start. Without the rate services nothing is queued, and the session keeps its current
        /// rate.
        /// </summary>
        public HResult EndScrub()
        {
            HResult hr = HResult.S_OK;
            
            lock ( lockForCommandQueue )
            {
                if (rateControl != null && rateSupport != null)
                {
                    commandQueue.Enqueue( new MovieCommand() { Command = Command.CmdPause });
                    commandQueue.Enqueue( new MovieCommand() { Command = Command.CmdUpdateRate, Rate = baseRate});
                    if (stateAfterScrub == PlayerState.Started)
                    {
                        commandQueue.Enqueue( new MovieCommand() { Command = Command.CmdStart});
                    }
                }
            }

            TryRunQueue();

            return hr;
        }

        /// <summary>
        /// Steps one place up BASE_RATE_LIST and stops at the top; a base rate not found in the
        /// list resets to 1.0. Example: 0.75 is index 3, so the new rate is 1.0, and from 3.0 it
        /// stays 3.0.
        /// </summary>
        public void UpBaseRate()
        {
            int curRateIndex = GetCurrentRateIndex();
            float newRate = 1.0f;
            if (-1 == curRateIndex) newRate = 1.0f;
            else if (curRateIndex + 1 >= BASE_RATE_LIST.Length )
            {
                newRate = BASE_RATE_LIST[BASE_RATE_LIST.Length - 1];
            }
            else {
                newRate = BASE_RATE_LIST[curRateIndex + 1];
            }

            SetBaseRate(newRate);
         
        }

        /// <summary>
        /// Steps one place down in the same way: from 0.25, at index 1, it goes to 0.1; from 0.1 it
        /// stays 0.1; and an unlisted rate resets to 1.0.
        /// </summary>
        public void DownBaseRate()
        {
            int curRateIndex = GetCurrentRateIndex();
            float newRate = 1.0f;
            if (-1 == curRateIndex) newRate = 1.0f;
            else if ( 0 > curRateIndex - 1 ) {
                newRate = BASE_RATE_LIST[0];
            }
            else {
                newRate = BASE_RATE_LIST[curRateIndex - 1];
            }

            SetBaseRate(newRate);

        }

        /// <summary>
        /// Returns -1 when baseRate equals no entry exactly.
        /// </summary>
        private int GetCurrentRateIndex()
        {
            int rateIndex = -1;
            for (int i=0; i < BASE_RATE_LIST.Length; i++)
            {
                if (BASE_RATE_LIST[i] == this.baseRate)
                {
                    rateIndex = i;
                    break;
                }
            }

            return rateIndex;
        }

        /// <summary>
        /// Applies the rate through the queue, so a change requested during a pending operation
        /// waits for it to complete.
        /// </summary>
        private void SetBaseRate( float rate )
        {
            this.baseRate = rate;
            if (UpdateBaseRate != null)
            {
                UpdateBaseRate( this, new GenericEventArgs(rate) );
            }
            lock ( lockForCommandQueue )
            {
                commandQueue.Enqueue( new MovieCommand() { 
                                            Command = Command.CmdUpdateRate,
                                            Rate    = rate } );
            }

            TryRunQueue();
        }
        
        public bool CanSeek()
        {
            // All three must hold: the session reports the Seek capability, a positive duration
            // was read, and a presentation clock is available for reading positions.
            return ((caps & MFSessionCapabilities.Seek) == MFSessionCapabilities.Seek) && MovieInnerAttr.Duration > 0 && clock != null;
        }

        public bool CanScrub()
        {
            return MovieInnerAttr.CanScrub;
        }

        /// <summary>
        /// Presentation clock time in 100-nanosecond units. It is 0 when no session is open, before
        /// the clock is obtained, or when GetTime fails.
        /// </summary>
        public long GetCurrentPosition()
        {
            long clockTime = 0;

            if ( mSession != null && clock != null )
            {
                if (clock.GetTime( out clockTime ) < 0) 
                    clockTime = 0;
            }

            return clockTime;
        }

        /// <summary>
        /// Redraws the current video frame; without a video display control it returns S_OK and
        /// does nothing.
        /// </summary>
        public HResult Repaint()
        {
            HResult hr = HResult.S_OK;

            if (vdControl != null)
            {
                try
                {
                    hr = vdControl.RepaintVideo();
                    MFError.ThrowExceptionForHR(hr);
                }
                catch (Exception e)
                {

                    hr = (HResult)Marshal.GetHRForException(e);
                }
            }

            return hr;
        }

        /// <summary>
        /// Maps the whole source frame, normalised from 0 to 1, onto the rectangle from (0,0) to
        /// (width,height) in the video window. Example: ResizeVideo(640, 360) fills a 640 by 360
        /// area at the top left.
        /// </summary>
        public HResult ResizeVideo(int width, int height)
        {
            HResult hr = HResult.S_OK;

            if (vdControl != null)
            {
                try
                {
                    MFRect target = new MFRect();
                    MFVideoNormalizedRect source = new MFVideoNormalizedRect();
                    source.left = 0.0f;
                    source.right = 1.0f;
                    source.top = 0.0f;
                    source.bottom = 1.0f;
                    target.left = 0;
                    target.top = 0;
                    target.right = width;
                    target.bottom = height;

                    hr = vdControl.SetVideoPosition(source, target);
                    MFError.ThrowExceptionForHR(hr);
                }
                catch ( Exception e )
                {
                    hr = (HResult)Marshal.GetHRForException( e );
                }

            }
            return hr;
        }

        public PlayerState GetState()
        {
            return state;
        }

        public bool HasVideo()
        {
            return vdControl != null;
        }

        /// <summary>
        /// Resets the player to Ready and releases the Media Foundation objects in a fixed order.
        /// The services go first. The session is then closed, with up to 5 seconds spent waiting
        /// for OnSessionClosed. Last, the source and the session are shut down. The result of the
        /// wait is not checked, so teardown continues after a timeout.
        /// </summary>
        private void ClearResources()
        {
            lock ( lockForCommandQueue )
            {
                commandQueue.Clear();
            }

            this.MovieInnerAttr.Reset();
            rateQueue.Clear();
            commandQueue.Clear();

            stateAfterRateUpdated = PlayerState.Started;
            stateAfterScrub       = PlayerState.Started;

            state                 = PlayerState.Ready;
            NotifyState();

            if (rateSupport != null)
            {
                SafeRelease( rateSupport );
                rateSupport = null;
            }
            if (rateControl != null)
            {
                SafeRelease( rateControl );
                rateControl = null;
            }
            if (clock != null)
            {
                SafeRelease(clock);
                clock = null;
            }
            if (vdControl != null)
            {
                Marshal.ReleaseComObject(vdControl);
                vdControl = null;
            }
            
            if (mSession != null)
            {
                MFError hr;

                hr = (MFError)mSession.Close();
                // Wait for the close operation to complete
                hCloseEvent.WaitOne( 5000, true );
            }

            if (mSource != null)
            {
                MFError hr;

                hr = (MFError)mSource.Shutdown();
                SafeRelease(mSource);
                mSource = null;
            }

            if (mSession != null)
            {
                MFError hr;
                hr = (MFError)mSession.Shutdown();
                Marshal.ReleaseComObject(mSession);
                mSession = null;
            }

        }


        /// <summary>
        /// After a successful call hCloseEvent is null, so later calls, including the one from the
        /// finalizer, do nothing and return S_OK.
        /// </summary>
        public HResult Shutdown()
        {
            HResult hr = HResult.S_OK;
            try
            {
                if (hCloseEvent != null)
                {
                    ClearResources();

                    hr = MFExtern.MFShutdown();
                    MFError.ThrowExceptionForHR(hr);

                    hCloseEvent.Close();
                    hCloseEvent = null;
                }
            }
            catch ( Exception e ) {
                hr = (HResult)Marshal.GetHRForException(e);
            }

            return hr;
        }

        /// <summary>
        /// Created by OpenURL and released only in ClearResources, which leaves it null.
        /// </summary>
        private IMFMediaSession mSession;
        private IMFMediaSource  mSource;
        private IMFVideoDisplayControl vdControl;
        private IntPtr hwndVideo;
        private IntPtr hwndEvent;
        private PlayerState state;
        private AutoResetEvent hCloseEvent;

        /// <summary>
        /// Refreshed on MESessionCapabilitiesChanged; CanSeek reads its Seek flag.
        /// </summary>
        private MFSessionCapabilities caps;

        /// <summary>
        /// Obtained in GetMovieAttributes and read by GetCurrentPosition.
        /// </summary>
        private IMFPresentationClock clock;
        private IMFRateControl       rateControl;
        private IMFRateSupport       rateSupport;
    }



}
