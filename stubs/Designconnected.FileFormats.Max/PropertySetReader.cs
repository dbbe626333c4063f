// Part of the stand-in for Designconnected.FileFormats.Max: reads the first section of an OLE property set
// stream (MS-OLEPS), with the value types the summary streams of a .max file use.
using System;
using System.Collections.Generic;
using System.Text;

namespace Designconnected.FileFormats.Max
{
    internal class ClipboardData
    {
        public int Format;
        public byte[] Data;
    }

    internal class PropertySetReader
    {
        private const ushort VT_I2 = 0x02, VT_I4 = 0x03, VT_VARIANT = 0x0C, VT_LPSTR = 0x1E, VT_LPWSTR = 0x1F,
            VT_CF = 0x47, VT_VECTOR = 0x1000;

        private const uint PID_CODEPAGE = 0x01;
        private const int CP_WINUNICODE = 1200;

        private readonly byte[] data;
        private Encoding encoding = Encoding.Default;

        public PropertySetReader(byte[] data)
        {
            this.data = data;
        }

        public Dictionary<uint, object> ReadFirstSection()
        {
            // Header: byte order, version, system id, CLSID, section count; then FMTID and offset per section.
            int section = BitConverter.ToInt32(data, 28 + 16);
            int count = BitConverter.ToInt32(data, section + 4);
            var offsets = new Dictionary<uint, int>();
            for (int i = 0; i < count; i++)
                offsets[BitConverter.ToUInt32(data, section + 8 + i * 8)] = section + BitConverter.ToInt32(data, section + 12 + i * 8);

            var properties = new Dictionary<uint, object>();
            if (offsets.TryGetValue(PID_CODEPAGE, out int codePageOffset))
            {
                int codePage = (ushort)(short)ReadTyped(codePageOffset, out _);
                encoding = codePage == CP_WINUNICODE ? Encoding.Unicode : Encoding.GetEncoding(codePage);
                properties[PID_CODEPAGE] = codePage;
            }
            foreach (var entry in offsets)
            {
                if (entry.Key > PID_CODEPAGE)
                    properties[entry.Key] = ReadTyped(entry.Value, out _);
            }
            return properties;
        }

        private object ReadTyped(int offset, out int end)
        {
            ushort type = BitConverter.ToUInt16(data, offset);
            return ReadValue(type, offset + 4, out end);
        }

        private object ReadValue(ushort type, int offset, out int end)
        {
            if ((type & VT_VECTOR) != 0)
            {
                int length = BitConverter.ToInt32(data, offset);
                var items = new object[length];
                end = offset + 4;
                for (int i = 0; i < length; i++)
                {
                    ushort itemType = (ushort)(type & ~VT_VECTOR);
                    items[i] = itemType == VT_VARIANT ? ReadTyped(end, out end) : ReadValue(itemType, end, out end);
                }
                return items;
            }

            switch (type)
            {
                case VT_I2:
                    end = offset + 4;
                    return BitConverter.ToInt16(data, offset);
                case VT_I4:
                    end = offset + 4;
                    return BitConverter.ToInt32(data, offset);
                case VT_LPSTR:
                {
                    int size = BitConverter.ToInt32(data, offset);
                    end = Align(offset + 4 + size);
                    return encoding.GetString(data, offset + 4, size).TrimEnd('\0');
                }
                case VT_LPWSTR:
                {
                    int chars = BitConverter.ToInt32(data, offset);
                    end = Align(offset + 4 + chars * 2);
                    return Encoding.Unicode.GetString(data, offset + 4, chars * 2).TrimEnd('\0');
                }
                case VT_CF:
                {
                    // Size counts the format fields and the data; format -1 is followed by a Windows clipboard format.
                    int size = BitConverter.ToInt32(data, offset);
                    int tag = BitConverter.ToInt32(data, offset + 4);
                    end = Align(offset + 4 + size);
                    if (tag != -1)
                        return null;
                    var clip = new ClipboardData { Format = BitConverter.ToInt32(data, offset + 8), Data = new byte[size - 8] };
                    Buffer.BlockCopy(data, offset + 12, clip.Data, 0, clip.Data.Length);
                    return clip;
                }
                default:
                    end = offset;
                    return null;
            }
        }

        private static int Align(int offset)
        {
            return (offset + 3) & ~3;
        }
    }
}
