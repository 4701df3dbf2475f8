// Stand-in for Windows' DirectShow (stubs/DirectShowLib): the filter graph, its filters and pins.
// The graph keeps its filters and the links that RenderStream, Connect and Render make. Run starts
// it: each file source copies its file's bytes unchanged, in chunks, into the output file of every
// ASF writer it feeds (a stand-in encoder), then the graph posts EC_COMPLETE; Stop ends it. There
// is one stand-in video capture device (with a TV tuner) and one audio capture device; they feed
// no bytes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using WindowsMediaLib;

namespace DirectShowLib
{
    public class StandInPin : IPin, IMPEG2StreamIdMap
    {
        internal StandInFilter filter;
        internal PinDirection dir;
        internal string name;
        internal Guid majortype;
        internal Guid category;
        internal StandInPin connectedto;

        internal StandInPin(StandInFilter filter, PinDirection dir, string name, Guid majortype, Guid category)
        {
            this.filter = filter;
            this.dir = dir;
            this.name = name;
            this.majortype = majortype;
            this.category = category;
        }

        internal bool fits(Guid type)
        {
            return type == Guid.Empty || majortype == Guid.Empty || majortype == type;
        }

        public int ConnectedTo(out IPin ppPin)
        {
            ppPin = connectedto;
            return connectedto == null ? HR.VFW_E_NOT_CONNECTED : HR.S_OK;
        }
        public int QueryPinInfo(out PinInfo pInfo)
        {
            pInfo = new PinInfo { filter = filter, dir = dir, name = name };
            return HR.S_OK;
        }
        public int QueryDirection(out PinDirection pPinDir)
        {
            pPinDir = dir;
            return HR.S_OK;
        }
        public int EnumMediaTypes(out IEnumMediaTypes ppEnum)
        {
            ppEnum = new MediaTypeEnumerator(majortype == Guid.Empty ? new AMMediaType[0] : new[] { new AMMediaType { majorType = majortype } });
            return HR.S_OK;
        }
        public int MapStreamId(int ulStreamId, MPEG2Program MediaSampleContent, int ulSubstreamFilterValue, int iDataOffset)
        {
            return HR.S_OK;
        }
    }

    class MediaTypeEnumerator : IEnumMediaTypes
    {
        readonly AMMediaType[] types;
        int ix;

        public MediaTypeEnumerator(AMMediaType[] types)
        {
            this.types = types;
        }
        public int Next(int cMediaTypes, AMMediaType[] ppMediaTypes, IntPtr pcFetched)
        {
            if (ix >= types.Length)
                return HR.S_FALSE;
            ppMediaTypes[0] = types[ix++];
            return HR.S_OK;
        }
    }

    class Enumerator<T> : IEnumPins, IEnumFilters
    {
        readonly T[] items;
        int ix;

        public Enumerator(IEnumerable<T> items)
        {
            this.items = items.ToArray();
        }
        int next(object[] buffer)
        {
            if (ix >= items.Length)
                return HR.S_FALSE;
            buffer[0] = items[ix++];
            return HR.S_OK;
        }
        public int Next(int cPins, IPin[] ppPins, IntPtr pcFetched)
        {
            return next(ppPins);
        }
        public int Next(int cFilters, IBaseFilter[] ppFilter, IntPtr pcFetched)
        {
            return next(ppFilter);
        }
    }

    public abstract class StandInFilter : IBaseFilter
    {
        internal string name = "";
        internal FilterGraph graph;
        internal List<StandInPin> pins = new List<StandInPin>();

