using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Tests
{
    // CustomActions install / uninstall <folder> hand Resizer.dll to regsvr32 (stubs/regsvr32 on PATH).
    public class CustomActionsTests
    {
        static void runcustomactions(params string[] args)
        {
            Type t = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomActions.exe")).GetType("CustomActions.Program");
            t.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
        }

        [Fact]
        public void InstallRegistersAndUninstallUnregistersResizer()
        {
            string root = Path.Combine(Path.GetTempPath(), "ca" + Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(root, "with dll"), empty = Path.Combine(root, "empty");
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(empty);
            File.WriteAllText(Path.Combine(folder, "Resizer.dll"), "dll");
            string registry = Path.Combine(root, "registry");
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/regsvr32"));
            Environment.SetEnvironmentVariable("PATH", stubs + ":" + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("REGSVR32_REGISTRY", registry);
            string dll = Path.Combine(folder, "Resizer.dll");

            runcustomactions("install", folder);
            Assert.True(Wait.Until(() => File.Exists(registry) && File.ReadAllText(registry).Contains(dll)));

            runcustomactions("install", empty);
            runcustomactions("install");
            runcustomactions("uninstall", folder);
            Assert.True(Wait.Until(() => File.ReadAllText(registry).Trim() == ""));
        }
    }
}
