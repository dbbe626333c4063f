using System;
using System.Security.Cryptography;

namespace Panorama
{
    /// <summary>
    /// RandomNumberGenerator.GetInt32 for net48, which lacks it: a uniform value in [fromInclusive, toExclusive).
    /// </summary>
    internal static class CryptoRandom
    {
        public static int GetInt32(int fromInclusive, int toExclusive)
        {
            uint range = (uint)(toExclusive - fromInclusive);
            uint limit = uint.MaxValue - uint.MaxValue % range;
            var bytes = new byte[4];
            using (var rng = RandomNumberGenerator.Create())
            {
                uint value;
                do
                {
                    rng.GetBytes(bytes);
                    value = BitConverter.ToUInt32(bytes, 0);
                } while (value >= limit);
                return (int)(fromInclusive + value % range);
            }
        }
    }
}
