using PelneZa;
using System;
using System.IO;

namespace SyviLix
{
    /// <summary>
    /// The client's own paths and addresses that the marketing service reads.
    /// </summary>
    public static class AppConfig
    {
        /// <summary>
        /// The API the client talks to.
        /// </summary>
        public static string ApiClient => ApiAddress.Main;

        /// <summary>
        /// Temporary files that the activity pages do not serve (e.g. the campaign video); created
        /// when first read.
        /// </summary>
        public static string TempNoWebRootPath => Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp")).FullName;

        /// <summary>
        /// The activity page (index.html) and the campaign data it reads (index.js); created when
        /// first read.
        /// </summary>
        public static string TempActivityPath => Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp", "Activity")).FullName;
    }
}
