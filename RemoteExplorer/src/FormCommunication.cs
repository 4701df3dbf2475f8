using System;
using System.Windows.Forms;
using Packets;

namespace RemoteExplorer
{
	// base of every window that talks to one host: pm is the host's peer, null for this computer
	public class FormCommunication : Form
	{
		protected PacketManager pm = null;

		public FormCommunication()
		{
			this.KeyPreview = true;
			this.KeyDown += new KeyEventHandler(this.FormCommunication_KeyDown);
		}

		public FormCommunication(PacketManager pm)
			: this()
		{
			this.pm = pm;
		}

		public virtual void refreshform()
		{
		}

		// may be called from a packet's reply thread
		public void enablecontrols(bool flenable)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new Action<bool>(this.enablecontrols), flenable);
				return;
			}
			foreach (Control c in this.Controls)
				c.Enabled = flenable;
		}

		private void FormCommunication_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F5)
				this.refreshform();
		}
	}
}
