// Stand-in for Windows' DirectShow (stubs/DirectShowLib): the BDA (digital TV), stream buffer and
// DMO parts that Converter's Graph.cs names. This machine has no tuners, tuning spaces, stream
// buffer engine or DMOs: these answer with success and empty answers, or E_NOTIMPL where an
// answer would have to be made up.
using System;

namespace DirectShowLib.BDA
{
    public enum ModulationType { Mod256Qam = 16 }

    public interface ILocator { }
    public interface ITuneRequest { }

    public interface IChannelTuneRequest : ITuneRequest
    {
        int put_Channel(int Channel);
    }

    public interface IATSCChannelTuneRequest : IChannelTuneRequest
    {
        int get_Channel(out int Channel);
        int get_MinorChannel(out int MinorChannel);
        int put_MinorChannel(int MinorChannel);
        int get_Locator(out ILocator Locator);
        int put_Locator(ILocator Locator);
    }

    public interface IATSCLocator2 : ILocator
    {
        int put_Modulation(ModulationType Modulation);
        int get_PhysicalChannel(out int PhysicalChannel);
        int put_PhysicalChannel(int PhysicalChannel);
    }

    public interface ITuningSpace
    {
        int get_FriendlyName(out string Name);
        int CreateTuneRequest(out ITuneRequest TuneRequest);
    }

    public interface IAnalogTVTuningSpace : ITuningSpace
    {
        int put_CountryCode(int CountryCodeVal);
    }

    public interface IEnumTuningSpaces
    {
        int Next(int celt, ITuningSpace[] rgelt, IntPtr pceltFetched);
    }

    public interface ITuningSpaceContainer
    {
        int get_EnumTuningSpaces(out IEnumTuningSpaces NewEnum);
    }

    public interface ITuner
    {
        int get_TuneRequest(out ITuneRequest TuneRequest);
        int put_TuneRequest(ITuneRequest TuneRequest);
    }

    public interface ITuneRequestInfo
    {
        int GetNextProgram(ITuneRequest CurrentRequest, out ITuneRequest TuneRequest);
        int GetPreviousProgram(ITuneRequest CurrentRequest, out ITuneRequest TuneRequest);
    }

    // No tuning space is installed here.
    public class SystemTuningSpaces : ITuningSpaceContainer, IEnumTuningSpaces
    {
        public int get_EnumTuningSpaces(out IEnumTuningSpaces NewEnum)
        {
            NewEnum = this;
            return HR.S_OK;
        }
        public int Next(int celt, ITuningSpace[] rgelt, IntPtr pceltFetched)
        {
            return HR.S_FALSE;
        }
    }

    public class ATSCLocator : IATSCLocator2
    {
        ModulationType modulation;
        int physicalchannel = -1;

        public int put_Modulation(ModulationType Modulation)
        {
            modulation = Modulation;
            return HR.S_OK;
        }
        public int get_PhysicalChannel(out int PhysicalChannel)
        {
            PhysicalChannel = physicalchannel;
            return HR.S_OK;
        }
        public int put_PhysicalChannel(int PhysicalChannel)
        {
            physicalchannel = PhysicalChannel;
            return HR.S_OK;
        }
    }
}

namespace DirectShowLib.SBE
{
    public enum RecordingType { Content = 0, Reference = 1 }

    public interface IStreamBufferRecordControl
    {
        int Start(ref long prtStart);
        int Stop(long rtStop);
    }

    public interface IStreamBufferSink
    {
        int LockProfile(string pszStreamBufferFilename);
        int CreateRecorder(string pszFilename, RecordingType dwRecordType, out object pRecordingIUnknown);
    }

    public interface IStreamBufferSource
    {
        int SetStreamSink(IStreamBufferSink pIStreamBufferSink);
    }

    public interface IStreamBufferMediaSeeking
    {
        int GetCurrentPosition(out long pCurrent);
        int GetAvailable(out long pEarliest, out long pLatest);
        int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags);
    }

    public class StreamBufferSink : StandInFilter, IStreamBufferSink
    {
        public StreamBufferSink()
        {
            addpin(PinDirection.Input, "Video", MediaType.Video, Guid.Empty);
            addpin(PinDirection.Input, "Audio", MediaType.Audio, Guid.Empty);
        }
        public int LockProfile(string pszStreamBufferFilename)
        {
            return HR.S_OK;
        }
        public int CreateRecorder(string pszFilename, RecordingType dwRecordType, out object pRecordingIUnknown)
        {
            pRecordingIUnknown = null;
            return HR.E_NOTIMPL;
        }
    }

    public class StreamBufferSource : StandInFilter, IStreamBufferSource, IFileSourceFilter, IStreamBufferMediaSeeking
    {
        public int SetStreamSink(IStreamBufferSink pIStreamBufferSink)
        {
            return HR.S_OK;
        }
        public int Load(string pszFileName, AMMediaType pmt)
        {
            return HR.S_OK;
        }
        public int GetCurrentPosition(out long pCurrent)
        {
            pCurrent = 0;
            return HR.E_NOTIMPL;
        }
        public int GetAvailable(out long pEarliest, out long pLatest)
        {
            pEarliest = pLatest = 0;
            return HR.E_NOTIMPL;
        }
        public int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop, AMSeekingSeekingFlags dwStopFlags)
        {
            return HR.E_NOTIMPL;
        }
    }
}

namespace DirectShowLib.DMO
{
    public static class DMOCategory
    {
        public static readonly Guid VideoEffect = new Guid("D990EE14-776C-4723-BE46-3DA2F56F10B9");
    }

    public enum MPType { BEGIN = 0, INT = 0, FLOAT = 1, BOOL = 2, ENUM = 3, MAX = 4 }
    [Flags]
    public enum MPCaps { None = 0, Jump = 1, Linear = 2 }

    public struct MPData
    {
        public int vInt;
        public float vFloat;
        public bool vBool;
    }

    public struct ParamInfo
    {
        public MPType mpType;
        public MPCaps mopCaps;
        public MPData mpdMinValue;
        public MPData mpdMaxValue;
        public MPData mpdNeutralValue;
        public string szUnitText;
        public string szLabel;
    }

    public interface IMediaParamInfo
    {
        int GetParamCount(out int pdwParams);
        int GetParamInfo(int dwParamIndex, out ParamInfo pInfo);
        int GetParamText(int dwParamIndex, out IntPtr ppwchText);
    }

    public interface IMediaParams
    {
        int SetParam(int dwParamIndex, MPData value);
    }

    public interface IDMOWrapperFilter
    {
        int Init(Guid clsidDMO, Guid catDMO);
    }

    // No DMO is installed here: the wrapper takes any, and it has no parameters.
    public class DMOWrapperFilter : StandInFilter, IDMOWrapperFilter, IMediaParamInfo, IMediaParams
    {
        public int Init(Guid clsidDMO, Guid catDMO)
        {
            return HR.S_OK;
        }
        public int GetParamCount(out int pdwParams)
        {
            pdwParams = 0;
            return HR.S_OK;
        }
        public int GetParamInfo(int dwParamIndex, out ParamInfo pInfo)
        {
            pInfo = new ParamInfo();
            return HR.E_NOTIMPL;
        }
        public int GetParamText(int dwParamIndex, out IntPtr ppwchText)
        {
            ppwchText = IntPtr.Zero;
            return HR.E_NOTIMPL;
        }
        public int SetParam(int dwParamIndex, MPData value)
        {
            return HR.E_NOTIMPL;
        }
    }
}
