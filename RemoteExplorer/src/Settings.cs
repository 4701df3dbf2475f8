/*
 * Keeps the program's configuration in public fields and persists it as one XML document with a
 * RemoteExplorer root element, stored at fpath under the user data folder. Construction loads that
 * file; when the file is absent, unreadable or has another root, it fills starting lists through
 * init instead. load reads each scalar element that is present and appends every repeated element
 * to its list by handing it to a nested class's load. save rebuilds the whole document from the
 * current fields and overwrites the file. The nested classes each read and write their own
 * element, and Channel, MediaType and ScheduledRecording also send and receive their fields over
 * packet streams.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Packets;

namespace RemoteExplorer
{
    public class Settings
    {
        /// <summary>
        /// Filled only from RemoteHost elements when a settings file loads; init adds the single
        /// default host only on a fresh start, so a file without any RemoteHost element yields an
        /// empty list.
        /// </summary>
        public List<RemoteHost> RemoteHosts = new List<RemoteHost>();        
        /// <summary>
        /// Port and the other integer settings are read with Int32.TryParse, which stores 0 when
        /// the element's text is not a number, so such text replaces the default with 0 rather than
        /// keeping it.
        /// </summary>
        public int Port = 10000;
        /// <summary>
        /// Saved as the text of bool.ToString(), "True" or "False"; load compares against "True"
        /// exactly, so any other text, including lowercase "true", reads as false.
        /// fixstartautomatically copies this flag into the registry Run key.
        /// </summary>
        public bool StartAutomatically = true;
        public bool KeepTransferFileProperties = true;
        public string LastRemoteHost = "127.0.0.1";
        public Users users = new Users();

        // OpenImage
        public bool OpenImageOriginal = true;
        public int OpenImageMaxWidth = 800;
        public int OpenImageMaxHeight = 800;

        // media player
        public List<MediaType> MediaTypes = new List<MediaType>();

        // TV Tuner
        public string RecordingsFolder = Common.getuserdatafolder() + "\\Recordings";
        public string DefaultTVTunerChannel = "";
        /// <summary>
        /// Has no initializer, so it starts at 0 and keeps that value unless a DigitalTVQuality
        /// element holds a number.
        /// </summary>
        public int DigitalTVQuality;

        // TV Program
        public List<Channel> Channels = new List<Channel>();
        /// <summary>
        /// Like the other lists, this one is replaced wholesale on each save and rebuilt by
        /// appending in document order on load.
        /// </summary>
        public List<ScheduledRecording> ScheduledRecordings = new List<ScheduledRecording>();

        // remote streaming
        public enum AudioSetting { A64, A192 };
        public enum VideoSetting { V300, V500, V700, V900, V1800, VA };
        /// <summary>
        /// Both streaming settings are stored by member name through ToString and parsed back by
        /// name in load, so renaming a member makes previously saved values fall back to these
        /// defaults.
        /// </summary>
        public AudioSetting RemoteStreamingAudio = AudioSetting.A192;
        public VideoSetting RemoteStreamingVideo = VideoSetting.V500;

        // favorites
        public List<string> FavoritesFileSystem = new List<string>();
        /// <summary>
        /// Each favorite in either list is saved as its own FavoriteFileSystem or FavoriteRegistry
        /// element holding the raw text, and load appends them in document order.
        /// </summary>
        public List<string> FavoritesRegistry = new List<string>();

        // Watcher
        public WatcherChangeTypes ChangeTypes = WatcherChangeTypes.All;
        public List<ExclusionPath> ExclusionPaths = new List<ExclusionPath>();
        /// <summary>
        /// The three extension arrays are neither written by save nor read by load, so they always
        /// hold these built-in values.
        /// </summary>
        public string[] ExtensionsText = new string[] { ".txt", ".log", ".ini", ".bat", ".xml" };
        public string[] ExtensionsEXE = new string[] { ".exe", ".dll" };
        public string[] ExtensionsImage = new string[] { ".bmp", ".png", ".jpg", ".gif", ".tif" };

        // attributes
        string fpath = Common.getuserdatafolder() + "\\settings.xml";

        public Settings()
        {
            // Defaults are written when no settings file exists; if the file exists but cannot be
            // parsed, load() falls back to the same init() defaults.
            if (File.Exists(fpath))
                load();
            else
                init();
        }
        /// <summary>
        /// init appends to the lists, so it must run only while they are still empty; load calls it
        /// only before adding anything from the file, and the constructor calls it only when no
        /// file exists.
        /// </summary>
        void init()
        {
            RemoteHosts.Add(new RemoteHost());
            users.Add(new User("user", "password"));

            // All three default exclusions pass false for flexclude; the paths are kept as literal
            // text with their environment variable names, and nothing in this class expands them.
            ExclusionPaths.Add(new ExclusionPath("%windir%", false));
            ExclusionPaths.Add(new ExclusionPath("%UserProfile%", false));
            ExclusionPaths.Add(new ExclusionPath("%ProgramData%\\Microsoft\\Search\\Data\\Applications\\Windows\\Projects\\SystemIndex", false));

            // The second argument marks video types: the first three extensions are audio, and the
            // rest are video.
            MediaTypes.Add(new MediaType(".wma", false));
            MediaTypes.Add(new MediaType(".mp3", false));
            MediaTypes.Add(new MediaType(".m4a", false));
            MediaTypes.Add(new MediaType(".wmv", true));
            MediaTypes.Add(new MediaType(".avi", true));
            MediaTypes.Add(new MediaType(".mpg", true));
            MediaTypes.Add(new MediaType(".mts", true));
            MediaTypes.Add(new MediaType(".mov", true));
            MediaTypes.Add(new MediaType(".mkv", true));
            MediaTypes.Add(new MediaType(".dvr-ms", true));
            MediaTypes.Add(new MediaType(".wtv", true));
            MediaTypes.Add(new MediaType(".m4v", true));
            MediaTypes.Add(new MediaType(".mp4", true));
        }

        void load()
        {
            XmlDocument xd = new XmlDocument();

            try
            {
                // A missing, locked or malformed file is swallowed and the program starts with
                // the defaults of a fresh install.
                xd.Load(fpath);
            }
            catch
            {
                init();
                return;
            }

            // The indexer returns null when the document element has any other name, and that case
            // takes the same defaults path as a failed parse.
            XmlElement xeSettings = xd["RemoteExplorer"];
            if (xeSettings == null)
            {
                init();
                return;
            }

            // For each scalar setting, an absent element leaves the field's initializer value
            // untouched, so a file that lacks some elements still loads with those fields at their
            // defaults.
            XmlElement xe = null;
            xe = xeSettings["Port"];
            if (xe != null)
                Int32.TryParse(xe.InnerText, out Port);

            xe = xeSettings["StartAutomatically"];
            if (xe != null)
                StartAutomatically = (xe.InnerText == "True");

            xe = xeSettings["KeepTransferFileProperties"];
            if (xe != null)
                KeepTransferFileProperties = (xe.InnerText == "True");

            xe = xeSettings["LastRemoteHost"];
            if (xe != null)
                LastRemoteHost = xe.InnerText;

            xe = xeSettings["OpenImageOriginal"];
            if (xe != null)
                OpenImageOriginal = (xe.InnerText == "True");

            xe = xeSettings["OpenImageMaxWidth"];
            if (xe != null)
                Int32.TryParse(xe.InnerText, out OpenImageMaxWidth);

            xe = xeSettings["OpenImageMaxHeight"];
            if (xe != null)
                Int32.TryParse(xe.InnerText, out OpenImageMaxHeight);

            xe = xeSettings["RecordingsFolder"];
            if (xe != null)
                RecordingsFolder = xe.InnerText;

            xe = xeSettings["DigitalTVQuality"];
            if (xe != null)
                Int32.TryParse(xe.InnerText, out DigitalTVQuality);

            xe = xeSettings["DefaultTVTunerChannel"];
            if (xe != null)
                DefaultTVTunerChannel = xe.InnerText;

            // ChangeTypes is written with WatcherChangeTypes.ToString(), which writes a flag
            // combination as comma-separated names such as "Created, Deleted", and Enum.Parse
            // reads that back into the same combination. Text naming no member throws, and the
            // empty catch turns that into keeping the current value; the two streaming settings
            // below are read the same way.
            xe = xeSettings["ChangeTypes"];
            if (xe != null)
            {
                try
                {
                    ChangeTypes = (WatcherChangeTypes)Enum.Parse(typeof(WatcherChangeTypes), xe.InnerText);
                }
                catch { }
            }

            xe = xeSettings["RemoteStreamingAudio"];
            if (xe != null)
            {
                try
                {
                    RemoteStreamingAudio = (AudioSetting)Enum.Parse(typeof(AudioSetting), xe.InnerText);
                }
                catch { }
            }

            xe = xeSettings["RemoteStreamingVideo"];
            if (xe != null)
            {
                try
                {
                    RemoteStreamingVideo = (VideoSetting)Enum.Parse(typeof(VideoSetting), xe.InnerText);
                }
                catch { }
            }
            
            // Repeated elements are found with SelectNodes on direct children by name, so their
            // position among the scalar elements does not matter; each item starts from its own
            // defaults and its load overrides only the children present.
            XmlNodeList xnl = xeSettings.SelectNodes("RemoteHost");
            for (int i = 0; i < xnl.Count; i++)
            {
                RemoteHost rh = new RemoteHost();
                rh.load((XmlElement)xnl[i]);
                RemoteHosts.Add(rh);
            }

            // A MediaType element with no Extension child, or an empty one, keeps the empty
            // extension and is skipped instead of added.
            xnl = xeSettings.SelectNodes("MediaType");
            for (int i = 0; i < xnl.Count; i++)
            {
                MediaType mt = new MediaType("", false);
                mt.load((XmlElement)xnl[i]);
                if (mt.extension != "")
                    MediaTypes.Add(mt);
            }

            xnl = xeSettings.SelectNodes("Channel");
            for (int i = 0; i < xnl.Count; i++)
            {
                Channel ch = new Channel();
                ch.load((XmlElement)xnl[i]);
                Channels.Add(ch);
            }

            xnl = xeSettings.SelectNodes("ScheduledRecording");
            for (int i = 0; i < xnl.Count; i++)
            {
                ScheduledRecording sr = new ScheduledRecording();
                sr.load((XmlElement)xnl[i]);
                ScheduledRecordings.Add(sr);
            }

            xnl = xeSettings.SelectNodes("ExclusionPath");
            for (int i = 0; i < xnl.Count; i++)
            {
                ExclusionPath ep = new ExclusionPath("", false);
                ep.load((XmlElement)xnl[i]);
                ExclusionPaths.Add(ep);
            }

            xnl = xeSettings.SelectNodes("FavoriteFileSystem");
            for (int i = 0; i < xnl.Count; i++)
                FavoritesFileSystem.Add(xnl[i].InnerText);

            xnl = xeSettings.SelectNodes("FavoriteRegistry");
            for (int i = 0; i < xnl.Count; i++)
                FavoritesRegistry.Add(xnl[i].InnerText);

            // The Users element is passed whole to users.load; when it is absent, users stays as
            // newly constructed, without the default user that init adds.
            xe = xeSettings["Users"];
            if (xe != null)
                users.load(xe);
        }
        /// <summary>
        /// Builds a complete new document from the fields and overwrites the file, so a field not
        /// written here is not restored on the next load; element names must match the ones load
        /// looks for.
        /// </summary>
        public void save()
        {
            XmlDocument xd = new XmlDocument();

            XmlElement xeSettings = xd.CreateElement("RemoteExplorer");
            xd.AppendChild(xeSettings);
            XmlElement xe = null;

            xe = xd.CreateElement("Port");
            xe.InnerText = Port.ToString();
            xeSettings.AppendChild(xe);

            xe = xd.CreateElement("StartAutomatically");
            xe.InnerText = StartAutomatically.ToString();
            xeSettings.AppendChild(xe);

            xe = xd.CreateElement("KeepTransferFileProperties");
            xe.InnerText = KeepTransferFileProperties.ToString();
            xeSettings.AppendChild(xe);

            xe = xd.CreateElement("LastRemoteHost");
            xe.InnerText = LastRemoteHost;
            xeSettings.AppendChild(xe);

            xe = xd.CreateElement("OpenImageOriginal");
            xe.InnerText = OpenImageOriginal.ToString();
            xeSettings.AppendChild(xe);

            xe = xd.CreateElement("OpenImageMaxWidth");
            xe.InnerText = OpenImageMaxWidth.ToString();
            xeSettings.AppendChild(xe);

            xe = xd.CreateElement("OpenImageMaxHeight");
            xe.InnerText = OpenImageMaxHeight.ToString();
            xeSettings.AppendChild(xe);

            xe = xd.CreateElement("RecordingsFolder");
            xe.InnerText = RecordingsFolder;
            xeSettings.AppendChild(xe);

            xe = xd.CreateElement("DefaultTVTunerChannel");
            xe.InnerText = DefaultTVTunerChannel;
            xeSettings.AppendChild(xe);

            xe = xd.CreateElement("DigitalTVQuality");
            xe.InnerText = DigitalTVQuality.ToString();
            xeSettings.AppendChild(xe);

            xe = xd.CreateElement("ChangeTypes");
            xe.InnerText = ChangeTypes.ToString();
            xeSettings.AppendChild(xe);

            xe = xd.CreateElement("RemoteStreamingAudio");
            xe.InnerText = RemoteStreamingAudio.ToString();
            xeSettings.AppendChild(xe);

            xe = xd.CreateElement("RemoteStreamingVideo");
            xe.InnerText = RemoteStreamingVideo.ToString();
            xeSettings.AppendChild(xe);

            // Each nested object builds its element with this same XmlDocument, which AppendChild
            // requires for a node to be added to this document.
            for (int i = 0; i < RemoteHosts.Count; i++)
                xeSettings.AppendChild(RemoteHosts[i].save(xd));

            for (int i = 0; i < MediaTypes.Count; i++)
                xeSettings.AppendChild(MediaTypes[i].save(xd));

            for (int i = 0; i < Channels.Count; i++)
                xeSettings.AppendChild(Channels[i].save(xd));

            for (int i = 0; i < ScheduledRecordings.Count; i++)
                xeSettings.AppendChild(ScheduledRecordings[i].save(xd));

            for (int i = 0; i < ExclusionPaths.Count; i++)
                xeSettings.AppendChild(ExclusionPaths[i].save(xd));

            for (int i = 0; i < FavoritesFileSystem.Count; i++)
            {
                xe = xd.CreateElement("FavoriteFileSystem");
                xe.InnerText = FavoritesFileSystem[i];
                xeSettings.AppendChild(xe);
            }

            for (int i = 0; i < FavoritesRegistry.Count; i++)
            {
                xe = xd.CreateElement("FavoriteRegistry");
                xe.InnerText = FavoritesRegistry[i];
                xeSettings.AppendChild(xe);
            }

            xeSettings.AppendChild(users.save(xd));

            // A failed write, for example to a read-only folder, is swallowed, so the caller gets
            // no sign that the settings were not stored.
            try
            {
                xd.Save(fpath);
            }
            catch
            { }
        }

        /// <summary>
        /// Mirrors StartAutomatically into the machine-wide Run key. When true, it writes a
        /// RemoteExplorer value holding the quoted executable path followed by the argument
        /// minimize; when false, it removes that value, and the false argument to DeleteValue lets
        /// it return quietly if the value is already gone. OpenSubKey returns null when the key
        /// does not exist, and the method then does nothing.
        /// </summary>
        public void fixstartautomatically()
        {
            Microsoft.Win32.RegistryKey rkRun = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            if (rkRun == null)
                return;
            if (StartAutomatically)
                rkRun.SetValue("RemoteExplorer", String.Format("\"{0}\" minimize", Application.ExecutablePath));
            else
                rkRun.DeleteValue("RemoteExplorer", false);
            rkRun.Close();
        }

        /// <summary>
        /// One saved connection target; its host and port start with the same values as the
        /// Settings defaults, and load overrides only the children present in the element.
        /// </summary>
        public class RemoteHost
        {
            public string host = "127.0.0.1";
            public int port = 10000;
            public string user = "user";
            public string password = "password";

            public void load(XmlElement xe)
            {
                XmlElement xeChild = xe["Host"];
                if (xeChild != null)
                    host = xeChild.InnerText;

                xeChild = xe["Port"];
                if (xeChild != null)
                {
                    // check port is simply numeric
                    if (!(Int32.TryParse(xeChild.InnerText, out port)))
                        port = 10000;
                }
                // Credentials holds user and password together in one encoded string; load and
                // save pass the same third argument to CredentialEncoding, and both fields are set
                // from the decoded result.
                xeChild = xe["Credentials"];
                if (xeChild != null)
                    CredentialEncoding.decode(xeChild.InnerText, "SettingsRE", out user, out password);
            }
            public XmlElement save(XmlDocument xd)
            {
                XmlElement xeRemoteHost = xd.CreateElement("RemoteHost");

                XmlElement xe = xd.CreateElement("Host");
                xe.InnerText = host;
                xeRemoteHost.AppendChild(xe);

                xe = xd.CreateElement("Port");
                xe.InnerText = port.ToString();
                xeRemoteHost.AppendChild(xe);

                xe = xd.CreateElement("Credentials");
                xe.InnerText = CredentialEncoding.encode(user, password, "SettingsRE");
                xeRemoteHost.AppendChild(xe);

                return xeRemoteHost;
            }
        }
        /// <summary>
        /// An entry in the watcher path list; the field defaults flexclude to true, while each
        /// entry that init creates passes false.
        /// </summary>
        public class ExclusionPath
        {
            public string path = "";
            public bool flexclude = true;

            public ExclusionPath(string path, bool flexclude)
            {
                this.path = path;
                this.flexclude = flexclude;
            }

            public void load(XmlElement xe)
            {
                XmlElement xeChild = xe["Path"];
                if (xeChild != null)
                    path = xeChild.InnerText;

                // Only the exact text "True" sets flexclude; any other text clears it, and a
                // missing element keeps the current value.
                xeChild = xe["Exclude"];
                if (xeChild != null)
                    flexclude = (xeChild.InnerText == "True");
            }
            public XmlElement save(XmlDocument xd)
            {
                XmlElement xeExclusionPath = xd.CreateElement("ExclusionPath");

                XmlElement xe = xd.CreateElement("Path");
                xe.InnerText = path;
                xeExclusionPath.AppendChild(xe);

                xe = xd.CreateElement("Exclude");
                xe.InnerText = flexclude.ToString();
                xeExclusionPath.AppendChild(xe);

                return xeExclusionPath;
            }
        }
        public class Channel
        {
            public string number = "";
            public string name = "";
            public bool flfavorite = false;

            /// <summary>
            /// write and read must handle number, name and flfavorite in the same order, since the
            /// packet stream carries no field names.
            /// </summary>
            public void write(PacketBinaryWriter pbw)
            {
                pbw.Write(number);
                pbw.Write(name);
                pbw.Write(flfavorite);
            }
            public void read(PacketBinaryReader pbr)
            {
                number = pbr.ReadString();
                name = pbr.ReadString();
                flfavorite = pbr.ReadBoolean();
            }

            public void load(XmlElement xe)
            {
                XmlElement xeChild = xe["Number"];
                if (xeChild != null)
                    number = xeChild.InnerText;

                xeChild = xe["Name"];
                if (xeChild != null)
                    name = xeChild.InnerText;

                xeChild = xe["Favorite"];
                if (xeChild != null)
                    flfavorite = (xeChild.InnerText == "True");
            }
            public XmlElement save(XmlDocument xd)
            {
                XmlElement xeChannel = xd.CreateElement("Channel");

                XmlElement xe = xd.CreateElement("Number");
                xe.InnerText = number;
                xeChannel.AppendChild(xe);

                xe = xd.CreateElement("Name");
                xe.InnerText = name;
                xeChannel.AppendChild(xe);

                xe = xd.CreateElement("Favorite");
                xe.InnerText = flfavorite.ToString();
                xeChannel.AppendChild(xe);

                return xeChannel;
            }
        }
        /// <summary>
        /// Equality looks only at extension, compared with the case-sensitive string operator, so
        /// List methods such as Contains treat ".mp4" audio and ".mp4" video as the same entry,
        /// while ".MP4" counts as different.
        /// </summary>
        public class MediaType : IEquatable<MediaType>
        {
            public string extension = "";
            public bool flvideo = false;

            public MediaType(string extension, bool flvideo)
            {
                this.extension = extension;
                this.flvideo = flvideo;
            }

            public bool Equals(MediaType other)
            {
                return (this.extension == other.extension);
            }

            public void write(PacketBinaryWriter pbw)
            {
                pbw.Write(extension);
                pbw.Write(flvideo);
            }
            public void read(PacketBinaryReader pbr)
            {
                extension = pbr.ReadString();
                flvideo = pbr.ReadBoolean();
            }

            /// <summary>
            /// extension and flvideo change only when their elements exist; IsVideo counts as true
            /// only for the exact text "True".
            /// </summary>
            public void load(XmlElement xe)
            {
                XmlElement xeChild = xe["Extension"];
                if (xeChild != null)
                    extension = xeChild.InnerText;

                xeChild = xe["IsVideo"];
                if (xeChild != null)
                    flvideo = (xeChild.InnerText == "True");
            }
            public XmlElement save(XmlDocument xd)
            {
                XmlElement xeMediaType = xd.CreateElement("MediaType");

                XmlElement xe = xd.CreateElement("Extension");
                xe.InnerText = extension;
                xeMediaType.AppendChild(xe);

                xe = xd.CreateElement("IsVideo");
                xe.InnerText = flvideo.ToString();
                xeMediaType.AppendChild(xe);

                return xeMediaType;
            }
        }
        /// <summary>
        /// A recording entry whose date and time of day are kept apart: date is free text with the
        /// default "Now", while only the clock part of time is saved or sent.
        /// </summary>
        public class ScheduledRecording
        {
            public string name = "";
            public string videodevice = "";
            public string audiodevice = "";
            public string channel = "";
            public string date = "Now";
            public DateTime time = DateTime.MinValue;
            /// <summary>
            /// A byte, so the length is limited to 0 through 255 minutes; Minutes text outside that
            /// range or not a number makes byte.TryParse in load store 0.
            /// </summary>
            public byte minutes = 30;
            public string profile = "V500";
            public bool stopped = false;
            public Guid ID = Guid.Empty;

            /// <summary>
            /// Field order in write must match read exactly, since the ten fields have no names in
            /// the stream.
            /// </summary>
            public void write(PacketBinaryWriter pbw)
            {
                pbw.Write(name);
                pbw.Write(videodevice);
                pbw.Write(audiodevice);
                pbw.Write(channel);
                pbw.Write(date);
                // Only ToShortTimeString goes over the wire, which drops the date and the seconds.
                // read parses it back with DateTime.Parse, which supplies the current date, so
                // 14:30 sent on one day reads back as 14:30 on the day it is read. The text
                // follows each side's current culture.
                pbw.Write(time.ToShortTimeString());
                pbw.Write(minutes);
                pbw.Write(profile);
                pbw.Write(stopped);
                pbw.Write(ID);
            }
            public void read(PacketBinaryReader pbr)
            {
                name = pbr.ReadString();
                videodevice = pbr.ReadString();
                audiodevice = pbr.ReadString();
                channel = pbr.ReadString();
                date = pbr.ReadString();
                time = DateTime.Parse(pbr.ReadString());
                minutes = pbr.ReadByte();
                profile = pbr.ReadString();
                stopped = pbr.ReadBoolean();
                ID = pbr.ReadGuid();
            }

            public void load(XmlElement xe)
            {
                XmlElement xeChild = xe["Name"];
                if (xeChild != null)
                    name = xeChild.InnerText;

                xeChild = xe["VideoDevice"];
                if (xeChild != null)
                    videodevice = xeChild.InnerText;

                xeChild = xe["AudioDevice"];
                if (xeChild != null)
                    audiodevice = xeChild.InnerText;

                xeChild = xe["Channel"];
                if (xeChild != null)
                    channel = xeChild.InnerText;

                xeChild = xe["Date"];
                if (xeChild != null)
                    date = xeChild.InnerText;

                // DateTime.TryParse stores DateTime.MinValue when the text cannot be parsed,
                // replacing any earlier value.
                xeChild = xe["Time"];
                if (xeChild != null)
                    DateTime.TryParse(xeChild.InnerText, out time);

                xeChild = xe["Minutes"];
                if (xeChild != null)
                    byte.TryParse(xeChild.InnerText, out minutes);

                xeChild = xe["Profile"];
                if (xeChild != null)
                    profile = xeChild.InnerText;

                xeChild = xe["Stopped"];
                if (xeChild != null)
                    stopped = (xeChild.InnerText == "True");

                // The ID text must be in a format the Guid constructor accepts; save writes it
                // with Guid.ToString, which produces such a format.
                xeChild = xe["ID"];
                if (xeChild != null)
                    ID = new Guid(xeChild.InnerText);
            }
            public XmlElement save(XmlDocument xd)
            {
                XmlElement xeScheduledRecording = xd.CreateElement("ScheduledRecording");

                XmlElement xe = xd.CreateElement("Name");
                xe.InnerText = name;
                xeScheduledRecording.AppendChild(xe);

                xe = xd.CreateElement("VideoDevice");
                xe.InnerText = videodevice;
                xeScheduledRecording.AppendChild(xe);

                xe = xd.CreateElement("AudioDevice");
                xe.InnerText = audiodevice;
                xeScheduledRecording.AppendChild(xe);

                xe = xd.CreateElement("Channel");
                xe.InnerText = channel;
                xeScheduledRecording.AppendChild(xe);

                xe = xd.CreateElement("Date");
                xe.InnerText = date;
                xeScheduledRecording.AppendChild(xe);

                xe = xd.CreateElement("Time");
                xe.InnerText = time.ToShortTimeString();
                xeScheduledRecording.AppendChild(xe);

                xe = xd.CreateElement("Minutes");
                xe.InnerText = minutes.ToString();
                xeScheduledRecording.AppendChild(xe);

                xe = xd.CreateElement("Profile");
                xe.InnerText = profile;
                xeScheduledRecording.AppendChild(xe);

                xe = xd.CreateElement("Stopped");
                xe.InnerText = stopped.ToString();
                xeScheduledRecording.AppendChild(xe);

                xe = xd.CreateElement("ID");
                xe.InnerText = ID.ToString();
                xeScheduledRecording.AppendChild(xe);

                return xeScheduledRecording;
            }
        }
    }
}
