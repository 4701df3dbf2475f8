using System;
using System.IO;
using System.Linq;
using Converter;
using Xunit;

namespace Tests
{
    public class ConverterTests
    {
        static readonly byte[] asfheaderguid = { 0x30, 0x26, 0xB2, 0x75, 0x8E, 0x66, 0xCF, 0x11, 0xA6, 0xD9, 0x00, 0xAA, 0x00, 0x62, 0xCE, 0x6C };

        // A Windows Media profile with one <streamconfig> a stream.
        static string writeprofile(string folder, params string[] majortypes)
        {
            string fpath = Path.Combine(folder, "profile" + majortypes.Length + ".prx");
            File.WriteAllText(fpath, "<profile version=\"589824\" name=\"test\">" + string.Concat(majortypes.Select((t, i) =>
                "<streamconfig majortype=\"{" + t + "}\" streamnumber=\"" + (i + 1) + "\" bitrate=\"64000\"></streamconfig>")) + "</profile>");
            return fpath;
        }
        const string audio = "73647561-0000-0010-8000-00AA00389B71", video = "73646976-0000-0010-8000-00AA00389B71";

        static string newfolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "conv" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void AsfFileConvertedThroughTheWriterKeepsItsBytes()
        {
            string folder = newfolder();
            byte[] data = new byte[300000];
            new Random(3).NextBytes(data);
            asfheaderguid.CopyTo(data, 0);
            string input = Path.Combine(folder, "in.wmv"), output = Path.Combine(folder, "out.wmv");
            File.WriteAllBytes(input, data);

            Graph g = new Graph();
            object source = g.addsourcefromfile(input);
            Graph.ASFWriterInfo writer = g.addasfwriter(writeprofile(folder, audio, video), output);
            g.connectfilters(source, writer.asfwriter);
            g.reconnectfilter(source);
            g.run();
            Assert.Equal(1, g.waitforcompletion());
            Assert.Equal(1, g.getmediacode().code);
            Assert.Equal(data, File.ReadAllBytes(output));
            g.stop();
            g.dispose();

            Assert.ThrowsAny<Exception>(() => new Graph().addsourcefromfile(Path.Combine(folder, "missing.wmv")));
        }

        [Fact]
        public void CaptureDevicesRecordNothingAndKeepTheirTunerChannel()
        {
            string[] videodevices, audiodevices;
            Graph.getcapturedevices(out videodevices, out audiodevices);
            Assert.Single(videodevices);
            Assert.Single(audiodevices);

            string folder = newfolder(), output = Path.Combine(folder, "rec.wmv");
            Graph g = new Graph();
            Graph.CaptureDevicesInfo devices = g.addcapturedevices(videodevices[0], audiodevices[0]);
            Assert.NotSame(devices.filtervideo, devices.filteraudio);
            object tuner = g.checkfortvtuner(devices);
            g.changechannel(tuner, "44.5");
            Assert.Equal("44.5", g.getchannel(tuner));
            g.changechannel(tuner, "7");
            Assert.Equal("44.7", g.getchannel(tuner));

            Graph.ASFWriterInfo writer = g.addasfwriter(writeprofile(folder, audio, video), output);
            g.connectfilters(devices, writer.asfwriter);
            g.run();
            Assert.True(Tests.Wait.Until(() => File.Exists(output)));
            Assert.Throws<System.Runtime.InteropServices.COMException>(() => g.getmediacode());
            g.stop();
            Assert.Equal(0, new FileInfo(output).Length);

            // an audio device alone has no tuner; an unknown device is not added
            Graph g2 = new Graph();
            Assert.Null(g2.checkfortvtuner(g2.addcapturedevices("", audiodevices[0])));
            Assert.Null(g2.addcapturedevice("No such camera", true));
        }

        [Fact]
        public void ChannelsAreParsedAndCombined()
        {
            Assert.Equal(new[] { 5, 3 }, Graph.parsechannel("5.x.3"));
            Assert.Empty(Graph.parsechannel(""));
            Assert.Equal("44.5.1", Graph.combinechannel(new[] { 44, 5, 1 }));
            Assert.Equal("", Graph.combinechannel(new int[0]));
        }
    }
}
