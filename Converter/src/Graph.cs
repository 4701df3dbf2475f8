/*
 * Wraps a DirectShow filter graph for conversion, capture, TV tuning and streaming work. The
 * constructor creates the graph and a capture graph builder bound to it. The add methods create
 * filters, insert them into that graph and push them on a shared release stack, which dispose
 * empties newest-first. Callers pass the returned filters as plain objects into the connect and
 * configure methods, then drive the graph with run, pause and stop. reportevents starts a
 * background worker that forwards graph events through MediaEvent, and the position methods act on
 * the current IMediaSeeking, which addasfwriter replaces with the writer's own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using DirectShowLib;
using DirectShowLib.DMO;
using DirectShowLib.SBE;
using DirectShowLib.BDA;
using WindowsMediaLib;

namespace Converter
{
	/// <summary>
	/// Each instance owns one graph, and the objects its add methods return are released by its
	/// dispose, so they must not be used after that call.
	/// </summary>
	public class Graph
	{
		// event supplying information that can help find bugs
		public delegate void dAddToLog(String st);
		public event dAddToLog AddToLog;
		private void OnAddToLog(String st)
		{
			if(AddToLog!=null) AddToLog(st);
		}

		// event supplying information about media events
		public class MediaCode
		{
			/// <summary>
			/// code holds the EventCode value as an int. param1 and param2 are the raw event
			/// parameters; when the background worker delivers them they stay valid only while the
			/// MediaEvent handler runs, because they are freed right after it returns.
			/// </summary>
			public int code=0;
			public IntPtr param1=IntPtr.Zero;
			public IntPtr param2=IntPtr.Zero;
		}

		/// <summary>
		/// Handlers run on the BackgroundWorker thread started by reportevents, not on the thread
		/// that built the graph.
		/// </summary>
		public delegate void dMediaEvent(MediaCode mediacode);
		public event dMediaEvent MediaEvent;

		// releasing COM objects
		private Stack<object> sobjectstorelease=new Stack<object>();

		// graph variables
		private IGraphBuilder graphbuilder;
		/// <summary>
		/// Registers the graph in the running object table so outside tools can attach to it;
		/// dispose removes the entry.
		/// </summary>
		private DsROTEntry rot;
		/// <summary>
		/// Bound to graphbuilder in the constructor. Every RenderStream, FindInterface and FindPin
		/// call goes through it, so all the filters it connects live in the same graph.
		/// </summary>
		private ICaptureGraphBuilder2 capturegraphbuilder;
		private IMediaControl mediacontrol;
		private IMediaEvent mediaevent;
		/// <summary>
		/// Starts as the graph's own seeking interface. addasfwriter swaps it for the ASF writer's,
		/// after which getcurrentposition and setposition act on the writer.
		/// </summary>
		private IMediaSeeking mediaseeking;
		/// <summary>
		/// Created only by reportevents; dispose asks it to cancel if it is still running.
		/// </summary>
		private BackgroundWorker bwEvent;

		/// <summary>
		/// Used by the event worker to block on the graph's event handle; uint.MaxValue as the
		/// timeout means wait without limit.
		/// </summary>
		[DllImport("kernel32.dll",SetLastError=true)]
		static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

		// constructor & destructor
		public Graph()
		{
			graphbuilder=(IGraphBuilder)new FilterGraph();
			sobjectstorelease.Push(graphbuilder);
			rot=new DsROTEntry((IFilterGraph)graphbuilder);

			// SetFiltergraph must succeed before any capture-builder call, so the constructor
			// throws here instead of handing out a half-built object. Each interface taken in this
			// constructor is pushed on sobjectstorelease, which means dispose releases the
			// seeking, event and control casts first and the graph builder last.
			capturegraphbuilder=(ICaptureGraphBuilder2)new CaptureGraphBuilder2();
			sobjectstorelease.Push(capturegraphbuilder);
			int hr=capturegraphbuilder.SetFiltergraph(graphbuilder);
			Marshal.ThrowExceptionForHR(hr);

			mediacontrol=(IMediaControl)graphbuilder;
			sobjectstorelease.Push(mediacontrol);

			mediaevent=(IMediaEvent)graphbuilder;
			sobjectstorelease.Push(mediaevent);

			mediaseeking=(IMediaSeeking)graphbuilder;
			sobjectstorelease.Push(mediaseeking);
		}
		/// <summary>
		/// The finalizer can safely follow an explicit dispose, because dispose nulls rot and
		/// clears the stack, so a second call releases nothing.
		/// </summary>
		~Graph()
		{
			dispose();
		}

		/// <summary>
		/// Releases each non-null argument once. Any exception from ReleaseComObject is swallowed,
		/// so a non-COM object or an already released wrapper does not stop the rest of the list
		/// from being released.
		/// </summary>
		public static void releaseobjects(params object[] m)
		{
			for(int i=0;i<m.Length;i++)
			{
				if(m[i]!=null)
				{
					try
					{
						Marshal.ReleaseComObject(m[i]);
					}
					catch
					{
					}
				}
			}
		}

		public void dispose()
		{
			// release ROT entry
			if(rot!=null)
			{
				rot.Dispose();
				rot=null;
			}

			// Cancellation is only a request. The worker checks CancellationPending only after its
			// unlimited wait on the event handle returns, so it stops after the next graph event
			// is signaled.
			if(bwEvent!=null && bwEvent.IsBusy==true) bwEvent.CancelAsync();

			// release COM objects
			releaseobjects(sobjectstorelease.ToArray());
			// Stack.ToArray yields the items in pop order, so the release above went newest-first.
			// Clearing the stack afterwards leaves nothing for a later dispose to release twice.
			sobjectstorelease.Clear();
		}

		/// <summary>
		/// Opens the file in a throwaway graph only to read its length, in 100-nanosecond units
		/// (divide by 1e7 for seconds). If RenderFile fails, GetDuration is skipped and that
		/// failure code is kept. Both objects are released before ThrowExceptionForHR, so a failing
		/// file does not leave the temporary graph alive.
		/// </summary>
		public static long getfileduration(string fpath)
		{
			IGraphBuilder graphbuilder=(IGraphBuilder)new FilterGraph();
			int hr=graphbuilder.RenderFile(fpath,null);
			IMediaSeeking mediaseeking=(IMediaSeeking)graphbuilder;//can't remove, has to be downcasted to release
			long d=0;
			if(hr>=0) hr=mediaseeking.GetDuration(out d);
			releaseobjects(mediaseeking,graphbuilder);
			Marshal.ThrowExceptionForHR(hr);
			return d;
		}

		// graph controls
		public void run()
		{
			int hr=mediacontrol.Run();
			Marshal.ThrowExceptionForHR(hr);
		}
		public void stop()
		{
			int hr=mediacontrol.Stop();
			Marshal.ThrowExceptionForHR(hr);
		}
		public void pause()
		{
			int hr=mediacontrol.Pause();
			Marshal.ThrowExceptionForHR(hr);
		}
		public void stopwhenready()
		{
			int hr=mediacontrol.StopWhenReady();
			Marshal.ThrowExceptionForHR(hr);
		}

		/// <summary>
		/// Expects the object that addasfwriter stored in ASFWriterInfo.sinknetwork; the cast
		/// throws if it is given anything else.
		/// </summary>
		public void closesinknetwork(object sinknetwork)
		{
			IWMWriterNetworkSink writernetworksink=(IWMWriterNetworkSink)sinknetwork;
			writernetworksink.Close();
		}

		/// <summary>
		/// Stops the recorder that addstreambuffersink started, passing 0 as the stop time.
		/// </summary>
		public void stoprecordcontrol(object recordcontrol)
		{
			IStreamBufferRecordControl streambufferrecordcontrol=(IStreamBufferRecordControl)recordcontrol;
			int hr=streambufferrecordcontrol.Stop(0);
		}

		/// <summary>
		/// RenderFile lets the graph choose the source, decoders and renderers for the file; a
		/// failure code becomes an exception.
		/// </summary>
		public void renderfile(string fpath)
		{
			int hr=graphbuilder.RenderFile(fpath,null);
			Marshal.ThrowExceptionForHR(hr);
		}

		// seek position
		public PositionInfo getcurrentposition()
		{
			return getcurrentposition(mediaseeking);
		}
		/// <summary>
		/// All values are in seconds. start is 0 for ordinary seeking and the start of the
		/// available window for stream buffer seeking.
		/// </summary>
		public class PositionInfo
		{
			public double position;
			public double start;
			public double end;
		}
		/// <summary>
		/// Positions arrive in 100-nanosecond units and are divided by 1e7, so a current position
		/// of 25,000,000 becomes 2.5 s. start is always 0 here. When GetDuration returns anything
		/// but 0, end falls back to the current position, so a source with no known length reports
		/// end equal to position instead of throwing.
		/// </summary>
		public static PositionInfo getcurrentposition(object mediaseeking)
		{
			long p;
			int hr=((IMediaSeeking)mediaseeking).GetCurrentPosition(out p);
			Marshal.ThrowExceptionForHR(hr);
			long d;
			hr=((IMediaSeeking)mediaseeking).GetDuration(out d);
			if(hr!=0) d=p;
			PositionInfo positioninfo=new PositionInfo();
			positioninfo.position=p/1e7;
			positioninfo.start=0;
			positioninfo.end=d/1e7;
			return positioninfo;
		}

		public void setposition(double seconds)
		{
			setposition(seconds,mediaseeking);
		}
		/// <summary>
		/// Converts seconds to 100-nanosecond units, so 12.5 s becomes 125,000,000; the cast
		/// truncates anything finer. Only the start moves, because the NoPositioning flag makes the
		/// stop value of 0 ignored.
		/// </summary>
		public static void setposition(double seconds,object mediaseeking)
		{
			DsLong position=new DsLong((long)(seconds*1e7));
			int hr=((IMediaSeeking)mediaseeking).SetPositions(position,AMSeekingSeekingFlags.AbsolutePositioning,new DsLong(0),AMSeekingSeekingFlags.NoPositioning);
			Marshal.ThrowExceptionForHR(hr);
		}

		// building the graph
		public object findmediaseeking(object filter)
		{
			// Searches only upstream from the given filter. Any nonzero result, including a
			// success code other than 0, is reported as null instead of an exception.
			Type t=typeof(IMediaSeeking);
			Guid g=t.GUID;
			object presult;
			int hr=capturegraphbuilder.FindInterface(FindDirection.UpstreamOnly,null,(IBaseFilter)filter,g,out presult);
			if(hr!=0) return null;
			return presult;
		}

		/// <summary>
		/// The renderer is pushed before AddFilter, so dispose still releases it when adding fails
		/// and this method throws.
		/// </summary>
		public object addVMR9()
		{
			IBaseFilter vmr9=(IBaseFilter)new VideoMixingRenderer9();
			sobjectstorelease.Push(vmr9);
			int hr=graphbuilder.AddFilter(vmr9,"G/vmr9");
			Marshal.ThrowExceptionForHR(hr);
			return vmr9;
		}

		/// <summary>
		/// Binds the device moniker to an IBaseFilter and adds it under the given name. Every
		/// device-based add method goes through here, so each device filter lands on the release
		/// stack even if it is later removed from the graph.
		/// </summary>
		private IBaseFilter adddevicefilter(DsDevice device,string name)
		{
			Type t=typeof(IBaseFilter);
			Guid g=t.GUID;
			object o=null;
			device.Mon.BindToObject(null,null,ref g,out o);
			IBaseFilter basefilter=(IBaseFilter)o;
			sobjectstorelease.Push(basefilter);
			int hr=graphbuilder.AddFilter(basefilter,name);
			Marshal.ThrowExceptionForHR(hr);
			return basefilter;
		}
		/// <summary>
		/// Creates the filter by COM activation of its class id. This throws if the class is not
		/// registered or does not expose IBaseFilter.
		/// </summary>
		public object addfilter(Guid guid,string name)
		{
			Type t=Type.GetTypeFromCLSID(guid);
			IBaseFilter basefilter=(IBaseFilter)Activator.CreateInstance(t);
			sobjectstorelease.Push(basefilter);
			int hr=graphbuilder.AddFilter(basefilter,name);
			Marshal.ThrowExceptionForHR(hr);
			return basefilter;
		}

		// ASF writer
		public class ASFWriterInfo
		{
			/// <summary>
			/// asfwriter is the writer filter and fpathoutput is the file it writes, a temp file
			/// when none was given. sinknetwork holds the network sink when a port was requested
			/// and stays null otherwise.
			/// </summary>
			public object asfwriter;
			public string fpathoutput="";
			public object sinknetwork;
		}
		/// <summary>
		/// Port 0 means no network sink is attached, so the writer writes only to fpathoutput.
		/// </summary>
		public ASFWriterInfo addasfwriter(string fpathprofile,string fpathoutput)
		{
			return addasfwriter(fpathprofile,fpathoutput,0);
		}
		/// <summary>
		/// The writer still gets a temporary output file name, but makestreamonly then removes its
		/// sinks and streams through a network sink on the port instead.
		/// </summary>
		public ASFWriterInfo addasfwriter(string fpathprofile,int port)
		{
			return addasfwriter(fpathprofile,"",port);
		}
		/// <summary>
		/// An empty fpathoutput is replaced by Path.GetTempFileName, which creates an empty file on
		/// disk. An empty fpathprofile keeps the writer's default profile. The writer's advanced
		/// interface comes from QueryService; it is used for deinterlacing and sink setup and
		/// released before return, while the writer itself stays on the release stack. The method
		/// ends by making the writer the seeking target for the position methods.
		/// </summary>
		private ASFWriterInfo addasfwriter(string fpathprofile,string fpathoutput,int port)
		{
			ASFWriterInfo asfwriterinfo=new ASFWriterInfo();

			if(fpathoutput=="") fpathoutput=Path.GetTempFileName();
			asfwriterinfo.fpathoutput=fpathoutput;

			asfwriterinfo.asfwriter=new WMAsfWriter();
			sobjectstorelease.Push(asfwriterinfo.asfwriter);
			int hr=graphbuilder.AddFilter((IBaseFilter)asfwriterinfo.asfwriter,"G/fasfwriter");
			Marshal.ThrowExceptionForHR(hr);

			hr=((IFileSinkFilter2)asfwriterinfo.asfwriter).SetFileName(fpathoutput,null);
			Marshal.ThrowExceptionForHR(hr);

			if(fpathprofile!="") putasfwriterprofile(asfwriterinfo.asfwriter,fpathprofile);

			Type t=typeof(IWMWriterAdvanced2);
			DsGuid g=(DsGuid)t.GUID;
			object o;
			hr=((DirectShowLib.IServiceProvider)asfwriterinfo.asfwriter).QueryService(g,g,out o);
			Marshal.ThrowExceptionForHR(hr);
			IWMWriterAdvanced2 writeradvanced=(IWMWriterAdvanced2)o;

			// The pin count is read after the profile step, so it reflects the inputs configured
			// at that point. Deinterlacing is requested only when the writer has more than one
			// input pin.
			if(getfilterpincount((IBaseFilter)asfwriterinfo.asfwriter,false,false)>1) deinterlace(writeradvanced);

			if(port>0) asfwriterinfo.sinknetwork=makestreamonly(writeradvanced,port);

			releaseobjects(writeradvanced);

			mediaseeking=(IMediaSeeking)asfwriterinfo.asfwriter;
			return asfwriterinfo;
		}
		/// <summary>
		/// Reads the whole profile file as text and loads it through a Windows Media profile
		/// manager. ConfigureFilterUsingProfile takes a raw COM pointer, so one is made with
		/// GetComInterfaceForObject and released with Marshal.Release once the call succeeds.
		/// </summary>
		public void putasfwriterprofile(object asfwriter,string fpathprofile)
		{
			IWMProfileManager profilemanager;
			WMUtils.WMCreateProfileManager(out profilemanager);

			IWMProfile profile;
			StreamReader sr=new StreamReader(fpathprofile);
			string st=sr.ReadToEnd();
			sr.Close();
			profilemanager.LoadProfileByData(st,out profile);

			IntPtr p=Marshal.GetComInterfaceForObject(profile,typeof(IWMProfile));
			int hr=((IConfigAsfWriter)asfwriter).ConfigureFilterUsingProfile(p);
			Marshal.ThrowExceptionForHR(hr);
			Marshal.Release(p);

			releaseobjects(profile,profilemanager);
		}
		public void disableasfwritercompression(object asfwriter)
		{
			// Sets DontCompress to 1 so the writer takes its input without compressing it.
			int hr=((IConfigAsfWriter2)asfwriter).SetParam(ASFWriterConfig.DontCompress,1,0);
			Marshal.ThrowExceptionForHR(hr);
		}
		/// <summary>
		/// Walks the writer inputs and sets DeinterlaceMode to 1, written as a 4-byte DWORD, on the
		/// first input whose major type is video, then stops. GetMediaType is called twice: first
		/// with null to learn the total byte size, then with formatSize set to that total minus the
		/// managed structure size so the format block fits.
		/// </summary>
		private void deinterlace(IWMWriterAdvanced2 writeradvanced)
		{
			int icount;
			((IWMWriter)writeradvanced).GetInputCount(out icount);
			for(int ixpin=0;ixpin<icount;ixpin++)
			{
				IWMInputMediaProps writerinputmediaprops;
				((IWMWriter)writeradvanced).GetInputProps(ixpin,out writerinputmediaprops);
				int itype=0;
				writerinputmediaprops.GetMediaType(null,ref itype);
				WindowsMediaLib.Defs.AMMediaType mt=new WindowsMediaLib.Defs.AMMediaType();
				mt.formatSize=itype-Marshal.SizeOf(mt);
				writerinputmediaprops.GetMediaType(mt,ref itype);
				if(mt.majorType==WindowsMediaLib.Defs.MediaType.Video)
				{
					byte[] by=BitConverter.GetBytes(1);
					writeradvanced.SetInputSetting(ixpin,"DeinterlaceMode",AttrDataType.DWORD,by,(short)by.Length);
					break;
				}
			}
		}
		/// <summary>
		/// Clears every existing writer sink and attaches a single network sink. GetSink(0) is used
		/// on each pass because removing the first sink shifts the rest down, so after isink passes
		/// none remain. Open takes the port by reference, so the sink can write a port value back
		/// into the local copy. The sink is returned for closesinknetwork.
		/// </summary>
		private object makestreamonly(IWMWriterAdvanced2 writeradvanced,int port)
		{
			int isink;
			writeradvanced.GetSinkCount(out isink);
			for(int i=0;i<isink;i++)
			{
				IWMWriterSink sink;
				writeradvanced.GetSink(0,out sink);
				writeradvanced.RemoveSink(sink);
			}

			IWMWriterNetworkSink networksink;
			WMUtils.WMCreateWriterNetworkSink(out networksink);
			sobjectstorelease.Push(networksink);
			networksink.Open(ref port);
			writeradvanced.AddSink((IWMWriterSink)networksink);

			return networksink;
		}

		/// <summary>
		/// Each flag adds one RenderStream for that media type from filter1 to filter2, letting the
		/// capture builder insert intermediate filters. Video is rendered before audio, and a
		/// failure on either throws.
		/// </summary>
		public void connectfilters(object filter1,object filter2,bool flvideo,bool flaudio)
		{
			if(flvideo)
			{
				int hr=capturegraphbuilder.RenderStream(null,MediaType.Video,filter1,null,(IBaseFilter)filter2);
				Marshal.ThrowExceptionForHR(hr);
			}

			if(flaudio)
			{
				int hr=capturegraphbuilder.RenderStream(null,MediaType.Audio,filter1,null,(IBaseFilter)filter2);
				Marshal.ThrowExceptionForHR(hr);
			}
		}

		/// <summary>
		/// When one device supplies both streams, addcapturedevices sets both fields to the same
		/// filter.
		/// </summary>
		public class CaptureDevicesInfo
		{
			public object filtervideo;
			public object filteraudio;
		}
		/// <summary>
		/// Audio is always connected first and throws if filteraudio has no matching capture
		/// output. Video is added only when a video filter exists and filter2 has more than one
		/// input pin, so a single-input target receives audio alone.
		/// </summary>
		public void connectfilters(CaptureDevicesInfo capturedevicesinfo,object filter2)
		{
			int hr=capturegraphbuilder.RenderStream(PinCategory.Capture,MediaType.Audio,capturedevicesinfo.filteraudio,null,(IBaseFilter)filter2);
			Marshal.ThrowExceptionForHR(hr);

			if(capturedevicesinfo.filtervideo!=null && getfilterpincount((IBaseFilter)filter2,false,false)>1)
			{
				hr=capturegraphbuilder.RenderStream(PinCategory.Capture,MediaType.Video,capturedevicesinfo.filtervideo,null,(IBaseFilter)filter2);
				Marshal.ThrowExceptionForHR(hr);
			}
		}

		/// <summary>
		/// Counts pins in one direction, with floutput choosing output or input. With
		/// flnotconnectedonly, a pin is skipped when ConnectedTo returns a peer, and both the peer
		/// and the skipped pin are released first. Example: a writer with two inputs, one
		/// connected, gives 1 for (false,true) and 2 for (false,false).
		/// </summary>
		private int getfilterpincount(IBaseFilter filter,bool floutput,bool flnotconnectedonly)
		{
			IEnumPins pins;
			int hr=filter.EnumPins(out pins);
			Marshal.ThrowExceptionForHR(hr);
			int ipincount=0;
			IPin[] pinsbuffer=new IPin[1];
			while(pins.Next(1,pinsbuffer,IntPtr.Zero)==0)
			{
				if(flnotconnectedonly)
				{
					IPin p;
					hr=pinsbuffer[0].ConnectedTo(out p);
					bool flok=(hr!=0 || p==null);
					if(p!=null) releaseobjects(p);
					if(flok==false) {releaseobjects(pinsbuffer[0]); continue;}
				}

				PinDirection pindirection;
				hr=pinsbuffer[0].QueryDirection(out pindirection);
				Marshal.ThrowExceptionForHR(hr);
				if(floutput)
				{
					if(pindirection==PinDirection.Output) ipincount++;
				}
				else
				{
					if(pindirection==PinDirection.Input) ipincount++;
				}

				releaseobjects(pinsbuffer[0]);
			}
			releaseobjects(pins);
			return ipincount;
		}

		/// <summary>
		/// Calls RenderStream once for each free input pin of filter2, each call meant to fill one
		/// more pin. If inputs are still free afterwards, every unconnected pin of filter1 is
		/// handed to the graph's default rendering instead.
		/// </summary>
		public void connectfilters(object filter1,object filter2)
		{
			int ipins=getfilterpincount((IBaseFilter)filter2,false,true);
			for(int ixconnections=0;ixconnections<ipins;ixconnections++)
			{
				int hr=capturegraphbuilder.RenderStream(null,null,filter1,null,(IBaseFilter)filter2);
				Marshal.ThrowExceptionForHR(hr);
			}
			if(getfilterpincount((IBaseFilter)filter2,false,true)>0) renderallfilterpins(filter1);
		}
		/// <summary>
		/// Each pin of filter1 without a peer is passed to IGraphBuilder.Render; pins that are
		/// already connected are skipped and released.
		/// </summary>
		public void renderallfilterpins(object filter1)
		{
			IEnumPins pins;
			int hr=((IBaseFilter)filter1).EnumPins(out pins);
			Marshal.ThrowExceptionForHR(hr);
			IPin[] pinsbuffer=new IPin[1];
			while(pins.Next(1,pinsbuffer,IntPtr.Zero)==0)
			{
				IPin p;
				hr=pinsbuffer[0].ConnectedTo(out p);
				if(hr!=0 || p==null)
				{
					hr=graphbuilder.Render(pinsbuffer[0]);
					Marshal.ThrowExceptionForHR(hr);
				}
				else releaseobjects(p);
				releaseobjects(pinsbuffer[0]);
			}
			releaseobjects(pins);
		}
		/// <summary>
		/// Calls RenderStream exactly brconnections times between the same two filters; zero or a
		/// negative count means no call.
		/// </summary>
		public void connectfilters(object filter1,object filter2,int brconnections)
		{
			for(int ixconnections=0;ixconnections<brconnections;ixconnections++)
			{
				int hr=capturegraphbuilder.RenderStream(null,null,filter1,null,(IBaseFilter)filter2);
				Marshal.ThrowExceptionForHR(hr);
			}
		}

		// events
		public void reportevents()
		{
			IntPtr p;
			// The graph's event handle becomes the worker argument, so the worker blocks on it
			// instead of polling. Calling reportevents again replaces bwEvent, so dispose can
			// cancel only the latest worker.
			int hr=mediaevent.GetEventHandle(out p);
			Marshal.ThrowExceptionForHR(hr);

			bwEvent=new BackgroundWorker();
			bwEvent.WorkerSupportsCancellation=true;
			bwEvent.DoWork+=new DoWorkEventHandler(bwEvent_DoWork);
			bwEvent.RunWorkerAsync(p);
		}
		/// <summary>
		/// After each wake-up, drains all queued events, using the 100 ms GetEvent timeout to
		/// detect an empty queue. One MediaCode object is reused for every event in a single drain,
		/// and FreeEventParams runs right after each handler returns, so a handler must copy
		/// anything it wants to keep.
		/// </summary>
		private void bwEvent_DoWork(object sender,DoWorkEventArgs e)
		{
			BackgroundWorker bw=(BackgroundWorker)sender;
			while(bw.CancellationPending==false)
			{
				IntPtr p=(IntPtr)e.Argument;
				WaitForSingleObject(p,uint.MaxValue);

				MediaCode mediacode=new MediaCode();
				EventCode eventcode;
				while(mediaevent.GetEvent(out eventcode,out mediacode.param1,out mediacode.param2,100)==0)
				{
					mediacode.code=(int)eventcode;
					if(MediaEvent!=null) MediaEvent(mediacode);

					int hr=mediaevent.FreeEventParams(eventcode,mediacode.param1,mediacode.param2);
					Marshal.ThrowExceptionForHR(hr);
				}
			}
		}
		/// <summary>
		/// Polls once with a 100 ms timeout and throws when no event arrives in that time; the
		/// parameters are passed to the caller as they are.
		/// </summary>
		public MediaCode getmediacode()
		{
			MediaCode mediacode=new MediaCode();
			EventCode eventcode;
			int hr=mediaevent.GetEvent(out eventcode,out mediacode.param1,out mediacode.param2,100);
			Marshal.ThrowExceptionForHR(hr);
			mediacode.code=(int)eventcode;
			return mediacode;
		}
		/// <summary>
		/// -1 waits without limit, and only the event code that ended the wait is returned.
		/// </summary>
		public int waitforcompletion()
		{
			EventCode result;
			mediaevent.WaitForCompletion(-1,out result);
			return (int)result;
		}

		// networking
		public void streamfiletillcompletion(string fpath,Stream s)
		{
			// Copies a file that the graph may still be writing into the stream, in chunks of up
			// to 100,000 bytes. FileShare.ReadWrite lets the writer keep appending. Once the copy
			// catches up, it waits up to 100 ms for graph completion. The loop ends only when
			// completion has been seen and every byte has been read, so bytes written just before
			// completion are still sent. A failing read or write ends copying early.
			byte[] by=new byte[100000];
			FileStream fs=new FileStream(fpath,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
			bool fld=false;
			while(fs.Position<fs.Length || fld==false)
			{
				if(fs.Position<fs.Length)
				{
					try
					{
						int ibytes=fs.Read(by,0,by.Length);
						if(ibytes>0) s.Write(by,0,ibytes);
					}
					catch {break;}
				}
				else
				{
					EventCode result;
					int hr=mediaevent.WaitForCompletion(100,out result);
					// Any result other than this one code, including errors, counts as completion.
					if(hr!=unchecked((int)0x80004004)) fld=true;
				}
			}
			fs.Close();
		}

		// adding filters
		public object addsourcefromfile(string fpath)
		{
			IBaseFilter sourcefilter=null;
			// The filter is named after the full path, and it is pushed only after a successful
			// add because a failure throws first.
			int hr=graphbuilder.AddSourceFilter(fpath,"G/filesource "+fpath,out sourcefilter);
			Marshal.ThrowExceptionForHR(hr);
			sobjectstorelease.Push(sourcefilter);
			return sourcefilter;
		}

		/// <summary>
		/// Writes a text dump of the graph: a "Filter:" line for each filter, a "Pin:" line with
		/// direction for each of its pins, and for connected pins the peer pin and its owning
		/// filter. The filter reference that getpininfo hands back is released after each use.
		/// </summary>
		public void print(string fpath)
		{
			StreamWriter sw=new StreamWriter(fpath);
			IEnumFilters filters=null;
			int hr=graphbuilder.EnumFilters(out filters);
			Marshal.ThrowExceptionForHR(hr);
			IBaseFilter[] filterbuffer=new IBaseFilter[1];
			while(filters.Next(1,filterbuffer,IntPtr.Zero)==0)
			{
				sw.WriteLine("Filter: "+getfilterinfo(filterbuffer[0]));
				IEnumPins pins=null;
				hr=filterbuffer[0].EnumPins(out pins);
				Marshal.ThrowExceptionForHR(hr);
				IPin[] pinbuffer=new IPin[1];
				while(pins.Next(1,pinbuffer,IntPtr.Zero)==0)
				{
					IBaseFilter foutputfilter=null;
					sw.WriteLine(String.Format("  Pin: {0}",getpininfo(pinbuffer[0],out foutputfilter)));
					releaseobjects(foutputfilter);
					IPin ppin=null;
					hr=pinbuffer[0].ConnectedTo(out ppin);
					if(hr==0)
					{
						string st=getpininfo(ppin,out foutputfilter);
						sw.WriteLine("    (connected to pin: "+st+" [filter: "+getfilterinfo(foutputfilter)+"])");
						releaseobjects(ppin,foutputfilter);
					}
					releaseobjects(pinbuffer[0]);
				}
				releaseobjects(filterbuffer[0]);
			}
			sw.Close();
		}
		private string getfilterinfo(IBaseFilter filter)
		{
			FilterInfo filterinfo;
			int hr=filter.QueryFilterInfo(out filterinfo);
			Marshal.ThrowExceptionForHR(hr);
			return filterinfo.achName;
		}
		/// <summary>
		/// QueryPinInfo returns a reference to the owning filter inside PinInfo; it is passed out
		/// so the caller can release it.
		/// </summary>
		private string getpininfo(IPin pin,out IBaseFilter filter)
		{
			PinInfo pininfo;
			int hr=pin.QueryPinInfo(out pininfo);
			Marshal.ThrowExceptionForHR(hr);
			filter=pininfo.filter;
			return String.Format("{0} ({1})",pininfo.name,pininfo.dir);
		}

		/// <summary>
		/// Numbering starts at 2 because the plain name is already taken. For "Cam" already listed
		/// it tries "Cam (2)", then "Cam (3)" while that one is also taken.
		/// </summary>
		private static string makenewname(string name,List<string> l)
		{
			int iindex=1;
			string newname="";
			do
			{
				iindex++;
				newname=name+" ("+iindex+")";
			}while(l.Contains(newname));
			return newname;
		}
		/// <summary>
		/// Appends each device name, renamed through makenewname when already present, so two
		/// identical devices become "X" and "X (2)". The order follows device enumeration, and that
		/// order is what lets a display name be mapped back to a device later.
		/// </summary>
		private static void getdevicenames(DsDevice[] md,List<string> l)
		{
			for(int id=0;id<md.Length;id++)
			{
				string st=md[id].Name;
				if(l.Contains(st)) st=makenewname(st,l);
				l.Add(st);
			}
		}
		public static string[] getfilters()
		{
			List<string> l=new List<string>();
			DsDevice[] md=DsDevice.GetDevicesOfCat(FilterCategory.LegacyAmFilterCategory);
			getdevicenames(md,l);
			return l.ToArray();
		}
		/// <summary>
		/// Video input devices and BDA source filters share one list, so their names are made
		/// unique against each other. Audio names get a separate list.
		/// </summary>
		public static void getcapturedevices(out string[] videodevices,out string[] audiodevices)
		{
			List<string> l=new List<string>();
			DsDevice[] md=DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
			getdevicenames(md,l);
			md=DsDevice.GetDevicesOfCat(FilterCategory.BDASourceFiltersCategory);
			getdevicenames(md,l);
			videodevices=l.ToArray();
			l.Clear();
			md=DsDevice.GetDevicesOfCat(FilterCategory.AudioInputDevice);
			getdevicenames(md,l);
			audiodevices=l.ToArray();
		}
		/// <summary>
		/// The name only serves as a presence check among BDA source filters, because addbdatuner
		/// tries every BDA source device on its own. Returns null when the name is absent.
		/// </summary>
		public BDATunerInfo addcapturedevicebdatuner(string name,string channel)
		{
			List<string> l=new List<string>();
			DsDevice[] md=DsDevice.GetDevicesOfCat(FilterCategory.BDASourceFiltersCategory);
			getdevicenames(md,l);
			if(l.Contains(name)) return addbdatuner(channel); else return null;
		}
		/// <summary>
		/// Rebuilds the same numbered names as getdevicenames for one category and returns the
		/// filter of the device whose name matches, or null. A match depends on the set and order
		/// of devices being the same as when the name was produced.
		/// </summary>
		public object addcapturedevice(string name,bool flvideo)
		{
			List<string> l=new List<string>();
			DsDevice[] md=null;
			if(flvideo) md=DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
			else md=DsDevice.GetDevicesOfCat(FilterCategory.AudioInputDevice);
			for(int id=0;id<md.Length;id++)
			{
				string st=md[id].Name;
				if(l.Contains(st)) st=makenewname(st,l);
				l.Add(st);
				if(st==name) return adddevicefilter(md[id],"G/capturesource "+name);
			}
			return null;
		}

		/// <summary>
		/// Looks for a tuner only when none was found yet, then routes every unrouted crossbar
		/// output. For such an output it first follows the output's related pin: if that related
		/// output is routed to input 3 and input 3 is related to input 2, the output is routed to
		/// input 2, keeping paired streams on the same connector. Otherwise it takes the first
		/// input that CanRoute accepts. The crossbar is released, while the tuner stays on the
		/// release stack.
		/// </summary>
		private void checkfortvtuner(object filter,ref object tuner)
		{
			if(filter==null) return;
			object ppinterface=null;
			int hr;
			if(tuner==null)
			{
				hr=capturegraphbuilder.FindInterface(null,null,(IBaseFilter)filter,typeof(IAMTVTuner).GUID,out ppinterface);
				if(hr==0)
				{
					tuner=(IAMTVTuner)ppinterface;
					sobjectstorelease.Push(tuner);
				}
			}

			hr=capturegraphbuilder.FindInterface(null,null,(IBaseFilter)filter,typeof(IAMCrossbar).GUID,out ppinterface);
			if(hr==0)
			{
				IAMCrossbar crossbar=(IAMCrossbar)ppinterface;
				int ioutputpins=0;
				int iinputpins=0;
				hr=crossbar.get_PinCounts(out ioutputpins,out iinputpins);
				Marshal.ThrowExceptionForHR(hr);
				// Loops over crossbar outputs; get_PinCounts returns outputs first.
				for(int ioutput=0;ioutput<ioutputpins;ioutput++)
				{
					int irelatedpin=0;
					hr=crossbar.get_IsRoutedTo(ioutput,out irelatedpin);
					Marshal.ThrowExceptionForHR(hr);
					if(irelatedpin==-1)
					{
						int iselectedpin=-1;
						PhysicalConnectorType physicalconnectortype=PhysicalConnectorType.Video_Tuner;
						//find a pin with a video decoder attached
						int ioutputpin=0;
						hr=crossbar.get_CrossbarPinInfo(false,ioutput,out ioutputpin,out physicalconnectortype);
						Marshal.ThrowExceptionForHR(hr);
						if(ioutputpin!=-1)
						{
							int ioutputirelatedpin=0;
							hr=crossbar.get_IsRoutedTo(ioutputpin,out ioutputirelatedpin);
							if(ioutputirelatedpin!=-1)
							{
								int iinputirelatedpin=0;
								hr=crossbar.get_CrossbarPinInfo(true,ioutputirelatedpin,out iinputirelatedpin,out physicalconnectortype);
								Marshal.ThrowExceptionForHR(hr);
								if(iinputirelatedpin!=-1)
								{
									hr=crossbar.CanRoute(ioutput,iinputirelatedpin);
									if(hr==0) iselectedpin=iinputirelatedpin;
								}
							}
						}

						//find a pin with more pins available for routing (for example composite & s-video)
						if(iselectedpin==-1)
						{
							for(int iinput=0;iinput<iinputpins;iinput++)
							{
								hr=crossbar.CanRoute(ioutput,iinput);
								if(hr==0)
								{
									iselectedpin=iinput;
									break;
								}
							}
						}

						if(iselectedpin!=-1)
						{
							hr=crossbar.Route(ioutput,iselectedpin);
							Marshal.ThrowExceptionForHR(hr);
						}
					}
				}
				releaseobjects(crossbar);
			}
		}

		/// <summary>
		/// An empty name skips that device, and a name that matches no device yields null.
		/// filteraudio starts as the video filter, so with an empty audio name both fields refer to
		/// the same device.
		/// </summary>
		public CaptureDevicesInfo addcapturedevices(string devicevideo,string deviceaudio)
		{
			CaptureDevicesInfo capturedevicesinfo=new CaptureDevicesInfo();

			if(devicevideo!="") capturedevicesinfo.filtervideo=addcapturedevice(devicevideo,true);

			capturedevicesinfo.filteraudio=capturedevicesinfo.filtervideo;

			if(deviceaudio!="") capturedevicesinfo.filteraudio=addcapturedevice(deviceaudio,false);

			return capturedevicesinfo;
		}

		/// <summary>
		/// The audio filter is searched only when it is a different object from the video one.
		/// Because tuner is passed by ref, a tuner found on the video filter is not looked up
		/// again.
		/// </summary>
		public object checkfortvtuner(CaptureDevicesInfo capturedevicesinfo)
		{
			object tuner=null;
			if(capturedevicesinfo.filtervideo!=null) checkfortvtuner(capturedevicesinfo.filtervideo,ref tuner);
			if(capturedevicesinfo.filteraudio!=null && capturedevicesinfo.filteraudio!=capturedevicesinfo.filtervideo) checkfortvtuner(capturedevicesinfo.filteraudio,ref tuner);
			return tuner;
		}

		public void changecountry(object tuner,int countrycode)
		{
			int hr=((IAMTVTuner)tuner).put_CountryCode(countrycode);
			Marshal.ThrowExceptionForHR(hr);
		}
		public void changechannel(object tuner,int channel)
		{
			int hr=((IAMTVTuner)tuner).put_Channel(channel,AMTunerSubChannel.NoTune,AMTunerSubChannel.NoTune);
			Marshal.ThrowExceptionForHR(hr);
		}
		/// <summary>
		/// One number sets the channel, as in "27". Two or more numbers set the country from the
		/// first and the channel from the second, as in "1.27", and extra parts are ignored. A
		/// string with no numbers changes nothing.
		/// </summary>
		public void changechannel(object tuner,string channel)
		{
			int[] channelarray=parsechannel(channel);
			if(channelarray.Length==1)
			{
				changechannel(tuner,channelarray[0]);
			}
			else if(channelarray.Length>1)
			{
				changecountry(tuner,channelarray[0]);
				changechannel(tuner,channelarray[1]);
			}
		}
		/// <summary>
		/// Returns "country.channel", for example "1.27", the same form that changechannel(string)
		/// accepts.
		/// </summary>
		public string getchannel(object tuner)
		{
			int countrycode=-1;
			int hr=((IAMTVTuner)tuner).get_CountryCode(out countrycode);
			Marshal.ThrowExceptionForHR(hr);

			AMTunerSubChannel ammss=AMTunerSubChannel.NoTune;
			int channel=-1;
			hr=((IAMTVTuner)tuner).get_Channel(out channel,out ammss,out ammss);
			Marshal.ThrowExceptionForHR(hr);

			return countrycode+"."+channel;
		}

		/// <summary>
		/// Holds the objects built by addbdatuner so later channel changes can reuse the network
		/// provider, the tuning space and the tune-request info filter.
		/// </summary>
		public class BDATunerInfo
		{
			public object networkprovider;
			public object mpeg2demux;
			public object tunerequestinfo;
			public object tuningspace;
		}

		/// <summary>
		/// Builds the chain in a fixed order: network provider, demultiplexer, the tuner and any
		/// receiver filters between them, then transport-information filters off the demux. Only
		/// after the graph is wired does it look up the tuning space by name and submit a tune
		/// request for the channel string.
		/// </summary>
		public BDATunerInfo addbdatuner(string channel)
		{
			BDATunerInfo bdatunerinfo=new BDATunerInfo();
			bdatunerinfo.networkprovider=addnetworkprovider();
			bdatunerinfo.mpeg2demux=addmpeg2demux();
			addbdatunerfilters(bdatunerinfo.networkprovider,bdatunerinfo.mpeg2demux);
			addtransportstreamfilters(bdatunerinfo.mpeg2demux,out bdatunerinfo.tunerequestinfo);
			bdatunerinfo.tuningspace=gettuningspace("Local ATSC Digital Cable");
			IATSCChannelTuneRequest atsctunerequest=createatsctunerequest((ITuningSpace)bdatunerinfo.tuningspace,channel);
			puttunerequest(bdatunerinfo.networkprovider,atsctunerequest);
			return bdatunerinfo;
		}

		/// <summary>
		/// Picks the provider by its exact friendly name and throws when no device has that name.
		/// </summary>
		public object addnetworkprovider()
		{
			DsDevice[] devices=DsDevice.GetDevicesOfCat(FilterCategory.BDANetworkProvidersCategory);
			for(int i=0;i<devices.Length;i++)
			{
				if(devices[i].Name=="Microsoft Network Provider")
				{
					ITuner tuner=(ITuner)adddevicefilter(devices[i],"G/network provider");
					sobjectstorelease.Push(tuner);
					return tuner;
				}
			}
			throw new Exception("Network Provider is missing!");
		}
		public object addmpeg2demux()
		{
			IMpeg2Demultiplexer mpeg2demux=(IMpeg2Demultiplexer)new MPEG2Demultiplexer();
			sobjectstorelease.Push(mpeg2demux);
			int hr=graphbuilder.AddFilter((IBaseFilter)mpeg2demux,"G/MPEG2 demultiplexer");
			Marshal.ThrowExceptionForHR(hr);
			return mpeg2demux;
		}
		/// <summary>
		/// Tries each BDA source device until one connects from the network provider, removing
		/// failed ones. If that tuner cannot feed the demux directly, each receiver component is
		/// tried as an intermediate filter. If one intermediate does not reach the demux, each
		/// other receiver component is tried as a second step: tuner to A to B to demux. Throws
		/// when no tuner connects or no receiver path is found.
		/// </summary>
		private void addbdatunerfilters(object networkprovider,object mpeg2demux)
		{
			IBaseFilter tuner=null;
			DsDevice[] devices=DsDevice.GetDevicesOfCat(FilterCategory.BDASourceFiltersCategory);
			for(int i=0;i<devices.Length;i++)
			{
				IBaseFilter filter=adddevicefilter(devices[i],"G/BDA tuner");
				int hr=capturegraphbuilder.RenderStream(null,null,networkprovider,null,filter);
				if(hr==0) {tuner=filter; break;}
				graphbuilder.RemoveFilter(filter);
				releaseobjects(filter);
			}
			if(tuner==null) throw new Exception("No BDA Tuner is available!");

			int hr2=capturegraphbuilder.RenderStream(null,null,tuner,null,(IBaseFilter)mpeg2demux);
			if(hr2!=0)
			{
				devices=DsDevice.GetDevicesOfCat(FilterCategory.BDAReceiverComponentsCategory);
				for(int i=0;i<devices.Length;i++)
				{
					IBaseFilter filter=adddevicefilter(devices[i],"G/BDA filter");
					int hr=capturegraphbuilder.RenderStream(null,null,tuner,null,filter);
					if(hr==0)
					{
						int hr3=capturegraphbuilder.RenderStream(null,null,filter,null,(IBaseFilter)mpeg2demux);
						if(hr3==0) return;

						for(int j=0;j<devices.Length;j++)
						{
							if(j==i) continue;
							IBaseFilter otherfilter=adddevicefilter(devices[j],"G/BDA filter");
							int hr4=capturegraphbuilder.RenderStream(null,null,filter,null,otherfilter);
							if(hr4==0)
							{
								int hr5=capturegraphbuilder.RenderStream(null,null,otherfilter,null,(IBaseFilter)mpeg2demux);
								if(hr5==0) return;
							}
							graphbuilder.RemoveFilter(otherfilter);
							releaseobjects(otherfilter);
						}
					}
					graphbuilder.RemoveFilter(filter);
					releaseobjects(filter);
				}
				throw new Exception("BDA filters could not be connected!");
			}
		}
		/// <summary>
		/// Connects the demux to the two named transport-information renderers when they are
		/// present. tunerequestinfo is set only from the first one and stays null without it, and
		/// the next and previous program calls need it.
		/// </summary>
		private void addtransportstreamfilters(object mpeg2demux,out object tunerequestinfo)
		{
			tunerequestinfo=null;
			DsDevice[] devices=DsDevice.GetDevicesOfCat(FilterCategory.BDATransportInformationRenderersCategory);
			for(int i=0;i<devices.Length;i++)
			{
				if(devices[i].Name=="BDA MPEG2 Transport Information Filter")
				{
					IBaseFilter filter=adddevicefilter(devices[i],"G/MPEG2 transport information filter");
					int hr=capturegraphbuilder.RenderStream(null,null,mpeg2demux,null,filter);
					Marshal.ThrowExceptionForHR(hr);
					tunerequestinfo=(ITuneRequestInfo)filter;
					sobjectstorelease.Push(tunerequestinfo);
				}
				else if(devices[i].Name=="MPEG-2 Sections and Tables")
				{
					IBaseFilter filter=adddevicefilter(devices[i],"G/MPEG2 transport information filter");
					int hr=capturegraphbuilder.RenderStream(null,null,mpeg2demux,null,filter);
					Marshal.ThrowExceptionForHR(hr);
				}
			}
		}

		/// <summary>
		/// Passing null as the sink lets the capture builder pick default renderers for the demux's
		/// video output and then its audio output; either failure throws.
		/// </summary>
		public void rendermpeg2demux(object mpeg2demux)
		{
			int hr=capturegraphbuilder.RenderStream(null,MediaType.Video,mpeg2demux,null,null);
			Marshal.ThrowExceptionForHR(hr);
			hr=capturegraphbuilder.RenderStream(null,MediaType.Audio,mpeg2demux,null,null);
			Marshal.ThrowExceptionForHR(hr);
		}

		/// <summary>
		/// Returns the first system tuning space whose friendly name matches exactly and pushes it
		/// on the release stack; spaces that do not match are released. Returns null when nothing
		/// matches, and a null entry from Next stops the scan.
		/// </summary>
		public object gettuningspace(string name)
		{
			ITuningSpaceContainer tuningspacecontainer=(ITuningSpaceContainer)new SystemTuningSpaces();

			IEnumTuningSpaces enumtuningspaces;
			int hr=tuningspacecontainer.get_EnumTuningSpaces(out enumtuningspaces);
			Marshal.ThrowExceptionForHR(hr);

			ITuningSpace[] tuningspacebuffer=new ITuningSpace[1];
			while(enumtuningspaces.Next(1,tuningspacebuffer,IntPtr.Zero)==0)
			{
				if(tuningspacebuffer[0]==null) break;

				string friendlyname="";
				hr=tuningspacebuffer[0].get_FriendlyName(out friendlyname);
				Marshal.ThrowExceptionForHR(hr);

				ITuningSpace itsreceive;
				if(friendlyname==name)
				{
					itsreceive=tuningspacebuffer[0];
					sobjectstorelease.Push(itsreceive);
					return itsreceive;
				}
				else releaseobjects(tuningspacebuffer[0]);
			}

			return null;
		}

		/// <summary>
		/// Sets fixed country code and channel values on the given tuning space and returns a
		/// channel tune request created from it.
		/// </summary>
		public object createanalogtunerequest(object tuningspace)
		{
			IAnalogTVTuningSpace analogtvtunerequest=(IAnalogTVTuningSpace)tuningspace;

			int hr=analogtvtunerequest.put_CountryCode(0x2c);
			Marshal.ThrowExceptionForHR(hr);

			ITuneRequest ituneanalog;
			hr=analogtvtunerequest.CreateTuneRequest(out ituneanalog);
			Marshal.ThrowExceptionForHR(hr);
			IChannelTuneRequest analogtunerequest=(IChannelTuneRequest)ituneanalog;

			// Set TV channel
			hr=analogtunerequest.put_Channel(0x15);
            Marshal.ThrowExceptionForHR(hr);

			return analogtunerequest;
		}
		/// <summary>
		/// An empty channel becomes "2". The first number is the physical channel, the second the
		/// major channel and the third the minor channel: "35.7.1" gives physical 35, major 7 and
		/// minor 1, while "35" sets only the physical channel. Returns null when no part parses.
		/// The locator always uses 256-QAM modulation.
		/// </summary>
		private IATSCChannelTuneRequest createatsctunerequest(ITuningSpace tuningspace,string channel)
		{
			if(channel=="") channel="2";

			int[] channelarray=parsechannel(channel);
			if(channelarray.Length==0) return null;

			ITuneRequest ituning;
			int hr=tuningspace.CreateTuneRequest(out ituning);
			Marshal.ThrowExceptionForHR(hr);
			IATSCChannelTuneRequest atsctunerequest=(IATSCChannelTuneRequest)ituning;

			if(channelarray.Length>1)
			{
				hr=atsctunerequest.put_Channel(channelarray[1]);
				Marshal.ThrowExceptionForHR(hr);
				if(channelarray.Length>2)
				{
					hr=atsctunerequest.put_MinorChannel(channelarray[2]);
					Marshal.ThrowExceptionForHR(hr);
				}
			}

			// Create new ATSC locator object - including the modulation setting
			IATSCLocator2 atsclocator=(IATSCLocator2)new ATSCLocator();

			hr=atsclocator.put_Modulation(ModulationType.Mod256Qam);
			Marshal.ThrowExceptionForHR(hr);

			hr=atsclocator.put_PhysicalChannel(channelarray[0]);
			Marshal.ThrowExceptionForHR(hr);

			hr=atsctunerequest.put_Locator((ILocator)atsclocator);
			Marshal.ThrowExceptionForHR(hr);

			return atsctunerequest;
		}
		private void puttunerequest(object networkprovider,IATSCChannelTuneRequest atsctr)
		{
			int hr=((ITuner)networkprovider).put_TuneRequest((ITuneRequest)atsctr);
			Marshal.ThrowExceptionForHR(hr);
		}
		private IATSCChannelTuneRequest gettunerequest(object networkprovider)
		{
			ITuneRequest ituning;
			int hr=((ITuner)networkprovider).get_TuneRequest(out ituning);
			Marshal.ThrowExceptionForHR(hr);
			IATSCChannelTuneRequest atsctunerequest=(IATSCChannelTuneRequest)ituning;
			return atsctunerequest;
		}

		/// <summary>
		/// Builds a new request from the stored tuning space, submits it to the provider and then
		/// releases it.
		/// </summary>
		public void changechannelbda(BDATunerInfo bdatunerinfo,string channel)
		{
			IATSCChannelTuneRequest atsctunerequest=createatsctunerequest((ITuningSpace)bdatunerinfo.tuningspace,channel);
			puttunerequest(bdatunerinfo.networkprovider,atsctunerequest);
			releaseobjects(atsctunerequest);
		}
		/// <summary>
		/// The transport-information filter works out the next program from the current tune
		/// request, so addbdatuner must have found that filter.
		/// </summary>
		public void puttunerequestnextprogram(BDATunerInfo bdatunerinfo)
		{
			IATSCChannelTuneRequest atsctunerequest=gettunerequest(bdatunerinfo.networkprovider);
			ITuneRequest ituning;
			int hr=((ITuneRequestInfo)bdatunerinfo.tunerequestinfo).GetNextProgram((ITuneRequest)atsctunerequest,out ituning);
			Marshal.ThrowExceptionForHR(hr);
			puttunerequest(bdatunerinfo.networkprovider,(IATSCChannelTuneRequest)ituning);
			releaseobjects(atsctunerequest,ituning);
		}
		public void puttunerequestpreviousprogram(BDATunerInfo bdatunerinfo)
		{
			IATSCChannelTuneRequest atsctunerequest=gettunerequest(bdatunerinfo.networkprovider);
			ITuneRequest ituning;
			int hr=((ITuneRequestInfo)bdatunerinfo.tunerequestinfo).GetPreviousProgram((ITuneRequest)atsctunerequest,out ituning);
			Marshal.ThrowExceptionForHR(hr);
			puttunerequest(bdatunerinfo.networkprovider,(IATSCChannelTuneRequest)ituning);
			releaseobjects(atsctunerequest,ituning);
		}

		/// <summary>
		/// Formats the current request as physical[.major][.minor], leaving out any part equal to
		/// -1: physical 35, major 7 and minor -1 give "35.7". This is the order
		/// createatsctunerequest parses.
		/// </summary>
		public string getchannelbda(object networkprovider)
		{
			IATSCChannelTuneRequest atsctunerequest=gettunerequest(networkprovider);

			int majorchannel;
			int hr=atsctunerequest.get_Channel(out majorchannel);
			Marshal.ThrowExceptionForHR(hr);

			int minorchannel;
			hr=atsctunerequest.get_MinorChannel(out minorchannel);
			Marshal.ThrowExceptionForHR(hr);

			ILocator ilocator;
			hr=atsctunerequest.get_Locator(out ilocator);
			Marshal.ThrowExceptionForHR(hr);
			IATSCLocator2 atsclocator=(IATSCLocator2)ilocator;
			int physicalchannel;
			hr=atsclocator.get_PhysicalChannel(out physicalchannel);
			Marshal.ThrowExceptionForHR(hr);
			releaseobjects(atsclocator,atsctunerequest);

			string channel=physicalchannel.ToString();
			if(majorchannel!=-1) channel+="."+majorchannel;
			if(minorchannel!=-1) channel+="."+minorchannel;
			return channel;
		}

		/// <summary>
		/// Splits on dots and keeps only the parts that int.TryParse accepts, so "5.x.2" gives
		/// [5,2] and "" gives an empty array.
		/// </summary>
		public static int[] parsechannel(string channel)
		{
			List<int> l=new List<int>();
			foreach(string st in channel.Split('.'))
			{
				int i;
				if(int.TryParse(st,out i)) l.Add(i);
			}
			return l.ToArray();
		}
		/// <summary>
		/// Inverse of parsechannel for parsed values: [5,2] gives "5.2", and an empty array gives
		/// "".
		/// </summary>
		public static string combinechannel(int[] m)
		{
			string channel="";
			for(int i=0;i<m.Length;i++)
			{
				if(channel!="") channel+=".";
				channel+=m[i];
			}
			return channel;
		}

		// stream buffer engine: sink
		public class StreamBufferSinkInfo
		{
			public object streambuffersink;
			public object recordcontrol;
		}
		public StreamBufferSinkInfo addstreambuffersink(object filter1)
		{
			return addstreambuffersink(filter1,"");
		}
		/// <summary>
		/// Connects both video and audio from filter1 into the sink, throwing if either stream
		/// fails, and locks the profile only after both are connected. A non-empty path creates a
		/// content recorder and starts it at time 0; its control object is kept for
		/// stoprecordcontrol.
		/// </summary>
		public StreamBufferSinkInfo addstreambuffersink(object filter1,string fpath)
		{
			StreamBufferSinkInfo streambuffersinkinfo=new StreamBufferSinkInfo();

			IStreamBufferSink streambuffersink=(IStreamBufferSink)new StreamBufferSink();
			sobjectstorelease.Push(streambuffersink);
			streambuffersinkinfo.streambuffersink=streambuffersink;
			int hr=graphbuilder.AddFilter((IBaseFilter)streambuffersink,"G/stream buffer sink");
			Marshal.ThrowExceptionForHR(hr);

			connectfilters(filter1,streambuffersink,true,true);

			hr=streambuffersink.LockProfile(null);
			Marshal.ThrowExceptionForHR(hr);

			if(fpath!="")
			{
				hr=streambuffersink.CreateRecorder(fpath,RecordingType.Content,out streambuffersinkinfo.recordcontrol);
				Marshal.ThrowExceptionForHR(hr);
				sobjectstorelease.Push(streambuffersinkinfo.recordcontrol);
				long i=0;
				hr=((IStreamBufferRecordControl)streambuffersinkinfo.recordcontrol).Start(ref i);
				Marshal.ThrowExceptionForHR(hr);
			}

			return streambuffersinkinfo;
		}
		// stream buffer engine: source
		public object addstreambuffersource(object streambuffersink)
		{
			return addstreambuffersource(streambuffersink,"");
		}
		public object addstreambuffersource(string fpath)
		{
			return addstreambuffersource(null,fpath);
		}
		/// <summary>
		/// A non-empty path loads a recorded file. Otherwise the source is attached to the given
		/// live sink, which must be the streambuffersink object from StreamBufferSinkInfo.
		/// </summary>
		private object addstreambuffersource(object streambuffersink,string fpath)
		{
			IStreamBufferSource streambuffersource=(IStreamBufferSource)new StreamBufferSource();
			sobjectstorelease.Push(streambuffersource);
			int hr=graphbuilder.AddFilter((IBaseFilter)streambuffersource,"G/stream buffer source");
			Marshal.ThrowExceptionForHR(hr);

			if(fpath!="")
			{
				hr=((IFileSourceFilter)streambuffersource).Load(fpath,null);
			    Marshal.ThrowExceptionForHR(hr);
			}
			else
			{
				hr=streambuffersource.SetStreamSink((IStreamBufferSink)streambuffersink);
			    Marshal.ThrowExceptionForHR(hr);
			}

			return streambuffersource;
		}

		/// <summary>
		/// For every connected pin, disconnects both ends and asks the graph to connect them again,
		/// so the pair negotiates its media type anew. Unconnected pins are left as they are.
		/// </summary>
		public void reconnectfilter(object filter)
		{
			IEnumPins pins;
			int hr=((IBaseFilter)filter).EnumPins(out pins);
			Marshal.ThrowExceptionForHR(hr);
			IPin[] pinsbuffer=new IPin[1];
			while(pins.Next(1,pinsbuffer,IntPtr.Zero)==0)
			{
				IPin p;
				hr=pinsbuffer[0].ConnectedTo(out p);
				if(hr==0 && p!=null)
				{
					hr=graphbuilder.Disconnect(p);
					Marshal.ThrowExceptionForHR(hr);
					hr=graphbuilder.Disconnect(pinsbuffer[0]);
					Marshal.ThrowExceptionForHR(hr);
					// Connect takes the output pin first, whichever side of the filter this pin is on.
					PinDirection pd;
					pinsbuffer[0].QueryDirection(out pd);
					hr=pd==PinDirection.Output ? graphbuilder.Connect(pinsbuffer[0],p) : graphbuilder.Connect(p,pinsbuffer[0]);
					Marshal.ThrowExceptionForHR(hr);
				}
				if(p!=null) releaseobjects(p);
				releaseobjects(pinsbuffer[0]);
			}
			releaseobjects(pins);
		}

		// seek position
		public PositionInfo getstreambufferposition(object streambuffersource)
		{
			// Unlike getcurrentposition, start and end come from the buffer's available window:
			// GetAvailable values of 50,000,000 and 300,000,000 give 5 s to 30 s.
			long c;
			int hr=((IStreamBufferMediaSeeking)streambuffersource).GetCurrentPosition(out c);
			Marshal.ThrowExceptionForHR(hr);
			long s,e;
			hr=((IStreamBufferMediaSeeking)streambuffersource).GetAvailable(out s,out e);
			Marshal.ThrowExceptionForHR(hr);
			PositionInfo positioninfo=new PositionInfo();
			positioninfo.position=c/1e7;
			positioninfo.start=s/1e7;
			positioninfo.end=e/1e7;
			return positioninfo;
		}
		/// <summary>
		/// Seeks within the buffer. The stop value long.MaxValue goes with NoPositioning, so only
		/// the start moves.
		/// </summary>
		public void setstreambufferposition(object streambuffersource,double seconds)
		{
			DsLong position=new DsLong((long)(seconds*1e7));
			DsLong stoptime=new DsLong(9223372036854775807);
			int hr=((IStreamBufferMediaSeeking)streambuffersource).SetPositions(position,AMSeekingSeekingFlags.AbsolutePositioning,stoptime,AMSeekingSeekingFlags.NoPositioning);
			Marshal.ThrowExceptionForHR(hr);
		}

		// component services
		public object adddmo(Guid guidID)
		{
			// Uses the video-effect DMO category by default.
			return adddmo(guidID,DMOCategory.VideoEffect);
		}
		/// <summary>
		/// The wrapper is added to the graph first, then Init loads the DMO by its class id and
		/// category.
		/// </summary>
		public object adddmo(Guid guidID,Guid guidCategory)
		{
			IDMOWrapperFilter dmowrapperfilter=(IDMOWrapperFilter)new DMOWrapperFilter();
			sobjectstorelease.Push(dmowrapperfilter);
			int hr=graphbuilder.AddFilter((IBaseFilter)dmowrapperfilter,"G/DMO");
			Marshal.ThrowExceptionForHR(hr);
			hr=dmowrapperfilter.Init(guidID,guidCategory);
			Marshal.ThrowExceptionForHR(hr);

			return dmowrapperfilter;
		}
		/// <summary>
		/// Puts a smart tee on the capture pin, then tries each device of the given category as the
		/// encoder between the capture device's video and a new demux. The first one that connects
		/// is kept and the demux is configured. Each failed candidate is removed, and when none
		/// connects the demux is taken out of the graph and null is returned.
		/// </summary>
		public object addcaptureencoder(object capturedevice)
		{
			IBaseFilter smarttee=(IBaseFilter)new SmartTee();
			int hr=graphbuilder.AddFilter(smarttee,"G/smarttee");
			Marshal.ThrowExceptionForHR(hr);
			hr=capturegraphbuilder.RenderStream(PinCategory.Capture,null,capturedevice,null,smarttee);
			Marshal.ThrowExceptionForHR(hr);

			object mpeg2demux=addmpeg2demux();

			DsDevice[] devices=DsDevice.GetDevicesOfCat(new Guid("19689bf6-c384-48fd-ad51-90e58c79f70b"));//filters
			for(int i=0;i<devices.Length;i++)
			{
				IBaseFilter captureencoder=adddevicefilter(devices[i],"G/capture encoder");
				
				hr=capturegraphbuilder.RenderStream(null,MediaType.Video,capturedevice,captureencoder,(IBaseFilter)mpeg2demux);
				if(hr==0) {configurempeg2demux(mpeg2demux,capturedevice); return mpeg2demux;}
				graphbuilder.RemoveFilter(captureencoder);
				releaseobjects(captureencoder);
			}
			hr=graphbuilder.RemoveFilter((IBaseFilter)mpeg2demux);
			Marshal.ThrowExceptionForHR(hr);
			return null;
		}
		/// <summary>
		/// Reads width and height from the first media type of the capture video pin (VideoInfo or
		/// VideoInfo2), and the wave format from the first type of the audio pin. If a first type
		/// has any other format, zeros are kept. It then creates demux output pins "v" and "a" from
		/// those values and maps each to one elementary stream id.
		/// </summary>
		public void configurempeg2demux(object mpeg2demux,object capturedevice)
		{
			IPin pin;
			int hr=capturegraphbuilder.FindPin(capturedevice,PinDirection.Output,PinCategory.Capture,MediaType.Video,false,0,out pin);
			Marshal.ThrowExceptionForHR(hr);
			IEnumMediaTypes mediatypes;
			hr=pin.EnumMediaTypes(out mediatypes);
			Marshal.ThrowExceptionForHR(hr);
			BitmapInfoHeader bitmapinfoheader=new BitmapInfoHeader();
			AMMediaType[] mediabuffer=new AMMediaType[1];
			if(mediatypes.Next(1,mediabuffer,IntPtr.Zero)==0)
			{
				if(mediabuffer[0].formatType==FormatType.VideoInfo)
				{
					VideoInfoHeader videoinfoheader=new VideoInfoHeader();
					Marshal.PtrToStructure(mediabuffer[0].formatPtr,videoinfoheader);
					bitmapinfoheader=videoinfoheader.BmiHeader;
				}
				if(mediabuffer[0].formatType==FormatType.VideoInfo2)
				{
					VideoInfoHeader2 videoinfoheader2=new VideoInfoHeader2();
					Marshal.PtrToStructure(mediabuffer[0].formatPtr,videoinfoheader2);
					bitmapinfoheader=videoinfoheader2.BmiHeader;
				}
			}

			IPin audiopin;
			hr=capturegraphbuilder.FindPin(capturedevice,PinDirection.Output,PinCategory.Capture,MediaType.Audio,false,0,out audiopin);
			Marshal.ThrowExceptionForHR(hr);
			hr=audiopin.EnumMediaTypes(out mediatypes);
			Marshal.ThrowExceptionForHR(hr);
			WaveFormatEx waveformatex=new WaveFormatEx();
			if(mediatypes.Next(1,mediabuffer,IntPtr.Zero)==0)
			{
				if(mediabuffer[0].formatType==FormatType.WaveEx)
				{
					Marshal.PtrToStructure(mediabuffer[0].formatPtr,waveformatex);
				}
			}

			//Pin => Video stream [E0] (Mapped PID: 0x00E0)
			//Pin => Audio stream [C0] (Mapped PID: 0x00C0) - AC3
			//Pin => Audio stream [C8] (Mapped PID: 0x00C8) - MP3 / AAC / HE-AAC / AAC-LATM
			//Pin => Audio stream [BD] (Mapped PID: 0xf2) - AC3

			IMpeg2Demultiplexer imux=(IMpeg2Demultiplexer)mpeg2demux;

			// Create output pins
			AMMediaType mtVideoOut=new AMMediaType();
			mtVideoOut.majorType=MediaType.Video;
			mtVideoOut.subType=MediaSubType.Mpeg2Video;
			mtVideoOut.formatType=FormatType.Mpeg2Video;

			MPEG2VIDEOINFO m2VidInfo=new MPEG2VIDEOINFO();
			m2VidInfo.videoinfo2.BmiHeader=new BitmapInfoHeader();
			m2VidInfo.videoinfo2.BmiHeader.Width=bitmapinfoheader.Width;
			m2VidInfo.videoinfo2.BmiHeader.Height=bitmapinfoheader.Height;
			m2VidInfo.videoinfo2.SrcRect=new DsRect(0,0,bitmapinfoheader.Width,bitmapinfoheader.Height);
			m2VidInfo.videoinfo2.PictAspectRatioX=bitmapinfoheader.Width;
			// Aspect ratio takes the raw frame size, so 720 by 480 gives X 720 and Y 480.
			m2VidInfo.videoinfo2.PictAspectRatioY=bitmapinfoheader.Height;
			
			mtVideoOut.formatSize=Marshal.SizeOf(m2VidInfo);
			mtVideoOut.formatPtr=Marshal.AllocCoTaskMem(mtVideoOut.formatSize);
			Marshal.StructureToPtr(m2VidInfo,mtVideoOut.formatPtr,false);

			IPin m_pVideo;
			imux.CreateOutputPin(mtVideoOut,"v",out m_pVideo);

			AMMediaType mtAudioOut=new AMMediaType();
			mtAudioOut.majorType=MediaType.Audio;
			mtAudioOut.subType=MediaSubType.Mpeg2Audio;
			mtAudioOut.formatType=FormatType.WaveEx;

			mtAudioOut.formatSize=Marshal.SizeOf(waveformatex);
			mtAudioOut.formatPtr=Marshal.AllocCoTaskMem(mtAudioOut.formatSize);
			Marshal.StructureToPtr(waveformatex,mtAudioOut.formatPtr,false);

			IPin m_pAudio;
			imux.CreateOutputPin(mtAudioOut,"a",out m_pAudio);

			// Map pin directly
			IMPEG2StreamIdMap audiopinidmap=(IMPEG2StreamIdMap)m_pVideo;
			hr=audiopinidmap.MapStreamId(224,MPEG2Program.ElementaryStream,0,0);
			Marshal.ThrowExceptionForHR(hr);

			IMPEG2StreamIdMap vidpinidmap=(IMPEG2StreamIdMap)m_pAudio;
			hr=vidpinidmap.MapStreamId(192,MPEG2Program.ElementaryStream,0,0);
			Marshal.ThrowExceptionForHR(hr);

			releaseobjects(m_pVideo,m_pAudio);
			sobjectstorelease.Push(imux);
		}
		/// <summary>
		/// Sequential layout with Pack=2 determines Marshal.SizeOf and the bytes StructureToPtr
		/// writes into formatPtr. The trailing fields are never set, so they go out as zeros.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack=2)]
		private class MPEG2VIDEOINFO
		{
			public VideoInfoHeader2 videoinfo2=new VideoInfoHeader2();
			private int dwStartTimeCode;
			private int cbSequenceHeader;
			private int dwProfile;
			private int dwLevel;
			private int dwFlags;
			private int dwSequenceHeader;
		}
		public object addmpeg2decoder()
		{
			return addfilter(new Guid("212690fb-83e5-4526-8fd7-74478b7939cd"),"G/mpeg2decoder");
		}

		// dmo components
		public class ParamInfo
		{
			/// <summary>
			/// text holds the strings from GetParamText in order; the other fields are the
			/// parameter's info converted to strings.
			/// </summary>
			public string[] text;
			public string type="";
			public string caps="";
			public string minvalue="";
			public string maxvalue="";
			public string defaultvalue="";
			public string unittext="";
			public string label="";
		}
		/// <summary>
		/// Reads every parameter's info and picks the union member that matches its type: BOOL and
		/// FLOAT have their own members, and any other type is read as vInt.
		/// </summary>
		public ParamInfo[] getdmoparameters(object dmo)
		{
			IMediaParamInfo mediaparaminfo=(IMediaParamInfo)dmo;

			int icount=0;
			int hr=mediaparaminfo.GetParamCount(out icount);
			Marshal.ThrowExceptionForHR(hr);
			ParamInfo[] parameters=new ParamInfo[icount];

			for(int i=0;i<icount;i++)
			{
				ParamInfo m=new ParamInfo();
				global::DirectShowLib.DMO.ParamInfo paraminfo;
				hr=mediaparaminfo.GetParamInfo(i,out paraminfo);
				Marshal.ThrowExceptionForHR(hr);
				m.type=paraminfo.mpType.ToString();
				m.caps=paraminfo.mopCaps.ToString();
				switch(paraminfo.mpType)
				{
				case MPType.BOOL:
					m.minvalue=paraminfo.mpdMinValue.vBool.ToString();
					m.maxvalue=paraminfo.mpdMaxValue.vBool.ToString();
					m.defaultvalue=paraminfo.mpdNeutralValue.vBool.ToString();
					break;
				case MPType.FLOAT:
					m.minvalue=paraminfo.mpdMinValue.vFloat.ToString();
					m.maxvalue=paraminfo.mpdMaxValue.vFloat.ToString();
					m.defaultvalue=paraminfo.mpdNeutralValue.vFloat.ToString();
					break;
				default:
					m.minvalue=paraminfo.mpdMinValue.vInt.ToString();
					m.maxvalue=paraminfo.mpdMaxValue.vInt.ToString();
					m.defaultvalue=paraminfo.mpdNeutralValue.vInt.ToString();
					break;
				}
				m.unittext=paraminfo.szUnitText;
				m.label=paraminfo.szLabel;

				IntPtr p;
				hr=mediaparaminfo.GetParamText(i,out p);
				Marshal.ThrowExceptionForHR(hr);

				// GetParamText returns consecutive null-terminated UTF-16 strings ended by an
				// empty one, and each step skips length*2+2 bytes. For "Gain\0dB\0\0" it reads
				// "Gain", moves 10 bytes, reads "dB", moves 6 bytes, finds 0 and stops. The start
				// pointer is kept so the whole block can be freed.
				IntPtr ptext=p;
				List<string> l=new List<string>();
				short s=0;
				do
				{
					string st=Marshal.PtrToStringUni(p);
					l.Add(st);
					p=(IntPtr)(p.ToInt64()+st.Length*2+2);
					s=Marshal.ReadInt16(p);
				}while(s!=0);
				m.text=l.ToArray();
				Marshal.FreeCoTaskMem(ptext);

				parameters[i]=m;
			}
			
			return parameters;
		}
		/// <summary>
		/// The value is always written as vInt, whatever the parameter's type.
		/// </summary>
		public void setdmoparameter(object dmo,int ixparameter,int value)
		{
			IMediaParams mediaparams=(IMediaParams)dmo;
			MPData mpdata;
			mpdata=new MPData();
			mpdata.vInt=value;
			int hr=mediaparams.SetParam(ixparameter,mpdata);
			Marshal.ThrowExceptionForHR(hr);
		}

		// video window
		public object getgraphbuilder()
		{
			return graphbuilder;
		}
		/// <summary>
		/// The returned IVideoWindow is the graph under another interface. owner becomes its
		/// parent, and the child styles keep the video drawn inside that window.
		/// </summary>
		public object getvideowindow(IntPtr owner)
		{
			IVideoWindow videowindow=(IVideoWindow)graphbuilder;
			int hr=videowindow.put_Owner(owner);
			Marshal.ThrowExceptionForHR(hr);
			hr=videowindow.put_WindowStyle(WindowStyle.Child | WindowStyle.ClipChildren | WindowStyle.ClipSiblings);
			Marshal.ThrowExceptionForHR(hr);
			return videowindow;
		}
		public void setvideowindowposition(object videowindow,int left,int top,int width,int height)
		{
			int hr=((IVideoWindow)videowindow).SetWindowPosition(left,top,width,height);
			Marshal.ThrowExceptionForHR(hr);
		}
		public void releasevideowindow(object videowindow)
		{
			// Setting the owner back to zero detaches the video window from its parent.
			int hr=((IVideoWindow)videowindow).put_Owner(IntPtr.Zero);
			Marshal.ThrowExceptionForHR(hr);
		}
		public class VideoSize
		{
			public int width;
			public int height;
		}
		/// <summary>
		/// Width and height are the sizes reported through the graph's IBasicVideo.
		/// </summary>
		public VideoSize getvideosize()
		{
			IBasicVideo basicvideo=(IBasicVideo)graphbuilder;
			VideoSize videosize=new VideoSize();
			int hr=basicvideo.get_VideoWidth(out videosize.width);
			Marshal.ThrowExceptionForHR(hr);
			hr=basicvideo.get_VideoHeight(out videosize.height);
			Marshal.ThrowExceptionForHR(hr);
			return videosize;
		}
	}
}
