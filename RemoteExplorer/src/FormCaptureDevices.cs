namespace RemoteExplorer
{
    using System;
    using System.Windows.Forms;
    using Packets;

    /// <summary>
    /// The host's video and audio capture devices; Record schedules a recording for the chosen
    /// ones in the host's options.
    /// </summary>
    public class FormCaptureDevices : FormCommunication
    {
        // the devices a recording is scheduled for, handed to FormOptions
        public class RecordingInfo
        {
            public string devicevideo = "";
            public string deviceaudio = "";
        }

        private Label labelVideo;
        private Label labelAudio;
        private ListBox listBoxVideo;
        private ListBox listBoxAudio;
        private Button buttonRecord;

        public FormCaptureDevices()
        {
            this.InitializeComponent();
        }

        public FormCaptureDevices(PacketManager pm)
            : base(pm)
        {
            this.InitializeComponent();

            this.Icon = Properties.Resources.logo;
            this.Text = "Capture Devices - " + pm.info.name;
        }

        private void FormCaptureDevices_Shown(object sender, EventArgs e)
        {
            this.refreshform();
        }

        public override void refreshform()
        {
            this.enablecontrols(false);
            PacketCaptureDevices p = new PacketCaptureDevices();
            p.Replied += this.p_Replied;
            this.pm.SendPacketQuery(p);
        }

        private void p_Replied(Packet p)
        {
            try
            {
                this.enablecontrols(true);
                this.BeginInvoke(new Action<PacketCaptureDevices>(this.loaddevices), (PacketCaptureDevices)p);
            }
            catch
            {
            }
        }

        private void loaddevices(PacketCaptureDevices p)
        {
            this.listBoxVideo.Items.Clear();
            this.listBoxVideo.Items.AddRange(p.rvideodevices);
            this.listBoxAudio.Items.Clear();
            this.listBoxAudio.Items.AddRange(p.raudiodevices);
        }

        private void buttonRecord_Click(object sender, EventArgs e)
        {
            RecordingInfo ri = new RecordingInfo();
            if (this.listBoxVideo.SelectedItem != null)
            {
                ri.devicevideo = this.listBoxVideo.SelectedItem.ToString();
            }

            if (this.listBoxAudio.SelectedItem != null)
            {
                ri.deviceaudio = this.listBoxAudio.SelectedItem.ToString();
            }

            if (ri.devicevideo == "" && ri.deviceaudio == "")
            {
                return;
            }

            // In remote mode the Scheduled Recordings tab is the fourth one left.
            new FormOptions(this.pm, 3, ri).Show(this.Owner);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.labelVideo = new System.Windows.Forms.Label();
            this.labelAudio = new System.Windows.Forms.Label();
            this.listBoxVideo = new System.Windows.Forms.ListBox();
            this.listBoxAudio = new System.Windows.Forms.ListBox();
            this.buttonRecord = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelVideo
            // 
            this.labelVideo.AutoSize = true;
            this.labelVideo.Location = new System.Drawing.Point(12, 9);
            this.labelVideo.Name = "labelVideo";
            this.labelVideo.Text = "Video Devices:";
            // 
            // labelAudio
            // 
            this.labelAudio.AutoSize = true;
            this.labelAudio.Location = new System.Drawing.Point(222, 9);
            this.labelAudio.Name = "labelAudio";
            this.labelAudio.Text = "Audio Devices:";
            // 
            // listBoxVideo
            // 
            this.listBoxVideo.Location = new System.Drawing.Point(12, 28);
            this.listBoxVideo.Name = "listBoxVideo";
            this.listBoxVideo.Size = new System.Drawing.Size(200, 160);
            this.listBoxVideo.TabIndex = 0;
            // 
            // listBoxAudio
            // 
            this.listBoxAudio.Location = new System.Drawing.Point(222, 28);
            this.listBoxAudio.Name = "listBoxAudio";
            this.listBoxAudio.Size = new System.Drawing.Size(200, 160);
            this.listBoxAudio.TabIndex = 1;
            // 
            // buttonRecord
            // 
            this.buttonRecord.Location = new System.Drawing.Point(347, 196);
            this.buttonRecord.Name = "buttonRecord";
            this.buttonRecord.Size = new System.Drawing.Size(75, 23);
            this.buttonRecord.TabIndex = 2;
            this.buttonRecord.Text = "Record...";
            this.buttonRecord.Click += new System.EventHandler(this.buttonRecord_Click);
            // 
            // FormCaptureDevices
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 228);
            this.Controls.Add(this.labelVideo);
            this.Controls.Add(this.labelAudio);
            this.Controls.Add(this.listBoxVideo);
            this.Controls.Add(this.listBoxAudio);
            this.Controls.Add(this.buttonRecord);
            this.Name = "FormCaptureDevices";
            this.Text = "Capture Devices";
            this.Shown += new System.EventHandler(this.FormCaptureDevices_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
