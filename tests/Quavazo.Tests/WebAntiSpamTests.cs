/*
 * Drives WebAntiSpam with fake HttpRequests whose only varying part is the remote address. The
 * tests check the per-minute and per-hour click limits, the whitelist and repeated posts. The
 * anti-spam object keeps its time window in the private _lastTime, which some tests set by
 * reflection to simulate a clock change.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using Quavazo.AntiSpam;
using Xunit;

/// <summary>
/// Grouping the tests in one xUnit collection keeps them from running in parallel with the other
/// System.Web tests.
/// </summary>
[Collection("System.Web 2")]
public class WebAntiSpamTests
{
    /// <summary>
    /// Only GetRemoteAddress is overridden, so every request is the same page and differs by client
    /// address alone.
    /// </summary>
    class Worker : SimpleWorkerRequest
    {
        readonly string address;
        public Worker(string address) : base("/", Path.GetTempPath(), "post.aspx", "", new StringWriter())
        {
            this.address = address;
        }
        public override string GetRemoteAddress()
        {
            return address;
        }
    }

    static HttpRequest From(string address)
    {
        return new HttpContext(new Worker(address)).Request;
    }

    static bool[] Clicks(WebAntiSpam spam, string address, int count)
    {
        return Enumerable.Range(0, count).Select(i => spam.ClickSpam(From(address))).ToArray();
    }

    [Fact]
    public void ClickSpamFlagsAnAddressPastItsMinuteLimit()
    {
        // With a per-minute argument of 2, the first four clicks pass and the fifth and sixth are
        // flagged.
        WebAntiSpam spam = new WebAntiSpam(2, 100);
        Assert.Equal(new[] { false, false, false, false, true, true }, Clicks(spam, "10.1.1.1", 6));
        Assert.False(spam.ClickSpam(From("10.1.1.2")));
        // Another address is the first to click in a new minute; the flagged one passes again.
        typeof(WebAntiSpam).GetField("_lastTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(spam, DateTime.Now.AddMinutes(-1));
        Assert.False(spam.ClickSpam(From("10.1.1.2")));
        Assert.False(spam.ClickSpam(From("10.1.1.1")));
    }

    [Fact]
    public void ClickSpamFlagsAnAddressPastItsHourLimit()
    {
        WebAntiSpam spam = new WebAntiSpam(100, 2);
        Assert.Equal(new[] { false, false, false, false, true }, Clicks(spam, "10.1.1.1", 5));
        DateTime now = DateTime.Now;
        // At hour 0 the hour before belongs to the previous day, so the test stops here.
        if (now.Hour == 0)
            return;
        // The last click moves to another minute of the hour before.
        DateTime earlier = now.Date.AddHours(now.Hour - 1).AddMinutes((now.Minute + 30) % 60);
        typeof(WebAntiSpam).GetField("_lastTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(spam, earlier);
        Assert.False(spam.ClickSpam(From("10.1.1.1")));
    }

    [Fact]
    public void WhitelistedAddressesAreNeverFlagged()
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, new[] { "10.0.0.3 ", "10.0.0.4" });
        WebAntiSpam spam = new WebAntiSpam(1, 1);
        Assert.Equal(1, spam.AddWhiteName("10.0.0.1"));
        Assert.Equal(2, spam.AddWhiteNames("10.0.0.2"));
        Assert.Equal(4, spam.LoadWhiteFile(file));
        File.Delete(file);
        foreach (string address in new[] { "10.0.0.1", "10.0.0.2", "10.0.0.3", "10.0.0.4" })
            Assert.DoesNotContain(true, Clicks(spam, address, 6));
        Assert.Contains(true, Clicks(spam, "10.0.0.5", 6));
    }

    [Fact]
    public void PostSpamFlagsTheFifthPostInARowFromOneAddress()
    {
        WebAntiSpam spam = new WebAntiSpam(1, 1);
        // One click per address is not enough to trip the 1,1 click limits here, so only the
        // repeat posts are tested. The fifth post in a row from one address is flagged.
        Assert.Equal(new[] { false, false, false, false, true }, Enumerable.Range(0, 5).Select(i => spam.PostSpam(From("10.2.2.2"))));
        Assert.False(spam.PostSpam(From("10.2.2.3")));
        // A post from another address breaks the run, so the first address passes again.
        Assert.False(spam.PostSpam(From("10.2.2.2")));
    }
}
