namespace RemoteExplorer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using Packets;

    /// <summary>
    /// The main window: it starts the packet listener on Settings.Port and the media stream's web
    /// server on Port + 1, answers every packet type, checks the recordings every few seconds and
    /// shows the messages, one a row.
    /// </summary>
    public class Form1 : Form
    {
        public PacketManagerCollection pmc = new PacketManagerCollection();
        // the connected remote host; null: this computer
        public PacketManager pmremote = null;
        // the folder listed in the folder view, and its listing
        public string fpathfolder = "/";
        private Files files = null;
        private WebServer.WebServer webserver = new WebServer.WebServer();

        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem connectToolStripMenuItem;
        private ToolStripMenuItem remoteHostToolStripMenuItem;
        private ToolStripMenuItem remoteOptionsToolStripMenuItem;
        private ToolStripMenuItem captureDevicesToolStripMenuItem;
        private ToolStripMenuItem recordingsToolStripMenuItem;
        private ToolStripMenuItem processesToolStripMenuItem;
        private Panel panelPath;
        private Button buttonUp;
        private TextBox textBoxPath;
        public ListView listViewFiles;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderType;
        private ContextMenuStrip contextMenuStripFiles;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem downloadToolStripMenuItem;
        private ToolStripMenuItem uploadToolStripMenuItem;
        private ToolStripMenuItem copyToToolStripMenuItem;
        private ToolStripMenuItem moveToToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ListView listViewMessages;
        private ColumnHeader columnHeaderTime;
        private ColumnHeader columnHeaderMessage;
        private ColumnHeader columnHeaderDetails;
        private ColumnHeader columnHeaderMore;
        private NotifyIcon notifyIcon1;
        private Timer timerRecordings;

        public Form1()
        {
            Common.formmain = this;
            this.InitializeComponent();

            this.Icon = Properties.Resources.logo;
            this.notifyIcon1.Icon = this.Icon;

            if (Common.args != null && Common.args.Contains("minimize"))
            {
                this.WindowState = FormWindowState.Minimized;
            }

            this.pmc.GetUser += this.pmc_GetUser;
            this.pmc.CreatePacket += this.pmc_CreatePacket;
            this.pmc.Connected += this.pmc_Connected;
            this.pmc.Disconnected += this.pmc_Disconnected;
            this.pmc.Error += this.pmc_Error;
            this.webserver.CreateWebOperation += this.webserver_CreateWebOperation;
            this.webserver.Error += this.webserver_Error;

            this.startlisteners();
        }

        private void startlisteners()
        {
            this.pmc.StartListening(Common.settings.Port);
            this.webserver.StartListening(Common.settings.Port + 1);
            Common.AddMessage("Listening", "Port " + Common.settings.Port, "Streaming port " + (Common.settings.Port + 1));
        }

        public void RestartListeners()
        {
            this.pmc.StopListening();
            this.webserver.StopListening();
            this.startlisteners();
        }

        private User pmc_GetUser(PacketManager pm, string name, string password)
        {
            return Common.settings.users.finduser(name, password);
        }

        private Packet pmc_CreatePacket(PacketManager pm, byte type)
        {
            switch ((PacketType)type)
            {
                case PacketType.RunningProcesses:
                    return new PacketRunningProcesses();
                case PacketType.FileTransfer:
                    return new PacketFileTransfer();
                case PacketType.FileRangeCheckSums:
                    return new PacketFileRangeCheckSums();
                case PacketType.GetIcons:
                    return new PacketGetIcons();
                case PacketType.Recordings:
                    return new PacketRecordings();
                case PacketType.StreamingData:
                    return new PacketStreamingData();
                case PacketType.Settings:
                    return new PacketSettings();
                case PacketType.FileOperations:
                    return new PacketFileOperations();
                case PacketType.Files:
                    return new PacketFiles();
                case PacketType.FileProperties:
                    return new PacketFileProperties();
                case PacketType.CaptureDevices:
                    return new PacketCaptureDevices();
                case PacketType.StreamingSource:
                    return new PacketStreamingSource();
            }
            return null;
        }

        private void pmc_Connected(PacketManager pm)
        {
            Common.AddMessageNotify("Connected", pm.info.name, pm.info.user == null ? "" : pm.info.user.name);
        }

        private void pmc_Disconnected(PacketManager pm)
        {
            Common.sessionobjects.Remove(pm);
            Common.AddMessage("Disconnected", pm.info.name);
        }

        private void pmc_Error(PacketManager pm, string error)
        {
            Common.AddMessage("Error", pm == null ? "" : pm.info.name, error);
        }

        private WebServer.WebOperation webserver_CreateWebOperation(System.Net.Sockets.TcpClient tc)
        {
            return new WebOperationRemoteExplorer(tc);
        }

        private void webserver_Error(string st)
        {
            Common.AddMessage(st);
        }

        /// <summary>
        /// One message a row, its tab-separated parts in columns; callable from any thread.
        /// </summary>
        public void AddMessage(string message)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string>(this.AddMessage), message);
                return;
            }

            string[] parts = message.Split('\t');
            ListViewItem lvi = new ListViewItem(DateTime.Now.ToString("T"));
            lvi.SubItems.AddRange(parts);
            this.listViewMessages.Items.Add(lvi);
            lvi.EnsureVisible();
        }

        public void Notify(string title, string message)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action<string, string>(this.Notify), title, message);
                return;
            }

            this.notifyIcon1.ShowBalloonTip(3000, title, message == "" ? title : message, ToolTipIcon.Info);
        }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new FormOptions(null, 0, null).ShowDialog(this);
        }

        private void connectToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            this.connectToolStripMenuItem.DropDownItems.Clear();
            foreach (Settings.RemoteHost rh in Common.settings.RemoteHosts)
            {
                ToolStripItem tsi = this.connectToolStripMenuItem.DropDownItems.Add(rh.host + ":" + rh.port + " (" + rh.user + ")");
                tsi.Tag = rh;
                tsi.Click += this.tsiRemoteHost_Click;
            }

            this.connectToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
            this.connectToolStripMenuItem.DropDownItems.Add("This Computer", null, this.tsiThisComputer_Click);
        }

        private void tsiRemoteHost_Click(object sender, EventArgs e)
        {
            this.connect((Settings.RemoteHost)((ToolStripItem)sender).Tag);
        }

        private void tsiThisComputer_Click(object sender, EventArgs e)
        {
            this.disconnectremote();
            Common.AddMessage("This Computer");
            this.listfolder("/");
        }

        private void disconnectremote()
        {
            PacketManager pm = this.pmremote;
            this.pmremote = null;
            if (pm != null)
            {
                pm.Disconnect();
            }
        }

        /// <summary>
        /// Connects to a remote host with its user and password; a host that does not answer the
        /// connect within a few seconds has refused the user.
        /// </summary>
        public void connect(Settings.RemoteHost rh)
        {
            this.disconnectremote();
            Common.settings.LastRemoteHost = rh.host;
            Common.settings.save();

            Common.AddMessage("Connecting", rh.host + ":" + rh.port, rh.user);
            PacketManager pm = this.pmc.Connect(rh.host, rh.port, new User(rh.user, rh.password));
            if (pm == null)
            {
                return;
            }

            this.pmremote = pm;
            BackgroundWorker bwConnect = new BackgroundWorker();
            bwConnect.DoWork += this.bwConnect_DoWork;
            bwConnect.RunWorkerAsync(pm);
        }

        private void bwConnect_DoWork(object sender, DoWorkEventArgs e)
        {
            PacketManager pm = (PacketManager)e.Argument;
            for (int i = 0; i < 100; i++)
            {
                if (this.pmc.GetPacketManagers().Contains(pm))
                {
                    this.BeginInvoke(new Action<string>(this.listfolder), "/");
                    return;
                }

                System.Threading.Thread.Sleep(100);
            }

            Common.AddMessage("Error", pm.info.host, "The connection was refused (user or password)");
            if (this.pmremote == pm)
            {
                this.disconnectremote();
            }
        }

        private bool checkremote()
        {
            if (this.pmremote == null)
            {
                Common.AddMessage("Error", "Not connected to a remote host");
            }

            return this.pmremote != null;
        }

        private void remoteOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.checkremote())
            {
                new FormOptions(this.pmremote, 0, null).Show(this);
            }
        }

        private void captureDevicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.checkremote())
            {
                new FormCaptureDevices(this.pmremote).Show(this);
            }
        }

        private void recordingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.checkremote())
            {
                new FormRecordings(this.pmremote).Show(this);
            }
        }

        private void processesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.checkremote())
            {
                new FormProcesses(this.pmremote).Show(this);
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            this.listfolder(this.fpathfolder);
        }

        private static void adderrors(string rErrors)
        {
            foreach (string line in rErrors.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Common.AddMessage(new string[] { "Error" }.Concat(line.Split('\t')).ToArray());
            }
        }

        /// <summary>
        /// Lists a folder of the chosen host (this computer or the connected one) in the folder view.
        /// </summary>
        public void listfolder(string fpath)
        {
            PacketFiles p = new PacketFiles();
            p.qfpath = fpath;
            ProcessPacket pp = new ProcessPacket(this.pmremote, this.pmremote == null, p);
            pp.Completed += this.ppFiles_Completed;
            pp.Start();
        }

        private void ppFiles_Completed(ProcessPacket pp)
        {
            PacketFiles p = (PacketFiles)pp.p;
            if (p.rErrors != "")
            {
                adderrors(p.rErrors);
                return;
            }

            this.BeginInvoke(new Action<Files>(this.showfiles), p.rfiles);

            // the icons the view lacks come from the host
            PacketGetIcons pgi = new PacketGetIcons();
            pgi.qiconmd5s = p.rfiles.files.Where(f => f.iconmd5 != null).Select(f => f.iconmd5).Distinct().Where(md5 => !Common.imagelisticons.contains(md5)).ToArray();
            if (pgi.qiconmd5s.Length == 0)
            {
                return;
            }

            ProcessPacket ppicons = new ProcessPacket(pp.pm, pp.fllocal, pgi);
            ppicons.Completed += this.ppIcons_Completed;
            ppicons.Start();
        }

        private void ppIcons_Completed(ProcessPacket pp)
        {
            PacketGetIcons p = (PacketGetIcons)pp.p;
            this.BeginInvoke(new Action(() =>
            {
                for (int i = 0; i < p.qiconmd5s.Length; i++)
                {
                    Common.imagelisticons.add(p.qiconmd5s[i], p.ricons[i]);
                }

                this.listViewFiles.Invalidate();
            }));
        }

        private void showfiles(Files files)
        {
            this.files = files;
            this.fpathfolder = files.folders[0].fpath;
            this.textBoxPath.Text = this.fpathfolder;
            this.listViewFiles.BeginUpdate();
            this.listViewFiles.Items.Clear();
            for (int i = 1; i < files.folders.Length; i++)
            {
                ListViewItem lvi = this.listViewFiles.Items.Add(System.IO.Path.GetFileName(files.folders[i].fpath));
                lvi.SubItems.Add("Folder");
                lvi.Tag = files.folders[i].fpath;
            }

            for (int i = 0; i < files.files.Length; i++)
            {
                ListViewItem lvi = this.listViewFiles.Items.Add(files.files[i].name);
                lvi.SubItems.Add("File");
                lvi.Tag = files.getfpathbyix(i);
                if (files.files[i].iconmd5 != null)
                {
                    lvi.ImageKey = files.files[i].iconmd5.convert();
                }
            }

            this.listViewFiles.EndUpdate();
        }

        private string[] selectedpaths()
        {
            return this.listViewFiles.SelectedItems.Cast<ListViewItem>().Select(lvi => (string)lvi.Tag).ToArray();
        }

        /// <summary>
        /// Opens a folder (lists it), an image (shows it) or, on a remote host, a media file (plays it).
        /// </summary>
        public void open(string fpath, bool flfolder)
        {
            string extension = System.IO.Path.GetExtension(fpath).ToLower();
            Settings.MediaType mt = Common.settings.MediaTypes.FirstOrDefault(m => m.extension == extension);
            if (flfolder)
            {
                this.listfolder(fpath);
            }
            else if (Common.settings.ExtensionsImage.Contains(extension))
            {
                this.openimage(fpath);
            }
            else if (mt != null && this.pmremote != null)
            {
                this.play(fpath, mt.flvideo);
            }
        }

        /// <summary>
        /// Asks the host to stream one of the listed files and opens its address in the player.
        /// </summary>
        private void play(string fpath, bool flvideo)
        {
            PacketStreamingSource p = new PacketStreamingSource();
            p.qfilesID = this.files.ID;
            p.qix = Enumerable.Range(0, this.files.files.Length).First(i => this.files.getfpathbyix(i) == fpath);
            p.qprofile = Common.settings.RemoteStreamingAudio.ToString();
            if (flvideo && Common.settings.RemoteStreamingVideo != Settings.VideoSetting.VA)
            {
                p.qprofile = Common.settings.RemoteStreamingVideo.ToString();
            }

            PacketManager pm = this.pmremote;
            p.Replied += x =>
            {
                if (p.rErrors != "")
                {
                    adderrors(p.rErrors);
                    return;
                }

                lock (WebOperationRemoteExplorer.dpacketmanagers)
                {
                    WebOperationRemoteExplorer.dpacketmanagers[p.rID] = pm;
                }

                string url = "http://127.0.0.1:" + (Common.settings.Port + 1) + "/stream?ID=" + p.rID;
                Common.AddMessage("Play", url);
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception ex)
                {
                    Common.AddMessage("Error", "No player for the stream", ex.Message);
                }
            };
            pm.SendPacketQuery(p);
        }

        private void openimage(string fpath)
        {
            if (this.pmremote == null)
            {
                new FormImage(fpath).Show(this);
                return;
            }

            // a remote image is fetched first
            ProcessFileTransfer pft = new ProcessFileTransfer(this.pmremote, false, System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileName(fpath)), fpath);
            pft.Completed += p =>
            {
                adderrors(p.rErrors);
                if (p.rErrors == "")
                {
                    this.BeginInvoke(new Action(() => new FormImage(p.fpathlocal).Show(this)));
                }
            };
            pft.Start();
        }

        /// <summary>
        /// Copies, moves (into targetfolder) or deletes files and folders of the chosen host; the
        /// folder is listed again after.
        /// </summary>
        internal void fileoperations(PacketFileOperations.FileOperationType type, string[] fpaths, string targetfolder)
        {
            List<PacketFileOperations.FileOperation> l = new List<PacketFileOperations.FileOperation>();
            foreach (string fpath in fpaths)
            {
                PacketFileOperations.FileOperation fo = new PacketFileOperations.FileOperation();
                fo.type = type;
                fo.fpath1 = fpath;
                if (type != PacketFileOperations.FileOperationType.Delete)
                {
                    fo.fpath2 = System.IO.Path.Combine(targetfolder, System.IO.Path.GetFileName(fpath));
                }

                l.Add(fo);
            }

            ProcessFileOperations pfo = new ProcessFileOperations(this.pmremote, this.pmremote == null, l);
            pfo.Completed += p =>
            {
                adderrors(p.rErrors);
                this.BeginInvoke(new Action<string>(this.listfolder), this.fpathfolder);
            };
            pfo.Start();
        }

        /// <summary>
        /// Downloads files of the connected host into a folder of this computer.
        /// </summary>
        public void download(string[] fpaths, string localfolder)
        {
            foreach (string fpath in fpaths)
            {
                this.transfer(false, System.IO.Path.Combine(localfolder, System.IO.Path.GetFileName(fpath)), fpath);
            }
        }

        /// <summary>
        /// Uploads files of this computer into a folder of the connected host.
        /// </summary>
        public void upload(string[] localfpaths, string remotefolder)
        {
            foreach (string fpath in localfpaths)
            {
                this.transfer(true, fpath, System.IO.Path.Combine(remotefolder, System.IO.Path.GetFileName(fpath)));
            }
        }

        private void transfer(bool flupload, string fpathlocal, string fpathremote)
        {
            if (this.pmremote == null)
            {
                Common.AddMessage("Error", "Not connected to a remote host");
                return;
            }

            ProcessFileTransfer pft = new ProcessFileTransfer(this.pmremote, flupload, fpathlocal, fpathremote);
            pft.Completed += p =>
            {
                adderrors(p.rErrors);
                if (p.rErrors == "")
                {
                    Common.AddMessage(p.flupload ? "Uploaded" : "Downloaded", p.flupload ? p.fpathremote : p.fpathlocal, p.rrangessent + " ranges sent");
                }

                if (p.flupload)
                {
                    this.BeginInvoke(new Action<string>(this.listfolder), this.fpathfolder);
                }
            };
            pft.Start();
        }

        private string asktargetfolder(string title, string folder)
        {
            using (FormTargetFolder ftf = new FormTargetFolder(title, folder))
            {
                return ftf.ShowDialog(this) == DialogResult.OK ? ftf.folder : null;
            }
        }

        private void textBoxPath_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                this.listfolder(this.textBoxPath.Text);
            }
        }

        private void buttonUp_Click(object sender, EventArgs e)
        {
            string parent = System.IO.Path.GetDirectoryName(this.fpathfolder);
            if (parent != null)
            {
                this.listfolder(parent);
            }
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.listViewFiles.SelectedItems.Count > 0)
            {
                ListViewItem lvi = this.listViewFiles.SelectedItems[0];
                this.open((string)lvi.Tag, lvi.SubItems[1].Text == "Folder");
            }
        }

        private void downloadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string folder = this.asktargetfolder("Download To (This Computer)", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            if (folder != null)
            {
                this.download(this.selectedpaths(), folder);
            }
        }

        private void uploadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Multiselect = true;
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    this.upload(ofd.FileNames, this.fpathfolder);
                }
            }
        }

        private void copyToToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string folder = this.asktargetfolder("Copy To", this.fpathfolder);
            if (folder != null)
            {
                this.fileoperations(PacketFileOperations.FileOperationType.Copy, this.selectedpaths(), folder);
            }
        }

        private void moveToToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string folder = this.asktargetfolder("Move To", this.fpathfolder);
            if (folder != null)
            {
                this.fileoperations(PacketFileOperations.FileOperationType.Move, this.selectedpaths(), folder);
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.fileoperations(PacketFileOperations.FileOperationType.Delete, this.selectedpaths(), "");
        }

        private void timerRecordings_Tick(object sender, EventArgs e)
        {
            Common.recordings.checkrecordings();
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.Activate();
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.timerRecordings.Stop();
            this.notifyIcon1.Visible = false;
            this.pmc.StopListening();
            this.webserver.StopListening();
            this.pmc.DisconnectAll();
        }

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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.remoteHostToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.remoteOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.captureDevicesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recordingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.processesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelPath = new System.Windows.Forms.Panel();
            this.buttonUp = new System.Windows.Forms.Button();
            this.textBoxPath = new System.Windows.Forms.TextBox();
            this.listViewFiles = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripFiles = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uploadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listViewMessages = new System.Windows.Forms.ListView();
            this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMessage = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDetails = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMore = new System.Windows.Forms.ColumnHeader();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.timerRecordings = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.panelPath.SuspendLayout();
            this.contextMenuStripFiles.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsToolStripMenuItem,
            this.connectToolStripMenuItem,
            this.remoteHostToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(632, 24);
            this.menuStrip1.TabIndex = 1;
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Text = "Options...";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // connectToolStripMenuItem
            // 
            this.connectToolStripMenuItem.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
            this.connectToolStripMenuItem.Name = "connectToolStripMenuItem";
            this.connectToolStripMenuItem.Text = "Connect";
            this.connectToolStripMenuItem.DropDownOpening += new System.EventHandler(this.connectToolStripMenuItem_DropDownOpening);
            // 
            // remoteHostToolStripMenuItem
            // 
            this.remoteHostToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.remoteOptionsToolStripMenuItem,
            this.captureDevicesToolStripMenuItem,
            this.recordingsToolStripMenuItem,
            this.processesToolStripMenuItem});
            this.remoteHostToolStripMenuItem.Name = "remoteHostToolStripMenuItem";
            this.remoteHostToolStripMenuItem.Text = "Remote Host";
            // 
            // remoteOptionsToolStripMenuItem
            // 
            this.remoteOptionsToolStripMenuItem.Name = "remoteOptionsToolStripMenuItem";
            this.remoteOptionsToolStripMenuItem.Text = "Options...";
            this.remoteOptionsToolStripMenuItem.Click += new System.EventHandler(this.remoteOptionsToolStripMenuItem_Click);
            // 
            // captureDevicesToolStripMenuItem
            // 
            this.captureDevicesToolStripMenuItem.Name = "captureDevicesToolStripMenuItem";
            this.captureDevicesToolStripMenuItem.Text = "Capture Devices...";
            this.captureDevicesToolStripMenuItem.Click += new System.EventHandler(this.captureDevicesToolStripMenuItem_Click);
            // 
            // recordingsToolStripMenuItem
            // 
            this.recordingsToolStripMenuItem.Name = "recordingsToolStripMenuItem";
            this.recordingsToolStripMenuItem.Text = "Recordings...";
            this.recordingsToolStripMenuItem.Click += new System.EventHandler(this.recordingsToolStripMenuItem_Click);
            // 
            // processesToolStripMenuItem
            // 
            this.processesToolStripMenuItem.Name = "processesToolStripMenuItem";
            this.processesToolStripMenuItem.Text = "Processes...";
            this.processesToolStripMenuItem.Click += new System.EventHandler(this.processesToolStripMenuItem_Click);
            // 
            // panelPath
            // 
            this.panelPath.Controls.Add(this.textBoxPath);
            this.panelPath.Controls.Add(this.buttonUp);
            this.panelPath.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPath.Name = "panelPath";
            this.panelPath.Size = new System.Drawing.Size(632, 23);
            this.panelPath.TabIndex = 2;
            // 
            // buttonUp
            // 
            this.buttonUp.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(40, 23);
            this.buttonUp.TabIndex = 0;
            this.buttonUp.Text = "Up";
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // textBoxPath
            // 
            this.textBoxPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxPath.Name = "textBoxPath";
            this.textBoxPath.TabIndex = 1;
            this.textBoxPath.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxPath_KeyDown);
            // 
            // listViewFiles
            // 
            this.listViewFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderType});
            this.listViewFiles.ContextMenuStrip = this.contextMenuStripFiles;
            this.listViewFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewFiles.FullRowSelect = true;
            this.listViewFiles.Name = "listViewFiles";
            this.listViewFiles.SmallImageList = Common.imagelisticons.imagelist;
            this.listViewFiles.TabIndex = 3;
            this.listViewFiles.UseCompatibleStateImageBehavior = false;
            this.listViewFiles.View = System.Windows.Forms.View.Details;
            this.listViewFiles.DoubleClick += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 360;
            // 
            // columnHeaderType
            // 
            this.columnHeaderType.Text = "Type";
            this.columnHeaderType.Width = 100;
            // 
            // contextMenuStripFiles
            // 
            this.contextMenuStripFiles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.downloadToolStripMenuItem,
            this.uploadToolStripMenuItem,
            this.copyToToolStripMenuItem,
            this.moveToToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.contextMenuStripFiles.Name = "contextMenuStripFiles";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // downloadToolStripMenuItem
            // 
            this.downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
            this.downloadToolStripMenuItem.Text = "Download...";
            this.downloadToolStripMenuItem.Click += new System.EventHandler(this.downloadToolStripMenuItem_Click);
            // 
            // uploadToolStripMenuItem
            // 
            this.uploadToolStripMenuItem.Name = "uploadToolStripMenuItem";
            this.uploadToolStripMenuItem.Text = "Upload...";
            this.uploadToolStripMenuItem.Click += new System.EventHandler(this.uploadToolStripMenuItem_Click);
            // 
            // copyToToolStripMenuItem
            // 
            this.copyToToolStripMenuItem.Name = "copyToToolStripMenuItem";
            this.copyToToolStripMenuItem.Text = "Copy To...";
            this.copyToToolStripMenuItem.Click += new System.EventHandler(this.copyToToolStripMenuItem_Click);
            // 
            // moveToToolStripMenuItem
            // 
            this.moveToToolStripMenuItem.Name = "moveToToolStripMenuItem";
            this.moveToToolStripMenuItem.Text = "Move To...";
            this.moveToToolStripMenuItem.Click += new System.EventHandler(this.moveToToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // listViewMessages
            // 
            this.listViewMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTime,
            this.columnHeaderMessage,
            this.columnHeaderDetails,
            this.columnHeaderMore});
            this.listViewMessages.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.listViewMessages.FullRowSelect = true;
            this.listViewMessages.Location = new System.Drawing.Point(0, 0);
            this.listViewMessages.Name = "listViewMessages";
            this.listViewMessages.Size = new System.Drawing.Size(632, 130);
            this.listViewMessages.TabIndex = 0;
            this.listViewMessages.UseCompatibleStateImageBehavior = false;
            this.listViewMessages.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderTime
            // 
            this.columnHeaderTime.Text = "Time";
            this.columnHeaderTime.Width = 70;
            // 
            // columnHeaderMessage
            // 
            this.columnHeaderMessage.Text = "Message";
            this.columnHeaderMessage.Width = 110;
            // 
            // columnHeaderDetails
            // 
            this.columnHeaderDetails.Text = "Details";
            this.columnHeaderDetails.Width = 220;
            // 
            // columnHeaderMore
            // 
            this.columnHeaderMore.Text = "";
            this.columnHeaderMore.Width = 220;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Text = "Remote Explorer";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // timerRecordings
            // 
            this.timerRecordings.Enabled = true;
            this.timerRecordings.Interval = 5000;
            this.timerRecordings.Tick += new System.EventHandler(this.timerRecordings_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(632, 472);
            this.Controls.Add(this.listViewFiles);
            this.Controls.Add(this.listViewMessages);
            this.Controls.Add(this.panelPath);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "Remote Explorer";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panelPath.ResumeLayout(false);
            this.panelPath.PerformLayout();
            this.contextMenuStripFiles.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
