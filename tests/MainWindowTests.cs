using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using RemoteExplorer;
using Xunit;

namespace Tests
{
    // connecting and the options, through the main window's menu commands
    [Collection("program")]
    public class MainWindowTests
    {
        static T field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        static void click(string menuhandler)
        {
            Host.form.BeginInvoke(new Action(() => typeof(Form1).GetMethod(menuhandler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Host.form, new object[] { null, EventArgs.Empty })));
        }

        static FormOptions openoptions(string menuhandler)
        {
            Func<FormOptions[]> open = () => (FormOptions[])Host.form.Invoke(new Func<FormOptions[]>(() => Application.OpenForms.OfType<FormOptions>().ToArray()));
            FormOptions[] before = open();
            click(menuhandler);
            FormOptions fo = null;
            Assert.True(Wait.Until(() => (fo = open().Except(before).FirstOrDefault()) != null));
            return fo;
        }

        static Settings.RemoteHost self(string password)
        {
            return new Settings.RemoteHost { host = "127.0.0.1", port = Common.settings.Port, user = "user", password = password };
        }

        [Fact]
        public void ConnectsToARemoteHostAndIsRefusedWithAWrongPassword()
        {
            Host.init();
            Host.form.Invoke(new Action(() => Host.form.connect(self("wrong"))));
            Assert.NotNull(Host.form.pmremote);
            Assert.True(Wait.Until(() => Host.form.pmremote == null, 15));

            Common.settings.LastRemoteHost = "";
            Host.form.Invoke(new Action(() => Host.form.connect(self("password"))));
            Assert.True(Wait.Until(() => Host.form.pmc.GetPacketManagers().Contains(Host.form.pmremote)));
            Assert.Equal("127.0.0.1", new Settings().LastRemoteHost);
        }

        [Fact]
        public void OptionsOnThisComputerAreSavedAndMoveTheListeners()
        {
            Host.init();
            FormOptions fo = openoptions("optionsToolStripMenuItem_Click");
            int port = Host.freeport();
            fo.Invoke(new Action(() =>
            {
                field<TextBox>(fo, "textBoxPort").Text = port.ToString();
                field<CheckBox>(fo, "checkBoxStartAutomatically").Checked = true;
                field<RadioButton>(fo, "radioButtonV900").Checked = true;
                field<RadioButton>(fo, "radioButtonCustom").Checked = true;
                field<TextBox>(fo, "textBoxMaxWidth").Text = "640";
                field<DataTable>(fo, "dataTableUsers").Rows.Add("anna", "pw");
                field<DataTable>(fo, "dataTableChannels").Rows.Add(true, "5", "Five");
                field<Button>(fo, "buttonSave").PerformClick();
            }));
            Assert.True(Wait.Until(() => !fo.Visible));

            Settings loaded = new Settings();
            Assert.Equal(port, loaded.Port);
            Assert.Equal(Settings.VideoSetting.V900, loaded.RemoteStreamingVideo);
            Assert.False(loaded.OpenImageOriginal);
            Assert.Equal(640, loaded.OpenImageMaxWidth);
            Assert.NotNull(loaded.users.finduser("anna", "pw"));
            Assert.Contains(loaded.Channels, c => c.name == "Five");
            Assert.NotNull(Host.connect("anna", "pw"));
            RegistryKey run = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");
            Assert.EndsWith("\" minimize", (string)run.GetValue("RemoteExplorer"));
        }

        // as a user types: the grid's last row, cell by cell, through its editing control
        static void type(DataGridView dgv, params string[] texts)
        {
            int row = dgv.Rows.Count - 1;
            for (int c = 0; c < texts.Length; c++)
            {
                dgv.CurrentCell = dgv.Rows[row].Cells[c];
                Assert.True(dgv.BeginEdit(true));
                dgv.EditingControl.Text = texts[c];
                Assert.True(dgv.EndEdit());
            }
        }

        [Fact]
        public void UsersTypedIntoTheGridAreSaved()
        {
            Host.init();
            FormOptions fo = openoptions("optionsToolStripMenuItem_Click");
            DataGridView users = field<DataGridView>(fo, "dataGridViewUsers");
            fo.Invoke(new Action(() =>
            {
                field<TabControl>(fo, "tabControl1").SelectedTab = field<TabPage>(fo, "tabPageUsers");
                int alice = users.Rows.Count - 1;
                type(users, "alice", "secret");
                // the password is shown as one bullet per character
                Assert.Equal("••••••", users.Rows[alice].Cells[1].FormattedValue);
                type(users, "carol", "pw2");
                // an edit left empty, as Mono commits it, is no user
                type(users, "");
                users.CurrentCell = users.Rows[0].Cells[0];
                field<Button>(fo, "buttonSave").PerformClick();
            }));
            Assert.True(Wait.Until(() => !fo.Visible));

            Settings loaded = new Settings();
            Assert.NotNull(loaded.users.finduser("alice", "secret"));
            Assert.NotNull(loaded.users.finduser("carol", "pw2"));
            Assert.DoesNotContain(loaded.users, u => u.name == "");
        }

        [Fact]
        public void OptionsOfTheRemoteHostAreReadAndSavedBack()
        {
            Host.init();
            Host.form.Invoke(new Action(() => Host.form.connect(self("password"))));
            Assert.True(Wait.Until(() => Host.form.pmc.GetPacketManagers().Contains(Host.form.pmremote)));
            Common.settings.DefaultTVTunerChannel = "1.2";
            FormOptions fo = openoptions("remoteOptionsToolStripMenuItem_Click");
            TextBox channel = field<TextBox>(fo, "textBoxDefaultTVTunerChannel");
            Assert.True(Wait.Until(() => (string)fo.Invoke(new Func<string>(() => channel.Text)) == "1.2"));
            fo.Invoke(new Action(() =>
            {
                channel.Text = "44.3";
                field<Button>(fo, "buttonSave").PerformClick();
            }));
            Assert.True(Wait.Until(() => new Settings().DefaultTVTunerChannel == "44.3"));
            Assert.Equal("44.3", Common.settings.DefaultTVTunerChannel);
        }
    }
}
