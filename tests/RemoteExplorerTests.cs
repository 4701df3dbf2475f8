using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using Converter;
using Packets;
using RemoteExplorer;
using Xunit;

namespace Tests
{
    [Collection("program")]
    public class StartTests
    {
        // the started main window answers packets on Port and listens on Port + 1.
        [Fact]
        public void StartedProgramAnswersItsPeersAndRestartsOnANewPort()
        {
            Host.init();
            Assert.NotNull(Host.pm);
            Assert.Same(Host.form, Common.formmain);
            PacketRunningProcesses prp = Host.run(new PacketRunningProcesses());
            PacketRunningProcesses.RunningProcess me = prp.rprocesses.Single(p => p.id == Process.GetCurrentProcess().Id);
            Assert.NotEqual("", me.name);
            Assert.Equal(Environment.UserName, me.user);
            Assert.True(me.memory > 0);
            Assert.True(Math.Abs((me.starttime - Process.GetCurrentProcess().StartTime).TotalSeconds) < 5);
            using (TcpClient tc = new TcpClient("127.0.0.1", Common.settings.Port + 1)) { }

            // a wrong password is refused
            Assert.Null(Host.connect("user", "wrong"));

            int oldport = Common.settings.Port;
            Common.settings.Port = Host.freeport();
            Host.form.Invoke(new Action(Host.form.RestartListeners));
            Assert.NotNull(Host.connect("user", "password"));
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", oldport));
            using (TcpClient tc = new TcpClient("127.0.0.1", Common.settings.Port + 1)) { }
        }
    }

    [Collection("program")]
    public class SettingsTests
    {
        [Fact]
        public void SettingsAreSavedAndLoadedWithTheirCredentials()
        {
            Host.init();
            Settings.RemoteHost rh = new Settings.RemoteHost { host = "other", port = 12000, user = "anna", password = "s3cret" };
            Common.settings.RemoteHosts.Add(rh);
            Common.settings.KeepTransferFileProperties = false;
            Common.settings.save();
            string fpath = Path.Combine(Common.getuserdatafolder(), "settings.xml");
            Assert.DoesNotContain("s3cret", File.ReadAllText(fpath));

            Settings loaded = new Settings();
            Settings.RemoteHost rh2 = loaded.RemoteHosts.Last();
            Assert.Equal(new object[] { "other", 12000, "anna", "s3cret" }, new object[] { rh2.host, rh2.port, rh2.user, rh2.password });
            Assert.NotNull(loaded.users.finduser("user", "password"));
            Assert.False(loaded.KeepTransferFileProperties);
            Assert.Equal(Common.settings.Port, loaded.Port);
            Common.settings.RemoteHosts.Remove(rh);
        }

        [Fact]
        public void SettingsPacketStoresWhatIsSavedAndAlwaysAnswers()
        {
            Host.init();
            PacketSettings ps = Host.run(new PacketSettings { qflsave = false });
            Assert.Contains(ps.qrMediaTypes, m => m.extension == ".wmv" && m.flvideo);
            Assert.True(Math.Abs((ps.rdtnow - DateTime.Now).TotalSeconds) < 5);

            Settings.ScheduledRecording sr = new Settings.ScheduledRecording { name = "later", date = "Every Sunday", time = DateTime.Now.AddHours(-3), minutes = 10, ID = Guid.NewGuid() };
            ps.qflsave = true;
            ps.qrMediaTypes = new[] { new Settings.MediaType(".ogg", false) };
            ps.qrDefaultTVTunerChannel = "44.2";
            ps.qrChannels = new[] { new Settings.Channel { number = "2", name = "Two", flfavorite = true } };
            ps.qrScheduledRecordings = new[] { sr };
            PacketSettings reply = Host.run(new PacketSettings
            {
                qflsave = true, qrMediaTypes = ps.qrMediaTypes, qrRecordingsFolder = ps.qrRecordingsFolder, qrDefaultTVTunerChannel = "44.2",
                qrDigitalTVQuality = 2, qrChannels = ps.qrChannels, qrScheduledRecordings = ps.qrScheduledRecordings
            });
            Assert.Equal(".ogg", reply.qrMediaTypes.Single().extension);
            Assert.Equal("Two", reply.qrChannels.Single().name);
            Assert.Equal(sr.ID, reply.qrScheduledRecordings.Single().ID);
            Assert.Equal("44.2", Common.settings.DefaultTVTunerChannel);
            Assert.Equal(2, new Settings().DigitalTVQuality);
        }
    }

