// Stand-in for IpMatcher's Matcher (not served): holds network/mask pairs and tells whether an address
// falls in one of them.
using System;
using System.Collections.Generic;
using System.Net;

namespace IpMatcher
{
    public class Matcher
    {
        private readonly List<byte[][]> _Entries = new List<byte[][]>();

        public void Add(string ip, string netmask)
        {
            _Entries.Add(new[] { IPAddress.Parse(ip).GetAddressBytes(), IPAddress.Parse(netmask).GetAddressBytes() });
        }

        public bool MatchExists(string ip)
        {
            byte[] address = IPAddress.Parse(ip).GetAddressBytes();
            foreach (byte[][] entry in _Entries)
            {
                if (entry[0].Length != address.Length || entry[1].Length != address.Length) continue;
                bool match = true;
                for (int i = 0; i < address.Length && match; i++)
                    match = (address[i] & entry[1][i]) == (entry[0][i] & entry[1][i]);
                if (match) return true;
            }
            return false;
        }
    }
}
