/*
 * Checks the utility classes one at a time, each test building its own input and asserting the
 * results. Images are made in memory or through temp files, and the temp files are deleted once
 * read. Text fixtures go through TempFile. The tests share no state, so they can run in any order.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using Quavazo.AntiSpam;
using Quavazo.Data;
using Quavazo.Item;
using Quavazo.Service;
using Quavazo.Wordseg;
using Xunit;

public class UtilityTests
{
    /// <summary>
    /// Writes the fixture text with Encoding.Default and returns the temp path; callers delete the
    /// file once the class under test has read it.
    /// </summary>
    static string TempFile(string text)
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, text, Encoding.Default);
        return file;
    }

    [Fact]
    public void ImageGeneratorDrawsACaptchaOfTheGivenSize()
    {
        using (ImageGenerator generator = new ImageGenerator(new Size(120, 40)))
        using (Bitmap image = (Bitmap)generator.Generate("AB12"))
        {
            Assert.Equal(new Size(120, 40), image.Size);
            int dark = 0;
            for (int x = 0; x < 120; x++)
                for (int y = 0; y < 40; y++)
                    if (image.GetPixel(x, y).GetBrightness() < 0.5) dark++;
            // A pixel is dark when its brightness is below 0.5. Requiring at least 100 dark pixels
            // shows the text was drawn, and the cap of 2400 (half of 4800) shows the background is
            // not mostly dark.
            Assert.InRange(dark, 100, 120 * 40 / 2);
        }
    }

    [Fact]
    public void StretchBitmapScalesABitmapAndAFileToJpeg()
    {
        using (Bitmap source = new Bitmap(4, 2))
        {
            // A 4x2 source becomes 8x6, so width and height are scaled independently rather than
            // keeping the aspect ratio.
            Assert.Equal(new Size(8, 6), ImageUtilities.StretchBitmap(source, 8, 6).Size);
            string src = Path.GetTempFileName(), dest = Path.GetTempFileName();
            source.Save(src, ImageFormat.Png);
            Assert.True(ImageUtilities.StretchBitmap(src, dest, 10, 20));
            using (Image stretched = Image.FromFile(dest))
            {
                Assert.Equal(ImageFormat.Jpeg, stretched.RawFormat);
                Assert.Equal(new Size(10, 20), stretched.Size);
            }
            // An unreadable source path makes the file overload return false instead of throwing.
            Assert.False(ImageUtilities.StretchBitmap(src + ".missing", dest, 10, 20));
            File.Delete(src);
            File.Delete(dest);
        }
    }

    [Fact]
    public void ShrinkBitmapSamplesOrAveragesToGray()
    {
        using (Bitmap source = new Bitmap(4, 4))
        {
            for (int x = 0; x < 4; x++)
                for (int y = 0; y < 4; y++)
                    source.SetPixel(x, y, x < 2 ? Color.FromArgb(100, 200, 50) : Color.Blue);
            // The left two columns get (100,200,50) and the right two get blue. The fast shrink
            // copies source colours unchanged, so each output pixel is sampled rather than
            // averaged.
            Bitmap fast = ImageUtilities.FastShrinkBitmap(source, 2, 2);
            Assert.Equal(Color.FromArgb(100, 200, 50).ToArgb(), fast.GetPixel(0, 1).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), fast.GetPixel(1, 0).ToArgb());
            Bitmap gray = ImageUtilities.ShrinkBitmap(source, 2, 1);
            // Both outputs are grays with equal channels. The levels are 155 and 25, not the plain
            // channel means of 116 and 85, so the three channels are weighted differently.
            Assert.Equal(Color.FromArgb(155, 155, 155).ToArgb(), gray.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.FromArgb(25, 25, 25).ToArgb(), gray.GetPixel(1, 0).ToArgb());
        }
    }

    [Fact]
    public void STCountsTicksAndDropsTheLessCountedHalf()
    {
        // With a capacity of 4, the ticks give counts a=3, b=2, c=2 and d=1.
        ST st = new ST(4);
        foreach (string key in "a a a b b c c d".Split(' '))
            st.Tick(key);
        Assert.Equal(3, st["a"]);
        Assert.Equal(4, st.Count);
        // A fifth distinct key arrives when the table is full. Afterwards only a, b and c remain,
        // so d and the new e (each counted once) are gone, and c keeps its count of 2.
        st.Tick("e");
        Assert.Equal(new[] { "a", "b", "c" }, st.Keys.Cast<string>().OrderBy(k => k));
        Assert.Equal(2, st["c"]);
    }

    [Fact]
    public void GlyphWordsHashCountTableCountsEveryPrefix()
    {
        GlyphWordsHashCountTable table = new GlyphWordsHashCountTable();
        table.InsertWord("abc");
        table.InsertWord("abd");
        Assert.Equal(2, table.GetCount("a"));
        Assert.Equal(2, table.GetCount("ab"));
        Assert.Equal(1, table.GetCount("abd"));
        // -1 means no inserted word has this prefix, whether the prefix starts differently ("b")
        // or runs past every word ("abcd").
        Assert.Equal(-1, table.GetCount("b"));
        Assert.Equal(-1, table.GetCount("abcd"));
    }

    [Fact]
    public void StaterWritesAnHtmlTable()
    {
        Stater stater = new Stater("Name", "Value");
        stater.HeaderColor = "red";
        Assert.Equal(1, stater.AddRow("users", 3));
        // A row with fewer values than columns returns 0 and is left out of the output. The kept
        // row prints an empty bgcolor because only the header colour was set.
        Assert.Equal(0, stater.AddRow("items"));
        Assert.Equal("<table><tr bgcolor=red><b><td>Name</td><td>Value</td></b></tr><tr bgcolor=><td>users</td><td>3</td></tr></table>", stater.ToString());
    }

    [Fact]
    public void RegionIPProviderFindsTheRangeOfAnAddressAndDropsOverlaps()
    {
        // Each line holds a tab-separated start, end and region id, and the lines are out of
        // order. The two 3.x ranges overlap.
        string file = TempFile("2.0.0.0\t2.0.0.255\t6\n1.0.0.0\t1.0.0.255\t5\n3.0.0.0\t3.0.1.0\t7\n3.0.0.128\t3.0.2.0\t8\n4.0.0.0\t4.0.0.9\t9");
        RegionIPProvider provider = new RegionIPProvider(file);
        // The file is deleted straight after construction, so the provider has read all the ranges
        // by then.
        File.Delete(file);
        Assert.Equal(5, provider["1.0.0.7"].RegionID);
        Assert.Equal(6, provider["2.0.0.255"].RegionID);
        Assert.Equal(9, provider[RegionIP.GetIP("4.0.0.0")].RegionID);
        Assert.Null(provider["3.0.0.200"]);
        Assert.Null(provider["1.0.1.0"]);
        Assert.Null(provider["0.0.0.1"]);
        // The file is gone by now, so reading it returns null instead of throwing.
        Assert.Null(RegionIPProvider.GetIPsFromFile(file));
        Assert.Throws<FormatException>(() => RegionIP.GetIP("1.2.3"));
    }

    [Fact]
    public void IniFileGivesValuesByType()
    {
        // The ini text covers an inline ';' comment, a value that itself contains '=', and a line
        // with an empty key.
        string file = TempFile("[site]\nname = quavazo ; the name\ncount=42\nflag=True\nspan=01:30:00\nkind=Warning\nurl=a=b\n=skipped");
        IniFile ini = new IniFile(file);
        File.Delete(file);
        Assert.Equal("quavazo", ini.Get("name", typeof(string)));
        Assert.Equal(42, ini.Get("count", typeof(int)));
        Assert.Equal(true, ini.Get("flag", typeof(bool)));
        Assert.Equal(TimeSpan.FromMinutes(90), ini.Get("span", typeof(TimeSpan)));
        Assert.Equal(TraceLevel.Warning, ini.Get("kind", typeof(TraceLevel)));
        // Only the first '=' splits key from value.
        Assert.Equal("a=b", ini["url"]);
        Assert.Null(ini["missing"]);
        Assert.Equal(0, ini.GetInt("missing"));
        // "quavazo" cannot be parsed as a date, so the result falls back to DateTime.MinValue.
        Assert.Equal(DateTime.MinValue, ini.Get("name", typeof(DateTime)));
        // Asking for float returns null even though "42" is a valid number.
        Assert.Null(ini.Get("count", typeof(float)));
        Assert.Throws<ArgumentNullException>(() => ini.Get(null, typeof(int)));
    }

    [Fact]
    public void SingletonProviderGivesOneInstance()
    {
        Assert.Same(SingletonProvider<StringBuilder>.Instance, SingletonProvider<StringBuilder>.Instance);
        Assert.NotNull(SingletonProvider<StringBuilder>.Instance);
    }

    [Fact]
    public void ItemComparersOrderAsTheirNamesSay()
    {
        DateTime now = DateTime.Now;
        Item a = new Item { Item_ID = 1, Item_Price = 20, Item_Dispose_DateTime = now.AddDays(2) };
        Item b = new Item { Item_ID = 2, Item_Price = 10, Item_Dispose_DateTime = now.AddDays(1) };
        Item c = new Item { Item_ID = 3, Item_Price = 20, Item_Dispose_DateTime = now.AddDays(1) };
        Item[] items = { b, c, a };
        // OrderBy is stable, so ties would otherwise keep the input order b, c, a. The expected
        // results place c before b on equal dispose dates and c before a on equal prices, so the
        // comparers break ties themselves, putting the higher Item_ID first.
        Func<System.Collections.Generic.IComparer<Item>, Item[]> sort = comparer => items.OrderBy(i => i, comparer).ToArray();
        Assert.Equal(new[] { a, b, c }, sort(ItemComparer.DefaultComparer));
        // No creation time is set, yet the creation comparers still give ascending or descending
        // Item_ID order.
        Assert.Equal(new[] { a, b, c }, sort(new ItemComparer.CreationDateTimeComparerAsc()));
        Assert.Equal(new[] { c, b, a }, sort(new ItemComparer.CreationDateTimeComparerDesc()));
        Assert.Equal(new[] { b, c, a }, sort(new ItemComparer.PriceComparerAsc()));
        Assert.Equal(new[] { c, a, b }, sort(new ItemComparer.PriceComparerDesc()));
        Assert.Equal(new[] { c, b, a }, sort(new ItemComparer.DisposeDateTimeComparerAsc()));
        Assert.Equal(new[] { a, c, b }, sort(new ItemComparer.DisposeDateTimeComparerDesc()));
    }
}
