/*
 * Flags client addresses, taken from REMOTE_ADDR, that send too many requests or too many posts in
 * a row. ClickSpam keeps an AntiNode per address in _table and counts requests per minute and per
 * hour. The counters of every address are cleared when the calendar minute, hour or date moves on
 * from the shared _lastTime, so the windows follow the clock rather than sliding. Addresses
 * entered through AddWhiteName, AddWhiteNames or LoadWhiteFile are never flagged by ClickSpam.
 * PostSpam keeps only the last posting address and flags a long run of posts from it.
 */
using System;
using System.Text;
using System.Collections;
using Quavazo.MonitorServices;
using System.Web;
using System.IO;

namespace Quavazo.AntiSpam
{
    public class WebAntiSpam
    {
        /// <summary>
        /// Time of the last counter reset; it starts at construction.
        /// </summary>
        private DateTime _lastTime;
           
        /// <summary>
        /// A counter may reach this value plus one before requests are flagged; see ClickSpam.
        /// </summary>
        private int _minitelimit;
        public int Minitelimit
        {
            get
            {
                return _minitelimit;
            }
        }

        private int _hourlimit;
        public int Hourlimit
        {
            get
            {
                return _hourlimit;
            }
        }

        /// <summary>
        /// Maps a REMOTE_ADDR string to its AntiNode; entries are never removed.
        /// </summary>
        private Hashtable _table;

        /// <summary>
        /// Used as a set: the keys are addresses and the values are null.
        /// </summary>
        private Hashtable _whitename;

        private Hashtable _post_table;

        /// <summary>
        /// Splits on single spaces, adds each piece and returns the total white-name count. An
        /// address already present makes Hashtable.Add throw ArgumentException, which leaves the
        /// pieces before it added.
        /// </summary>
        public int AddWhiteNames(string ipstring)
        {
            string[] ips = ipstring.Split(' ');
            foreach (string ip in ips)
            {
                _whitename.Add(ip, null);
            }
            return _whitename.Count;
        }

        public int AddWhiteName(string ip)
        {
            _whitename.Add(ip, null);
            return _whitename.Count;
        }

        /// <summary>
        /// Reads one address per line and trims it before adding, though the trace shows the
        /// untrimmed line. The finally closes the reader even when a duplicate line throws.
        /// </summary>
        public int LoadWhiteFile(string filename)
        {
            StreamReader sr = new StreamReader(filename, System.Text.Encoding.Default);
            string ip;
            try
            {
                while ((ip = sr.ReadLine()) != null)
                {
                    _whitename.Add(ip.Trim(), null);
                    Monitor.Trace(System.Diagnostics.TraceLevel.Info, this, "innocent {0} added.", ip);
                }
            }
            finally
            {
                sr.Close();
            }

            return _whitename.Count;
        }

        public WebAntiSpam(int MiniteLimit, int HourLimit)
        {
            _lastTime = DateTime.Now;
            _minitelimit = MiniteLimit;
            _hourlimit = HourLimit;
            _table = new Hashtable();
            _whitename = new Hashtable();
        }

        /// <summary>
        /// Example with a minute limit of 5 and no clock change: the first request from an address
        /// only creates its node, the next six raise the minute counter from 0 to 6, and the eighth
        /// finds 6 &gt; 5 and is flagged.
        /// </summary>
        public bool ClickSpam(HttpRequest reqeust)
        {
            AntiNode node = null;
            // Checked first, so white-named addresses never get an entry in _table.
            if (_whitename.ContainsKey(reqeust.ServerVariables["REMOTE_ADDR"]))
            {
                return false;
            }
            else if (_table.ContainsKey(reqeust.ServerVariables["REMOTE_ADDR"]))
            {
                node = (AntiNode)_table[reqeust.ServerVariables["REMOTE_ADDR"]];
                // _lastTime is shared by all addresses, so a change of date, hour or minute since
                // then clears those counters of every address.
                if (DateTime.Now.Date != _lastTime.Date)
                {
                    _lastTime = DateTime.Now;
                    foreach (AntiNode n in _table.Values) { n.MiniteCounter = 0; n.HourCounter = 0; }
                }
                else
                {
                    if (DateTime.Now.Hour != _lastTime.Hour)
                    {
                        _lastTime = DateTime.Now;
                        foreach (AntiNode n in _table.Values) { n.HourCounter = 0; n.MiniteCounter = 0; }
                    }
                    if (DateTime.Now.Minute != _lastTime.Minute)
                    {
                        _lastTime = DateTime.Now;
                        foreach (AntiNode n in _table.Values) n.MiniteCounter = 0;
                    }
                }
                // Tested before incrementing, and a flagged request is not counted, so counters
                // stop at limit + 1 until the next reset.
                if (node.HourCounter > _hourlimit || node.MiniteCounter > _minitelimit)
                {
                    Monitor.Trace(System.Diagnostics.TraceLevel.Warning, this, "{0} may be spamer.", reqeust.ServerVariables["REMOTE_ADDR"]);
                    return true;
                }
                else
                {
                    node.HourCounter++;
                    node.MiniteCounter++;
                    return false;
                }
            }
            else
            {
                // A first sighting is not counted and does not trigger the clock-based reset.
                _table.Add(reqeust.ServerVariables["REMOTE_ADDR"], new AntiNode(0, 0));
                return false;
            }
        }

        /// <summary>
        /// Only the most recent posting address is tracked, and it is shared by all callers.
        /// </summary>
        private string postip;
        private int posttime = 0;

        /// <summary>
        /// Example: five posts in a row from one address give posttime 0, 1, 2, 3, 4, and the fifth
        /// is flagged; a post from any other address in between starts the count over at 0.
        /// </summary>
        public bool PostSpam(HttpRequest reqeust)
        {
            if (reqeust.ServerVariables["REMOTE_ADDR"] != postip)
            {
                postip = reqeust.ServerVariables["REMOTE_ADDR"];
                posttime = 0;
            }
            else
            {
                posttime ++;
                if (posttime > 3)
                {
                    Monitor.Trace(System.Diagnostics.TraceLevel.Warning, this, "{0}:{1} may be postspamer.", postip, posttime);
                    return true;
                }
            }
            return false;
        }
    }
}
