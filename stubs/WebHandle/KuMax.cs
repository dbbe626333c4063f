// Plain stand-in for the 3ds Max host link (3ds Max is a host program, not available here): a 3ds Max folder is
// recognised by its 3dsmax.exe; there is no MAXScript listener, so scripts are never run.
using System;
using System.IO;
using System.Linq;

namespace WebHandle.KuMax
{
    public class Launcher
    {
        public static Launcher Instance { get; } = new Launcher();

        /// <summary>Folder of the client's data that is copied into a 3ds Max's Scripts folder.</summary>
        public string DataPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MaxScript");

        /// <summary>True when the folder holds 3dsmax.exe; version is the number in the folder's name (e.g. "2020").</summary>
        public bool Is3dMax(string path, out string version)
        {
            version = null;
            if (string.IsNullOrEmpty(path) || !File.Exists(Path.Combine(path, "3dsmax.exe")))
                return false;
            version = new string(Path.GetFileName(path.TrimEnd('\\', '/')).Where(char.IsDigit).ToArray());
            return true;
        }

        public void Close()
        {
        }
    }

    public class MaxScriptSdkHelper : IDisposable
    {
        /// <summary>No 3ds Max can be attached here: always false.</summary>
        public bool Initialize(string maxPath) => false;

        public void ExecuteScript(string script)
        {
            throw new InvalidOperationException("3ds Max is not attached.");
        }

        public void Dispose()
        {
        }
    }
}
