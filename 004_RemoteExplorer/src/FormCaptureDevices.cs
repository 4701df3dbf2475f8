namespace RemoteExplorer
{
	public class FormCaptureDevices : FormCommunication
	{
		// the devices a recording is scheduled for, handed to FormOptions
		public class RecordingInfo
		{
			public string devicevideo = "";
			public string deviceaudio = "";
		}
	}
}
