using System.IO;
using Converter;
using Packets;

namespace RemoteExplorer
{
	// the host's conversion of a media file into an ASF file that PacketStreamingData reads
	public class StreamingSource : SessionObjectSimple
	{
		public PacketStreamingData psd = null;
		Graph graph = new Graph();
		string fpathstream;
		double startseconds = 0;

		public StreamingSource(PacketManager pm, string fpath, string profilecode)
			: base(pm)
		{
			fpathstream = Path.Combine(Common.getuserdatastreamfolder(), ID + ".wmv");
			object source = graph.addsourcefromfile(fpath);
			Graph.ASFWriterInfo writer = graph.addasfwriter(Common.getprofile(profilecode), fpathstream);
			graph.connectfilters(source, writer.asfwriter);
			graph.run();
		}

		public string GetStreamFile()
		{
			return fpathstream;
		}

		public double GetStartSeconds()
		{
			return startseconds;
		}

		public override void Stop()
		{
			if (psd != null)
				psd.Cancel();
			graph.stop();
			graph.dispose();
			try
			{
				File.Delete(fpathstream);
			}
			catch { }
		}
	}
}
