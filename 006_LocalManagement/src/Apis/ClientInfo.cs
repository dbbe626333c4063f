using System;
using System.Reflection;

namespace LocalManagement
{
    /// <summary>
    /// Host stand-in: the client's platform, version and device identity that uploads carry in
    /// their headers. The user-id encryption is not known: Encrypt hands the id on as plain text.
    /// </summary>
    internal static class ClientInfo
    {
        public static string Platform => "windows";

        public static AssemblyName Current => (Assembly.GetEntryAssembly() ?? typeof(ClientInfo).Assembly).GetName();

        public static string DeviceId => Environment.MachineName;

        public static string DeviceName => Environment.MachineName;

        public static string Encrypt(long value)
        {
            return value.ToString();
        }
    }

    internal static class ResponseHelper
    {
        /// <summary>
        /// The reply text without the given wrapper text (unchanged when it is empty).
        /// </summary>
        public static string Clean(string text, string wrapper)
        {
            return string.IsNullOrEmpty(wrapper) || text == null ? text : text.Replace(wrapper, "");
        }
    }
}
