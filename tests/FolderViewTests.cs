using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RemoteExplorer;
using Xunit;

namespace Tests
{
    // the folder view's commands, on this computer and on the connected host
    [Collection("program")]
    public class FolderViewTests
    {
        static string newfolder()
        {
            string folder = Path.Combine(Host.folder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        static void connectself()
        {
            if (Host.form.pmremote != null && Host.form.pmc.GetPacketManagers().Contains(Host.form.pmremote))
                return;
            Host.form.Invoke(new Action(() => Host.form.connect(new Settings.RemoteHost { host = "127.0.0.1", port = Common.settings.Port, user = "user", password = "password" })));
            Assert.True(Wait.Until(() => Host.form.pmc.GetPacketManagers().Contains(Host.form.pmremote)));
        }

        static string[] listed()
        {
            return (string[])Host.form.Invoke(new Func<string[]>(() => Host.form.listViewFiles.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text + "|" + i.ImageKey).ToArray()));
        }

        // lists a folder; a listing that the connect asked for may come after it, so it is listed again then
        static void list(string folder)
        {
            for (int i = 0; i < 3; i++)
            {
                Host.form.Invoke(new Action(() => Host.form.listfolder(folder)));
                Assert.True(Wait.Until(() => Host.form.fpathfolder == folder));
                System.Threading.Thread.Sleep(500);
                if (Host.form.fpathfolder == folder)
                    return;
            }
        }

        static ProcessFileTransfer transfer(bool flupload, string local, string remote)
        {
            ProcessFileTransfer pft = new ProcessFileTransfer(Host.pm, flupload, local, remote);
            bool fldone = false;
            pft.Completed += p => fldone = true;
            pft.Start();
            Assert.True(Wait.Until(() => fldone, 20));
            return pft;
        }

        [Fact]
        public void FoldersAreListedWithIconsSharedByMD5()
        {
            Host.init();
            string f = newfolder();
            Directory.CreateDirectory(Path.Combine(f, "sub"));
            File.WriteAllText(Path.Combine(f, "a.txt"), "a");
            File.WriteAllText(Path.Combine(f, "b.txt"), "b");
            connectself();
            list(f);
            Assert.True(Wait.Until(() => listed().Length == 3));
            string[] items = listed();
            Assert.StartsWith("sub|Folder|", items[0]);
            string key = items[1].Split('|')[2];
            Assert.Equal(new[] { "a.txt|File|" + key, "b.txt|File|" + key }, items.Skip(1));
            Assert.True(Wait.Until(() => Common.imagelisticons.imagelist.Images.ContainsKey(key)));

            PacketFiles pf = Host.run(new PacketFiles { qfpath = f });
            Assert.Equal(new[] { f, Path.Combine(f, "sub") }, pf.rfiles.folders.Select(x => x.fpath));
            Assert.Equal(Path.Combine(f, "b.txt"), pf.rfiles.getfpathbyix(1));
            Assert.Same(Common.iconsfromfiles.get(pf.rfiles.files[0].iconmd5), Common.iconsfromfiles.get(pf.rfiles.files[1].iconmd5));
            Assert.Equal(key, pf.rfiles.files[0].iconmd5.convert());

            // a bad path is an error, and the view stays where it was
            Assert.StartsWith(Path.Combine(f, "none") + "\t", Host.run(new PacketFiles { qfpath = Path.Combine(f, "none") }).rErrors);
            list(f);
            Host.form.Invoke(new Action(() => Host.form.listfolder(Path.Combine(f, "none"))));
            System.Threading.Thread.Sleep(500);
            Assert.Equal(f, Host.form.fpathfolder);
        }

        [Fact]
        public void CopyMoveAndDeleteAskBeforeDeleting()
        {
            Host.init();
            string f = newfolder(), target = Path.Combine(f, "target");
            Directory.CreateDirectory(target);
            File.WriteAllText(Path.Combine(f, "a.txt"), "a");
            File.WriteAllText(Path.Combine(f, "b.txt"), "b");
            connectself();
            list(f);
            Host.form.Invoke(new Action(() => Host.form.fileoperations(PacketFileOperations.FileOperationType.Copy, new[] { Path.Combine(f, "a.txt") }, target)));
            Assert.True(Wait.Until(() => File.Exists(Path.Combine(target, "a.txt"))));
            Host.form.Invoke(new Action(() => Host.form.fileoperations(PacketFileOperations.FileOperationType.Move, new[] { Path.Combine(f, "b.txt") }, target)));
            Assert.True(Wait.Until(() => File.Exists(Path.Combine(target, "b.txt")) && !File.Exists(Path.Combine(f, "b.txt"))));
            Assert.True(Wait.Until(() => listed().Length == 2));

            foreach (string answer in new[] { "No", "Yes" })
            {
                Host.form.BeginInvoke(new Action(() => Host.form.fileoperations(PacketFileOperations.FileOperationType.Delete, new[] { target }, "")));
                Form box = null;
                Assert.True(Wait.Until(() => (box = (Form)Host.form.Invoke(new Func<Form>(() => Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Text == "Delete Confirmation")))) != null));
                box.Invoke(new Action(() => box.Controls.OfType<Button>().Single(b => b.Text == answer).PerformClick()));
                System.Threading.Thread.Sleep(500);
                Assert.Equal(answer == "No", Directory.Exists(target));
            }
            Assert.True(Wait.Until(() => listed().Length == 1 && listed()[0].StartsWith("a.txt|")));
        }

