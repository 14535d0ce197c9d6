/*
 * Tests check that Monitor.Trace forwards to log4net, mapping trace levels to log4net levels and
 * the sender to the logger name. They also check that Monitor.Trace1 writes day-stamped files
 * under a chosen directory, with warnings going to a separate ".wf" file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Xunit;
using Monitor = Quavazo.MonitorServices.Monitor;

public class MonitorTests
{
    [Fact]
    public void TraceReachesLog4net()
    {
        MemoryAppender appender = new MemoryAppender();
        BasicConfigurator.Configure(appender);
        // An object sender yields a logger named after its type, while a string sender is used as
        // the logger name itself.
        Monitor.Trace(TraceLevel.Warning, this, "hello {0}", 5);
        Monitor.Trace(TraceLevel.Error, "sender", "bad");
        LoggingEvent[] events = appender.GetEvents();
        Assert.Equal("hello 5", events[0].RenderedMessage);
        Assert.Equal(Level.Warn, events[0].Level);
        Assert.Equal(typeof(MonitorTests).ToString(), events[0].LoggerName);
        Assert.Equal(Level.Error, events[1].Level);
        Assert.Equal("sender", events[1].LoggerName);
    }

    [Fact]
    public void Trace1WritesTheFileOfTheDay()
    {
        string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Monitor.Directory = directory;
        Monitor.FileName = "site";
        // The expected file names end with a dot and the current day as an eight-digit year, month
        // and day stamp.
        string day = "." + DateTime.Now.ToString("yyyyMMdd");
        string log = string.Format(@"{0}\log\site.log", directory) + day;
        string wf = string.Format(@"{0}\log\site.log.wf", directory) + day;
        try
        {
            Monitor.Trace1(TraceLevel.Info, "user", "info {0}", 1);
            Monitor.Trace1(TraceLevel.Warning, "user", "warn {0}", 2);
            Monitor.Trace1(TraceLevel.Off, "user", "off");
            Monitor.Trace1(TraceLevel.Info, "user", null);
            // The format string names argument 1 but only argument 0 is given; the test expects
            // the call to return without writing "bad" to the log.
            Monitor.Trace1(TraceLevel.Info, "user", "bad {1}", 1);
            // The assertions expect the text to be in the files once ResetWriter has returned; the
            // finally block resets again before the files are deleted.
            Monitor.ResetWriter();
            Assert.Contains("[user] : info 1", File.ReadAllText(log));
            Assert.DoesNotContain("warn", File.ReadAllText(log));
            Assert.DoesNotContain("bad", File.ReadAllText(log));
            Assert.Contains("[user] : warn 2", File.ReadAllText(wf));
        }
        finally
        {
            Monitor.ResetWriter();
            File.Delete(log);
            File.Delete(wf);
        }
    }
}
