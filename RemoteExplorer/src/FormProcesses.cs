namespace RemoteExplorer
{
    using System;
    using System.Windows.Forms;
    using Packets;

    /// <summary>
    /// The host's running processes; F5 asks again.
    /// </summary>
    public class FormProcesses : FormCommunication
    {
        private ListView listViewProcesses;
        private ColumnHeader columnHeaderID;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderCPU;
        private ColumnHeader columnHeaderMemory;
        private ColumnHeader columnHeaderPriority;
        private ColumnHeader columnHeaderStartTime;
        private ColumnHeader columnHeaderUser;
        private ColumnHeader columnHeaderPath;

        public FormProcesses()
        {
            this.InitializeComponent();
        }

        public FormProcesses(PacketManager pm)
            : base(pm)
        {
            this.InitializeComponent();

            this.Icon = Properties.Resources.logo;
            this.Text = "Processes - " + pm.info.name;
        }

        private void FormProcesses_Shown(object sender, EventArgs e)
        {
            this.refreshform();
        }

        public override void refreshform()
        {
            this.enablecontrols(false);
            PacketRunningProcesses p = new PacketRunningProcesses();
            p.Replied += this.p_Replied;
            this.pm.SendPacketQuery(p);
        }

        private void p_Replied(Packet p)
        {
            // A window closed before the reply arrived is left as it is.
            try
            {
                this.enablecontrols(true);
                this.BeginInvoke(new Action<PacketRunningProcesses.RunningProcess[]>(this.loadprocesses), new object[] { ((PacketRunningProcesses)p).rprocesses });
            }
            catch
            {
            }
        }

        private void loadprocesses(PacketRunningProcesses.RunningProcess[] m)
        {
            this.listViewProcesses.BeginUpdate();
            this.listViewProcesses.Items.Clear();
            foreach (PacketRunningProcesses.RunningProcess rp in m)
            {
                ListViewItem lvi = this.listViewProcesses.Items.Add(rp.id.ToString());
                lvi.SubItems.AddRange(new string[] { rp.name, rp.cpu + " %", rp.memory + " K", rp.priority.ToString(), rp.starttime == DateTime.MinValue ? "" : rp.starttime.ToString("g"), rp.user, rp.path });
            }

            this.listViewProcesses.EndUpdate();
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.listViewProcesses = new System.Windows.Forms.ListView();
            this.columnHeaderID = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderCPU = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMemory = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPriority = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStartTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderUser = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPath = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // listViewProcesses
            // 
            this.listViewProcesses.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderID,
            this.columnHeaderName,
            this.columnHeaderCPU,
            this.columnHeaderMemory,
            this.columnHeaderPriority,
            this.columnHeaderStartTime,
            this.columnHeaderUser,
            this.columnHeaderPath});
            this.listViewProcesses.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewProcesses.FullRowSelect = true;
            this.listViewProcesses.Name = "listViewProcesses";
            this.listViewProcesses.TabIndex = 0;
            this.listViewProcesses.UseCompatibleStateImageBehavior = false;
            this.listViewProcesses.View = System.Windows.Forms.View.Details;
            this.columnHeaderID.Text = "ID";
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 120;
            this.columnHeaderCPU.Text = "CPU";
            this.columnHeaderMemory.Text = "Memory";
            this.columnHeaderPriority.Text = "Priority";
            this.columnHeaderStartTime.Text = "Start Time";
            this.columnHeaderStartTime.Width = 110;
            this.columnHeaderUser.Text = "User";
            this.columnHeaderPath.Text = "Path";
            this.columnHeaderPath.Width = 300;
            // 
            // FormProcesses
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(780, 400);
            this.Controls.Add(this.listViewProcesses);
            this.Name = "FormProcesses";
            this.Text = "Processes";
            this.Shown += new System.EventHandler(this.FormProcesses_Shown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
