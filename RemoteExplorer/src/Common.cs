using System;
using System.IO;

namespace RemoteExplorer
{
	static class Common
	{
		public static string[] args = null;
		public static Form1 formmain = null;
		public static IconListMD5 iconsfromfiles = new IconListMD5();
		public static ImageListIcons imagelisticons = new ImageListIcons();
		public static Settings settings = new Settings();
		public static Recordings recordings = new Recordings();
		public static SessionObjects sessionobjects = new SessionObjects();

		public static string getuserdatafolder()
		{
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Beldevio\\Remote Explorer";
			if (Directory.Exists(folder) == false)
				Directory.CreateDirectory(folder);
			return folder;
		}
		public static string getuserdatastreamfolder()
		{
			string folder = getuserdatafolder() + "\\Streaming";
			if (Directory.Exists(folder) == false)
				Directory.CreateDirectory(folder);
			return folder;
		}

		public static void AddMessage(params string[] m)
		{
			string message = "";
			for (int i = 0; i < m.Length; i++)
			{
				if (message == "")
					message = m[i];
				else
					message += "\t" + m[i];
			}
			formmain.AddMessage(message);
		}

		public static void AddMessageNotify(string title, params string[] m)
		{
			string message = title;
			for (int i = 0; i < m.Length; i++)
			{
				message += "\t" + m[i];
			}
			formmain.AddMessage(message);

			message = "";
			for (int i = 0; i < m.Length; i++)
			{
				if (message == "")
					message = m[i];
				else
					message += "," + m[i];
			}
			formmain.Notify(title, message);
		}

		public static void RemovePathRoot(ref string path, out string pathroot)
		{
			pathroot = path;
			int ix;
			ix = path.IndexOf('\\');
			if (ix == -1)
			{
				path = "";
				return;
			}
			pathroot = path.Substring(0, ix);
			path = path.Substring(ix + 1);
		}

		public static string getprofile(string profilecode)
		{
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Beldevio\\Remote Explorer\\Profiles";
			string filename="";
			if (profilecode == "A64")
				filename = "audio64";
			else if (profilecode == "A192")
				filename = "audio192";
			else if (profilecode == "V300")
				filename = "video300";
			else if (profilecode == "V500")
				filename = "video500";
			else if (profilecode == "V700")
				filename = "video700";
			else if (profilecode == "V900")
				filename = "video900";
			else if (profilecode == "V1800")
				filename = "video1800";
			else
				throw new Exception("Bad profile\t" + profilecode);
			return Path.Combine(folder, filename + ".prx");
		}

		public static void getvideoprofilesize(string profilecode, out int width, out int height)
		{
			width = 0;
			height = 0;
			if (profilecode == "V300")
			{
				width = 320;
				height = 180;
			}
			else if (profilecode == "V500")
			{
				width = 400;
				height = 224;
			}
			else if (profilecode == "V700")
			{
				width = 480;
				height = 270;
			}
			else if (profilecode == "V900")
			{
				width = 640;
				height = 360;
			}
			else if (profilecode == "V1800")
			{
				width = 854;
				height = 480;
			}
			else
				throw new Exception("Bad profile\t" + profilecode);
		}
	}
}
