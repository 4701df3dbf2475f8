using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Converter;
using RemoteExplorer;
using Xunit;

namespace Tests
{
    // the remote host's windows, opened from the main window's menu
    [Collection("program")]
    public class RemoteWindowsTests
    {
        static T field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        static T open<T>(string menuhandler) where T : Form
        {
            if (Host.form.pmremote == null || !Host.form.pmc.GetPacketManagers().Contains(Host.form.pmremote))
            {
                Host.form.Invoke(new Action(() => Host.form.connect(new Settings.RemoteHost { host = "127.0.0.1", port = Common.settings.Port, user = "user", password = "password" })));
                Assert.True(Wait.Until(() => Host.form.pmc.GetPacketManagers().Contains(Host.form.pmremote)));
            }
            Host.form.BeginInvoke(new Action(() => typeof(Form1).GetMethod(menuhandler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Host.form, new object[] { null, EventArgs.Empty })));
            T form = null;
            Assert.True(Wait.Until(() => (form = (T)Host.form.Invoke(new Func<T>(() => Application.OpenForms.OfType<T>().LastOrDefault()))) != null));
            return form;
        }

        static string[] rows(Form form, string listview)
        {
            ListView lv = field<ListView>(form, listview);
            return (string[])form.Invoke(new Func<string[]>(() => lv.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray()));
        }

        [Fact]
        public void ProcessesOfTheHostAreListed()
        {
            Host.init();
            FormProcesses fp = open<FormProcesses>("processesToolStripMenuItem_Click");
            string id = Process.GetCurrentProcess().Id + "|";
            Assert.True(Wait.Until(() => rows(fp, "listViewProcesses").Any(r => r.StartsWith(id))));
            string[] me = rows(fp, "listViewProcesses").First(r => r.StartsWith(id)).Split('|');
            Assert.Equal(8, me.Length);
            Assert.Equal(Environment.UserName, me[6]);
            Assert.Contains("testhost", me[7]);
            fp.Invoke(new Action(fp.Close));
        }

        [Fact]
        public void RecordingScheduledForTheCaptureDevicesIsRecordedOnTheirChannel()
        {
            Host.init();
            FormCaptureDevices fcd = open<FormCaptureDevices>("captureDevicesToolStripMenuItem_Click");
            ListBox video = field<ListBox>(fcd, "listBoxVideo"), audio = field<ListBox>(fcd, "listBoxAudio");
            Assert.True(Wait.Until(() => (int)fcd.Invoke(new Func<int>(() => video.Items.Count + audio.Items.Count)) == 2));
            Func<FormOptions[]> options = () => (FormOptions[])Host.form.Invoke(new Func<FormOptions[]>(() => Application.OpenForms.OfType<FormOptions>().ToArray()));
            FormOptions[] before = options();
            fcd.Invoke(new Action(() =>
            {
                video.SelectedIndex = 0;
                audio.SelectedIndex = 0;
                field<Button>(fcd, "buttonRecord").PerformClick();
            }));
            FormOptions fo = null;
            Assert.True(Wait.Until(() => (fo = options().Except(before).FirstOrDefault()) != null));
            DataTable recordings = field<DataTable>(fo, "dataTableRecordings");
            Guid id = Guid.Empty;
            Assert.True(Wait.Until(() => (bool)fo.Invoke(new Func<bool>(() => recordings.Rows.Count > 1))));
            fo.Invoke(new Action(() =>
            {
                // the prefilled row, before the empty row where a new one is typed
                DataRow dr = recordings.Rows[recordings.Rows.Count - 2];
                Assert.Equal(new object[] { "Stand-in Video Capture", "Stand-in Audio Capture", "Now" }, new[] { dr["Video Device"], dr["Audio Device"], dr["Date"] });
                dr["Name"] = "news";
                dr["Channel"] = "5";
                dr["Minutes"] = (byte)1;
                id = (Guid)dr["ID"];
                field<Button>(fo, "buttonSave").PerformClick();
            }));

            // the host stores it and records it at once, tuned to its channel
            Assert.True(Wait.Until(() => Common.recordings.getrecordings().Any(r => r.name.StartsWith("news ") && r.status == "Recording")));
            Graph g = new Graph();
            Assert.EndsWith(".5", g.getchannel(g.checkfortvtuner(g.addcapturedevices("Stand-in Video Capture", ""))));
            Settings.ScheduledRecording sr;
            lock (Common.settings)
                sr = Common.settings.ScheduledRecordings.Single(x => x.ID == id);
            Assert.Equal(1, sr.minutes);
            fcd.Invoke(new Action(fcd.Close));
        }

        [Fact]
        public void RecordingsAreListedStoppedAndDeleted()
        {
            Host.init();
            Common.settings.RecordingsFolder = Path.Combine(Host.folder, "Recordings" + Guid.NewGuid().ToString("N"));
            Settings.ScheduledRecording sr = new Settings.ScheduledRecording { name = "show", date = "Every Day", time = DateTime.Now.AddMinutes(-1), minutes = 30, audiodevice = "Stand-in Audio Capture", profile = "A64", ID = Guid.NewGuid() };
            lock (Common.settings)
                Common.settings.ScheduledRecordings.Add(sr);
            Common.recordings.checkrecordings();
            FormRecordings fr = open<FormRecordings>("recordingsToolStripMenuItem_Click");
            ListView lv = field<ListView>(fr, "listViewRecordings");
            Func<string> row = () => rows(fr, "listViewRecordings").FirstOrDefault(r => r.StartsWith("show "));
            Assert.True(Wait.Until(() => row() != null && row().EndsWith("|Recording")));

            foreach (string button in new[] { "buttonStop", "buttonDelete" })
            {
                fr.Invoke(new Action(() =>
                {
                    lv.Items.Cast<ListViewItem>().First(i => i.Text.StartsWith("show ")).Selected = true;
                    field<Button>(fr, button).PerformClick();
                }));
                Assert.True(Wait.Until(() => button == "buttonStop" ? row() != null && row().EndsWith("|Finished") : row() == null));
            }
            Assert.DoesNotContain(Common.recordings.getrecordings(), r => r.name.StartsWith("show "));
            fr.Invoke(new Action(fr.Close));
            lock (Common.settings)
                Common.settings.ScheduledRecordings.Remove(sr);
        }
    }
}
