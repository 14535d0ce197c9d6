using System;
using System.IO;
using System.Text;
using Quavazo.MonitorServices;

namespace Quavazo.Data
{
    public class RegionIPProvider
    {
        /// <summary>
        /// Each line holds start IP, end IP and region number, separated by tabs. Returns null if
        /// the file can't be opened. A short line or a non-numeric region throws.
        /// </summary>
        public static RegionIP[] GetIPsFromFile(string filename)
        {
            StreamReader sr= null;
            try
            {
                sr = new StreamReader(filename, Encoding.Default);
            }
            catch (Exception e)
            {
                Monitor.Trace(System.Diagnostics.TraceLevel.Error, typeof(RegionIPProvider),
                    "file:{0} can't be finded:\n{1}\n{2}", filename, e.Message, e.StackTrace);
                return null;
            }
            string line;
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            string[] splits;
            try
            {
                while ((line = sr.ReadLine()) != null)
                {
                    splits = line.Split('\t');
                    list.Add(new RegionIP(RegionIP.GetIP(splits[0]),
                                          RegionIP.GetIP(splits[1]),
                                          int.Parse(splits[2])));
                }
            }
            finally
            {
                sr.Close();
            }

            return (RegionIP[])list.ToArray(typeof(RegionIP));
        }

        /// <summary>
        /// If the file can't be opened, GetIPsFromFile returns null, and new ArrayList(null) then
        /// throws ArgumentNullException.
        /// </summary>
        public RegionIPProvider(string filename)
            : this(GetIPsFromFile(filename))
        {
        }

        private readonly RegionIP[] ips;

        /// <summary>
        /// we suggest u use static method to fill up ips.
        /// where sorted by StartIP and EndIP.
        /// </summary>
        /// <param name="ips">the list of region ip</param>
        public RegionIPProvider(RegionIP[] ips)
        {
            // Sorting uses RegionIP's own comparison, and the overlap scan below expects the
            // ranges ordered by StartIP.
            System.Collections.ArrayList al = new System.Collections.ArrayList(ips);
            System.Collections.ArrayList alResult = new System.Collections.ArrayList();
            al.Sort();
            //throw away conflict details
            int i = 1;
            // When two neighbouring ranges overlap, both are dropped and the scan resumes after
            // them. Sorted A, B, C with A overlapping B keeps only C.
            for (; i < al.Count; i++)
            {
                RegionIP ipa = (RegionIP)al[i - 1];
                RegionIP ipb = (RegionIP)al[i];
                if (ipa.EndIP < ipb.StartIP)
                {
                    alResult.Add(ipa);
                }
                else
                    i++;
            }
            // i equals Count only when the last pair did not overlap, or there is a single range.
            // Only then is the final range, never an ipa, kept.
            if (i == al.Count)
                alResult.Add(al[i - 1]);
            this.ips = (RegionIP[])alResult.ToArray(typeof(RegionIP));
        }
        /// <summary>
        /// get the region started before on the ip,
        /// if the ip is out of ips, will return null
        /// </summary>
        /// <param name="ip">IPString, you can use RegionIP.GetIP() get the uint of ip</param>
        /// <returns>RegionIP</returns>
        public RegionIP this[uint ip]
        {
            // Binary search for the last range whose StartIP is at or below ip. Returns null if ip
            // lies before the first range or past the end of that range, or if no range is kept.
            get
            {
                if (this.ips.Length == 0)
                    return null;
                //Baisection find
                int from = 0;
                int to = this.ips.Length - 1;
                while (from < to)
                {
                    // Rounding up keeps from moving. With from=2 and to=3, check is 3; rounding
                    // down would pick 2 and loop forever once StartIP <= ip.
                    int check = from + to + 1 >> 1;

                    if (this.ips[check].StartIP > ip)
                        to = check - 1;
                    else
                        from = check;
                }

                //Check start when the interval is just one
                if (this.ips[from].StartIP <= ip
                    && this.ips[to].EndIP >= ip)
                    return this.ips[from];
                else
                    return null;
            }
        }

        public RegionIP this[string iptext]
        {
            get
            {
                return this[RegionIP.GetIP(iptext)];
            }
        }
    }
}
