/*
 * An IPv4 range tagged with a region id, with conversions between dotted text and a uint that
 * holds the first octet in its top byte. CompareTo orders ranges by StartIP alone.
 */
using System;

namespace Quavazo.Data
{
    public class RegionIP : IComparable
    {
        public uint StartIP, EndIP;
        public int RegionID;
        public static uint GetIP(string ipText)
        {
            string ptext = ipText.Trim();
            string[] parts = ptext.Split('.');
            if (parts.Length != 4) throw new FormatException();
            return ((uint)byte.Parse(parts[0]) << 24) |
                    ((uint)byte.Parse(parts[1]) << 16) |
                    ((uint)byte.Parse(parts[2]) << 8) |
                    (byte.Parse(parts[3]));

        }
        public static string GetIPText(uint ip)
        {
            return (ip >> 24) + "." +
                   ((ip >> 16) & 0xff) + "." +
                   ((ip >> 8) & 0xff) + "." +
                   ((ip) & 0xff);
        }
        public RegionIP(uint startIP, uint endIP, int regionID)
        {
            this.StartIP = startIP;
            this.EndIP = endIP;
            this.RegionID = regionID;
        }

        public override string ToString()
        {
            return GetIPText(StartIP) + " " + GetIPText(EndIP) + " " + RegionID;
        }

        #region IComparable 成员

        public int CompareTo(object obj)
        {
            // obj must be a RegionIP or the cast throws. Equal starts compare as 0 whatever EndIP
            // is.
            RegionIP ip = (RegionIP)obj;
            if (this.StartIP > ip.StartIP) return 1;
            else if (this.StartIP < ip.StartIP) return -1;
            else return 0;
        }

        #endregion
    }
}
