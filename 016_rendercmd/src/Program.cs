/*
 * Runs one command round trip through a named shared-memory block. Main writes the command type
 * and optional message as JSON into "mmf2", then polls the same block once a second until the
 * other side marks it finished. Every poll first requires a process named "syvilix" to be running.
 * The JSON is stored as a BinaryFormatter-serialized string, and ReadSerializedString parses that
 * format by hand to get the string back. On success the response content is printed; any
 * exception, a missing process or a timeout prints "-7".
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics;
using Newtonsoft.Json;
using System.Threading;

namespace rendercmd
{
    class Program
    {
        /// <summary>
        /// The map is held in a static field so its handle stays open while this process polls; a
        /// named map with no open handles is released, and ReadShare would then fail to open it.
        /// </summary>
        static MemoryMappedFile mmfWrite;
        static MemoryMappedViewStream mmvStreamWrite;

        static MemoryMappedFile mmfRead;
        static MemoryMappedViewStream mmvStreamRead;

        const int MMF_MAX_SIZE = 1024;
        const int MMF_VIEW_SIZE = 1024;
        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                try
                {
                    if (!CheckRalriLia())
                    {
                        Console.WriteLine("-7");
                        return;
                    }
                    var type = args[0];
                    var msg = args.Length > 1 ? args[1] : "";
                    WriteShare(type, msg);
                    var loop = 0;
                    // The loop runs for loop values 0 through 30, so it makes at most 31
                    // one-second sleeps, about 31 seconds, before printing the timeout "-7".
                    while (loop <= 30)
                    {
                        Thread.Sleep(1000);
                        if (!CheckRalriLia())
                        {
                            Console.WriteLine("-7");
                            return;
                        }
                        var dto = ReadShare();
                        if (dto == null)
                        {
                            Console.WriteLine("-7");
                            return;
                        }
                        // WriteShare stores -1, and only a status of 1 read back from the block
                        // ends the wait, so any other value keeps polling.
                        if (dto.CmdFinishStatus == 1)
                        {
                            Console.WriteLine(dto.Content);
                            return;
                        }
                        loop++;
                    }
                    Console.WriteLine("-7");
                }
                catch (Exception)
                {
                    Console.WriteLine("-7");
                }
            }
        }

        private static CmdLinkDto ReadShare()
        {
            try
            {
                // Opens the same "mmf2" block that WriteShare filled; a missing map or unparsable
                // contents throws, which yields null, and Main then prints "-7".
                mmfRead = MemoryMappedFile.OpenExisting("mmf2");
                mmvStreamRead = mmfRead.CreateViewStream(0, MMF_VIEW_SIZE);
                byte[] buffer = new byte[MMF_VIEW_SIZE];
                mmvStreamRead.Read(buffer, 0, MMF_VIEW_SIZE);
                return JsonConvert.DeserializeObject<CmdLinkDto>(ReadSerializedString(new MemoryStream(buffer)));
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string ReadSerializedString(Stream stream)
        {
            using (var reader = new BinaryReader(stream))
            {
                // serialization header: record type, root id, header id, major and minor version
                if (reader.ReadByte() != 0) throw new InvalidDataException();
                // The four 32-bit fields after the record type take 16 bytes.
                reader.ReadBytes(16);
                // root object must be a length-prefixed UTF-8 string record
                if (reader.ReadByte() != 6) throw new InvalidDataException();
                // Skips the object id of the string record, which is not needed.
                reader.ReadInt32();
                return reader.ReadString();
            }
        }

        private static void WriteShare(string type, string msg)
        {
            try
            {
                mmfWrite = MemoryMappedFile.CreateOrOpen("mmf2", MMF_MAX_SIZE, MemoryMappedFileAccess.ReadWrite);
                mmvStreamWrite = mmfWrite.CreateViewStream(0, MMF_VIEW_SIZE);
                var dto = new CmdLinkDto();
                dto.CmdType = type;
                dto.ReceiveMsg = msg;
                // The value -1 marks the command as pending until a status of 1 is read back.
                dto.CmdFinishStatus = -1;
                string dtoStr = JsonConvert.SerializeObject(dto);
                BinaryFormatter bfWrite = new BinaryFormatter();
                bfWrite.Serialize(mmvStreamWrite, dtoStr);
                mmvStreamWrite.Seek(0, SeekOrigin.Begin);
            }
            catch (Exception)
            {
            }
        }

        public static bool CheckRalriLia()
        {
            Process[] processes = Process.GetProcessesByName("syvilix");

            if (processes.Length == 0) return false;
            return true;
        }
    }

    /// <summary>
    /// Shape of the JSON exchanged in "mmf2": this program sets CmdType, ReceiveMsg and
    /// CmdFinishStatus, and reads back CmdFinishStatus and Content.
    /// </summary>
    [Serializable]
    public class CmdLinkDto
    {
        public string CmdType { get; set; }
        public int CmdFinishStatus { get; set; }

        public string Content { get; set; }

        public string ReceiveMsg { get; set; }

        public string OpenLyk { get; set; }
    }
}
