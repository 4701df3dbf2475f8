// Stand-in for the Windows Media Format host (stubs/WindowsMediaLib). This machine has no Windows
// Media: these are the types and members that Converter's Graph.cs uses, written from Graph.cs.
// A profile keeps its text, from which the stand-in ASF writer (stubs/DirectShowLib) makes its
// inputs; the interface IDs are the stand-in's own. A network sink keeps the port it is opened on and sends nothing.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: InternalsVisibleTo("DirectShowLib")]

namespace WindowsMediaLib
{
    public enum AttrDataType { DWORD = 0, STRING = 1, BINARY = 2, BOOL = 3, QWORD = 4, WORD = 5, GUID = 6 }

    public interface IWMProfile { }

    public interface IWMProfileManager
    {
        void LoadProfileByData(string pwszProfile, out IWMProfile ppProfile);
    }

    public interface IWMWriterSink { }

    public interface IWMWriterNetworkSink : IWMWriterSink
    {
        void Open(ref int pdwPortNum);
        void Close();
    }

    public interface IWMInputMediaProps
    {
        void GetMediaType(Defs.AMMediaType pType, ref int pcbType);
    }

    public interface IWMWriter
    {
        void GetInputCount(out int pcInputs);
        void GetInputProps(int dwInputNum, out IWMInputMediaProps ppInput);
    }

    [Guid("22B2EEB6-6DB1-4D0D-98C5-84E5827F9098")]
    public interface IWMWriterAdvanced2
    {
        void GetSinkCount(out int pcSinks);
        void GetSink(int dwSinkNum, out IWMWriterSink ppSink);
        void AddSink(IWMWriterSink pSink);
        void RemoveSink(IWMWriterSink pSink);
        void SetInputSetting(int dwInputNum, string pszName, AttrDataType Type, byte[] pValue, short cbLength);
    }

    internal class WMProfile : IWMProfile
    {
        internal string data;
    }

    internal class WMProfileManager : IWMProfileManager
    {
        public void LoadProfileByData(string pwszProfile, out IWMProfile ppProfile)
        {
            ppProfile = new WMProfile { data = pwszProfile };
        }
    }

    internal class WMWriterNetworkSink : IWMWriterNetworkSink
    {
        internal int port;
        internal bool flopen;

        public void Open(ref int pdwPortNum)
        {
            port = pdwPortNum;
            flopen = true;
        }
        public void Close()
        {
            flopen = false;
        }
    }

    public static class WMUtils
    {
        public static void WMCreateProfileManager(out IWMProfileManager ppProfileManager)
        {
            ppProfileManager = new WMProfileManager();
        }
        public static void WMCreateWriterNetworkSink(out IWMWriterNetworkSink ppSink)
        {
            ppSink = new WMWriterNetworkSink();
        }
    }
}

namespace WindowsMediaLib.Defs
{
    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
        public static readonly Guid Audio = new Guid("73647561-0000-0010-8000-00AA00389B71");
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
}