        [Fact]
        public void TransfersSkipEqualRangesAndKeepDatesAsSet()
        {
            Host.init();
            string f = newfolder(), remote = Path.Combine(f, "remote.bin");
            byte[] data = new byte[350000];
            new Random(7).NextBytes(data);
            File.WriteAllBytes(remote, data);
            File.SetLastWriteTime(remote, new DateTime(2020, 5, 6, 7, 8, 9));
            Directory.CreateDirectory(Path.Combine(f, "local"));
            connectself();

            // the download through the folder view's command
            Common.settings.KeepTransferFileProperties = true;
            Host.form.Invoke(new Action(() => Host.form.download(new[] { remote }, Path.Combine(f, "local"))));
            string local = Path.Combine(f, "local", "remote.bin");
            Assert.True(Wait.Until(() => File.Exists(local) && File.GetLastWriteTime(local) == new DateTime(2020, 5, 6, 7, 8, 9)));
            Assert.Equal(data, File.ReadAllBytes(local));

            // one changed range is all that is sent again
            using (FileStream fs = new FileStream(local, FileMode.Open)) { fs.Position = 150000; fs.WriteByte((byte)(data[150000] + 1)); }
            Assert.Equal(0, transfer(false, local, remote).rrangessent - 1);
            Assert.Equal(data, File.ReadAllBytes(local));
            Assert.Equal(0, transfer(false, local, remote).rrangessent);

            // an upload over a longer file shortens it; without the setting the dates stay the host's own
            Common.settings.KeepTransferFileProperties = false;
            byte[] shorter = data.Take(120000).ToArray();
            shorter[50000] ^= 1;
            File.WriteAllBytes(local, shorter);
            ProcessFileTransfer up = transfer(true, local, remote);
            Assert.Equal("", up.rErrors);
            Assert.Equal(1, up.rrangessent);
            Assert.Equal(shorter, File.ReadAllBytes(remote));
            Assert.NotEqual(File.GetLastWriteTime(local), new DateTime(2020, 5, 6, 7, 8, 9));
            File.SetLastWriteTime(local, new DateTime(2019, 1, 1));
            transfer(true, local, remote);
            Assert.NotEqual(new DateTime(2019, 1, 1), File.GetLastWriteTime(remote));
            Common.settings.KeepTransferFileProperties = true;
            transfer(true, local, remote);
            Assert.Equal(new DateTime(2019, 1, 1), File.GetLastWriteTime(remote));

            Assert.Contains("File does not exists", transfer(false, local, remote + ".none").rErrors);
            // a range the host can't read comes back as an error
            PacketFileTransfer past = Host.run(new PacketFileTransfer { qfpath = remote, qranges = new[] { new FileRange(0, 9), new FileRange(500000, 500009), new FileRange(10, 19) } });
            Assert.StartsWith(remote + "\t", past.rErrors);
        }

        [Fact]
        public void ImagesOpenInTheirOriginalOrACustomSize()
        {
            Host.init();
            Common.settings.OpenImageOriginal = true;
            Assert.Equal(new Size(1200, 600), FormImage.getimagesize(new Size(1200, 600)));
            Common.settings.OpenImageOriginal = false;
            Common.settings.OpenImageMaxWidth = 800;
            Common.settings.OpenImageMaxHeight = 800;
            Assert.Equal(new Size(800, 400), FormImage.getimagesize(new Size(1200, 600)));
            Assert.Equal(new Size(300, 800), FormImage.getimagesize(new Size(600, 1600)));
            Assert.Equal(new Size(100, 50), FormImage.getimagesize(new Size(100, 50)));

            string f = newfolder(), fpath = Path.Combine(f, "picture.png");
            using (Bitmap b = new Bitmap(1200, 600))
                b.Save(fpath, System.Drawing.Imaging.ImageFormat.Png);
            connectself();
            Host.form.Invoke(new Action(() => Host.form.open(fpath, false)));
            FormImage fi = null;
            Assert.True(Wait.Until(() => (fi = (FormImage)Host.form.Invoke(new Func<FormImage>(() => Application.OpenForms.OfType<FormImage>().FirstOrDefault()))) != null));
            Assert.Equal(new Size(800, 400), (Size)fi.Invoke(new Func<Size>(() => fi.ClientSize)));
            fi.Invoke(new Action(fi.Close));
            Common.settings.OpenImageOriginal = true;
        }
    }
}
