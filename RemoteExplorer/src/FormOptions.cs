/*
 * Edits the application's settings in a tabbed dialog, either for this machine or for a remote one
 * reached through a packet manager. With no packet manager, it copies Common.settings into the
 * controls and data tables at construction. On Save it writes them back and saves. With a packet
 * manager, it sends a PacketSettings query once the form is shown and fills the tables from the
 * reply on the UI thread. On Save it sends a PacketSettings with qflsave set and closes. Each grid
 * is bound to a table in dataSetSettings and keeps one empty last row for typing, which endedits
 * removes before the tables are read.
 */
namespace RemoteExplorer
{
    using static Settings;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    public class FormOptions : FormCommunication
    {
        /// <summary>
        /// Lets loadpacket be passed to Invoke, so a reply raised on another thread fills the
        /// controls on the UI thread.
        /// </summary>
        private delegate void dLoadPacket(PacketSettings ps);

        /// <summary>
        /// Index of the tab selected after each load. In the remote case, four pages have been
        /// removed by then, so the index counts only the pages that are left.
        /// </summary>
        private int ixtabpage;
        /// <summary>
        /// The settings query still waiting for its reply, or null when none is pending.
        /// getsettings sets it and ps_Replied clears it.
        /// </summary>
        private PacketSettings ps;
        /// <summary>
        /// The channels last loaded, kept as given (null included) for the channel menu. Edits made
        /// afterwards in the Channels grid do not change this array.
        /// </summary>
        private Channel[] mtvtunerchannels;
        /// <summary>
        /// When it holds a FormCaptureDevices.RecordingInfo, checkTag adds a recording row for
        /// those devices after each load; any other value is ignored.
        /// </summary>
        private object TagOptions;
        private dLoadPacket DLoadPacket;
        /// <summary>
        /// Time put into a recording row added by checkTag. It starts as the local clock and is
        /// replaced by the remote clock from each settings reply.
        /// </summary>
        private DateTime dtnow = DateTime.Now;

        private IContainer components;
        private DataGridViewTextBoxColumn hostDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn portDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn userDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn passwordDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn favoriteDataGridViewCheckBoxColumn1;
        private DataGridViewTextBoxColumn numberDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn passwordDataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn videoDeviceDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn audioDeviceDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn channelDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn dateDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn timeDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn minutesDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn profileDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn stoppedDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn extensionDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn isVideoDataGridViewCheckBoxColumn;
        private TabPage tabPageGeneral;
        private Label label4;
        private TextBox textBoxPort;
        private TabPage tabPageImages;
        private RadioButton radioButtonOriginal;
        private Label label1;
        private TextBox textBoxMaxWidth;
        private RadioButton radioButtonCustom;
        private Label label2;
        private TextBox textBoxMaxHeight;
        private TabPage tabPageUsers;
        private TabPage tabPageRemoteHosts;
        private TabPage tabPageTVTunerChannels;
        private TabPage tabPageMediaTypes;
        private DataGridView dataGridViewMediaTypes;
        private RadioButton radioButtonV500;
        private RadioButton radioButtonV300;
        private Label label7;
        private RadioButton radioButtonA192;
        private RadioButton radioButtonA64;
        private Label label6;
        private Button buttonCancel;
        private Button buttonSave;
        private CheckBox checkBoxStartAutomatically;
        private CheckBox checkBoxKeepFileProperties;
        private TabPage tabPageScheduledRecordings;
        private DataGridView dataGridViewRecordings;
        private TabPage tabPageCaptureDevices;
        private TextBox textBoxRecordingsFolder;
        private Label label5;
        private GroupBox groupBox1;
        private RadioButton radioButtonBest;
        private RadioButton radioButtonBetter;
        private RadioButton radioButtonNormal;
        private Label label3;
        private Label label8;
        private TextBox textBoxDefaultTVTunerChannel;
        private DataGridView dataGridViewUsers;
        private DataGridView dataGridViewRemoteHosts;
        private DataGridView dataGridViewChannels;
        private Label label9;
        private ContextMenuStrip contextMenuStripDate;
        private ToolStripMenuItem nowToolStripMenuItem;
        private ToolStripMenuItem everyToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ContextMenuStrip contextMenuStripChannel;
        private GroupBox groupBox2;
        private RadioButton radioButtonVA;
        private RadioButton radioButtonV1800;
        private RadioButton radioButtonV900;
        private RadioButton radioButtonV700;
        private Panel panel2;
        private Panel panel1;
        private ToolStripMenuItem mondayToolStripMenuItem;
        private ToolStripMenuItem tuesdayToolStripMenuItem;
        private ToolStripMenuItem wednesdayToolStripMenuItem;
        private ToolStripMenuItem thursdayToolStripMenuItem;
        private ToolStripMenuItem fridayToolStripMenuItem;
        private ToolStripMenuItem saturdayToolStripMenuItem;
        private ToolStripMenuItem sundayToolStripMenuItem;
        private ToolStripMenuItem dayToolStripMenuItem;
        private ToolStripMenuItem weekdayToolStripMenuItem;
        private ToolStripMenuItem weekendToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;

        private DataSet dataSetSettings;
        private DataTable dataTableRemoteHosts;
        private DataColumn dataColumn1;
        private DataColumn dataColumn2;
        private DataColumn dataColumn4;
        private DataColumn dataColumn3;
        private DataTable dataTableStreamingTypes;
        private DataColumn dataColumn5;
        private DataColumn dataColumn6;
        private DataTable dataTableChannels;
        private DataColumn dataColumn10;
        private DataColumn dataColumn11;
        private DataColumn dataColumn12;
        private DataTable dataTableMediaTypes;
        private DataColumn dataColumn7;
        private DataColumn dataColumn8;
        private DataTable dataTableUsers;
        private DataColumn dataColumn9;
        private DataColumn dataColumn13;
        private TabControl tabControl1;
        private DataTable dataTableRecordings;
        private DataColumn dataColumn14;
        private DataColumn dataColumn15;
        private DataColumn dataColumn16;
        private DataColumn dataColumn17;
        private DataColumn dataColumn18;
        private DataColumn dataColumn19;
        private DataColumn dataColumn20;
        private DataColumn dataColumn21;
        private DataColumn dataColumn22;
        private DataColumn dataColumn23;

        /// <summary>
        /// Sets up only the designer controls and the icon. No data is loaded, and the grids do not
        /// get the empty-row handling.
        /// </summary>
        public FormOptions()
        {
            this.InitializeComponent();
            this.Icon = Properties.Resources.logo;
        }

        /// <summary>
        /// A null pm means the local settings are edited; otherwise the side behind pm is queried
        /// and updated through packets.
        /// </summary>
        public FormOptions(Packets.PacketManager pm, int ixtabpage, object TagOptions)
            : base(pm)
        {
            this.InitializeComponent();

            this.Icon = Properties.Resources.logo;

            this.ixtabpage = ixtabpage;
            this.TagOptions = TagOptions;
            this.DLoadPacket = this.loadpacket;

            // Mono's DataGridView loses rows typed into its own new row, so each table keeps an
            // empty last row instead, and editing it adds the next one.
            foreach (DataGridView dgv in this.grids())
            {
                dgv.AllowUserToAddRows = false;
                dgv.CellEndEdit += this.grid_CellEndEdit;
            }

            // Local settings are loaded at once; remote ones are only queried in
            // FormOptions_Shown.
            if (pm == null)
            {
                this.load();
            }
            else
            {
                // These pages hold values that only save writes, and savepacket carries none of
                // them, so they are hidden when the remote side is edited.
                this.tabControl1.TabPages.Remove(this.tabPageGeneral);
                this.tabControl1.TabPages.Remove(this.tabPageRemoteHosts);
                this.tabControl1.TabPages.Remove(this.tabPageUsers);
                this.tabControl1.TabPages.Remove(this.tabPageImages);
            }
        }

        private void FormOptions_Shown(object sender, EventArgs e)
        {
            // Querying after the form is shown lets it appear, with its controls disabled by
            // getsettings, while the reply is awaited.
            if (this.pm != null)
            {
                this.getsettings();
            }
        }

        private void FormOptions_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A pending query is cancelled so its reply does not reach a closing form. ps_Replied
            // clears this field on the reply's thread, so it is read once.
            PacketSettings ps = this.ps;
            if (ps != null)
            {
                this.pm.CancelPacket(ps);
            }
        }

        /// <summary>
        /// Re-queries the remote side and replaces the tables when the reply comes. For local
        /// settings nothing happens, because they are read only once, in the constructor.
        /// </summary>
        public override void refreshform()
        {
            if (this.pm != null)
            {
                this.getsettings();
            }
        }

        /// <summary>
        /// Each radio button is checked only on an exact match. If a stored value matches none of
        /// them, its group stays unchecked, and save then leaves that setting as it was.
        /// </summary>
        private void load()
        {
            this.textBoxPort.Text = Common.settings.Port.ToString();
            this.checkBoxStartAutomatically.Checked = Common.settings.StartAutomatically;
            this.checkBoxKeepFileProperties.Checked = Common.settings.KeepTransferFileProperties;

            if (Common.settings.RemoteStreamingAudio == AudioSetting.A64)
            {
                this.radioButtonA64.Checked = true;
            }

            if (Common.settings.RemoteStreamingAudio == AudioSetting.A192)
            {
                this.radioButtonA192.Checked = true;
            }

            if (Common.settings.RemoteStreamingVideo == VideoSetting.V300)
            {
                this.radioButtonV300.Checked = true;
            }

            if (Common.settings.RemoteStreamingVideo == VideoSetting.V500)
            {
                this.radioButtonV500.Checked = true;
            }

            if (Common.settings.RemoteStreamingVideo == VideoSetting.V700)
            {
                this.radioButtonV700.Checked = true;
            }

            if (Common.settings.RemoteStreamingVideo == VideoSetting.V900)
            {
                this.radioButtonV900.Checked = true;
            }

            if (Common.settings.RemoteStreamingVideo == VideoSetting.V1800)
            {
                this.radioButtonV1800.Checked = true;
            }

            if (Common.settings.RemoteStreamingVideo == VideoSetting.VA)
            {
                this.radioButtonVA.Checked = true;
            }

            // Hosts and users keep their stored order; unlike media types and channels, they are
            // not sorted.
            for (int i = 0; i < Common.settings.RemoteHosts.Count; i++)
            {
                var rh = Common.settings.RemoteHosts[i];
                this.dataTableRemoteHosts.Rows.Add(rh.host, rh.port, rh.user, rh.password);
            }

            for (int i = 0; i < Common.settings.users.Count; i++)
            {
                var u = Common.settings.users[i];
                this.dataTableUsers.Rows.Add(u.name, u.password);
            }

            if (Common.settings.OpenImageOriginal)
            {
                this.radioButtonOriginal.Checked = true;
            }
            else
            {
                this.radioButtonCustom.Checked = true;
            }

            this.textBoxMaxWidth.Text = Common.settings.OpenImageMaxWidth.ToString();
            this.textBoxMaxHeight.Text = Common.settings.OpenImageMaxHeight.ToString();

            // The same loaders serve the remote reply, so both modes fill these tables alike.
            this.loadmediatypes(Common.settings.MediaTypes.ToArray());
            this.loadcapturedevices(Common.settings.RecordingsFolder, Common.settings.DefaultTVTunerChannel, Common.settings.DigitalTVQuality);
            this.loadtvtunerchannels(Common.settings.Channels.ToArray());
            this.loadscheduledrecordings(Common.settings.ScheduledRecordings.ToArray());

            // checkTag must follow loadscheduledrecordings, which clears the Recordings table and
            // would drop the added row. addemptyrows then places the empty row after it.
            this.checkTag();
            this.addemptyrows();

            this.tabControl1.SelectedIndex = this.ixtabpage;
        }

