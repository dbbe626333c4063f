using Newtonsoft.Json;
using PelneZa;
using System;
using System.IO;
using System.IO.Pipes;
using System.Text;

namespace FirstPage
{
    /// <summary>
    /// Hands an open/run request to the launcher that is already running, over its named pipe.
    /// False when no launcher listens, so the caller starts one itself.
    /// </summary>
    public static class NamedPipeOperate
    {
        public static string PipeName { get; set; } = "BMCLAuncher";

        public static bool SendInfo(CommonResInfo info)
        {
            try
            {
                using (var pipe = new NamedPipeClientStream(".", PipeName, PipeDirection.Out))
                {
                    pipe.Connect(500);
                    var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(info));
                    pipe.Write(bytes, 0, bytes.Length);
                    pipe.Flush();
                }
                return true;
            }
            catch (Exception ex) when (ex is TimeoutException || ex is IOException)
            {
                return false;
            }
        }
    }
}
