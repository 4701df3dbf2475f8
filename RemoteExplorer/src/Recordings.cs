using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Converter;

namespace RemoteExplorer
{
	// records the scheduled recordings of the settings when they are due, through Graph
	public class Recordings
	{
		class Recording
		{
			public Settings.ScheduledRecording sr;
			public Graph graph;
			public string fpath;
			public DateTime dtend;
		}

		List<Recording> lrecordings = new List<Recording>();
		// the recordings made, by ID and start, so that each is recorded once
		HashSet<string> hsrecorded = new HashSet<string>();

		// whether the date of a scheduled recording falls on the day of dt
		static bool isday(string date, DateTime dt)
		{
			if (date == "Now" || date == "Every Day")
				return true;
			if (date == "Every Weekday")
				return dt.DayOfWeek != DayOfWeek.Saturday && dt.DayOfWeek != DayOfWeek.Sunday;
			if (date == "Every Weekend")
				return dt.DayOfWeek == DayOfWeek.Saturday || dt.DayOfWeek == DayOfWeek.Sunday;
			if (date.StartsWith("Every "))
				return date == "Every " + dt.DayOfWeek;
			DateTime d;
			return DateTime.TryParse(date, out d) && d.Date == dt.Date;
		}

		// the start of the recording that is due at dtnow, or DateTime.MinValue
		public static DateTime getdue(Settings.ScheduledRecording sr, DateTime dtnow)
		{
			for (int d = 0; d <= 1; d++)
			{
				DateTime dtstart = dtnow.Date.AddDays(-d) + sr.time.TimeOfDay;
				if (isday(sr.date, dtstart) && dtstart <= dtnow && dtnow < dtstart.AddMinutes(sr.minutes))
					return dtstart;
			}
			return DateTime.MinValue;
		}

		public void checkrecordings()
		{
			DateTime dtnow = DateTime.Now;
			bool flsave = false;
			lock (this)
			{
				foreach (Recording r in lrecordings.Where(r => r.dtend <= dtnow).ToArray())
					flsave |= stop(r);

				Settings.ScheduledRecording[] m;
				lock (Common.settings)
					m = Common.settings.ScheduledRecordings.ToArray();
				foreach (Settings.ScheduledRecording sr in m)
				{
					DateTime dtstart = getdue(sr, dtnow);
					if (sr.stopped || dtstart == DateTime.MinValue || !hsrecorded.Add(sr.ID + " " + dtstart.Ticks))
						continue;
					try
					{
						start(sr, dtstart);
					}
					catch (Exception ex)
					{
						Common.AddMessage("Error", "Recording", sr.name, ex.Message);
					}
				}
			}
			if (flsave)
				lock (Common.settings)
					Common.settings.save();
		}

		void start(Settings.ScheduledRecording sr, DateTime dtstart)
		{
			Recording r = new Recording();
			r.sr = sr;
			r.dtend = dtstart.AddMinutes(sr.minutes);
			Directory.CreateDirectory(Common.settings.RecordingsFolder);
			string name = (sr.name == "" ? "" : sr.name + " ") + dtstart.ToString("yyyy-MM-dd HH-mm");
			r.fpath = Path.Combine(Common.settings.RecordingsFolder, name + (sr.profile.StartsWith("A") ? ".wma" : ".wmv"));
			r.graph = new Graph();
			Graph.CaptureDevicesInfo cdi = r.graph.addcapturedevices(sr.videodevice, sr.audiodevice);
			object tuner = r.graph.checkfortvtuner(cdi);
			string channel = sr.channel != "" ? sr.channel : Common.settings.DefaultTVTunerChannel;
			if (tuner != null && channel != "")
				r.graph.changechannel(tuner, channel);
			Graph.ASFWriterInfo writer = r.graph.addasfwriter(Common.getprofile(sr.profile), r.fpath);
			r.graph.connectfilters(cdi, writer.asfwriter);
			r.graph.run();
			lrecordings.Add(r);
		}

		// stops a recording; a one-off entry is marked stopped, which asks for the settings to be saved
		bool stop(Recording r)
		{
			lrecordings.Remove(r);
			r.graph.stop();
			r.graph.dispose();
			if (r.sr.date.StartsWith("Every"))
				return false;
			r.sr.stopped = true;
			return true;
		}

		public PacketRecordings.Recording[] getrecordings()
		{
			List<PacketRecordings.Recording> l = new List<PacketRecordings.Recording>();
			if (!Directory.Exists(Common.settings.RecordingsFolder))
				return l.ToArray();
			lock (this)
				foreach (string fpath in Directory.GetFiles(Common.settings.RecordingsFolder).OrderBy(f => f))
				{
					PacketRecordings.Recording r = new PacketRecordings.Recording();
					r.name = Path.GetFileName(fpath);
					r.status = lrecordings.Any(rr => Path.GetFileName(rr.fpath) == r.name) ? "Recording" : "Finished";
					l.Add(r);
				}
			return l.ToArray();
		}

		public void stoprecording(string name)
		{
			bool flsave = false;
			lock (this)
				foreach (Recording r in lrecordings.Where(r => Path.GetFileName(r.fpath) == name).ToArray())
					flsave |= stop(r);
			if (flsave)
				lock (Common.settings)
					Common.settings.save();
		}

		public void deleterecording(string name)
		{
			stoprecording(name);
			File.Delete(Path.Combine(Common.settings.RecordingsFolder, Path.GetFileName(name)));
		}
	}
}