        internal StandInPin addpin(PinDirection dir, string name, Guid majortype, Guid category)
        {
            StandInPin pin = new StandInPin(this, dir, name, majortype, category);
            pins.Add(pin);
            return pin;
        }
        // An output pin of this category and type that is not linked yet.
        internal virtual StandInPin freeoutput(Guid category, Guid type)
        {
            return pins.FirstOrDefault(p => p.dir == PinDirection.Output && p.connectedto == null && p.fits(type) && (category == Guid.Empty || p.category == category));
        }
        internal StandInPin freeinput(Guid type)
        {
            return pins.FirstOrDefault(p => p.dir == PinDirection.Input && p.connectedto == null && p.fits(type));
        }
        internal IEnumerable<StandInFilter> upstream()
        {
            return pins.Where(p => p.dir == PinDirection.Input && p.connectedto != null).Select(p => p.connectedto.filter).Distinct();
        }

        public int EnumPins(out IEnumPins ppEnum)
        {
            ppEnum = new Enumerator<StandInPin>(pins);
            return HR.S_OK;
        }
        public int QueryFilterInfo(out FilterInfo pInfo)
        {
            pInfo = new FilterInfo { achName = name, pGraph = graph };
            return HR.S_OK;
        }
    }

    // A file's source: it makes an output pin for each link, as a splitter makes one a stream.
    class FileSource : StandInFilter
    {
        internal string fpath;

        public FileSource(string fpath)
        {
            this.fpath = fpath;
        }
        internal override StandInPin freeoutput(Guid category, Guid type)
        {
            if (category != Guid.Empty)
                return null;
            return base.freeoutput(category, type) ?? addpin(PinDirection.Output, "Output " + (pins.Count + 1), Guid.Empty, Guid.Empty);
        }
    }

    public class FilterGraph : IGraphBuilder, IMediaControl, IMediaEvent, IMediaSeeking, IVideoWindow, IBasicVideo
    {
        internal List<StandInFilter> filters = new List<StandInFilter>();
        readonly Queue<EventCode> qevents = new Queue<EventCode>();
        readonly ManualResetEvent mrecompleted = new ManualResetEvent(false);
        Thread threadrun;
        volatile bool flstop;

        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            StandInFilter f = pFilter as StandInFilter;
            if (f == null)
                return HR.E_NOINTERFACE;
            f.name = pName ?? "";
            f.graph = this;
            lock (filters)
                filters.Add(f);
            return HR.S_OK;
        }
        public int RemoveFilter(IBaseFilter pFilter)
        {
            StandInFilter f = pFilter as StandInFilter;
            if (f == null || !filters.Contains(f))
                return HR.E_FAIL;
            foreach (StandInPin p in f.pins)
                Disconnect(p);
            lock (filters)
                filters.Remove(f);
            return HR.S_OK;
        }
        public int EnumFilters(out IEnumFilters ppEnum)
        {
            lock (filters)
                ppEnum = new Enumerator<StandInFilter>(filters);
            return HR.S_OK;
        }
        public int Connect(IPin ppinOut, IPin ppinIn)
        {
            StandInPin pout = ppinOut as StandInPin, pin = ppinIn as StandInPin;
            if (pout == null || pin == null || pout.connectedto != null || pin.connectedto != null || pout.dir != PinDirection.Output || pin.dir != PinDirection.Input)
                return HR.VFW_E_CANNOT_CONNECT;
            pout.connectedto = pin;
            pin.connectedto = pout;
            return HR.S_OK;
        }
        public int Disconnect(IPin ppin)
        {
            StandInPin p = ppin as StandInPin;
            if (p == null)
                return HR.E_FAIL;
            if (p.connectedto != null && p.connectedto.connectedto == p)
                p.connectedto.connectedto = null;
            p.connectedto = null;
            return HR.S_OK;
        }
        // There are no renderers: rendering a pin succeeds and leaves it as it is.
        public int Render(IPin ppinOut)
        {
            return ppinOut is StandInPin ? HR.S_OK : HR.E_FAIL;
        }
        public int RenderFile(string lpcwstrFile, string lpcwstrPlayList)
        {
            IBaseFilter f;
            return AddSourceFilter(lpcwstrFile, lpcwstrFile, out f);
        }
        public int AddSourceFilter(string lpcwstrFileName, string lpcwstrFilterName, out IBaseFilter ppFilter)
        {
            ppFilter = null;
            if (!File.Exists(lpcwstrFileName))
                return HR.FILE_NOT_FOUND;
            FileSource f = new FileSource(lpcwstrFileName);
            AddFilter(f, lpcwstrFilterName);
            ppFilter = f;
            return HR.S_OK;
        }

