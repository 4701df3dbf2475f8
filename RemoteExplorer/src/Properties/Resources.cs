using System.Drawing;

namespace RemoteExplorer.Properties
{
	internal static class Resources
	{
		// the program's icon (a blank placeholder: the art is missing)
		internal static Icon logo
		{
			get
			{
				using (System.IO.Stream s = typeof(Resources).Assembly.GetManifestResourceStream("RemoteExplorer.Properties.logo.ico"))
					return new Icon(s);
			}
		}
	}
}
