// Stand-in for Windows' DirectShow (stubs/DirectShowLib): the types, constants and interfaces that
// Converter's Graph.cs uses, written from Graph.cs. HRESULTs are ints, 0 is success. The media
// type GUIDs are DirectShow's FOURCC ones; the interface IDs are the stand-in's own.
using System;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    public static class HR
    {
        public const int S_OK = 0;
        public const int S_FALSE = 1;
        public const int E_NOTIMPL = unchecked((int)0x80004001);
        public const int E_NOINTERFACE = unchecked((int)0x80004002);
        public const int E_ABORT = unchecked((int)0x80004004);
        public const int E_FAIL = unchecked((int)0x80004005);
        public const int FILE_NOT_FOUND = unchecked((int)0x80070002);
        public const int VFW_E_CANNOT_CONNECT = unchecked((int)0x80040217);
        public const int VFW_E_NOT_CONNECTED = unchecked((int)0x80040209);
    }

    public class DsGuid
    {
        readonly Guid guid;

        public DsGuid(Guid g)
        {
            guid = g;
        }
        public static implicit operator DsGuid(Guid g)
        {
            return new DsGuid(g);
        }
        public static implicit operator Guid(DsGuid g)
        {
            return g.guid;
        }
    }

    public class DsLong
    {
        public long value;

        public DsLong(long value)
        {
            this.value = value;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DsRect
    {
        public int left, top, right, bottom;

        public DsRect(int left, int top, int right, int bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }

    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
        public static readonly Guid Audio = new Guid("73647561-0000-0010-8000-00AA00389B71");
    }

    public static class MediaSubType
    {
        public static readonly Guid Mpeg2Video = new Guid("F93EC316-F16B-47BE-A9E8-F703F410486E");
        public static readonly Guid Mpeg2Audio = new Guid("FA4F9B49-ED7F-4BB2-827C-6367577DE159");
    }

    public static class FormatType
    {
        public static readonly Guid VideoInfo = new Guid("E512CFBB-E1BA-44A7-B4A8-3B6CBD37B13E");
        public static readonly Guid VideoInfo2 = new Guid("D7C6FF0E-A50B-4DF2-B189-CAB52E997FA6");
        public static readonly Guid WaveEx = new Guid("26067288-50CE-48C7-9485-9F8FA2A4A5C3");
        public static readonly Guid Mpeg2Video = new Guid("82F71640-186F-49C8-928E-31481E4B8BBB");
    }

    public static class PinCategory
    {
        public static readonly Guid Capture = new Guid("42758568-5AB4-456C-9371-4EAD668D6174");
    }

    public static class FindDirection
    {
        public static readonly DsGuid UpstreamOnly = new Guid("2CDD723F-C86F-4236-ADAE-EC6D63C80E2D");
    }

    public static class FilterCategory
    {
        public static readonly Guid LegacyAmFilterCategory = new Guid("0C4B6E1A-0B71-4C1A-9B6C-1E61C1E9B001");
        public static readonly Guid VideoInputDevice = new Guid("0C4B6E1A-0B71-4C1A-9B6C-1E61C1E9B002");
        public static readonly Guid AudioInputDevice = new Guid("0C4B6E1A-0B71-4C1A-9B6C-1E61C1E9B003");
        public static readonly Guid BDASourceFiltersCategory = new Guid("0C4B6E1A-0B71-4C1A-9B6C-1E61C1E9B004");
        public static readonly Guid BDANetworkProvidersCategory = new Guid("0C4B6E1A-0B71-4C1A-9B6C-1E61C1E9B005");
        public static readonly Guid BDAReceiverComponentsCategory = new Guid("0C4B6E1A-0B71-4C1A-9B6C-1E61C1E9B006");
        public static readonly Guid BDATransportInformationRenderersCategory = new Guid("0C4B6E1A-0B71-4C1A-9B6C-1E61C1E9B007");
    }

    public enum PinDirection { Input = 0, Output = 1 }
    public enum EventCode { Complete = 0x01 }
    [Flags]
    public enum AMSeekingSeekingFlags { NoPositioning = 0, AbsolutePositioning = 1 }
    public enum AMTunerSubChannel { NoTune = -2, Default = -1 }
    public enum PhysicalConnectorType { Video_Tuner = 1 }
    public enum ASFWriterConfig { AutoIndex = 1, MultiPass = 2, DontCompress = 3 }
    public enum MPEG2Program { ElementaryStream = 0 }
    [Flags]
    public enum WindowStyle { ClipChildren = 0x02000000, ClipSiblings = 0x04000000, Child = 0x40000000 }

    public struct FilterInfo
    {
        public string achName;
        public IFilterGraph pGraph;
    }

    public struct PinInfo
    {
        public IBaseFilter filter;
        public PinDirection dir;
        public string name;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class AMMediaType
    {
        public Guid majorType;
        public Guid subType;
        public bool fixedSizeSamples;
        public bool temporalCompression;
        public int sampleSize;
        public Guid formatType;
        public IntPtr unkPtr;
        public int formatSize;
        public IntPtr formatPtr;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public class BitmapInfoHeader
    {
        public int Size;
        public int Width;
        public int Height;
        public short Planes;
        public short BitCount;
        public int Compression;
        public int ImageSize;
        public int XPelsPerMeter;
        public int YPelsPerMeter;
        public int ClrUsed;
        public int ClrImportant;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader
    {
        public DsRect SrcRect;
        public DsRect TargetRect;
        public int BitRate;
        public int BitErrorRate;
        public long AvgTimePerFrame;
        public BitmapInfoHeader BmiHeader;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader2
    {
        public DsRect SrcRect;
        public DsRect TargetRect;
        public int BitRate;
        public int BitErrorRate;
        public long AvgTimePerFrame;
        public int InterlaceFlags;
        public int CopyProtectFlags;
        public int PictAspectRatioX;
        public int PictAspectRatioY;
        public int ControlFlags;
        public int Reserved2;
        public BitmapInfoHeader BmiHeader;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public class WaveFormatEx
    {
        public short wFormatTag;
        public short nChannels;
        public int nSamplesPerSec;
        public int nAvgBytesPerSec;
        public short nBlockAlign;
        public short wBitsPerSample;
        public short cbSize;
    }

    public interface IFilterGraph
    {
        int AddFilter(IBaseFilter pFilter, string pName);
        int RemoveFilter(IBaseFilter pFilter);
        int EnumFilters(out IEnumFilters ppEnum);
        int Connect(IPin ppinOut, IPin ppinIn);
        int Disconnect(IPin ppin);
    }

    public interface IGraphBuilder : IFilterGraph
    {
        int Render(IPin ppinOut);
        int RenderFile(string lpcwstrFile, string lpcwstrPlayList);
        int AddSourceFilter(string lpcwstrFileName, string lpcwstrFilterName, out IBaseFilter ppFilter);
    }

    public interface IMediaControl
    {
        int Run();
        int Pause();
        int Stop();
        int StopWhenReady();
    }

    public interface IMediaEvent
    {
        int GetEventHandle(out IntPtr hEvent);
        int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout);
        int WaitForCompletion(int msTimeout, out EventCode pEvCode);
        int FreeEventParams(EventCode lEvCode, IntPtr lParam1, IntPtr lParam2);
    }

    [Guid("5D4C2CA6-E87C-4B57-87F8-8DC7FFDF64F4")]
    public interface IMediaSeeking
    {
        int GetDuration(out long pDuration);
        int GetCurrentPosition(out long pCurrent);
        int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags);
    }

    public interface IVideoWindow
    {
        int put_Owner(IntPtr Owner);
        int put_WindowStyle(WindowStyle WindowStyle);
        int SetWindowPosition(int Left, int Top, int Width, int Height);
    }

    public interface IBasicVideo
    {
        int get_VideoWidth(out int pVideoWidth);
        int get_VideoHeight(out int pVideoHeight);
    }

    public interface ICaptureGraphBuilder2
    {
        int SetFiltergraph(IGraphBuilder pfg);
        int FindInterface(DsGuid pCategory, DsGuid pType, IBaseFilter pbf, Guid riid, out object ppint);
        int RenderStream(DsGuid PinCategory, DsGuid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer);
        int FindPin(object pSource, PinDirection pindir, DsGuid PinCategory, DsGuid MediaType, bool fUnconnected, int ZeroBasedIndex, out IPin ppPin);
    }

    [Guid("8D84E36B-058F-4633-A06B-4938416B3C13")]
    public interface IBaseFilter
    {
        int EnumPins(out IEnumPins ppEnum);
        int QueryFilterInfo(out FilterInfo pInfo);
    }

    public interface IPin
    {
        int ConnectedTo(out IPin ppPin);
        int QueryPinInfo(out PinInfo pInfo);
        int QueryDirection(out PinDirection pPinDir);
        int EnumMediaTypes(out IEnumMediaTypes ppEnum);
    }

    public interface IEnumPins
    {
        int Next(int cPins, IPin[] ppPins, IntPtr pcFetched);
    }

    public interface IEnumFilters
    {
        int Next(int cFilters, IBaseFilter[] ppFilter, IntPtr pcFetched);
    }

    public interface IEnumMediaTypes
    {
        int Next(int cMediaTypes, AMMediaType[] ppMediaTypes, IntPtr pcFetched);
    }

    public interface IFileSinkFilter2
    {
        int SetFileName(string pszFileName, AMMediaType pmt);
    }

    public interface IFileSourceFilter
    {
        int Load(string pszFileName, AMMediaType pmt);
    }

    public interface IConfigAsfWriter
    {
        int ConfigureFilterUsingProfile(IntPtr pProfile);
    }

    public interface IConfigAsfWriter2 : IConfigAsfWriter
    {
        int SetParam(ASFWriterConfig dwParam, int dwParam1, int dwParam2);
    }

    public interface IServiceProvider
    {
        int QueryService(DsGuid guidService, DsGuid riid, out object ppvObject);
    }

    [Guid("98013DC9-DDE6-412E-ACD6-5721AF2675A7")]
    public interface IAMTVTuner
    {
        int put_CountryCode(int lCountryCode);
        int get_CountryCode(out int plCountryCode);
        int put_Channel(int lChannel, AMTunerSubChannel lVideoSubChannel, AMTunerSubChannel lAudioSubChannel);
        int get_Channel(out int plChannel, out AMTunerSubChannel plVideoSubChannel, out AMTunerSubChannel plAudioSubChannel);
    }

    [Guid("3F0C2B0D-3A55-4C5E-8E41-6A1B1C0D2E01")]
    public interface IAMCrossbar
    {
        int get_PinCounts(out int OutputPinCount, out int InputPinCount);
        int CanRoute(int OutputPinIndex, int InputPinIndex);
        int Route(int OutputPinIndex, int InputPinIndex);
        int get_IsRoutedTo(int OutputPinIndex, out int InputPinIndex);
        int get_CrossbarPinInfo(bool IsInputPin, int PinIndex, out int PinIndexRelated, out PhysicalConnectorType PhysicalType);
    }

    public interface IMpeg2Demultiplexer
    {
        int CreateOutputPin(AMMediaType pMediaType, string pszPinName, out IPin ppIPin);
    }

    public interface IMPEG2StreamIdMap
    {
        int MapStreamId(int ulStreamId, MPEG2Program MediaSampleContent, int ulSubstreamFilterValue, int iDataOffset);
    }
}
