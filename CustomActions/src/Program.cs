/*
 * Silently registers or unregisters Resizer.dll through regsvr32, taking the action and the DLL's
 * folder from the command-line arguments.
 */
using System.Diagnostics;

namespace CustomActions
{
    class Program
    {
        static void Main(string[] args)
        {
            // With fewer than two arguments, or a first argument other than install or uninstall,
            // the program exits without doing anything.
            if (args.Length < 2)
            {
                return;
            }
            if (args[0] == "install")
            {
                Process.Start("regsvr32", "/s \"" + args[1] + "\\Resizer.dll\"");
            }
            else if (args[0] == "uninstall")
            {
                Process.Start("regsvr32", "/s /u \"" + args[1] + "\\Resizer.dll\"");
            }
        }
    }
}
