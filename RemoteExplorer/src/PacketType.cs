namespace RemoteExplorer
{
	// the packets the program answers, by the type byte they are sent with
	public enum PacketType : byte
	{
		RunningProcesses = 3,
		FileTransfer = 14,
		FileRangeCheckSums = 15,
		GetIcons = 16,
		Recordings = 17,
		StreamingData = 18,
		Settings = 19,
		FileOperations = 20,
		Files = 21,
		FileProperties = 22,
		CaptureDevices = 23,
		StreamingSource = 24
	}
}
