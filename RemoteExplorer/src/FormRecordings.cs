namespace RemoteExplorer
{
    using System;
    using System.Windows.Forms;
    using Packets;

    /// <summary>
    /// The host's recordings, being recorded or finished; Stop and Delete work on the selected one.
    /// </summary>
    public class FormRecordings : FormCommunication
    {
        private ListView listViewRecordings;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderStatus;
        private Panel panelButtons;
        private Button buttonStop;
        private Button buttonDelete;

        public FormRecordings()
        {
            this.InitializeComponent();
        }

        public FormRecordings(PacketManager pm)
            : base(pm)
        {
            this.InitializeComponent();

            this.Icon = Properties.Resources.logo;
            this.Text = "Recordings - " + pm.info.name;
        }

        private void FormRecordings_Shown(object sender, EventArgs e)
        {
            this.refreshform();
        }

        public override void refreshform()
        {
            this.sendpacket(PacketRecordings.Operation.GetRecordings, "");
        }

        private void sendpacket(PacketRecordings.Operation operation, string recording)
        {
            this.enablecontrols(false);
            PacketRecordings p = new PacketRecordings();
            p.qoperation = operation;
            p.qrecording = recording;
            p.Replied += this.p_Replied;
            this.pm.SendPacketQuery(p);
        }

        private void p_Replied(Packet p)
        {
            PacketRecordings pr = (PacketRecordings)p;
            foreach (string line in pr.rErrors.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Common.AddMessage("Error", "Recordings", line);
            }

            try
            {
                this.enablecontrols(true);
                this.BeginInvoke(new Action<PacketRecordings.Recording[]>(this.loadrecordings), new object[] { pr.rrecordings });
            }
            catch
            {
            }
        }

        private void loadrecordings(PacketRecordings.Recording[] m)
        {
            this.listViewRecordings.Items.Clear();
            if (m == null)
            {
                return;
            }

            foreach (PacketRecordings.Recording r in m)
            {
                this.listViewRecordings.Items.Add(r.name).SubItems.Add(r.status);
            }
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            if (this.listViewRecordings.SelectedItems.Count > 0)
            {
                this.sendpacket(PacketRecordings.Operation.Stop, this.listViewRecordings.SelectedItems[0].Text);
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (this.listViewRecordings.SelectedItems.Count > 0)
            {
                this.sendpacket(PacketRecordings.Operation.Delete, this.listViewRecordings.SelectedItems[0].Text);
            }
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.listViewRecordings = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderStatus = new System.Windows.Forms.ColumnHeader();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewRecordings
            // 
            this.listViewRecordings.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderStatus});
            this.listViewRecordings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewRecordings.FullRowSelect = true;
            this.listViewRecordings.HideSelection = false;
            this.listViewRecordings.MultiSelect = false;
            this.listViewRecordings.Name = "listViewRecordings";
            this.listViewRecordings.TabIndex = 0;
            this.listViewRecordings.UseCompatibleStateImageBehavior = false;
            this.listViewRecordings.View = System.Windows.Forms.View.Details;
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 300;
            this.columnHeaderStatus.Text = "Status";
            this.columnHeaderStatus.Width = 100;
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonStop);
            this.panelButtons.Controls.Add(this.buttonDelete);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(434, 35);
            this.panelButtons.TabIndex = 1;
            // 
            // buttonStop
            // 
            this.buttonStop.Location = new System.Drawing.Point(12, 6);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(75, 23);
            this.buttonStop.TabIndex = 0;
            this.buttonStop.Text = "Stop";
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(93, 6);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(75, 23);
            this.buttonDelete.TabIndex = 1;
            this.buttonDelete.Text = "Delete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // FormRecordings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 262);
            this.Controls.Add(this.listViewRecordings);
            this.Controls.Add(this.panelButtons);
            this.Name = "FormRecordings";
            this.Text = "Recordings";
            this.Shown += new System.EventHandler(this.FormRecordings_Shown);
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