        /// <summary>
        /// Input is disabled until the reply arrives. The query goes with qflsave false, whereas
        /// savepacket sends true along with the edited values.
        /// </summary>
        private void getsettings()
        {
            this.enablecontrols(false);

            this.ps = new PacketSettings();
            this.ps.qflsave = false;
            this.ps.Replied += this.ps_Replied;
            this.pm.SendPacketQuery(this.ps);
        }

        /// <summary>
        /// Runs on whatever thread the packet manager raises Replied on. It re-enables the controls
        /// and marshals loadpacket to the UI thread. Any exception, including one from Invoke after
        /// the form is gone, is discarded.
        /// </summary>
        private void ps_Replied(Packets.Packet p)
        {
            this.ps = null;

            try
            {
                this.enablecontrols(true);

                // Invoke hands p to a delegate typed for PacketSettings, so the reply has to be a
                // PacketSettings for the load to happen.
                this.Invoke(this.DLoadPacket, p);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces only the pages that remain in remote mode; the four removed pages are not
        /// touched.
        /// </summary>
        private void loadpacket(PacketSettings ps)
        {
            this.loadmediatypes(ps.qrMediaTypes);
            this.loadcapturedevices(ps.qrRecordingsFolder, ps.qrDefaultTVTunerChannel, ps.qrDigitalTVQuality);
            this.loadtvtunerchannels(ps.qrChannels);
            this.loadscheduledrecordings(ps.qrScheduledRecordings);

            // Set before checkTag, so a row it adds gets the remote machine's time rather than the
            // local one.
            this.dtnow = ps.rdtnow;

            this.checkTag();
            this.addemptyrows();

            this.tabControl1.SelectedIndex = this.ixtabpage;
        }

        /// <summary>
        /// Clears the table first, so a reload replaces the rows instead of appending to them; a
        /// null array leaves the table empty. Rows are sorted by extension, so they may come back
        /// in a different order than they were received.
        /// </summary>
        private void loadmediatypes(MediaType[] m)
        {
            this.dataTableMediaTypes.Rows.Clear();

            if (m == null)
            {
                return;
            }

            MediaType[] mt = m.OrderBy(x => x.extension).ToArray();

            for (int i = 0; i < mt.Length; i++)
            {
                this.dataTableMediaTypes.Rows.Add(mt[i].extension, mt[i].flvideo);
            }
        }

        /// <summary>
        /// Quality 0, 1 and 2 check Normal, Better and Best. Any other value leaves all three
        /// buttons as they were.
        /// </summary>
        private void loadcapturedevices(string recordingsfolder, string defaulttvtunerchannel, int digitaltvquality)
        {
            this.textBoxRecordingsFolder.Text = recordingsfolder;
            this.textBoxDefaultTVTunerChannel.Text = defaulttvtunerchannel;

            switch (digitaltvquality)
            {
                default:
                    break;
                case 0:
                    this.radioButtonNormal.Checked = true;
                    break;
                case 1:
                    this.radioButtonBetter.Checked = true;
                    break;
                case 2:
                    this.radioButtonBest.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// The array is stored before the null check, so a null reply also empties the channel
        /// menu. Numbers are strings, so the sort is textual: "2", "10", "3" come out as "10", "2",
        /// "3".
        /// </summary>
        private void loadtvtunerchannels(Channel[] m)
        {
            this.mtvtunerchannels = m;

            this.dataTableChannels.Rows.Clear();

            if (m == null)
            {
                return;
            }

            Channel[] channels = m.OrderBy(x => x.number).ToArray();

            foreach (Channel channel in channels)
            {
                this.dataTableChannels.Rows.Add(channel.flfavorite, channel.number, channel.name);
            }
        }

        /// <summary>
        /// Rows are kept in received order. The ID goes into the table's ID column, which has no
        /// grid column, so it passes through editing unseen and is read back by
        /// savescheduledrecordings.
        /// </summary>
        private void loadscheduledrecordings(ScheduledRecording[] m)
        {
            this.dataTableRecordings.Rows.Clear();

            if (m == null)
            {
                return;
            }

            for (int i = 0; i < m.Length; i++)
            {
                ScheduledRecording sr = m[i];

                this.dataTableRecordings.Rows.Add(
                    sr.name, 
                    sr.videodevice, 
                    sr.audiodevice, 
                    sr.channel, 
                    sr.date, 
                    sr.time, 
                    sr.minutes, 
                    sr.profile, 
                    sr.stopped,
                    sr.ID);
            }
        }

        /// <summary>
        /// Writes every page into Common.settings and then saves it. endedits must have run first,
        /// so the tables hold neither uncommitted edits nor the empty typing rows.
        /// </summary>
        private void save()
        {
            // TryParse sets port to 0 on failure, so the 10000 is never used. The port is changed
            // only when the text parses.
            int port = 10000;
            if (int.TryParse(this.textBoxPort.Text, out port) == true)
            {
                // Listeners are restarted only when the value really changes, for example from
                // 10000 to 10002, not when the same port is saved again.
                bool portchanged = Common.settings.Port != port;
                Common.settings.Port = port;

                if (portchanged)
                {
                    Common.formmain.RestartListeners();
                }
            }

            Common.settings.StartAutomatically = this.checkBoxStartAutomatically.Checked;
            // Called right after the flag is set, so it works from the new value.
            Common.settings.fixstartautomatically();

            Common.settings.KeepTransferFileProperties = this.checkBoxKeepFileProperties.Checked;

            // As in load, if no button in a group is checked, the stored value keeps its previous
            // setting.
            if (this.radioButtonA64.Checked)
            {
                Common.settings.RemoteStreamingAudio = AudioSetting.A64;
            }

            if (this.radioButtonA192.Checked)
            {
                Common.settings.RemoteStreamingAudio = AudioSetting.A192;
            }

            if (this.radioButtonV300.Checked)
            {
                Common.settings.RemoteStreamingVideo = VideoSetting.V300;
            }

            if (this.radioButtonV500.Checked)
            {
                Common.settings.RemoteStreamingVideo = VideoSetting.V500;
            }

            if (this.radioButtonV700.Checked)
            {
                Common.settings.RemoteStreamingVideo = VideoSetting.V700;
            }

            if (this.radioButtonV900.Checked)
            {
                Common.settings.RemoteStreamingVideo = VideoSetting.V900;
            }

            if (this.radioButtonV1800.Checked)
            {
                Common.settings.RemoteStreamingVideo = VideoSetting.V1800;
            }

            if (this.radioButtonVA.Checked)
            {
                Common.settings.RemoteStreamingVideo = VideoSetting.VA;
            }

            // The list is rebuilt from scratch. A row without Host is dropped entirely; a missing
            // Port becomes 10000, and a missing User or Password becomes "".
            Common.settings.RemoteHosts.Clear();
            for (int i = 0; i < this.dataTableRemoteHosts.Rows.Count; i++)
            {
                DataRow dr = this.dataTableRemoteHosts.Rows[i];

                RemoteHost rh = new RemoteHost();

                if (dr["Host"] != DBNull.Value)
                {
                    rh.host = dr["Host"].ToString();

                    if (dr["Port"] != DBNull.Value)
                    {
                        // The Port column is typed ushort, so this unboxing cast matches what the
                        // table holds.
                        rh.port = (ushort)dr["Port"];
                    }
                    else
                    {
                        rh.port = 10000;
                    }

                    if (dr["User"] != DBNull.Value)
                    {
                        rh.user = dr["User"].ToString();
                    }
                    else
                    {
                        rh.user = "";
                    }

                    if (dr["Password"] != DBNull.Value)
                    {
                        rh.password = dr["Password"].ToString();
                    }
                    else
                    {
                        rh.password = "";
                    }

                    Common.settings.RemoteHosts.Add(rh);
                }
            }

            // Every user row is kept, and a null name or password stays "". Rows with nothing in
            // them were already deleted by endedits.
            Common.settings.users.Clear();
            for (int i = 0; i < this.dataTableUsers.Rows.Count; i++)
            {
                Packets.User u = new Packets.User("", "");

                DataRow dr = this.dataTableUsers.Rows[i];
                if (dr["Name"] != DBNull.Value)
                {
                    u.name = dr["Name"].ToString();
                }

                if (dr["Password"] != DBNull.Value)
                {
                    u.password = dr["Password"].ToString();
                }

                Common.settings.users.Add(u);
            }

            Common.settings.OpenImageOriginal = this.radioButtonOriginal.Checked;

            // A width or height that does not parse is stored as 0, because TryParse writes 0 when
            // it fails.
            int.TryParse(this.textBoxMaxWidth.Text, out Common.settings.OpenImageMaxWidth);
            int.TryParse(this.textBoxMaxHeight.Text, out Common.settings.OpenImageMaxHeight);

            Common.settings.MediaTypes.Clear();
            Common.settings.MediaTypes.AddRange(this.savemediatypes());

            // The out parameters write straight into the settings fields, so the capture values
            // are stored the same way as in savepacket.
            this.savecapturedevices(out Common.settings.RecordingsFolder, out Common.settings.DefaultTVTunerChannel, out Common.settings.DigitalTVQuality);
            Common.settings.Channels.Clear();
            Common.settings.Channels.AddRange(this.savetvtunerchannels());

            Common.settings.ScheduledRecordings.Clear();
            Common.settings.ScheduledRecordings.AddRange(this.savescheduledrecordings());

            // Persisted only after every field and list has been updated.
            Common.settings.save();
        }

        /// <summary>
        /// No Replied handler is attached, and buttonSave_Click closes the form right after, so no
        /// answer to this packet is awaited here.
        /// </summary>
        private void sendsettings()
        {
            PacketSettings ps = this.savepacket();
            this.pm.SendPacketQuery(ps);
        }

        /// <summary>
        /// Carries media types, capture device values, channels and recordings, which are the pages
        /// still shown in remote mode. qflsave true distinguishes it from the read-only query in
        /// getsettings.
        /// </summary>
        private PacketSettings savepacket()
        {
            PacketSettings ps = new PacketSettings();
            ps.qflsave = true;

            ps.qrMediaTypes = this.savemediatypes();

            this.savecapturedevices(out ps.qrRecordingsFolder, out ps.qrDefaultTVTunerChannel, out ps.qrDigitalTVQuality);

            ps.qrChannels = this.savetvtunerchannels();

            ps.qrScheduledRecordings = this.savescheduledrecordings();

            return ps;
        }

        /// <summary>
        /// A row is kept only if both cells have values. A new row whose IsVideo box was never
        /// clicked still holds DBNull there and is left out, even if it has an extension.
        /// </summary>
        private MediaType[] savemediatypes()
        {
            List<MediaType> m = new List<MediaType>();
            for (int i = 0; i < this.dataTableMediaTypes.Rows.Count; i++)
            {
                DataRow dr = this.dataTableMediaTypes.Rows[i];

                if (dr["Extension"] != DBNull.Value && dr["IsVideo"] != DBNull.Value)
                {
                    m.Add(new MediaType(dr["Extension"].ToString(), (bool)dr["IsVideo"]));
                }
            }
            return m.ToArray();
        }

        /// <summary>
        /// The quality defaults to 0 when no button is checked. Because the checks run in order, a
        /// later match overrides an earlier one.
        /// </summary>
        private void savecapturedevices(out string recordingsfolder, out string defaulttvtunerchannel, out int digitaltvquality)
        {
            recordingsfolder = this.textBoxRecordingsFolder.Text;
            defaulttvtunerchannel = this.textBoxDefaultTVTunerChannel.Text;

            digitaltvquality = 0;

            if (this.radioButtonNormal.Checked)
            {
                digitaltvquality = 0;
            }

            if (this.radioButtonBetter.Checked)
            {
                digitaltvquality = 1;
            }

            if (this.radioButtonBest.Checked)
            {
                digitaltvquality = 2;
            }
        }

        /// <summary>
        /// Unlike hosts, every row becomes a Channel; a cell holding DBNull leaves that field as
        /// the new Channel set it.
        /// </summary>
        private Channel[] savetvtunerchannels()
        {
            List<Channel> m = new List<Channel>();
            for (int i = 0; i < this.dataTableChannels.Rows.Count; i++)
            {
                DataRow dr = this.dataTableChannels.Rows[i];

                Channel ch = new Channel();

                if (dr["Favorite"] != DBNull.Value)
                {
                    ch.flfavorite = (bool)dr["Favorite"];
                }

                if (dr["Number"] != DBNull.Value)
                {
                    ch.number = dr["Number"].ToString();
                }

                if (dr["Name"] != DBNull.Value)
                {
                    ch.name = dr["Name"].ToString();
                }

                m.Add(ch);
            }

            return m.ToArray();
        }

        /// <summary>
        /// The casts follow the column types: Time is DateTime, Minutes is byte and Stopped is
        /// bool. ID holds the Guid put there by loadscheduledrecordings or checkTag. A row typed in
        /// by the user has no ID, so its field stays as the new ScheduledRecording set it.
        /// </summary>
        private ScheduledRecording[] savescheduledrecordings()
        {
            List<ScheduledRecording> m = new List<ScheduledRecording>();
            for (int i = 0; i < dataTableRecordings.Rows.Count; i++)
            {
                DataRow dr = dataTableRecordings.Rows[i];

                ScheduledRecording rec = new ScheduledRecording();

                if (dr["Name"] != DBNull.Value)
                {
                    rec.name = dr["Name"].ToString();
                }

                if (dr["Video Device"] != DBNull.Value)
                {
                    rec.videodevice = dr["Video Device"].ToString();
                }

                if (dr["Audio Device"] != DBNull.Value)
                {
                    rec.audiodevice = dr["Audio Device"].ToString();
                }

                if (dr["Channel"] != DBNull.Value)
                {
                    rec.channel = dr["Channel"].ToString();
                }

                if (dr["Date"] != DBNull.Value)
                {
                    rec.date = dr["Date"].ToString();
                }

                if (dr["Time"] != DBNull.Value)
                {
                    rec.time = (DateTime)dr["Time"];
                }

                if (dr["Minutes"] != DBNull.Value)
                {
                    rec.minutes = (byte)dr["Minutes"];
                }

                if (dr["Profile"] != DBNull.Value)
                {
                    rec.profile = dr["Profile"].ToString();
                }

                if (dr["Stopped"] != DBNull.Value)
                {
                    rec.stopped = (bool)dr["Stopped"];
                }

                if (dr["ID"] != DBNull.Value)
                {
                    rec.ID = (Guid)dr["ID"];
                }

                m.Add(rec);
            }

            return m.ToArray();
        }

        /// <summary>
        /// The five bound grids. Each DataMember names its table in dataSetSettings, which
        /// addemptyrows and endedits use to find the table behind a grid.
        /// </summary>
        private DataGridView[] grids()
        {
            return new DataGridView[] { this.dataGridViewRemoteHosts, this.dataGridViewUsers, this.dataGridViewMediaTypes, this.dataGridViewChannels, this.dataGridViewRecordings };
        }

        /// <summary>
        /// A row that shows nothing is empty. Mono's grid commits a cell left unchanged as an empty
        /// string, and a check box clicked on and off leaves false.
        /// </summary>
        private static bool isempty(DataRow dr)
        {
            // Example: a Channels row with Favorite false, Number "" and Name DBNull counts as
            // empty. A Minutes value of 0 makes a row non-empty, because a byte 0 does not equal
            // false.
            return dr.ItemArray.All(x => x == DBNull.Value || x.Equals("") || x.Equals(false));
        }

        /// <summary>
        /// Gives each table an empty last row, where a new row is typed.
        /// </summary>
        private void addemptyrows()
        {
            foreach (DataGridView dgv in this.grids())
            {
                DataTable dt = this.dataSetSettings.Tables[dgv.DataMember];
                // A row is added only when the table has none or its last row has content. Calling
                // this after every edit therefore never stacks up more than one empty row.
                if (dt.Rows.Count == 0 || !FormOptions.isempty(dt.Rows[dt.Rows.Count - 1]))
                {
                    dt.Rows.Add();
                }
            }
        }

        /// <summary>
        /// Fires after each cell edit. Once the user types into the empty last row, that row has
        /// content and a fresh empty row is appended.
        /// </summary>
        private void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            this.addemptyrows();
        }

        /// <summary>
        /// Commits the grids' edits and drops the empty rows before the tables are saved.
        /// </summary>
        private void endedits()
        {
            foreach (DataGridView dgv in this.grids())
            {
                // EndEdit commits the open cell to the grid, and EndCurrentEdit pushes the current
                // row into its DataRow. Without both, the value typed last might be missing from
                // the table when it is read.
                dgv.EndEdit();
                this.BindingContext[dgv.DataSource, dgv.DataMember].EndCurrentEdit();

                DataTable dt = this.dataSetSettings.Tables[dgv.DataMember];
                // Walks backwards because Delete removes a row that was only added, which shifts
                // the rows after it down.
                for (int i = dt.Rows.Count - 1; i >= 0; i--)
                {
                    if (FormOptions.isempty(dt.Rows[i]))
                    {
                        dt.Rows[i].Delete();
                    }
                }
            }
        }

        /// <summary>
        /// The size boxes can be edited only while custom size is chosen, but save stores their
        /// text either way.
        /// </summary>
        private void radioButtonCustom_CheckedChanged(object sender, EventArgs e)
        {
            this.textBoxMaxWidth.Enabled = this.radioButtonCustom.Checked;
            this.textBoxMaxHeight.Enabled = this.radioButtonCustom.Checked;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // When a control's validation fails, nothing is committed or saved and the form stays
            // open.
            if (this.Validate() == false)
            {
                return;
            }

            // Must come before save and sendsettings, because both read the tables.
            this.endedits();

            if (this.pm == null)
            {
                this.save();
                // Run after save, so the recordings are checked against the settings just stored.
                Common.recordings.checkrecordings();

                // Setting DialogResult ends the dialog, whereas the remote branch closes the form
                // directly.
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.sendsettings();

                this.Close();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult ends a modal dialog; in remote mode the form is closed instead,
            // and FormOptions_FormClosing cancels any query still pending.
            if (this.pm == null)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Having a handler stops the grid's default error dialog for a value that does not fit its
        /// column, such as text typed into the ushort Port column. The handler does nothing else.
        /// </summary>
        private void DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Column 3 is Password. Only the displayed text is masked; the value in the table is
        /// unchanged.
        /// </summary>
        private void dataGridViewRemoteHosts_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == 3)
            {
                if (e.Value != null && e.Value != DBNull.Value)
                {
                    e.Value = this.makepasswordstring(e.Value.ToString());
                }
            }
        }

        /// <summary>
        /// Column 1 is Password, masked on display like the remote hosts' column.
        /// </summary>
        private void dataGridViewUsers_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == 1)
            {
                if (e.Value != null && e.Value != DBNull.Value)
                {
                    e.Value = this.makepasswordstring(e.Value.ToString());
                }
            }
        }

        /// <summary>
        /// Writes one bullet per character, so "abc" shows as "•••" and the length of the password
        /// stays visible.
        /// </summary>
        private string makepasswordstring(string password)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < password.Length; i++)
            {
                sb.Append('•');
            }

