using Packets;

namespace RemoteExplorer
{
	// runs a packet on this computer (fllocal: its response is made here) or on the host of pm,
	// and tells when it is done
	class ProcessPacket
	{
		public PacketManager pm;
		public bool fllocal = true;
		public Packet p;

		public delegate void dCompleted(ProcessPacket pp);
		public event dCompleted Completed;

		public ProcessPacket(PacketManager pm, bool fllocal, Packet p)
		{
			this.pm = pm;
			this.fllocal = fllocal;
			this.p = p;
		}

		public void Start()
		{
			if (fllocal)
			{
				p.FinishedMakingResponse += p_Done;
				p.MakeResponseAsync();
			}
			else
			{
				p.Replied += p_Done;
				pm.SendPacketQuery(p);
			}
		}

		void p_Done(Packet p)
		{
			if (Completed != null)
				Completed(this);
		}
	}
}
