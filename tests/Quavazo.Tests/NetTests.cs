/*
 * Tests run WebUtilities against a one-request local HTTP server and against fixed strings. They
 * cover page download, href extraction, resolving hrefs to absolute HTTP links, link
 * normalization, tag and entity stripping, and finding phone numbers and e-mail addresses in text.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Quavazo.Net;
using Xunit;

public class NetTests
{
    [Fact]
    public void GetHtmlReadsAPage()
    {
        // Binding to port 0 makes the system choose a free port; the probe is stopped at once so
        // HttpListener can take that port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        // The server thread answers exactly one request and then ends, so Join in the finally
        // block can return.
        Thread server = new Thread(() =>
        {
            HttpListenerContext context = listener.GetContext();
            byte[] body = Encoding.Default.GetBytes("<html><a href=\"x.html\">x</a></html>");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        });
        server.Start();
        try
        {
            Assert.Equal("<html><a href=\"x.html\">x</a></html>", WebUtilities.GetHtml("http://127.0.0.1:" + port + "/page"));
        }
        finally
        {
            // Join waits at most five seconds, so a request that never arrives cannot hang the
            // test.
            server.Join(5000);
            listener.Close();
        }
    }

    [Fact]
    public void HrefsBecomeAbsoluteLinks()
    {
        string html = "<a href=\"a.html\">a</a><a HREF='/b.html'>b</a><a href=../c.html>c</a>"
            + "<a href=\"d.html#part\">d</a><a href=\"#top\">t</a><a href=\"mailto:x@site.test\">m</a>"
            + "<a href=\"javascript:go()\">j</a><a href=\"http://WWW.Other.test/Path\">o</a>";
        string[] hrefs = WebUtilities.ExtractHrefFromHtml(html);
        // Hrefs come back as written and in document order, with double, single or no quotes
        // removed and case kept.
        Assert.Equal(new[] { "a.html", "/b.html", "../c.html", "d.html#part", "#top", "mailto:x@site.test", "javascript:go()", "http://WWW.Other.test/Path" }, hrefs);
        // Against .../dir/sub/page.html, "a.html" gives /dir/sub/a.html, "/b.html" the host root
        // and "../c.html" /dir/c.html. The fragment of "d.html#part" is dropped, and "#top",
        // mailto and javascript hrefs give no link. The other host is lowered but its path is not.
        Assert.Equal(new[] {
            "http://www.site.test/dir/sub/a.html",
            "http://www.site.test/b.html",
            "http://www.site.test/dir/c.html",
            "http://www.site.test/dir/sub/d.html",
            "http://www.other.test/Path" }, WebUtilities.GetHttpLink(hrefs, "http://www.site.test/dir/sub/page.html"));
    }

    [Fact]
    public void HttpLinkNormalizeLowersTheHostAndRefusesOtherSchemes()
    {
        // Scheme and host are lowered while path and query keep their case, and no slash is added
        // after a bare host.
        Assert.Equal("http://www.a.test/Path?Q", WebUtilities.HttpLinkNormalize("HTTP://WWW.A.test/Path?Q"));
        Assert.Equal("http://www.a.test", WebUtilities.HttpLinkNormalize("http://WWW.A.test"));
        Assert.Throws<ArgumentException>(() => WebUtilities.HttpLinkNormalize("ftp://www.a.test/"));
        Assert.Throws<ArgumentException>(() => WebUtilities.HttpLinkNormalize("http:/"));
    }

    [Fact]
    public void FilteLabelsLeavesThePlainText()
    {
        // Entities are decoded once: "&amp;lt;" becomes "&lt;", not "<", and &nbsp; becomes a
        // plain space.
        Assert.Equal("A<&lt;\" '", WebUtilities.ReplaceSymbols("&#65;&lt;&amp;lt;&quot;&nbsp;&apos;"));
        // The '>' inside the quoted attribute does not end the tag, <br/> turns into a newline,
        // and the '<' decoded from &lt; stays in the text.
        Assert.Equal(" Hello world \nnext < line ", WebUtilities.FilteLabels("<p class=\"x>y\">Hello\r\n<b>world</b><br/>next &lt; line</p>"));
    }

    [Fact]
    public void PhoneNumbersAndEmailsAreFoundInText()
    {
        string text = "call 010-12345678 or 13912345678, not 1391234567890; mail a.b@site.com.cn or c@d.org";
        // The 13-digit run yields nothing, and the hyphenated area-code number counts as a phone
        // number but not as a mobile one.
        Assert.Equal(new[] { "010-12345678", "13912345678" }, WebUtilities.GetPhoneNumbers(text));
        Assert.Equal(new[] { "13912345678" }, WebUtilities.GetMobilePhoneNumbers(text));
        Assert.Equal(new[] { "a.b@site.com.cn", "c@d.org" }, WebUtilities.GetEmail(text));
        // Numbers split by a comma or a space are all found, and a bare eight-digit number counts
        // as a phone number.
        Assert.Equal(new[] { "13912345678", "13812345678", "12345678" }, WebUtilities.GetPhoneNumbers("13912345678,13812345678 12345678"));
        Assert.Equal(new[] { "13912345678", "13812345678" }, WebUtilities.GetMobilePhoneNumbers("13912345678 13812345678"));
    }
}
