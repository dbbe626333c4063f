/*
 * Static helpers turn raw request data into simpler values: they split "label:number" strings at
 * the first colon, shift or join byte arrays, read a body of known length from a stream in chunks,
 * and merge key/value pairs into a dictionary where repeated keys are appended. Each member
 * receives its inputs as object and casts them, so an argument of the wrong runtime type fails
 * with InvalidCastException. Error texts come from GetResourceString by numeric id, and the static
 * constructor runs InitializeStatics before any member is first used.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PayloadParsing
{
    internal abstract class StringPayloadParser
    {
        /// <summary>
        /// Splits at the first colon only. "alpha:42" gives label "alpha" and number 42, while
        /// "a:b:3" gives label "a" and tries to parse "b:3", which Convert.ToInt32 rejects with
        /// FormatException. Without a colon the outputs stay null and -1. An empty string raises
        /// ArgumentNullException, just as null does.
        /// </summary>
        internal static void SplitLabelAndNumber(object data, out string label, out int number)
        {
            string text = (string)data;
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException(GetResourceString(70));
            }

            label = null;
            number = -1;

            int index = text.IndexOf(':');
            if (index == -1)
            {
                return;
            }

            label = text.Substring(0, index);
            number = Convert.ToInt32(text.Substring(index + 1));
        }

        internal static string GetLabel(object data)
        {
            string text = (string)data;
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException(GetResourceString(70));
            }

            int index = text.IndexOf(':');
            if (index == -1)
            {
                return null;
            }

            return text.Substring(0, index);
        }

        internal static int GetNumber(object data)
        {
            string text = (string)data;
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException(GetResourceString(70));
            }

            int index = text.IndexOf(':');
            if (index == -1)
            {
                // SplitLabelAndNumber reports -1 for a string with no colon, but this method
                // returns 0.
                return 0;
            }

            return Convert.ToInt32(text.Substring(index + 1));
        }

        /// <summary>
        /// Shifts every byte one place toward the start and pads the end with zero, so the length
        /// stays the same: {1,2,3} becomes {2,3,0}.
        /// </summary>
        internal static byte[] DropLeadingByte(object data)
        {
            byte[] source = (byte[])data;
            byte[] result = new byte[source.Length];

            for (int index = 1; index < source.Length; index++)
            {
                result[index - 1] = source[index];
            }

            result[source.Length - 1] = 0;
            return result;
        }

        /// <summary>
        /// Shifts every byte one place toward the end, fills index 0 with zero and drops the last
        /// byte, so the length stays the same: {1,2,3} becomes {0,1,2}.
        /// </summary>
        internal static byte[] PrependZeroByte(object data)
        {
            byte[] source = (byte[])data;
            byte[] result = new byte[source.Length];

            for (int index = 0; index < source.Length - 1; index++)
            {
                result[index + 1] = source[index];
            }

            result[0] = 0;
            return result;
        }

        internal static byte[] ConcatenateBytes(object first, object second)
        {
            byte[] firstBytes = (byte[])first;
            byte[] secondBytes = (byte[])second;

            if (firstBytes == null && secondBytes == null)
            {
                return null;
            }

            byte[] result;

            // When exactly one input is null, the other is copied into a new array. When both are
            // non-null, the first's bytes come before the second's.
            if (secondBytes == null)
            {
                result = new byte[firstBytes.Length];
                Buffer.BlockCopy(firstBytes, 0, result, 0, firstBytes.Length);
                return result;
            }

            if (firstBytes == null)
            {
                result = new byte[secondBytes.Length];
                Buffer.BlockCopy(secondBytes, 0, result, 0, secondBytes.Length);
                return result;
            }

            result = new byte[firstBytes.Length + secondBytes.Length];
            Buffer.BlockCopy(firstBytes, 0, result, 0, firstBytes.Length);
            Buffer.BlockCopy(secondBytes, 0, result, firstBytes.Length, secondBytes.Length);
            return result;
        }

        /// <summary>
        /// Reads at most contentLength bytes in chunks no larger than bufferSize. With
        /// contentLength 10 and bufferSize 4 it requests 4, 4 and then 2 bytes. A short Read just
        /// leaves more for the next pass.
        /// </summary>
        internal static byte[] ReadBytesFromStream(int bufferSize, long contentLength, object stream)
        {
            if (contentLength < 1L)
            {
                return null;
            }

            Stream source = (Stream)stream;
            long bytesRemaining = contentLength;

            using (MemoryStream output = new MemoryStream())
            {
                while (bytesRemaining > 0L)
                {
                    byte[] buffer;
                    if (bytesRemaining >= bufferSize)
                    {
                        buffer = new byte[bufferSize];
                    }
                    else
                    {
                        buffer = new byte[bytesRemaining];
                    }

                    int bytesRead = source.Read(buffer, 0, buffer.Length);
                    // A Read of zero means the stream ended early. The bytes gathered so far are
                    // returned, so the array can be shorter than contentLength.
                    if (bytesRead <= 0)
                    {
                        break;
                    }

                    output.Write(buffer, 0, bytesRead);
                    bytesRemaining -= bytesRead;
                }

                return output.ToArray();
            }
        }

        /// <summary>
        /// Returns the seconds from since to the current UTC time, which is negative if since lies
        /// ahead. Any exception is reported as -1 instead.
        /// </summary>
        internal static double ToUnixSeconds(DateTime since)
        {
            double seconds;
            try
            {
                DateTime now = DateTime.UtcNow;
                TimeSpan elapsed = now.Subtract(since);
                seconds = elapsed.TotalSeconds;
            }
            catch (Exception)
            {
                seconds = -1d;
            }
            return seconds;
        }

        /// <summary>
        /// A null or empty key leaves entries unchanged. A null dictionary yields a new one holding
        /// the single pair; otherwise the passed dictionary itself is modified and returned.
        /// </summary>
        internal static Dictionary<string, string> AddOrAppendEntry(object key, object value, Dictionary<string, string> entries)
        {
            if (string.IsNullOrEmpty((string)key))
            {
                return entries;
            }
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (entries == null)
            {
                result.Add((string)key, (string)value);
                return result;
            }
            // For a repeated key, a non-empty value is appended to the stored one after the
            // separator from resource 86, so "x" then "y" ends as x, separator, y. An empty value
            // is ignored.
            if (entries.ContainsKey((string)key))
            {
                if (string.IsNullOrEmpty((string)value))
                {
                    return entries;
                }
                string existing = entries[(string)key];
                existing = string.Concat(existing, GetResourceString(86), (string)value);
                entries.Remove((string)key);
                entries.Add((string)key, existing);
                return entries;
            }
            entries.Add((string)key, (string)value);
            return entries;
        }

        /// <summary>
        /// Runs once, before the first use of any static member, so InitializeStatics has completed
        /// before any helper, including GetResourceString, executes.
        /// </summary>
        static StringPayloadParser()
        {
            InitializeStatics();
        }

        internal static string GetResourceString(int id)
        {
            return bfDiFaPleeATRgMb4x.MqVxvBlUp4I4CVAYRX.JmKinyGxhl(id);
        }

        internal static void InitializeStatics()
        {
            bfDiFaPleeATRgMb4x.MqVxvBlUp4I4CVAYRX.xKyiiE3xet();
        }
    }
}
