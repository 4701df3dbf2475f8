using System;
using System.Collections.Generic;
using Packets;
using WebServer;
using System.Net.Sockets;

namespace RemoteExplorer
{
	class WebOperationRemoteExplorer : WebOperation
	{
		public WebOperationRemoteExplorer(TcpClient tc)
			: base(tc)
		{
		}

		public override void MakeResponse()
		{
			if (hp.Operation != "GET" && hp.Operation != "POST")
				throw new Exception("Bad Operation\t" + hp.Operation);
			if (hp.QueryCommand == "stream")
				stream();
			else
				throw new Exception("Bad command\t" + hp.QueryCommand);
		}

		private void stream()
		{
			if (hp.Parameters.ContainsKey("ID") == false)
				throw new Exception("No ID");
			Guid id=new Guid(hp.Parameters["ID"]);

			PacketManager pm = null;
			lock (dpacketmanagers)
			{
				if (dpacketmanagers.TryGetValue(id, out pm) == false)
					throw new Exception("ID is invalid");
			}
			SendResponse(MakeResponseOK("video/x-ms-wmv"));
			PacketStreamingData p = new PacketStreamingData();
			p.qsessionobjectID = id;
			p.ns = ns;
			pm.SendPacketQuery(p);
		}

		public static Dictionary<Guid, PacketManager> dpacketmanagers = new Dictionary<Guid, PacketManager>();
	}
}
