/*
 * Static logging front end with two paths. The Trace overloads send messages to a log4net logger
 * named after the sender's type or the given name, mapping each TraceLevel to a log4net level.
 * Trace1 writes to System.Diagnostics.Trace and then, filtered by traceSwitch, appends to
 * day-stamped files: warnings go to the .wf file and other levels to the .log file. Those writers
 * are opened on demand and shared under a lock on typeof(Monitor). Setting Directory or FileName
 * rebuilds both paths and closes the writers, so the next Trace1 opens files under the new name.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using log4net;
namespace Quavazo.MonitorServices
{
    public class Monitor
    {
        #region 监控服务

        /// <summary>
        /// The static constructor sets this to Verbose, so Trace1 keeps every level until
        /// CurrentTraceLevel is changed.
        /// </summary>
        private static readonly TraceSwitch traceSwitch = new TraceSwitch("Quavazo", "Tracing Level");

        private static string _directory = @"c:\";
        private static string _filename = "quavazo";

        /// <summary>
        /// Once Directory or FileName is set, the paths become {Directory}\log\{FileName}.log and
        /// .log.wf; for example d:\app and web give d:\app\log\web.log. Trace1 adds a .yyyyMMdd
        /// suffix.
        /// </summary>
        private static string _log_path = @"c:\log\quavazo.log";
        private static string _wf_path = @"c:\log\quavazo.log.wf";
        private static TextWriter log_tw = null;
        private static TextWriter wf_tw = null;


        public static string Directory
        {
            get { return _directory; }
            set
            {
                _directory = value;
                _log_path = string.Format(@"{0}\log\{1}.log",_directory,_filename );
                _wf_path = string.Format(@"{0}\log\{1}.log.wf", _directory,_filename);
                ResetWriter();
            }
        }

        public static string FileName
        {
            get { return _filename; }
            set { 
                _filename = value;
                _log_path = string.Format(@"{0}\log\{1}.log",_directory,_filename );
                _wf_path = string.Format(@"{0}\log\{1}.log.wf", _directory,_filename);
                ResetWriter();
            

            }
        }

        public static void ResetWriter()
        {
            // Takes Trace1's lock, so a writer is never closed under a thread that is writing.
            lock (typeof(Monitor))
            {
                if (log_tw != null) { log_tw.Close(); log_tw = null; }
                if (wf_tw != null) { wf_tw.Close(); wf_tw = null; }
            }
        }


        /// <summary>
        /// Starts at 0, which no day of month equals, so the first Trace1 that passes the level
        /// checks resets the writers and records the day.
        /// </summary>
        private static int _current_day = 0;
        static Monitor()
        {
            traceSwitch.Level = TraceLevel.Verbose;
        }

        public static TraceLevel CurrentTraceLevel
        {
            set
            {
                traceSwitch.Level = value;
            }
            get
            {
                return traceSwitch.Level;
            }
        }

        /// <summary>
        /// Monitors the send message
        /// </summary>
        /// <param name="msgLevel">The MSG level.</param>
        /// <param name="sender">The sender.</param>
        public static void Trace(TraceLevel msgLevel, object sender)
        {
            // sender must not be null, since its type's name serves as the logger name.
            Monitor.Trace(msgLevel, sender.GetType().ToString(), "", new object[0]);
        }

        public static void Trace(TraceLevel msgLevel, object sender, string msgformat, params object[] arrData)
        {
            Monitor.Trace(msgLevel, sender.GetType().ToString(), msgformat, arrData);
        }

        public static void Trace(TraceLevel msgLevel, string userName, string msgformat, params object[] arrData)
        {
            ILog l = LogManager.GetLogger(userName);
            string abc = string.Format(msgformat,arrData);
            switch (msgLevel)
            {
            // Off is logged at debug level, the same as Verbose.
            case TraceLevel.Off:
                l.DebugFormat(msgformat, arrData);
                break;
            case TraceLevel.Error:
                l.ErrorFormat(msgformat, arrData);
                break;
            case TraceLevel.Warning:
                l.WarnFormat(msgformat, arrData);
                break;
            case TraceLevel.Info:
                l.InfoFormat(msgformat, arrData);
                break;
            case TraceLevel.Verbose:
                l.DebugFormat(msgformat, arrData);
                break;
            default:
                break;
            }
        }

        /// <summary>
        /// Monitors the send message
        /// </summary>
        /// <param name="msgLevel">The MSG level.</param>
        /// <param name="userName">The sender.</param>
        /// <param name="msgformat">The MSG.</param>
        public static void Trace1(TraceLevel msgLevel, string userName, string msgformat, params object[] arrData)
        {
            // Always sent to System.Diagnostics.Trace, before any level check. A null format or one
            // that does not match its arguments is skipped here and handled below.
            try
            {
                System.Diagnostics.Trace.WriteLine(string.Format(msgformat, arrData), userName);
            }
            catch
            {
            }
            lock (typeof(Monitor))
            {

                StreamWriter sw = null;
                StringBuilder sb = new StringBuilder();
                TextWriter tw = null;
                //判断是否写入日志文件
                if (msgLevel == TraceLevel.Off || _log_path==null)
                {
                    return;
                }
                // TraceLevel runs Off 0, Error 1, Warning 2, Info 3, Verbose 4, so with the switch
                // at Warning both Info and Verbose are dropped.
                if (msgLevel > traceSwitch.Level) return;
                //跨天重置文件
                if (_current_day != DateTime.Now.Day)
                {
                    // Only the day of month is compared. When it changes the writers reopen, and
                    // because the file name carries the date as yyyyMMdd, each day gets a new file.
                    ResetWriter();
                    _current_day = DateTime.Now.Day;
                }

                if (msgLevel == TraceLevel.Warning)
                {
                    if (wf_tw == null)
                    {
                        // The file is opened in append mode with AutoFlush, so lines already in
                        // that day's file are kept when it is reopened.
                        sw = (new StreamWriter(_wf_path + "." + DateTime.Now.ToString("yyyyMMdd"), true, Encoding.Default));
                        sw.AutoFlush = true;
                        wf_tw = TextWriter.Synchronized(sw);
                    }
                    tw = wf_tw;
                }
                else
                {
                    if (log_tw == null)
                    {
                        sw = (new StreamWriter(_log_path + "." + DateTime.Now.ToString("yyyyMMdd"), true, Encoding.Default));
                        sw.AutoFlush = true;
                        log_tw = TextWriter.Synchronized(sw);
                        _current_day = DateTime.Now.Day;
                    }
                    tw = log_tw;
                }
                // A null format becomes empty, and surrounding whitespace is trimmed.
                msgformat = msgformat == null ? string.Empty : msgformat.Trim();
                // A line reads level, date and time, then the level again with the name in
                // brackets, then the message.
                sb.Append(msgLevel.ToString() + " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString());
                sb.Append(" " + msgLevel.ToString() + "[" + userName + "] : ");
                try
                {
                    sb.AppendFormat(msgformat, arrData);
                }
                catch
                {
                    // A format that doesn't match arrData drops the message without writing
                    // anything; returning releases the lock.
                    return;
                }
                tw.WriteLine(sb.ToString());
                tw.Flush();
            }
        }
        #endregion

    }
}
