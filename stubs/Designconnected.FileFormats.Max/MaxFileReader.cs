// Stand-in for Designconnected.FileFormats.Max (not served): the members the code calls. A .max file is an
// OLE compound file; its thumbnail is in "\u0005SummaryInformation" and 3ds Max lists its version and
// renderer as "key: value" / "key=value" document parts in "\u0005DocumentSummaryInformation".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;
using OpenMcdf;

namespace Designconnected.FileFormats.Max
{
    public class MaxFileReader
    {
        private const string SummaryInformation = "\u0005SummaryInformation";
        private const string DocumentSummaryInformation = "\u0005DocumentSummaryInformation";

        private const uint PIDSI_THUMBNAIL = 0x11;
        private const uint PIDDSI_DOCPARTS = 0x0D;

        // CF_DIB, the Windows clipboard format of a device-independent bitmap.
        private const int CF_DIB = 8;

        public bool ReadThumbnail(string fileName, out BitmapSource thumbnail)
        {
            thumbnail = null;
            var properties = ReadPropertySet(fileName, SummaryInformation);
            if (properties == null || !properties.TryGetValue(PIDSI_THUMBNAIL, out object value))
                return false;

            var clipboard = value as ClipboardData;
            if (clipboard == null || clipboard.Format != CF_DIB || clipboard.Data.Length < 40)
                return false;

            using (var bmp = new MemoryStream(ToBmpFile(clipboard.Data)))
            {
                var frame = BitmapFrame.Create(bmp, BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
                frame.Freeze();
                thumbnail = frame;
            }
            return true;
        }

        public ReadRendererResult ReadAssignedRenderer(string fileName)
        {
            string name = FindDocumentPart(fileName, "Renderer Name");
            if (string.IsNullOrEmpty(name))
                return null;

            // "V-Ray Adv 3.60.03" gives VRay and 3.60.03; '-' is left out of the name, as callers join the two with it.
            var words = name.Split(new[] { ' ', ',', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
            string version = words.Skip(1).FirstOrDefault(w => char.IsDigit(w[0]));
            return new ReadRendererResult(words[0].Replace("-", ""), version ?? "0.0.0");
        }

        public bool ReadFileVersion(string fileName, out MaxFileVersion version)
        {
            version = null;
            string text = FindDocumentPart(fileName, "Saved As Version") ?? FindDocumentPart(fileName, "3ds Max Version");
            if (string.IsNullOrEmpty(text))
                return false;

            int dot = text.IndexOf('.');
            if (!int.TryParse(dot < 0 ? text : text.Substring(0, dot), NumberStyles.Integer, CultureInfo.InvariantCulture, out int major))
                return false;

            version = new MaxFileVersion(major);
            return true;
        }

        private static string FindDocumentPart(string fileName, string key)
        {
            var properties = ReadPropertySet(fileName, DocumentSummaryInformation);
            if (properties == null || !properties.TryGetValue(PIDDSI_DOCPARTS, out object value) || !(value is object[] parts))
                return null;

            foreach (var part in parts.OfType<string>())
            {
                int separator = part.IndexOfAny(new[] { '=', ':' });
                if (separator > 0 && string.Equals(part.Substring(0, separator).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return part.Substring(separator + 1).Trim();
            }
            return null;
        }

        private static Dictionary<uint, object> ReadPropertySet(string fileName, string streamName)
        {
            using (var root = RootStorage.OpenRead(fileName))
            {
                if (!root.TryOpenStream(streamName, out CfbStream stream))
                    return null;
                using (stream)
                using (var reader = new BinaryReader(stream))
                {
                    return new PropertySetReader(reader.ReadBytes((int)stream.Length)).ReadFirstSection();
                }
            }
        }

        private static byte[] ToBmpFile(byte[] dib)
        {
            int headerSize = BitConverter.ToInt32(dib, 0);
            int bitCount = BitConverter.ToInt16(dib, 14);
            int compression = BitConverter.ToInt32(dib, 16);
            int colorsUsed = BitConverter.ToInt32(dib, 32);
            int colors = colorsUsed != 0 ? colorsUsed : bitCount <= 8 ? 1 << bitCount : 0;
            // BI_BITFIELDS with a BITMAPINFOHEADER keeps three colour masks after the header.
            int masks = compression == 3 && headerSize == 40 ? 12 : 0;

            var file = new byte[14 + dib.Length];
            file[0] = (byte)'B';
            file[1] = (byte)'M';
            BitConverter.GetBytes(file.Length).CopyTo(file, 2);
            BitConverter.GetBytes(14 + headerSize + masks + colors * 4).CopyTo(file, 10);
            dib.CopyTo(file, 14);
            return file;
        }
    }

    public class ReadRendererResult
    {
        public ReadRendererResult(string renderer, string version)
        {
            Renderer = renderer;
            Version = version;
        }

        public string Renderer { get; }

        public string Version { get; }
    }

    public class MaxFileVersion
    {
        public MaxFileVersion(int major)
        {
            Major = major;
        }

        public int Major { get; }

        /// <summary>Release name: version 10 was 3ds Max 2008, each later one a year on.</summary>
        public string Name
        {
            get { return Major >= 10 ? (Major + 1998).ToString(CultureInfo.InvariantCulture) : Major.ToString(CultureInfo.InvariantCulture); }
        }
    }
}
