// Stand-in for the DeviceInfo plugin (not served here): CrossDeviceInfo.Current with the members
// the app reads, taken from the machine it runs on.
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        static readonly Lazy<DeviceInfo> current = new Lazy<DeviceInfo>(() => new DeviceInfo());

        public static DeviceInfo Current => current.Value;
    }

    public class DeviceInfo
    {
        /// <summary>The operating system's name, e.g. "Linux".</summary>
        public string Platform =>
            RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ? "Linux" :
            RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "macOS" :
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? "Windows" : "Unknown";

        /// <summary>The operating system's version.</summary>
        public string Version => Environment.OSVersion.Version.ToString();

        /// <summary>The version of the program that runs the app.</summary>
        public string AppVersion => (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();
    }
}
