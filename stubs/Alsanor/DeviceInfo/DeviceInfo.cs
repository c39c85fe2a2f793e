// Stand-in for the maker's device and app-bundle info (Alsanor.DeviceInfo): read from the running program and the machine.
using System;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Alsanor.DeviceInfo
{
    public static class Bundle
    {
        private static AssemblyName entryAssembly
        {
            get { return (Assembly.GetEntryAssembly() ?? typeof(Bundle).Assembly).GetName(); }
        }

        public static string identifier
        {
            get { return entryAssembly.Name; }
        }

        public static string version
        {
            get { return entryAssembly.Version.ToString(3); }
        }

        public static string build
        {
            get { return entryAssembly.Version.Revision.ToString(); }
        }
    }

    public static class DeviceId
    {
        // The same for every run on this machine: a number made from the machine's name.
        public static string uniqueIdentifier
        {
            get
            {
                byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(System.Environment.MachineName));
                return (BitConverter.ToInt64(hash, 0) & long.MaxValue).ToString();
            }
        }
    }
}
