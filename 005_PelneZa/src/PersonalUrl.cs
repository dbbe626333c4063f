/*
 * Exposes three URL properties, each of which returns null on every read.
 */
using Utils;

namespace PelneZa
{
    public class PersonalUrl
    {
        public static string Login { get => null; }
        public static string Style { get => null; }
        public static string SuStyle { get => null; }
    }
}