            return sb.ToString();
        }

        /// <summary>
        /// Clicks on header cells report -1 and are ignored. Selecting only the clicked cell makes
        /// it SelectedCells[0], which Date_Click and tsiChannel_Click write to. Column 3 is Channel
        /// and column 4 is Date.
        /// </summary>
        private void dataGridViewRecordings_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (e.ColumnIndex == -1 || e.RowIndex == -1)
                {
                    return;
                }

                DataGridViewCell dgvc = this.dataGridViewRecordings.Rows[e.RowIndex].Cells[e.ColumnIndex];
                this.dataGridViewRecordings.ClearSelection();
                dgvc.Selected = true;

                if (e.ColumnIndex == 3)
                {
                    this.contextMenuStripChannel.Show(MousePosition);
                }
                else if (e.ColumnIndex == 4)
                {
                    this.contextMenuStripDate.Show(MousePosition);
                }
            }
        }

        /// <summary>
        /// The first three items are Now, Every and the separator from the designer; everything
        /// after them is the dates added by the previous opening.
        /// </summary>
        private void contextMenuStripDate_Opening(object sender, CancelEventArgs e)
        {
            // Remove old ToolStripItems.
            while (this.contextMenuStripDate.Items.Count > 3)
            {
                this.contextMenuStripDate.Items.RemoveAt(this.contextMenuStripDate.Items.Count - 1);
            }

            // Add new ToolStripItems.
            DateTime dtnow = DateTime.Now;
            // Twenty entries, from today through 19 days ahead, in the current culture's short
            // date format. They come from the local clock, not from dtnow.
            for (int d = 0; d < 20; d++)
            {
                DateTime dtn = dtnow.AddDays(d);
                ToolStripItem tsi1 = this.contextMenuStripDate.Items.Add(dtn.ToString("d"));
                tsi1.Click += this.Date_Click;
            }
        }

        /// <summary>
        /// Items under Every have that item as their owner, so "Monday" goes in as "Every Monday".
        /// Now and the dated entries are top level and go in as they read.
        /// </summary>
        private void Date_Click(object sender, EventArgs e)
        {
            ToolStripItem tsi = (ToolStripItem)sender;
            string text = tsi.Text;
            if (tsi.OwnerItem != null)
            {
                text = "Every " + text;
            }

            if (this.dataGridViewRecordings.SelectedCells.Count == 0)
            {
                return;
            }

            this.dataGridViewRecordings.SelectedCells[0].Value = text;
            // Widens the Date column to fit text such as "Every Weekend".
            this.dataGridViewRecordings.AutoResizeColumn(4);
        }

        /// <summary>
        /// Rebuilt at every opening from mtvtunerchannels, so the menu follows the last load, not
        /// the current grid edits.
        /// </summary>
        private void contextMenuStripChannel_Opening(object sender, CancelEventArgs e)
        {
            FormOptions.makecontextmenuchannel(this.contextMenuStripChannel, this.tsiChannel_Click, this.mtvtunerchannels);
        }

        /// <summary>
        /// Fills cms with a Favorites and an All submenu. It wires eh to each channel item and
        /// stores the channel number in its Tag. A null array leaves the menu empty.
        /// </summary>
        public static void makecontextmenuchannel(ContextMenuStrip cms, System.EventHandler eh, Channel[] mtvtunerchannels)
        {
            cms.Items.Clear();

            if (mtvtunerchannels == null)
            {
                return;
            }

            // Favorites
            ToolStripMenuItem tsiFavorites = new ToolStripMenuItem("Favorites");
            cms.Items.Add(tsiFavorites);

            // All
            ToolStripMenuItem tsiAll = new ToolStripMenuItem("All");
            cms.Items.Add(tsiAll);

            // Favorites
            Channel[] channels1 = mtvtunerchannels.Where(ch => ch.flfavorite == true).OrderBy(ch => ch.name).ToArray();
            for (int c = 0; c < channels1.Length; c++)
            {
                ToolStripItem tsi = tsiFavorites.DropDownItems.Add(channels1[c].name + " (" + channels1[c].number + ")");
                tsi.Tag = channels1[c].number;
                tsi.Click += eh;
            }

            // Channels
            Channel[] channels2 = mtvtunerchannels.OrderBy(ch => ch.number).ToArray();
            int ic = 0;
            string startnumber = "";
            ToolStripMenuItem tsm = new ToolStripMenuItem();
            for (int c = 0; c < channels2.Length; c++)
            {
                Channel ch = channels2[c];
                ToolStripItem tsi = tsm.DropDownItems.Add(ch.number + " (" + ch.name + ")");
                tsi.Tag = ch.number;
                tsi.Click += eh;

                if (startnumber == "")
                {
                    startnumber = ch.number;
                }

                ic++;
                // A submenu is closed after its twentieth item or after the last channel. A new
                // one is started only if more channels follow, so no empty submenu is left behind.
                if (ic == 20 || c == channels2.Length - 1)
                {
                    tsm.Text = "Channels " + startnumber + " - " + ch.number;
                    tsiAll.DropDownItems.Add(tsm);

                    startnumber = "";
                    ic = 0;

                    if (c < channels2.Length - 1)
                    {
                        tsm = new ToolStripMenuItem();
                    }
                }
            }
        }

        private void tsiChannel_Click(object sender, EventArgs e)
        {
            ToolStripItem tsi = (ToolStripItem)sender;
            // The Tag was set to the channel number in makecontextmenuchannel; that number, not
            // the item's text, goes into the cell.
            string number = tsi.Tag.ToString();

            if (this.dataGridViewRecordings.SelectedCells.Count == 0)
            {
                return;
            }

            this.dataGridViewRecordings.SelectedCells[0].Value = number;
        }

        /// <summary>
        /// Adds a recording row for the devices in TagOptions, with Date "Now", Time dtnow, 30
        /// minutes, not stopped, and a new Guid as its ID.
        /// </summary>
        private void checkTag()
        {
            if (this.TagOptions == null)
            {
                return;
            }

            if (this.TagOptions is FormCaptureDevices.RecordingInfo)
            {
                FormCaptureDevices.RecordingInfo ri = (FormCaptureDevices.RecordingInfo)this.TagOptions;

                string profile = "";
                // With no video device, or with the audio-only video setting, the profile is named
                // after the audio setting; otherwise it takes the video setting's name, such as
                // V500.
                if (ri.devicevideo == "")
                {
                    profile = Common.settings.RemoteStreamingAudio.ToString();
                }
                else
                {
                    if (Common.settings.RemoteStreamingVideo == VideoSetting.VA)
                    {
                        profile = Common.settings.RemoteStreamingAudio.ToString();
                    }
                    else
                    {
                        profile = Common.settings.RemoteStreamingVideo.ToString();
                    }
                }

                this.dataTableRecordings.Rows.Add("", ri.devicevideo, ri.deviceaudio, "", "Now", this.dtnow, 30, profile, false, Guid.NewGuid());
            }
        }

        /// <summary>
        /// Disposes the designer's components container, which owns the two context menus, then
        /// lets the base class dispose the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataSetSettings = new System.Data.DataSet();
            this.dataTableRemoteHosts = new System.Data.DataTable();
            this.dataColumn1 = new System.Data.DataColumn();
            this.dataColumn2 = new System.Data.DataColumn();
            this.dataColumn4 = new System.Data.DataColumn();
            this.dataColumn3 = new System.Data.DataColumn();
            this.dataTableStreamingTypes = new System.Data.DataTable();
            this.dataColumn5 = new System.Data.DataColumn();
            this.dataColumn6 = new System.Data.DataColumn();
            this.dataTableChannels = new System.Data.DataTable();
            this.dataColumn10 = new System.Data.DataColumn();
            this.dataColumn11 = new System.Data.DataColumn();
            this.dataColumn12 = new System.Data.DataColumn();
            this.dataTableMediaTypes = new System.Data.DataTable();
            this.dataColumn7 = new System.Data.DataColumn();
            this.dataColumn8 = new System.Data.DataColumn();
            this.dataTableUsers = new System.Data.DataTable();
            this.dataColumn9 = new System.Data.DataColumn();
            this.dataColumn13 = new System.Data.DataColumn();
            this.dataTableRecordings = new System.Data.DataTable();
            this.dataColumn14 = new System.Data.DataColumn();
            this.dataColumn15 = new System.Data.DataColumn();
            this.dataColumn16 = new System.Data.DataColumn();
            this.dataColumn17 = new System.Data.DataColumn();
            this.dataColumn18 = new System.Data.DataColumn();
            this.dataColumn19 = new System.Data.DataColumn();
            this.dataColumn20 = new System.Data.DataColumn();
            this.dataColumn21 = new System.Data.DataColumn();
            this.dataColumn22 = new System.Data.DataColumn();
            this.dataColumn23 = new System.Data.DataColumn();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.checkBoxStartAutomatically = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxKeepFileProperties = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.radioButtonVA = new System.Windows.Forms.RadioButton();
            this.radioButtonV1800 = new System.Windows.Forms.RadioButton();
            this.radioButtonV900 = new System.Windows.Forms.RadioButton();
            this.radioButtonV700 = new System.Windows.Forms.RadioButton();
            this.radioButtonV500 = new System.Windows.Forms.RadioButton();
            this.radioButtonV300 = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioButtonA192 = new System.Windows.Forms.RadioButton();
            this.radioButtonA64 = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.tabPageRemoteHosts = new System.Windows.Forms.TabPage();
            this.dataGridViewRemoteHosts = new System.Windows.Forms.DataGridView();
            this.hostDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.portDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.userDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.passwordDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageUsers = new System.Windows.Forms.TabPage();
            this.dataGridViewUsers = new System.Windows.Forms.DataGridView();
            this.nameDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.passwordDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageImages = new System.Windows.Forms.TabPage();
            this.radioButtonCustom = new System.Windows.Forms.RadioButton();
            this.radioButtonOriginal = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxMaxWidth = new System.Windows.Forms.TextBox();
            this.textBoxMaxHeight = new System.Windows.Forms.TextBox();
            this.tabPageMediaTypes = new System.Windows.Forms.TabPage();
            this.dataGridViewMediaTypes = new System.Windows.Forms.DataGridView();
            this.extensionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.isVideoDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.tabPageCaptureDevices = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButtonBest = new System.Windows.Forms.RadioButton();
            this.radioButtonBetter = new System.Windows.Forms.RadioButton();
            this.radioButtonNormal = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxDefaultTVTunerChannel = new System.Windows.Forms.TextBox();
            this.textBoxRecordingsFolder = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tabPageTVTunerChannels = new System.Windows.Forms.TabPage();
            this.dataGridViewChannels = new System.Windows.Forms.DataGridView();
            this.favoriteDataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.numberDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageScheduledRecordings = new System.Windows.Forms.TabPage();
            this.dataGridViewRecordings = new System.Windows.Forms.DataGridView();
            this.nameDataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.videoDeviceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.audioDeviceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.channelDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.minutesDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.profileDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.stoppedDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.contextMenuStripDate = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.nowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.everyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mondayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tuesdayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wednesdayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thursdayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fridayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saturdayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sundayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.dayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.weekdayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.weekendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStripChannel = new System.Windows.Forms.ContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataSetSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableRemoteHosts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableStreamingTypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableChannels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableMediaTypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableUsers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableRecordings)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabPageRemoteHosts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRemoteHosts)).BeginInit();
            this.tabPageUsers.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewUsers)).BeginInit();
            this.tabPageImages.SuspendLayout();
            this.tabPageMediaTypes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMediaTypes)).BeginInit();
            this.tabPageCaptureDevices.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabPageTVTunerChannels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewChannels)).BeginInit();
            this.tabPageScheduledRecordings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRecordings)).BeginInit();
            this.contextMenuStripDate.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataSetSettings
            // 
            this.dataSetSettings.DataSetName = "NewDataSet";
            this.dataSetSettings.Tables.AddRange(new System.Data.DataTable[] {
            this.dataTableRemoteHosts,
            this.dataTableStreamingTypes,
            this.dataTableChannels,
            this.dataTableMediaTypes,
            this.dataTableUsers,
            this.dataTableRecordings});
            // 
            // dataTableRemoteHosts
            // 
            this.dataTableRemoteHosts.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn1,
            this.dataColumn2,
            this.dataColumn4,
            this.dataColumn3});
            this.dataTableRemoteHosts.TableName = "RemoteHosts";
            // 
            // dataColumn1
            // 
            this.dataColumn1.ColumnName = "Host";
            // 
            // dataColumn2
            // 
            this.dataColumn2.ColumnName = "Port";
            this.dataColumn2.DataType = typeof(ushort);
            // 
            // dataColumn4
            // 
            this.dataColumn4.ColumnName = "User";
            // 
            // dataColumn3
            // 
            this.dataColumn3.ColumnName = "Password";
            // 
            // dataTableStreamingTypes
            // 
            this.dataTableStreamingTypes.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn5,
            this.dataColumn6});
            this.dataTableStreamingTypes.TableName = "StreamingTypes";
            // 
            // dataColumn5
            // 
            this.dataColumn5.ColumnName = "Extension";
            // 
            // dataColumn6
            // 
            this.dataColumn6.ColumnName = "Application";
            // 
            // dataTableChannels
            // 
            this.dataTableChannels.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn10,
            this.dataColumn11,
            this.dataColumn12});
            this.dataTableChannels.TableName = "Channels";
            // 
            // dataColumn10
            // 
            this.dataColumn10.ColumnName = "Favorite";
            this.dataColumn10.DataType = typeof(bool);
            // 
            // dataColumn11
            // 
            this.dataColumn11.ColumnName = "Number";
            // 
            // dataColumn12
            // 
            this.dataColumn12.ColumnName = "Name";
            // 
            // dataTableMediaTypes
            // 
            this.dataTableMediaTypes.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn7,
            this.dataColumn8});
            this.dataTableMediaTypes.TableName = "MediaTypes";
            // 
            // dataColumn7
            // 
            this.dataColumn7.ColumnName = "Extension";
            // 
            // dataColumn8
            // 
            this.dataColumn8.ColumnName = "IsVideo";
            this.dataColumn8.DataType = typeof(bool);
            // 
            // dataTableUsers
            // 
            this.dataTableUsers.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn9,
            this.dataColumn13});
            this.dataTableUsers.TableName = "Users";
            // 
            // dataColumn9
            // 
            this.dataColumn9.ColumnName = "Name";
            // 
            // dataColumn13
            // 
            this.dataColumn13.ColumnName = "Password";
            // 
            // dataTableRecordings
            // 
            this.dataTableRecordings.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumn14,
            this.dataColumn15,
            this.dataColumn16,
            this.dataColumn17,
            this.dataColumn18,
            this.dataColumn19,
            this.dataColumn20,
            this.dataColumn21,
            this.dataColumn22,
            this.dataColumn23});
            this.dataTableRecordings.TableName = "Recordings";
            // 
            // dataColumn14
            // 
            this.dataColumn14.ColumnName = "Name";
            // 
            // dataColumn15
            // 
            this.dataColumn15.ColumnName = "Video Device";
            // 
            // dataColumn16
            // 
            this.dataColumn16.ColumnName = "Audio Device";
            // 
            // dataColumn17
            // 
            this.dataColumn17.ColumnName = "Channel";
            // 
            // dataColumn18
            // 
            this.dataColumn18.ColumnName = "Date";
            // 
            // dataColumn19
            // 
            this.dataColumn19.ColumnName = "Time";
            this.dataColumn19.DataType = typeof(System.DateTime);
            // 
            // dataColumn20
            // 
            this.dataColumn20.ColumnName = "Minutes";
            this.dataColumn20.DataType = typeof(byte);
            // 
            // dataColumn21
            // 
            this.dataColumn21.ColumnName = "Profile";
            // 
            // dataColumn22
            // 
            this.dataColumn22.ColumnName = "Stopped";
            this.dataColumn22.DataType = typeof(bool);
            // 
            // dataColumn23
            // 
            this.dataColumn23.ColumnName = "ID";
            this.dataColumn23.DataType = typeof(object);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tabPageGeneral);
            this.tabControl1.Controls.Add(this.tabPageRemoteHosts);
            this.tabControl1.Controls.Add(this.tabPageUsers);
            this.tabControl1.Controls.Add(this.tabPageImages);
            this.tabControl1.Controls.Add(this.tabPageMediaTypes);
            this.tabControl1.Controls.Add(this.tabPageCaptureDevices);
            this.tabControl1.Controls.Add(this.tabPageTVTunerChannels);
            this.tabControl1.Controls.Add(this.tabPageScheduledRecordings);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(613, 300);
            this.tabControl1.TabIndex = 1;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.textBoxPort);
            this.tabPageGeneral.Controls.Add(this.checkBoxStartAutomatically);
            this.tabPageGeneral.Controls.Add(this.label4);
            this.tabPageGeneral.Controls.Add(this.checkBoxKeepFileProperties);
            this.tabPageGeneral.Controls.Add(this.groupBox1);
            this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGeneral.Size = new System.Drawing.Size(605, 274);
            this.tabPageGeneral.TabIndex = 4;
            this.tabPageGeneral.Text = "General";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // textBoxPort
            // 
            this.textBoxPort.Location = new System.Drawing.Point(68, 12);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.Size = new System.Drawing.Size(100, 20);
            this.textBoxPort.TabIndex = 0;
            // 
            // checkBoxStartAutomatically
            // 
            this.checkBoxStartAutomatically.AutoSize = true;
            this.checkBoxStartAutomatically.Location = new System.Drawing.Point(15, 38);
            this.checkBoxStartAutomatically.Name = "checkBoxStartAutomatically";
            this.checkBoxStartAutomatically.Size = new System.Drawing.Size(185, 17);
            this.checkBoxStartAutomatically.TabIndex = 1;
            this.checkBoxStartAutomatically.Text = "Start Automatically With Windows";
            this.checkBoxStartAutomatically.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 15);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(50, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Port (+1):";
            // 
            // checkBoxKeepFileProperties
            // 
            this.checkBoxKeepFileProperties.AutoSize = true;
            this.checkBoxKeepFileProperties.Location = new System.Drawing.Point(15, 61);
            this.checkBoxKeepFileProperties.Name = "checkBoxKeepFileProperties";
            this.checkBoxKeepFileProperties.Size = new System.Drawing.Size(211, 17);
            this.checkBoxKeepFileProperties.TabIndex = 2;
            this.checkBoxKeepFileProperties.Text = "Keep Transfer File Dates and Attributes";
            this.checkBoxKeepFileProperties.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.panel2);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Location = new System.Drawing.Point(6, 84);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(593, 89);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Remote Streaming:";
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.radioButtonVA);
            this.panel2.Controls.Add(this.radioButtonV1800);
            this.panel2.Controls.Add(this.radioButtonV900);
            this.panel2.Controls.Add(this.radioButtonV700);
            this.panel2.Controls.Add(this.radioButtonV500);
            this.panel2.Controls.Add(this.radioButtonV300);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Location = new System.Drawing.Point(6, 50);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(581, 25);
            this.panel2.TabIndex = 3;
            // 
            // radioButtonVA
            // 
            this.radioButtonVA.AutoSize = true;
            this.radioButtonVA.Location = new System.Drawing.Point(332, 3);
            this.radioButtonVA.Name = "radioButtonVA";
            this.radioButtonVA.Size = new System.Drawing.Size(74, 17);
            this.radioButtonVA.TabIndex = 5;
            this.radioButtonVA.TabStop = true;
            this.radioButtonVA.Text = "Audio only";
            this.radioButtonVA.UseVisualStyleBackColor = true;
            // 
            // radioButtonV1800
            // 
            this.radioButtonV1800.AutoSize = true;
            this.radioButtonV1800.Location = new System.Drawing.Point(270, 3);
            this.radioButtonV1800.Name = "radioButtonV1800";
            this.radioButtonV1800.Size = new System.Drawing.Size(56, 17);
            this.radioButtonV1800.TabIndex = 4;
            this.radioButtonV1800.TabStop = true;
            this.radioButtonV1800.Text = "1800K";
            this.radioButtonV1800.UseVisualStyleBackColor = true;
            // 
            // radioButtonV900
            // 
            this.radioButtonV900.AutoSize = true;
            this.radioButtonV900.Location = new System.Drawing.Point(214, 3);
            this.radioButtonV900.Name = "radioButtonV900";
            this.radioButtonV900.Size = new System.Drawing.Size(50, 17);
            this.radioButtonV900.TabIndex = 3;
            this.radioButtonV900.TabStop = true;
            this.radioButtonV900.Text = "900K";
            this.radioButtonV900.UseVisualStyleBackColor = true;
            // 
            // radioButtonV700
            // 
            this.radioButtonV700.AutoSize = true;
            this.radioButtonV700.Location = new System.Drawing.Point(158, 3);
            this.radioButtonV700.Name = "radioButtonV700";
            this.radioButtonV700.Size = new System.Drawing.Size(50, 17);
            this.radioButtonV700.TabIndex = 2;
            this.radioButtonV700.TabStop = true;
            this.radioButtonV700.Text = "700K";
            this.radioButtonV700.UseVisualStyleBackColor = true;
            // 
            // radioButtonV500
            // 
            this.radioButtonV500.AutoSize = true;
            this.radioButtonV500.Location = new System.Drawing.Point(102, 3);
            this.radioButtonV500.Name = "radioButtonV500";
            this.radioButtonV500.Size = new System.Drawing.Size(50, 17);
            this.radioButtonV500.TabIndex = 1;
            this.radioButtonV500.TabStop = true;
            this.radioButtonV500.Text = "500K";
            this.radioButtonV500.UseVisualStyleBackColor = true;
            // 
            // radioButtonV300
            // 
            this.radioButtonV300.AutoSize = true;
            this.radioButtonV300.Location = new System.Drawing.Point(46, 3);
            this.radioButtonV300.Name = "radioButtonV300";
            this.radioButtonV300.Size = new System.Drawing.Size(50, 17);
            this.radioButtonV300.TabIndex = 0;
            this.radioButtonV300.TabStop = true;
            this.radioButtonV300.Text = "300K";
            this.radioButtonV300.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 5);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(37, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "Video:";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.radioButtonA192);
            this.panel1.Controls.Add(this.radioButtonA64);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Location = new System.Drawing.Point(6, 19);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(581, 25);
            this.panel1.TabIndex = 1;
            // 
            // radioButtonA192
            // 
            this.radioButtonA192.AutoSize = true;
            this.radioButtonA192.Location = new System.Drawing.Point(102, 3);
            this.radioButtonA192.Name = "radioButtonA192";
            this.radioButtonA192.Size = new System.Drawing.Size(50, 17);
            this.radioButtonA192.TabIndex = 1;
            this.radioButtonA192.TabStop = true;
            this.radioButtonA192.Text = "192K";
            this.radioButtonA192.UseVisualStyleBackColor = true;
            // 
            // radioButtonA64
            // 
            this.radioButtonA64.AutoSize = true;
            this.radioButtonA64.Location = new System.Drawing.Point(46, 3);
            this.radioButtonA64.Name = "radioButtonA64";
            this.radioButtonA64.Size = new System.Drawing.Size(44, 17);
            this.radioButtonA64.TabIndex = 0;
            this.radioButtonA64.TabStop = true;
            this.radioButtonA64.Text = "64K";
            this.radioButtonA64.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 5);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(37, 13);
            this.label6.TabIndex = 0;
            this.label6.Text = "Audio:";
            // 
            // tabPageRemoteHosts
            // 
            this.tabPageRemoteHosts.Controls.Add(this.dataGridViewRemoteHosts);
            this.tabPageRemoteHosts.Location = new System.Drawing.Point(4, 22);
            this.tabPageRemoteHosts.Name = "tabPageRemoteHosts";
            this.tabPageRemoteHosts.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageRemoteHosts.Size = new System.Drawing.Size(605, 274);
            this.tabPageRemoteHosts.TabIndex = 0;
            this.tabPageRemoteHosts.Text = "Remote Hosts";
            this.tabPageRemoteHosts.UseVisualStyleBackColor = true;
            // 
            // dataGridViewRemoteHosts
            // 
            this.dataGridViewRemoteHosts.AutoGenerateColumns = false;
            this.dataGridViewRemoteHosts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewRemoteHosts.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.hostDataGridViewTextBoxColumn,
            this.portDataGridViewTextBoxColumn,
            this.userDataGridViewTextBoxColumn,
            this.passwordDataGridViewTextBoxColumn});
            this.dataGridViewRemoteHosts.DataMember = "RemoteHosts";
            this.dataGridViewRemoteHosts.DataSource = this.dataSetSettings;
            this.dataGridViewRemoteHosts.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewRemoteHosts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewRemoteHosts.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewRemoteHosts.Name = "dataGridViewRemoteHosts";
            this.dataGridViewRemoteHosts.Size = new System.Drawing.Size(599, 268);
            this.dataGridViewRemoteHosts.TabIndex = 0;
            this.dataGridViewRemoteHosts.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewRemoteHosts_CellFormatting);
            this.dataGridViewRemoteHosts.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataError);
            // 
            // hostDataGridViewTextBoxColumn
            // 
            this.hostDataGridViewTextBoxColumn.DataPropertyName = "Host";
            this.hostDataGridViewTextBoxColumn.HeaderText = "Host";
            this.hostDataGridViewTextBoxColumn.Name = "hostDataGridViewTextBoxColumn";
            this.hostDataGridViewTextBoxColumn.Width = 54;
            // 
            // portDataGridViewTextBoxColumn
            // 
            this.portDataGridViewTextBoxColumn.DataPropertyName = "Port";
            this.portDataGridViewTextBoxColumn.HeaderText = "Port";
            this.portDataGridViewTextBoxColumn.Name = "portDataGridViewTextBoxColumn";
            this.portDataGridViewTextBoxColumn.Width = 51;
            // 
            // userDataGridViewTextBoxColumn
            // 
            this.userDataGridViewTextBoxColumn.DataPropertyName = "User";
            this.userDataGridViewTextBoxColumn.HeaderText = "User";
            this.userDataGridViewTextBoxColumn.Name = "userDataGridViewTextBoxColumn";
            this.userDataGridViewTextBoxColumn.Width = 54;
            // 
            // passwordDataGridViewTextBoxColumn
            // 
            this.passwordDataGridViewTextBoxColumn.DataPropertyName = "Password";
            this.passwordDataGridViewTextBoxColumn.HeaderText = "Password";
            this.passwordDataGridViewTextBoxColumn.Name = "passwordDataGridViewTextBoxColumn";
            this.passwordDataGridViewTextBoxColumn.Width = 78;
            // 
            // tabPageUsers
            // 
            this.tabPageUsers.Controls.Add(this.dataGridViewUsers);
            this.tabPageUsers.Location = new System.Drawing.Point(4, 22);
            this.tabPageUsers.Name = "tabPageUsers";
            this.tabPageUsers.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageUsers.Size = new System.Drawing.Size(605, 274);
            this.tabPageUsers.TabIndex = 2;
            this.tabPageUsers.Text = "Users";
            this.tabPageUsers.UseVisualStyleBackColor = true;
            // 
            // dataGridViewUsers
            // 
            this.dataGridViewUsers.AutoGenerateColumns = false;
            this.dataGridViewUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewUsers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameDataGridViewTextBoxColumn1,
            this.passwordDataGridViewTextBoxColumn1});
            this.dataGridViewUsers.DataMember = "Users";
            this.dataGridViewUsers.DataSource = this.dataSetSettings;
            this.dataGridViewUsers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewUsers.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewUsers.Name = "dataGridViewUsers";
            this.dataGridViewUsers.Size = new System.Drawing.Size(599, 268);
            this.dataGridViewUsers.TabIndex = 1;
            this.dataGridViewUsers.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewUsers_CellFormatting);
            // 
            // nameDataGridViewTextBoxColumn1
            // 
            this.nameDataGridViewTextBoxColumn1.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn1.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn1.Name = "nameDataGridViewTextBoxColumn1";
            this.nameDataGridViewTextBoxColumn1.Width = 60;
            // 
            // passwordDataGridViewTextBoxColumn1
            // 
            this.passwordDataGridViewTextBoxColumn1.DataPropertyName = "Password";
            this.passwordDataGridViewTextBoxColumn1.HeaderText = "Password";
            this.passwordDataGridViewTextBoxColumn1.Name = "passwordDataGridViewTextBoxColumn1";
            this.passwordDataGridViewTextBoxColumn1.Width = 78;
            // 
            // tabPageImages
            // 
            this.tabPageImages.Controls.Add(this.radioButtonCustom);
            this.tabPageImages.Controls.Add(this.radioButtonOriginal);
            this.tabPageImages.Controls.Add(this.label1);
            this.tabPageImages.Controls.Add(this.label2);
            this.tabPageImages.Controls.Add(this.textBoxMaxWidth);
            this.tabPageImages.Controls.Add(this.textBoxMaxHeight);
            this.tabPageImages.Location = new System.Drawing.Point(4, 22);
            this.tabPageImages.Name = "tabPageImages";
            this.tabPageImages.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageImages.Size = new System.Drawing.Size(605, 274);
            this.tabPageImages.TabIndex = 1;
            this.tabPageImages.Text = "Images";
            this.tabPageImages.UseVisualStyleBackColor = true;
            // 
            // radioButtonCustom
            // 
            this.radioButtonCustom.AutoSize = true;
            this.radioButtonCustom.Location = new System.Drawing.Point(6, 38);
            this.radioButtonCustom.Name = "radioButtonCustom";
            this.radioButtonCustom.Size = new System.Drawing.Size(151, 17);
            this.radioButtonCustom.TabIndex = 1;
            this.radioButtonCustom.TabStop = true;
            this.radioButtonCustom.Text = "Open image in custom size";
            this.radioButtonCustom.UseVisualStyleBackColor = true;
            this.radioButtonCustom.CheckedChanged += new System.EventHandler(this.radioButtonCustom_CheckedChanged);
            // 
            // radioButtonOriginal
            // 
            this.radioButtonOriginal.AutoSize = true;
            this.radioButtonOriginal.Location = new System.Drawing.Point(6, 15);
            this.radioButtonOriginal.Name = "radioButtonOriginal";
            this.radioButtonOriginal.Size = new System.Drawing.Size(150, 17);
            this.radioButtonOriginal.TabIndex = 0;
            this.radioButtonOriginal.TabStop = true;
            this.radioButtonOriginal.Text = "Open image in original size";
            this.radioButtonOriginal.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(37, 68);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Maximum width:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(37, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(86, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Maximum height:";
            // 
            // textBoxMaxWidth
            // 
            this.textBoxMaxWidth.Location = new System.Drawing.Point(129, 65);
            this.textBoxMaxWidth.Name = "textBoxMaxWidth";
            this.textBoxMaxWidth.Size = new System.Drawing.Size(100, 20);
            this.textBoxMaxWidth.TabIndex = 2;
            // 
            // textBoxMaxHeight
            // 
            this.textBoxMaxHeight.Location = new System.Drawing.Point(129, 91);
            this.textBoxMaxHeight.Name = "textBoxMaxHeight";
            this.textBoxMaxHeight.Size = new System.Drawing.Size(100, 20);
            this.textBoxMaxHeight.TabIndex = 3;
            // 
            // tabPageMediaTypes
            // 
            this.tabPageMediaTypes.Controls.Add(this.dataGridViewMediaTypes);
            this.tabPageMediaTypes.Location = new System.Drawing.Point(4, 22);
            this.tabPageMediaTypes.Name = "tabPageMediaTypes";
            this.tabPageMediaTypes.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageMediaTypes.Size = new System.Drawing.Size(605, 274);
            this.tabPageMediaTypes.TabIndex = 6;
            this.tabPageMediaTypes.Text = "Media Types";
            this.tabPageMediaTypes.UseVisualStyleBackColor = true;
            // 
            // dataGridViewMediaTypes
            // 
            this.dataGridViewMediaTypes.AutoGenerateColumns = false;
            this.dataGridViewMediaTypes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewMediaTypes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.extensionDataGridViewTextBoxColumn,
            this.isVideoDataGridViewCheckBoxColumn});
            this.dataGridViewMediaTypes.DataMember = "MediaTypes";
            this.dataGridViewMediaTypes.DataSource = this.dataSetSettings;
            this.dataGridViewMediaTypes.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewMediaTypes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewMediaTypes.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewMediaTypes.Name = "dataGridViewMediaTypes";
            this.dataGridViewMediaTypes.Size = new System.Drawing.Size(599, 268);
            this.dataGridViewMediaTypes.TabIndex = 0;
            // 
            // extensionDataGridViewTextBoxColumn
            // 
            this.extensionDataGridViewTextBoxColumn.DataPropertyName = "Extension";
            this.extensionDataGridViewTextBoxColumn.HeaderText = "Extension";
            this.extensionDataGridViewTextBoxColumn.Name = "extensionDataGridViewTextBoxColumn";
            this.extensionDataGridViewTextBoxColumn.Width = 78;
            // 
            // isVideoDataGridViewCheckBoxColumn
            // 
            this.isVideoDataGridViewCheckBoxColumn.DataPropertyName = "IsVideo";
            this.isVideoDataGridViewCheckBoxColumn.HeaderText = "IsVideo";
            this.isVideoDataGridViewCheckBoxColumn.Name = "isVideoDataGridViewCheckBoxColumn";
            this.isVideoDataGridViewCheckBoxColumn.Width = 48;
            // 
            // tabPageCaptureDevices
            // 
            this.tabPageCaptureDevices.Controls.Add(this.groupBox2);
            this.tabPageCaptureDevices.Controls.Add(this.label8);
            this.tabPageCaptureDevices.Controls.Add(this.label3);
            this.tabPageCaptureDevices.Controls.Add(this.label9);
            this.tabPageCaptureDevices.Controls.Add(this.textBoxDefaultTVTunerChannel);
            this.tabPageCaptureDevices.Controls.Add(this.textBoxRecordingsFolder);
            this.tabPageCaptureDevices.Controls.Add(this.label5);
            this.tabPageCaptureDevices.Location = new System.Drawing.Point(4, 22);
            this.tabPageCaptureDevices.Name = "tabPageCaptureDevices";
            this.tabPageCaptureDevices.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageCaptureDevices.Size = new System.Drawing.Size(605, 274);
            this.tabPageCaptureDevices.TabIndex = 8;
            this.tabPageCaptureDevices.Text = "Capture Devices";
            this.tabPageCaptureDevices.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.radioButtonBest);
            this.groupBox2.Controls.Add(this.radioButtonBetter);
            this.groupBox2.Controls.Add(this.radioButtonNormal);
            this.groupBox2.Location = new System.Drawing.Point(6, 64);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(514, 46);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Digital TV quality:";
            // 
            // radioButtonBest
            // 
            this.radioButtonBest.AutoSize = true;
            this.radioButtonBest.Location = new System.Drawing.Point(155, 19);
            this.radioButtonBest.Name = "radioButtonBest";
            this.radioButtonBest.Size = new System.Drawing.Size(76, 17);
            this.radioButtonBest.TabIndex = 2;
            this.radioButtonBest.TabStop = true;
            this.radioButtonBest.Text = "Best (slow)";
            this.radioButtonBest.UseVisualStyleBackColor = true;
            // 
            // radioButtonBetter
            // 
            this.radioButtonBetter.AutoSize = true;
            this.radioButtonBetter.Location = new System.Drawing.Point(96, 19);
            this.radioButtonBetter.Name = "radioButtonBetter";
            this.radioButtonBetter.Size = new System.Drawing.Size(53, 17);
            this.radioButtonBetter.TabIndex = 1;
            this.radioButtonBetter.TabStop = true;
            this.radioButtonBetter.Text = "Better";
            this.radioButtonBetter.UseVisualStyleBackColor = true;
            // 
            // radioButtonNormal
            // 
            this.radioButtonNormal.AutoSize = true;
            this.radioButtonNormal.Location = new System.Drawing.Point(6, 19);
            this.radioButtonNormal.Name = "radioButtonNormal";
            this.radioButtonNormal.Size = new System.Drawing.Size(84, 17);
            this.radioButtonNormal.TabIndex = 0;
            this.radioButtonNormal.TabStop = true;
            this.radioButtonNormal.Text = "Normal (fast)";
            this.radioButtonNormal.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(9, 41);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(134, 13);
            this.label8.TabIndex = 16;
            this.label8.Text = "Default TV Tuner Channel:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 41);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(134, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "Default TV Tuner Channel:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(10, 41);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(134, 13);
            this.label9.TabIndex = 16;
            this.label9.Text = "Default TV Tuner Channel:";
            // 
            // textBoxDefaultTVTunerChannel
            // 
            this.textBoxDefaultTVTunerChannel.Location = new System.Drawing.Point(150, 38);
            this.textBoxDefaultTVTunerChannel.Name = "textBoxDefaultTVTunerChannel";
            this.textBoxDefaultTVTunerChannel.Size = new System.Drawing.Size(100, 20);
            this.textBoxDefaultTVTunerChannel.TabIndex = 1;
            // 
            // textBoxRecordingsFolder
            // 
            this.textBoxRecordingsFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxRecordingsFolder.Location = new System.Drawing.Point(149, 12);
            this.textBoxRecordingsFolder.Name = "textBoxRecordingsFolder";
            this.textBoxRecordingsFolder.Size = new System.Drawing.Size(371, 20);
            this.textBoxRecordingsFolder.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 15);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 13);
            this.label5.TabIndex = 13;
            this.label5.Text = "Recordings Folder:";
            // 
            // tabPageTVTunerChannels
            // 
            this.tabPageTVTunerChannels.Controls.Add(this.dataGridViewChannels);
            this.tabPageTVTunerChannels.Location = new System.Drawing.Point(4, 22);
            this.tabPageTVTunerChannels.Name = "tabPageTVTunerChannels";
            this.tabPageTVTunerChannels.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageTVTunerChannels.Size = new System.Drawing.Size(605, 274);
            this.tabPageTVTunerChannels.TabIndex = 5;
            this.tabPageTVTunerChannels.Text = "TV Tuner Channels";
            this.tabPageTVTunerChannels.UseVisualStyleBackColor = true;
            // 
            // dataGridViewChannels
            // 
            this.dataGridViewChannels.AutoGenerateColumns = false;
            this.dataGridViewChannels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewChannels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.favoriteDataGridViewCheckBoxColumn1,
            this.numberDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn});
            this.dataGridViewChannels.DataMember = "Channels";
            this.dataGridViewChannels.DataSource = this.dataSetSettings;
            this.dataGridViewChannels.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewChannels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewChannels.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewChannels.Name = "dataGridViewChannels";
            this.dataGridViewChannels.Size = new System.Drawing.Size(599, 268);
            this.dataGridViewChannels.TabIndex = 2;
            // 
            // favoriteDataGridViewCheckBoxColumn1
            // 
            this.favoriteDataGridViewCheckBoxColumn1.DataPropertyName = "Favorite";
            this.favoriteDataGridViewCheckBoxColumn1.HeaderText = "Favorite";
            this.favoriteDataGridViewCheckBoxColumn1.Name = "favoriteDataGridViewCheckBoxColumn1";
            this.favoriteDataGridViewCheckBoxColumn1.Width = 51;
            // 
            // numberDataGridViewTextBoxColumn
            // 
            this.numberDataGridViewTextBoxColumn.DataPropertyName = "Number";
            this.numberDataGridViewTextBoxColumn.HeaderText = "Number";
            this.numberDataGridViewTextBoxColumn.Name = "numberDataGridViewTextBoxColumn";
            this.numberDataGridViewTextBoxColumn.Width = 69;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.Width = 60;
            // 
            // tabPageScheduledRecordings
            // 
            this.tabPageScheduledRecordings.Controls.Add(this.dataGridViewRecordings);
            this.tabPageScheduledRecordings.Location = new System.Drawing.Point(4, 22);
            this.tabPageScheduledRecordings.Name = "tabPageScheduledRecordings";
            this.tabPageScheduledRecordings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageScheduledRecordings.Size = new System.Drawing.Size(605, 274);
            this.tabPageScheduledRecordings.TabIndex = 7;
            this.tabPageScheduledRecordings.Text = "Scheduled Recordings";
            this.tabPageScheduledRecordings.UseVisualStyleBackColor = true;
            // 
            // dataGridViewRecordings
            // 
            this.dataGridViewRecordings.AutoGenerateColumns = false;
            this.dataGridViewRecordings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewRecordings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameDataGridViewTextBoxColumn2,
            this.videoDeviceDataGridViewTextBoxColumn,
            this.audioDeviceDataGridViewTextBoxColumn,
            this.channelDataGridViewTextBoxColumn,
            this.dateDataGridViewTextBoxColumn,
            this.timeDataGridViewTextBoxColumn,
            this.minutesDataGridViewTextBoxColumn,
            this.profileDataGridViewTextBoxColumn,
            this.stoppedDataGridViewCheckBoxColumn});
            this.dataGridViewRecordings.DataMember = "Recordings";
            this.dataGridViewRecordings.DataSource = this.dataSetSettings;
            this.dataGridViewRecordings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewRecordings.Location = new System.Drawing.Point(3, 3);
            this.dataGridViewRecordings.Name = "dataGridViewRecordings";
            this.dataGridViewRecordings.Size = new System.Drawing.Size(599, 268);
            this.dataGridViewRecordings.TabIndex = 1;
            this.dataGridViewRecordings.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewRecordings_CellMouseClick);
            this.dataGridViewRecordings.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.DataError);
            // 
            // nameDataGridViewTextBoxColumn2
            // 
            this.nameDataGridViewTextBoxColumn2.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn2.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn2.Name = "nameDataGridViewTextBoxColumn2";
            // 
            // videoDeviceDataGridViewTextBoxColumn
            // 
            this.videoDeviceDataGridViewTextBoxColumn.DataPropertyName = "Video Device";
            this.videoDeviceDataGridViewTextBoxColumn.HeaderText = "Video Device";
            this.videoDeviceDataGridViewTextBoxColumn.Name = "videoDeviceDataGridViewTextBoxColumn";
            // 
            // audioDeviceDataGridViewTextBoxColumn
            // 
            this.audioDeviceDataGridViewTextBoxColumn.DataPropertyName = "Audio Device";
            this.audioDeviceDataGridViewTextBoxColumn.HeaderText = "Audio Device";
            this.audioDeviceDataGridViewTextBoxColumn.Name = "audioDeviceDataGridViewTextBoxColumn";
            // 
            // channelDataGridViewTextBoxColumn
            // 
            this.channelDataGridViewTextBoxColumn.DataPropertyName = "Channel";
            this.channelDataGridViewTextBoxColumn.HeaderText = "Channel";
            this.channelDataGridViewTextBoxColumn.Name = "channelDataGridViewTextBoxColumn";
            // 
            // dateDataGridViewTextBoxColumn
            // 
            this.dateDataGridViewTextBoxColumn.DataPropertyName = "Date";
            this.dateDataGridViewTextBoxColumn.HeaderText = "Date";
            this.dateDataGridViewTextBoxColumn.Name = "dateDataGridViewTextBoxColumn";
            // 
            // timeDataGridViewTextBoxColumn
            // 
            this.timeDataGridViewTextBoxColumn.DataPropertyName = "Time";
            this.timeDataGridViewTextBoxColumn.HeaderText = "Time";
            this.timeDataGridViewTextBoxColumn.Name = "timeDataGridViewTextBoxColumn";
            // 
            // minutesDataGridViewTextBoxColumn
            // 
            this.minutesDataGridViewTextBoxColumn.DataPropertyName = "Minutes";
            this.minutesDataGridViewTextBoxColumn.HeaderText = "Minutes";
            this.minutesDataGridViewTextBoxColumn.Name = "minutesDataGridViewTextBoxColumn";
            // 
            // profileDataGridViewTextBoxColumn
            // 
            this.profileDataGridViewTextBoxColumn.DataPropertyName = "Profile";
            this.profileDataGridViewTextBoxColumn.HeaderText = "Profile";
            this.profileDataGridViewTextBoxColumn.Name = "profileDataGridViewTextBoxColumn";
            // 
            // stoppedDataGridViewCheckBoxColumn
            // 
            this.stoppedDataGridViewCheckBoxColumn.DataPropertyName = "Stopped";
            this.stoppedDataGridViewCheckBoxColumn.HeaderText = "Stopped";
            this.stoppedDataGridViewCheckBoxColumn.Name = "stoppedDataGridViewCheckBoxColumn";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(93, 318);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonSave.Location = new System.Drawing.Point(12, 318);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 2;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // contextMenuStripDate
            // 
            this.contextMenuStripDate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nowToolStripMenuItem,
            this.everyToolStripMenuItem,
            this.toolStripSeparator1});
            this.contextMenuStripDate.Name = "contextMenuStripDate";
            this.contextMenuStripDate.Size = new System.Drawing.Size(103, 54);
            this.contextMenuStripDate.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripDate_Opening);
            // 
            // nowToolStripMenuItem
            // 
            this.nowToolStripMenuItem.Name = "nowToolStripMenuItem";
            this.nowToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.nowToolStripMenuItem.Text = "Now";
            this.nowToolStripMenuItem.Click += new System.EventHandler(this.Date_Click);
            // 
            // everyToolStripMenuItem
            // 
            this.everyToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mondayToolStripMenuItem,
            this.tuesdayToolStripMenuItem,
            this.wednesdayToolStripMenuItem,
            this.thursdayToolStripMenuItem,
            this.fridayToolStripMenuItem,
            this.saturdayToolStripMenuItem,
            this.sundayToolStripMenuItem,
            this.toolStripSeparator2,
            this.dayToolStripMenuItem,
            this.weekdayToolStripMenuItem,
            this.weekendToolStripMenuItem});
            this.everyToolStripMenuItem.Name = "everyToolStripMenuItem";
            this.everyToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.everyToolStripMenuItem.Text = "Every";
            // 
            // mondayToolStripMenuItem
            // 
            this.mondayToolStripMenuItem.Name = "mondayToolStripMenuItem";
            this.mondayToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.mondayToolStripMenuItem.Text = "Monday";
            this.mondayToolStripMenuItem.Click += new System.EventHandler(this.Date_Click);
            // 
            // tuesdayToolStripMenuItem
            // 
            this.tuesdayToolStripMenuItem.Name = "tuesdayToolStripMenuItem";
            this.tuesdayToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.tuesdayToolStripMenuItem.Text = "Tuesday";
            this.tuesdayToolStripMenuItem.Click += new System.EventHandler(this.Date_Click);
            // 
            // wednesdayToolStripMenuItem
            // 
            this.wednesdayToolStripMenuItem.Name = "wednesdayToolStripMenuItem";
            this.wednesdayToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.wednesdayToolStripMenuItem.Text = "Wednesday";
            this.wednesdayToolStripMenuItem.Click += new System.EventHandler(this.Date_Click);
            // 
            // thursdayToolStripMenuItem
            // 
            this.thursdayToolStripMenuItem.Name = "thursdayToolStripMenuItem";
            this.thursdayToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.thursdayToolStripMenuItem.Text = "Thursday";
            this.thursdayToolStripMenuItem.Click += new System.EventHandler(this.Date_Click);
            // 
            // fridayToolStripMenuItem
            // 
            this.fridayToolStripMenuItem.Name = "fridayToolStripMenuItem";
            this.fridayToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.fridayToolStripMenuItem.Text = "Friday";
            this.fridayToolStripMenuItem.Click += new System.EventHandler(this.Date_Click);
            // 
            // saturdayToolStripMenuItem
            // 
            this.saturdayToolStripMenuItem.Name = "saturdayToolStripMenuItem";
            this.saturdayToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.saturdayToolStripMenuItem.Text = "Saturday";
            this.saturdayToolStripMenuItem.Click += new System.EventHandler(this.Date_Click);
            // 
            // sundayToolStripMenuItem
            // 
            this.sundayToolStripMenuItem.Name = "sundayToolStripMenuItem";
            this.sundayToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.sundayToolStripMenuItem.Text = "Sunday";
            this.sundayToolStripMenuItem.Click += new System.EventHandler(this.Date_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(132, 6);
            // 
            // dayToolStripMenuItem
            // 
            this.dayToolStripMenuItem.Name = "dayToolStripMenuItem";
            this.dayToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.dayToolStripMenuItem.Text = "Day";
            this.dayToolStripMenuItem.Click += new System.EventHandler(this.Date_Click);
            // 
            // weekdayToolStripMenuItem
            // 
            this.weekdayToolStripMenuItem.Name = "weekdayToolStripMenuItem";
            this.weekdayToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.weekdayToolStripMenuItem.Text = "Weekday";
            this.weekdayToolStripMenuItem.Click += new System.EventHandler(this.Date_Click);
            // 
            // weekendToolStripMenuItem
            // 
            this.weekendToolStripMenuItem.Name = "weekendToolStripMenuItem";
            this.weekendToolStripMenuItem.Size = new System.Drawing.Size(135, 22);
            this.weekendToolStripMenuItem.Text = "Weekend";
            this.weekendToolStripMenuItem.Click += new System.EventHandler(this.Date_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(99, 6);
            // 
            // contextMenuStripChannel
            // 
            this.contextMenuStripChannel.Name = "contextMenuStripChannel";
            this.contextMenuStripChannel.Size = new System.Drawing.Size(61, 4);
            this.contextMenuStripChannel.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripChannel_Opening);
            // 
            // FormOptions
            // 
            this.AcceptButton = this.buttonSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(632, 372);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonCancel);
            this.Name = "FormOptions";
            this.Text = "Options";
            this.Shown += new System.EventHandler(this.FormOptions_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormOptions_FormClosing);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.buttonSave, 0);
            this.Controls.SetChildIndex(this.tabControl1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataSetSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableRemoteHosts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableStreamingTypes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableChannels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableMediaTypes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableUsers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataTableRecordings)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabPageRemoteHosts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRemoteHosts)).EndInit();
            this.tabPageUsers.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewUsers)).EndInit();
            this.tabPageImages.ResumeLayout(false);
            this.tabPageImages.PerformLayout();
            this.tabPageMediaTypes.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMediaTypes)).EndInit();
            this.tabPageCaptureDevices.ResumeLayout(false);
            this.tabPageCaptureDevices.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabPageTVTunerChannels.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewChannels)).EndInit();
            this.tabPageScheduledRecordings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRecordings)).EndInit();
            this.contextMenuStripDate.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
