using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using Packets;

namespace RemoteExplorer
{
	// downloads a host's file or uploads one to it in ranges of 100000 bytes; a range whose
	// checksum is the same on both sides is not sent again
	class ProcessFileTransfer
	{
		public const int rangesize = 100000;

		public PacketManager pm;
		public bool flupload;
		public string fpathlocal;
		public string fpathremote;
		public string rErrors = "";
		public int rrangessent;

		public delegate void dCompleted(ProcessFileTransfer pft);
		public event dCompleted Completed;

		public ProcessFileTransfer(PacketManager pm, bool flupload, string fpathlocal, string fpathremote)
		{
			this.pm = pm;
			this.flupload = flupload;
			this.fpathlocal = fpathlocal;
			this.fpathremote = fpathremote;
		}

		public void Start()
		{
			BackgroundWorker bw = new BackgroundWorker();
			bw.DoWork += new DoWorkEventHandler(bw_DoWork);
			bw.RunWorkerAsync();
		}

		void bw_DoWork(object sender, DoWorkEventArgs e)
		{
			try
			{
				if (flupload)
					upload();
				else
					download();
			}
			catch (Exception ex)
			{
				rErrors += (flupload ? fpathlocal : fpathremote) + "\t" + ex.Message + "\n";
			}
			if (Completed != null)
				Completed(this);
		}

		// sends a packet to the host and waits for its reply; its errors stop the transfer
		T run<T>(T p) where T : PacketBaseErrors
		{
			ManualResetEvent mre = new ManualResetEvent(false);
			p.Replied += x => mre.Set();
			pm.SendPacketQuery(p);
			if (!mre.WaitOne(60000))
			{
				pm.CancelPacket(p);
				throw new TimeoutException("The host did not answer");
			}
			if (p.rErrors != "")
				throw new Exception(p.rErrors.Trim());
			return p;
		}

		static FileRange[] makeranges(long length)
		{
			List<FileRange> l = new List<FileRange>();
			for (long start = 0; start < length; start += rangesize)
				l.Add(new FileRange(start, Math.Min(start + rangesize, length) - 1));
			return l.ToArray();
		}

		// the ranges whose bytes differ between the local file and the host's
		FileRange[] changedranges(FileRange[] ranges, FileStream fs, bool flremoteexists)
		{
			if (!flremoteexists || fs.Length == 0)
				return ranges;
			int[] remotesums = run(new PacketFileRangeCheckSums { qfpath = fpathremote, qranges = ranges }).rchecksums;
			return ranges.Where((r, i) => fs.Length <= r.end || CheckSums.getchecksum(new PartialStream(fs, r.start, r.end)) != remotesums[i]).ToArray();
		}

		void download()
		{
			PacketFileProperties props = run(new PacketFileProperties { qfpath = fpathremote });
			if (!props.rflexists)
				throw new FileNotFoundException("File does not exists");
			FileRange[] ranges = makeranges(props.qrlength);
			using (FileStream fs = new FileStream(fpathlocal, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
			{
				FileRange[] changed = changedranges(ranges, fs, true);
				for (int i = 0; i < changed.Length; i += 10)
				{
					PacketFileTransfer pft = run(new PacketFileTransfer { qfpath = fpathremote, qranges = changed.Skip(i).Take(10).ToArray() });
					for (int j = 0; j < pft.qranges.Length; j++)
					{
						fs.Position = pft.qranges[j].start;
						fs.Write(pft.qrbuffers[j], 0, pft.qrbuffers[j].Length);
					}
					rrangessent += pft.qranges.Length;
				}
				fs.SetLength(props.qrlength);
			}
			if (Common.settings.KeepTransferFileProperties)
			{
				File.SetCreationTime(fpathlocal, props.qrcreationtime);
				File.SetLastWriteTime(fpathlocal, props.qrlastwritetime);
				File.SetAttributes(fpathlocal, props.qrattributes);
			}
		}

		void upload()
		{
			PacketFileProperties props = run(new PacketFileProperties { qfpath = fpathremote });
			FileInfo fi = new FileInfo(fpathlocal);
			using (FileStream fs = new FileStream(fpathlocal, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				FileRange[] changed = changedranges(makeranges(fs.Length), fs, props.rflexists && props.qrlength > 0);
				for (int i = 0; i < changed.Length; i += 10)
				{
					FileRange[] batch = changed.Skip(i).Take(10).ToArray();
					byte[][] buffers = new byte[batch.Length][];
					for (int j = 0; j < batch.Length; j++)
					{
						buffers[j] = new byte[batch[j].end - batch[j].start + 1];
						fs.Position = batch[j].start;
						int read = 0;
						while (read < buffers[j].Length)
							read += fs.Read(buffers[j], read, buffers[j].Length - read);
					}
					run(new PacketFileTransfer { qfpath = fpathremote, qflwrite = true, qranges = batch, qrbuffers = buffers });
					rrangessent += batch.Length;
				}
			}
			run(new PacketFileProperties
			{
				qfpath = fpathremote, qflset = true, qrlength = fi.Length, qflsetdates = Common.settings.KeepTransferFileProperties,
				qrcreationtime = fi.CreationTime, qrlastwritetime = fi.LastWriteTime, qrattributes = fi.Attributes
			});
		}
	}
}
