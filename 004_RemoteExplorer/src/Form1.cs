namespace RemoteExplorer
{
    using System;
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
        private WebServer.WebServer webserver = new WebServer.WebServer();

        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem connectToolStripMenuItem;
        private ToolStripMenuItem remoteHostToolStripMenuItem;
        private ToolStripMenuItem remoteOptionsToolStripMenuItem;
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

        private void remoteOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.pmremote == null)
            {
                Common.AddMessage("Error", "Not connected to a remote host");
                return;
            }

            new FormOptions(this.pmremote, 0, null).Show(this);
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
            this.listViewMessages = new System.Windows.Forms.ListView();
            this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMessage = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDetails = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMore = new System.Windows.Forms.ColumnHeader();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.timerRecordings = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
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
            this.remoteOptionsToolStripMenuItem});
            this.remoteHostToolStripMenuItem.Name = "remoteHostToolStripMenuItem";
            this.remoteHostToolStripMenuItem.Text = "Remote Host";
            // 
            // remoteOptionsToolStripMenuItem
            // 
            this.remoteOptionsToolStripMenuItem.Name = "remoteOptionsToolStripMenuItem";
            this.remoteOptionsToolStripMenuItem.Text = "Options...";
            this.remoteOptionsToolStripMenuItem.Click += new System.EventHandler(this.remoteOptionsToolStripMenuItem_Click);
            // 
            // listViewMessages
            // 
            this.listViewMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTime,
            this.columnHeaderMessage,
            this.columnHeaderDetails,
            this.columnHeaderMore});
            this.listViewMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewMessages.FullRowSelect = true;
            this.listViewMessages.Location = new System.Drawing.Point(0, 0);
            this.listViewMessages.Name = "listViewMessages";
            this.listViewMessages.Size = new System.Drawing.Size(632, 372);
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
            this.ClientSize = new System.Drawing.Size(632, 372);
            this.Controls.Add(this.listViewMessages);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "Remote Explorer";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
