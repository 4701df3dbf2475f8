using System;
using System.Collections.Generic;
using System.Linq;
using Packets;

namespace RemoteExplorer
{
	// objects a host keeps for a connected peer, by ID
	public class SessionObjectSimple
	{
		public Guid ID = Guid.NewGuid();
		public PacketManager pm;

		public SessionObjectSimple(PacketManager pm)
		{
			this.pm = pm;
		}

		public virtual void Stop() { }
	}

	public class SessionObjects
	{
		Dictionary<Guid, SessionObjectSimple> dobjects = new Dictionary<Guid, SessionObjectSimple>();

		public void Add(SessionObjectSimple so)
		{
			lock (dobjects)
				dobjects[so.ID] = so;
		}

		public object Get(Guid ID)
		{
			SessionObjectSimple so;
			lock (dobjects)
				dobjects.TryGetValue(ID, out so);
			return so;
		}

		// drops (and stops) the objects of a peer that disconnected
		public void Remove(PacketManager pm)
		{
			SessionObjectSimple[] m;
			lock (dobjects)
			{
				m = dobjects.Values.Where(so => so.pm == pm).ToArray();
				foreach (SessionObjectSimple so in m)
					dobjects.Remove(so.ID);
			}
			foreach (SessionObjectSimple so in m)
				so.Stop();
		}
	}
}