        public int Run()
        {
            if (threadrun != null && threadrun.IsAlive)
                return HR.S_OK;
            flstop = false;
            mrecompleted.Reset();
            StandInFilter[] ff;
            lock (filters)
                ff = filters.ToArray();
            // the writers' files are made as the graph starts
            Dictionary<WMAsfWriter, FileStream> doutputs = new Dictionary<WMAsfWriter, FileStream>();
            try
            {
                foreach (WMAsfWriter writer in ff.OfType<WMAsfWriter>())
                    doutputs.Add(writer, new FileStream(writer.fpath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite));
            }
            catch (Exception)
            {
                foreach (FileStream fs in doutputs.Values)
                    fs.Close();
                return HR.E_FAIL;
            }
            threadrun = new Thread(() => run(ff, doutputs));
            threadrun.IsBackground = true;
            threadrun.Start();
            return HR.S_OK;
        }
        void run(StandInFilter[] ff, Dictionary<WMAsfWriter, FileStream> doutputs)
        {
            foreach (WMAsfWriter writer in doutputs.Keys)
            {
                using (FileStream fsout = doutputs[writer])
                    foreach (FileSource source in writer.upstream().OfType<FileSource>())
                        using (FileStream fsin = new FileStream(source.fpath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            byte[] buf = new byte[65536];
                            int read;
                            while (!flstop && (read = fsin.Read(buf, 0, buf.Length)) > 0)
                            {
                                fsout.Write(buf, 0, read);
                                fsout.Flush();
                            }
                        }
            }
            // capture devices feed no bytes and never end: only a graph of file sources completes
            if (!flstop && ff.OfType<FileSource>().Any())
            {
                mrecompleted.Set();
                postevent(EventCode.Complete);
            }
        }
        void postevent(EventCode code)
        {
            lock (qevents)
            {
                qevents.Enqueue(code);
                Monitor.PulseAll(qevents);
            }
        }
        public int Pause()
        {
            return HR.S_OK;
        }
        public int Stop()
        {
            flstop = true;
            if (threadrun != null)
                threadrun.Join();
            return HR.S_OK;
        }
        public int StopWhenReady()
        {
            return Stop();
        }

        public int GetEventHandle(out IntPtr hEvent)
        {
            hEvent = mrecompleted.SafeWaitHandle.DangerousGetHandle();
            return HR.S_OK;
        }
        public int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout)
        {
            lParam1 = lParam2 = IntPtr.Zero;
            lEventCode = 0;
            lock (qevents)
            {
                if (qevents.Count == 0)
                    Monitor.Wait(qevents, msTimeout < 0 ? Timeout.Infinite : msTimeout);
                if (qevents.Count == 0)
                    return HR.E_ABORT;
                lEventCode = qevents.Dequeue();
            }
            return HR.S_OK;
        }
        public int WaitForCompletion(int msTimeout, out EventCode pEvCode)
        {
            pEvCode = 0;
            if (!mrecompleted.WaitOne(msTimeout < 0 ? Timeout.Infinite : msTimeout))
                return HR.E_ABORT;
            pEvCode = EventCode.Complete;
            return HR.S_OK;
        }
        public int FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2)
        {
            return HR.S_OK;
        }

        public int GetDuration(out long pDuration)
        {
            pDuration = 0;
            return HR.E_NOTIMPL;
        }
        public int GetCurrentPosition(out long pCurrent)
        {
            pCurrent = 0;
            return HR.E_NOTIMPL;
        }
        public int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags)
        {
            return HR.E_NOTIMPL;
        }

        // There is no video window here.
        public int put_Owner(IntPtr Owner)
        {
            return HR.S_OK;
        }
        public int put_WindowStyle(WindowStyle WindowStyle)
        {
            return HR.S_OK;
        }
        public int SetWindowPosition(int Left, int Top, int Width, int Height)
        {
            return HR.S_OK;
        }
        public int get_VideoWidth(out int pVideoWidth)
        {
            pVideoWidth = 0;
            return HR.E_NOTIMPL;
        }
        public int get_VideoHeight(out int pVideoHeight)
        {
            pVideoHeight = 0;
            return HR.E_NOTIMPL;
        }
    }

    public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
    {
        FilterGraph graph;

        public int SetFiltergraph(IGraphBuilder pfg)
        {
            graph = pfg as FilterGraph;
            return graph == null ? HR.E_NOINTERFACE : HR.S_OK;
        }
        static Guid guid(DsGuid g)
        {
            return g == null ? Guid.Empty : (Guid)g;
        }
        public int FindInterface(DsGuid pCategory, DsGuid pType, IBaseFilter pbf, Guid riid, out object ppint)
        {
            ppint = null;
            List<StandInFilter> search = new List<StandInFilter>();
            if (pbf is StandInFilter)
                search.Add((StandInFilter)pbf);
            for (int i = 0; i < search.Count; i++)
            {
                if ((i > 0 || guid(pCategory) != guid(FindDirection.UpstreamOnly)) && search[i].GetType().GetInterfaces().Any(t => t.GUID == riid))
                {
                    ppint = search[i];
                    return HR.S_OK;
                }
                search.AddRange(search[i].upstream().Except(search));
            }
            return HR.E_NOINTERFACE;
        }
        public int RenderStream(DsGuid PinCategory, DsGuid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer)
        {
            StandInFilter source = pSource as StandInFilter;
            if (source == null)
                return HR.E_FAIL;
            if (pfRenderer == null)
                return HR.S_OK;
            if (pfCompressor != null)
            {
                int hr = link(source, (StandInFilter)pfCompressor, guid(PinCategory), guid(MediaType));
                if (hr != HR.S_OK)
                    return hr;
                return link((StandInFilter)pfCompressor, (StandInFilter)pfRenderer, Guid.Empty, guid(MediaType));
            }
            return link(source, (StandInFilter)pfRenderer, guid(PinCategory), guid(MediaType));
        }
        int link(StandInFilter source, StandInFilter renderer, Guid category, Guid type)
        {
            StandInPin pin = renderer.freeinput(type);
            if (pin == null)
                return HR.VFW_E_CANNOT_CONNECT;
            StandInPin pout = source.freeoutput(category, type == Guid.Empty ? pin.majortype : type);
            if (pout == null)
                return HR.VFW_E_CANNOT_CONNECT;
            return graph.Connect(pout, pin);
        }
        public int FindPin(object pSource, PinDirection pindir, DsGuid PinCategory, DsGuid MediaType, bool fUnconnected, int ZeroBasedIndex, out IPin ppPin)
        {
            ppPin = null;
            StandInFilter f = pSource as StandInFilter;
            if (f == null)
                return HR.E_FAIL;
            Guid category = guid(PinCategory), type = guid(MediaType);
            ppPin = f.pins.Where(p => p.dir == pindir && (!fUnconnected || p.connectedto == null) && p.fits(type) && (category == Guid.Empty || p.category == category)).Skip(ZeroBasedIndex).FirstOrDefault();
            return ppPin == null ? HR.E_FAIL : HR.S_OK;
        }
    }

    public class DsROTEntry : IDisposable
    {
        public DsROTEntry(IFilterGraph graph) { }
        public void Dispose() { }
    }

    public class VideoMixingRenderer9 : StandInFilter
    {
        public VideoMixingRenderer9()
        {
            addpin(PinDirection.Input, "VMR Input0", Guid.Empty, Guid.Empty);
        }
    }

    public class SmartTee : StandInFilter
    {
        public SmartTee()
        {
            addpin(PinDirection.Input, "Input", Guid.Empty, Guid.Empty);
            addpin(PinDirection.Output, "Capture", Guid.Empty, PinCategory.Capture);
        }
    }

    public class MPEG2Demultiplexer : StandInFilter, IMpeg2Demultiplexer
    {
        public MPEG2Demultiplexer()
        {
            addpin(PinDirection.Input, "MPEG-2 Stream", Guid.Empty, Guid.Empty);
        }
        public int CreateOutputPin(AMMediaType pMediaType, string pszPinName, out IPin ppIPin)
        {
            ppIPin = addpin(PinDirection.Output, pszPinName, pMediaType.majorType, Guid.Empty);
            return HR.S_OK;
        }
    }

    // A capture device: its output pin of the capture category feeds no bytes.
    class CaptureDevice : StandInFilter
    {
        public CaptureDevice(Guid type)
        {
            addpin(PinDirection.Output, "Capture", type, PinCategory.Capture);
        }
    }

    // The video device has a TV tuner; the tuner is the device's, so it keeps its country and
    // channel from one graph to the next.
    class VideoCaptureDevice : CaptureDevice, IAMTVTuner
    {
        static int countrycode = 1, channel = 1;

        public VideoCaptureDevice() : base(MediaType.Video) { }

        public int put_CountryCode(int lCountryCode)
        {
            countrycode = lCountryCode;
            return HR.S_OK;
        }
        public int get_CountryCode(out int plCountryCode)
        {
            plCountryCode = countrycode;
            return HR.S_OK;
        }
        public int put_Channel(int lChannel, AMTunerSubChannel lVideoSubChannel, AMTunerSubChannel lAudioSubChannel)
        {
            channel = lChannel;
            return HR.S_OK;
        }
        public int get_Channel(out int plChannel, out AMTunerSubChannel plVideoSubChannel, out AMTunerSubChannel plAudioSubChannel)
        {
            plChannel = channel;
            plVideoSubChannel = plAudioSubChannel = AMTunerSubChannel.Default;
            return HR.S_OK;
        }
    }

    public class DsMoniker
    {
        readonly Func<object> create;

        internal DsMoniker(Func<object> create)
        {
            this.create = create;
        }
        public void BindToObject(object pbc, object pmkToLeft, ref Guid riidResult, out object ppvResult)
        {
            ppvResult = create();
        }
    }

    public class DsDevice
    {
        public string Name;
        public DsMoniker Mon;

        DsDevice(string name, Func<object> create)
        {
            Name = name;
            Mon = new DsMoniker(create);
        }
        public static DsDevice[] GetDevicesOfCat(Guid FilterCategory)
        {
            if (FilterCategory == DirectShowLib.FilterCategory.VideoInputDevice)
                return new[] { new DsDevice("Stand-in Video Capture", () => new VideoCaptureDevice()) };
            if (FilterCategory == DirectShowLib.FilterCategory.AudioInputDevice)
                return new[] { new DsDevice("Stand-in Audio Capture", () => new CaptureDevice(MediaType.Audio)) };
            return new DsDevice[0];
        }
    }

    // The Windows Media ASF writer: its inputs come from the profile, one a <streamconfig>.
    public class WMAsfWriter : StandInFilter, IFileSinkFilter2, IConfigAsfWriter2, IServiceProvider, IMediaSeeking
    {
        internal string fpath = "";
        internal Dictionary<ASFWriterConfig, int> dparams = new Dictionary<ASFWriterConfig, int>();
        readonly WriterAdvanced writeradvanced;

        public WMAsfWriter()
        {
            writeradvanced = new WriterAdvanced(this);
        }
        public int SetFileName(string pszFileName, AMMediaType pmt)
        {
            fpath = pszFileName;
            return HR.S_OK;
        }
        public int ConfigureFilterUsingProfile(IntPtr pProfile)
        {
            WMProfile profile = Marshal.GetObjectForIUnknown(pProfile) as WMProfile;
            if (profile == null)
                return HR.E_FAIL;
            pins.Clear();
            foreach (Match m in Regex.Matches(profile.data, "<streamconfig\\b[^>]*>", RegexOptions.IgnoreCase))
            {
                Match mtype = Regex.Match(m.Value, "majortype\\s*=\\s*\"\\{?([0-9a-fA-F-]{36})", RegexOptions.IgnoreCase);
                Guid type = mtype.Success ? new Guid(mtype.Groups[1].Value) : Guid.Empty;
                addpin(PinDirection.Input, (type == MediaType.Video ? "Video Input " : "Audio Input ") + (pins.Count + 1).ToString("00"), type, Guid.Empty);
            }
            return HR.S_OK;
        }
        public int SetParam(ASFWriterConfig dwParam, int dwParam1, int dwParam2)
        {
            dparams[dwParam] = dwParam1;
            return HR.S_OK;
        }
        public int QueryService(DsGuid guidService, DsGuid riid, out object ppvObject)
        {
            ppvObject = null;
            if ((Guid)riid != typeof(IWMWriterAdvanced2).GUID)
                return HR.E_NOINTERFACE;
            ppvObject = writeradvanced;
            return HR.S_OK;
        }

        public int GetDuration(out long pDuration)
        {
            pDuration = 0;
            return HR.E_NOTIMPL;
        }
        public int GetCurrentPosition(out long pCurrent)
        {
            pCurrent = 0;
            return HR.E_NOTIMPL;
        }
        public int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags)
        {
            return HR.E_NOTIMPL;
        }

        class FileSink : IWMWriterSink { }

        class InputProps : IWMInputMediaProps
        {
            readonly Guid type;

            public InputProps(Guid type)
            {
                this.type = type;
            }
            public void GetMediaType(WindowsMediaLib.Defs.AMMediaType pType, ref int pcbType)
            {
                pcbType = Marshal.SizeOf(typeof(WindowsMediaLib.Defs.AMMediaType));
                if (pType == null)
                    return;
                pType.majorType = type;
                pType.formatSize = 0;
            }
        }

        internal class WriterAdvanced : IWMWriterAdvanced2, IWMWriter
        {
            readonly WMAsfWriter writer;
            internal List<IWMWriterSink> sinks = new List<IWMWriterSink> { new FileSink() };
            internal Dictionary<string, byte[]> dinputsettings = new Dictionary<string, byte[]>();

            public WriterAdvanced(WMAsfWriter writer)
            {
                this.writer = writer;
            }
            StandInPin[] inputs()
            {
                return writer.pins.Where(p => p.dir == PinDirection.Input).ToArray();
            }
            public void GetInputCount(out int pcInputs)
            {
                pcInputs = inputs().Length;
            }
            public void GetInputProps(int dwInputNum, out IWMInputMediaProps ppInput)
            {
                ppInput = new InputProps(inputs()[dwInputNum].majortype);
            }
            public void GetSinkCount(out int pcSinks)
            {
                pcSinks = sinks.Count;
            }
            public void GetSink(int dwSinkNum, out IWMWriterSink ppSink)
            {
                ppSink = sinks[dwSinkNum];
            }
            public void AddSink(IWMWriterSink pSink)
            {
                sinks.Add(pSink);
            }
            public void RemoveSink(IWMWriterSink pSink)
            {
                sinks.Remove(pSink);
            }
            public void SetInputSetting(int dwInputNum, string pszName, AttrDataType Type, byte[] pValue, short cbLength)
            {
                dinputsettings[dwInputNum + "/" + pszName] = pValue;
            }
        }
    }
}