    [Collection("program")]
    public class FileTests
    {
        static string newfolder()
        {
            string folder = Path.Combine(Host.folder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        static PacketFileOperations.FileOperation op(PacketFileOperations.FileOperationType type, string fpath1, string fpath2 = "")
        {
            return new PacketFileOperations.FileOperation { type = type, fpath1 = fpath1, fpath2 = fpath2 };
        }

        [Fact]
        public void FileOperationsCopyMoveAndDeleteFilesAndFoldersAndReportFailures()
        {
            Host.init();
            string f = newfolder();
            Directory.CreateDirectory(Path.Combine(f, "a", "sub"));
            File.WriteAllText(Path.Combine(f, "a", "sub", "x.txt"), "x");
            File.WriteAllText(Path.Combine(f, "y.txt"), "y");
            var copy = PacketFileOperations.FileOperationType.Copy;
            var move = PacketFileOperations.FileOperationType.Move;
            var delete = PacketFileOperations.FileOperationType.Delete;

            PacketFileOperations pfo = Host.run(new PacketFileOperations
            {
                qfileoperations = new[] {
                    op(copy, Path.Combine(f, "a"), Path.Combine(f, "b")),
                    op(copy, Path.Combine(f, "y.txt"), Path.Combine(f, "b", "y2.txt")),
                    op(move, Path.Combine(f, "y.txt"), Path.Combine(f, "z.txt")),
                    op(copy, Path.Combine(f, "z.txt"), Path.Combine(f, "b", "y2.txt")),
                    op(delete, Path.Combine(f, "a")),
                    op(delete, Path.Combine(f, "missing.txt")) }
            }, true);
            Assert.Equal("x", File.ReadAllText(Path.Combine(f, "b", "sub", "x.txt")));
            Assert.Equal("y", File.ReadAllText(Path.Combine(f, "b", "y2.txt")));
            Assert.True(File.Exists(Path.Combine(f, "z.txt")) && !File.Exists(Path.Combine(f, "y.txt")));
            Assert.False(Directory.Exists(Path.Combine(f, "a")));
            string[] errors = pfo.rErrors.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(2, errors.Length);
            Assert.StartsWith(Path.Combine(f, "z.txt") + "\t", errors[0]);
            Assert.StartsWith(Path.Combine(f, "missing.txt") + "\t", errors[1]);

            // the same through the host: moving a folder
            pfo = Host.run(new PacketFileOperations { qfileoperations = new[] { op(move, Path.Combine(f, "b"), Path.Combine(f, "c")) } });
            Assert.Equal("", pfo.rErrors);
            Assert.True(File.Exists(Path.Combine(f, "c", "sub", "x.txt")));
        }

        [Fact]
        public void RangesAreCheckSummedAndTransferredBothWays()
        {
            Host.init();
            string f = newfolder(), fpath = Path.Combine(f, "data.bin");
            byte[] data = new byte[250000];
            new Random(5).NextBytes(data);
            File.WriteAllBytes(fpath, data);

            using (FileStream fs = File.OpenRead(fpath))
            using (PartialStream ps = new PartialStream(fs, 100000, 199999))
            {
                Assert.Equal(100000, ps.Length);
                byte[] buf = new byte[200000];
                Assert.Equal(100000, ps.Read(buf, 0, buf.Length));
                Assert.Equal(data.Skip(100000).Take(100000), buf.Take(100000));
                Assert.Equal(0, ps.Read(buf, 0, 10));
                ps.Close();
                Assert.True(fs.CanRead);
                Assert.Equal(50000, new PartialStream(fs, 200000, 299999).Length);
            }

            FileRange[] ranges = { new FileRange(0, 99999), new FileRange(100000, 199999), new FileRange(200000, 249999) };
            PacketFileRangeCheckSums pcs = Host.run(new PacketFileRangeCheckSums { qfpath = fpath, qranges = ranges });
            Assert.Equal(ranges.Select(r => CheckSums.getchecksum(new MemoryStream(data, (int)r.start, (int)(r.end - r.start + 1)))), pcs.rchecksums);
            Assert.Contains("File does not exists", Host.run(new PacketFileRangeCheckSums { qfpath = fpath + ".x", qranges = ranges }).rErrors);

            PacketFileTransfer read = Host.run(new PacketFileTransfer { qfpath = fpath, qranges = new[] { ranges[2], ranges[0] } });
            Assert.Equal(data.Skip(200000), read.qrbuffers[0]);
            Assert.Equal(data.Take(100000), read.qrbuffers[1]);

            string fcopy = Path.Combine(f, "new", "copy.bin");
            PacketFileTransfer write = Host.run(new PacketFileTransfer { qfpath = fcopy, qflwrite = true, qranges = new[] { ranges[1], ranges[2], ranges[0] }, qrbuffers = new[] { read.qrbuffers[1], read.qrbuffers[0], read.qrbuffers[1] } });
            Assert.Equal("", write.rErrors);
            Assert.Equal(data.Take(100000).Concat(data.Take(100000)).Concat(data.Skip(200000)), File.ReadAllBytes(fcopy));

            Assert.NotEqual("", Host.run(new PacketFileTransfer { qfpath = fpath, qranges = new[] { new FileRange(240000, 260000) } }).rErrors);
        }
    }

    [Collection("program")]
    public class RecordingsTests
    {
        static Settings.ScheduledRecording at(string date, DateTime time, byte minutes)
        {
            return new Settings.ScheduledRecording { date = date, time = time, minutes = minutes, ID = Guid.NewGuid() };
        }

        [Fact]
        public void ScheduleRulesSayWhichEntriesAreDue()
        {
            DateTime monday = new DateTime(2026, 12, 14, 20, 10, 0), saturday = new DateTime(2026, 12, 19, 20, 10, 0);
            DateTime eight = new DateTime(2000, 1, 1, 20, 0, 0);
            Func<string, DateTime, bool> due = (date, now) => Recordings.getdue(at(date, eight, 30), now) != DateTime.MinValue;
            Assert.True(due("Every Monday", monday));
            Assert.False(due("Every Monday", saturday));
            Assert.True(due("Every Weekday", monday));
            Assert.False(due("Every Weekday", saturday));
            Assert.True(due("Every Weekend", saturday));
            Assert.False(due("Every Weekend", monday));
            Assert.True(due("Every Day", saturday));
            Assert.True(due("Now", monday));
            Assert.True(due(monday.ToString("d"), monday));
            Assert.False(due(saturday.ToString("d"), monday));
            // due from its time for its minutes
            Assert.False(due("Every Day", monday.AddMinutes(-11)));
            Assert.False(due("Every Day", monday.AddMinutes(20)));
            Assert.Equal(monday.AddMinutes(-10), Recordings.getdue(at("Every Day", eight, 30), monday));
            // a recording that goes on past midnight started the day before
            Assert.Equal(new DateTime(2026, 12, 13, 23, 50, 0), Recordings.getdue(at("Every Sunday", new DateTime(2000, 1, 1, 23, 50, 0), 30), monday.Date.AddMinutes(5)));
        }

        [Fact]
        public void DueRecordingsAreRecordedTunedStoppedAndDeleted()
        {
            Host.init();
            Common.settings.RecordingsFolder = Path.Combine(Host.folder, "Recordings" + Guid.NewGuid().ToString("N"));
            Graph.getcapturedevices(out string[] video, out string[] audio);
            Settings.ScheduledRecording once = at("Now", DateTime.Now.AddSeconds(-57), 1);
            once.name = "once";
            once.videodevice = video[0];
            once.audiodevice = audio[0];
            once.channel = "44.9";
            Settings.ScheduledRecording daily = at("Every Day", DateTime.Now.AddMinutes(-1), 30);
            daily.name = "daily";
            daily.audiodevice = audio[0];
            daily.profile = "A64";
            lock (Common.settings)
                Common.settings.ScheduledRecordings.AddRange(new[] { once, daily });

            Common.recordings.checkrecordings();
            PacketRecordings pr = Host.run(new PacketRecordings());
            Assert.Equal(new[] { "Recording", "Recording" }, pr.rrecordings.Select(r => r.status));
            string oncefile = pr.rrecordings.Single(r => r.name.StartsWith("once")).name;
            string dailyfile = pr.rrecordings.Single(r => r.name.StartsWith("daily")).name;
            Assert.EndsWith(".wmv", oncefile);
            Assert.EndsWith(".wma", dailyfile);
            Graph g = new Graph();
            Assert.Equal("44.9", g.getchannel(g.checkfortvtuner(g.addcapturedevices(video[0], ""))));

            // the one-off ends after its minute and is marked stopped; the daily one is stopped by hand
            Assert.True(Wait.Until(() => { Common.recordings.checkrecordings(); return once.stopped; }, 10));
            pr = Host.run(new PacketRecordings { qoperation = PacketRecordings.Operation.Stop, qrecording = dailyfile });
            Assert.Equal(new[] { "Finished", "Finished" }, pr.rrecordings.Select(r => r.status));
            Assert.False(daily.stopped);
            Common.recordings.checkrecordings();
            Assert.Equal(2, Common.recordings.getrecordings().Length);
            Assert.Contains("<Stopped>True</Stopped>", File.ReadAllText(Path.Combine(Common.getuserdatafolder(), "settings.xml")));

            pr = Host.run(new PacketRecordings { qoperation = PacketRecordings.Operation.Delete, qrecording = oncefile });
            Assert.Equal(dailyfile, pr.rrecordings.Single().name);
            lock (Common.settings)
            {
                Common.settings.ScheduledRecordings.Remove(once);
                Common.settings.ScheduledRecordings.Remove(daily);
            }
        }
    }
}
