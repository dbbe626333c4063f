/*
 * Shortens strings at or beyond maxLength to their first maxLength minus three characters plus a
 * suffix; shorter or empty ones pass through unchanged.
 */
using System.Windows;

namespace Utilities
{
    abstract class TextTruncator
    {
        public static string Truncate(object text, int maxLength = 60)
        {
            if (string.IsNullOrEmpty((string)text))
                return (string)text;
            // Text exactly maxLength long is still cut: with 60, sixty characters become 57 plus
            // the suffix.
            if (((string)text).Length < maxLength)
                return (string)text;
            return ((string)text).Substring(0, maxLength - 3) + c1KUu4gClUqH9RfB9t.S3GZTQHE9EQGq3pSBm.y03HLc9HKd(37404);
        }

    }
}
