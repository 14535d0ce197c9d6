using System;
using System.Collections;
using System.Net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;


namespace Quavazo.Net
{
	/// <summary>
	/// WebAccess 的摘要说明。
	/// 输入的Link必须全部都是小写的
	/// </summary>
	public class WebUtilities
	{
		private WebUtilities()
		{
		}
		
		#region vars
		#region pattern strings
		/// <summary>
		/// Captures the href value as group 1 without its quotes, whether it is double-quoted,
		/// single-quoted, or unquoted up to the next whitespace.
		/// </summary>
		static Regex hrefRegex = new Regex("href\\s*=\\s*(?:\"(?<1>[^\"]+)\"|\'(?<1>[^\']+)\'|(?<1>\\S+))",
			RegexOptions.IgnoreCase | RegexOptions.Compiled);

		//去除html符号
		const string pattern_HtmlLabelSP	= @"&nbsp;";
		/// <summary>
		/// Matches numeric character references written with decimal digits only; hexadecimal forms
		/// are not matched.
		/// </summary>
		const string pattern_HtmlSymbols	= @"&#\d+;";
		const string pattern_HtmlLabelAMP	= @"&amp;";
		const string pattern_HtmlLabelAPOS	= @"&apos;";
		const string pattern_HtmlLabelQUOT	= @"&quot;";
		const string pattern_HtmlLabelLT	= @"&lt;";
		const string pattern_HtmlLabelGT	= @"&gt;";
		static Regex HtmlSymbols_Regx	= new Regex(pattern_HtmlSymbols, RegexOptions.Compiled);
		static Regex HtmlLabelAMP_Regx	= new Regex(pattern_HtmlLabelAMP,	RegexOptions.Compiled | RegexOptions.IgnoreCase);
		static Regex HtmlLabelAPOS_Regx	= new Regex(pattern_HtmlLabelAPOS,	RegexOptions.Compiled | RegexOptions.IgnoreCase);
		static Regex HtmlLabelQUOT_Regx	= new Regex(pattern_HtmlLabelQUOT,	RegexOptions.Compiled | RegexOptions.IgnoreCase);
		static Regex HtmlLabelLT_Regx	= new Regex(pattern_HtmlLabelLT,	RegexOptions.Compiled | RegexOptions.IgnoreCase);
		static Regex HtmlLabelGT_Regx	= new Regex(pattern_HtmlLabelGT,	RegexOptions.Compiled | RegexOptions.IgnoreCase);		
		static Regex HtmlLabelSP_Regx	= new Regex(pattern_HtmlLabelSP,	RegexOptions.Compiled | RegexOptions.IgnoreCase);

		const string pattern_FilterLabels0	= @"(?<1>\n|\r)";
		/// <summary>
		/// Matches a run of whitespace and tags, where a tag may contain quoted attribute values
		/// that hold a &gt; character. Tags whose name starts with br are excluded by the
		/// lookahead.
		/// </summary>
		const string pattern_FilterLabels1	= @"(\s+|(\<\s*/?\s*(?![bB][rR])(('.*?')|("".*?"")|[^\>])+>))+";
		/// <summary>
		/// Matches whitespace other than newline, so line breaks made from br tags survive the
		/// collapsing.
		/// </summary>
		const string pattern_FilterLabels2	= @"[^\S\n]+";
		const string pattern_FilterLabels3	= @"\<\s*/?\s*(([bB][rR])|[pP])\s*(/\s*)?>";
		static Regex FilteLabels_Regx0	= new Regex(pattern_FilterLabels0, RegexOptions.Compiled);
		static Regex FilteLabels_Regx1	= new Regex(pattern_FilterLabels1, RegexOptions.Compiled);
		static Regex FilteLabels_Regx2	= new Regex(pattern_FilterLabels2, RegexOptions.Compiled);
		static Regex FilteLabels_Regx3	= new Regex(pattern_FilterLabels3, RegexOptions.Compiled);

		/// <summary>
		/// The non-digit on either side keeps a number from being cut out of a longer digit run; the
		/// one before is consumed by the match, so only group 1 is returned, and the one after is
		/// only looked at, so one separator can stand between two numbers. Mobile numbers are 13 plus 9
		/// digits; landlines are 7 or 8 digits with an optional 0-prefixed area code and an ASCII
		/// or full-width hyphen.
		/// </summary>
		readonly static Regex PhoneNumber_Regex			= new Regex(@"(\D|^)(?<1>(13\d{9})|((0\d{2,3}\s*(-|－)\s*)?\d{7,8}))(?=\D|$)", RegexOptions.Compiled);
		/// <summary>
		/// Uses the same boundaries as PhoneNumber_Regex but accepts only the 11-digit mobile form.
		/// </summary>
		readonly static Regex MobilePhoneNumber_Regex	= new Regex(@"(\D|^)(?<1>(13\d{9}))(?=\D|$)", RegexOptions.Compiled);
		/// <summary>
		/// Group 1 is the whole address. The part after @ must contain at least one dot, so
		/// user@host with no dot is not matched.
		/// </summary>
		readonly static Regex Email_Regex				= new Regex(@"(?<1>[a-zA-Z_0-9]([a-zA-Z_0-9-]|\.)*@[a-zA-Z_0-9-]+((\.[a-zA-Z_0-9-]+)*(\.(com|net|org)(\.(cn|hk|fr))?)|(\.[a-zA-Z_0-9-]+)+))", RegexOptions.Compiled);

		#endregion


		#endregion

		/// <summary> 除去字符串中的空白字符 </summary>
		public static string CleanInput(string strIn)
		{
			// The pattern matches only the space character, so tabs and line breaks are kept.
			return Regex.Replace(strIn, " *", "");
		}

		/// <summary> 取代html&nbsp;中的空白 </summary>
		public static string ReplaceBlank(string strIn)
		{
			return strIn.Replace("&nbsp;", " ");
		}

		/// <summary> 取代html中的 br </summary>
		public static string ReplaceBR(string strIn)
		{
			return strIn.Replace("<br>", "\n");
		}

		/// <summary> 从网络上读取一个html的全部内容 </summary>
		public static string GetHtml(string httpURL)
		{
			// The body is decoded with Encoding.Default regardless of any charset the response
			// declares.
			WebRequest req = WebRequest.Create(httpURL);
			using (WebResponse response = req.GetResponse())
			{
				Stream myStream = response.GetResponseStream();
				StreamReader sr = new StreamReader(myStream, Encoding.Default);
				string content = sr.ReadToEnd();
				sr.Close();
				return content;
			}
		}

		/// <summary> 提取出一个html中的所有href </summary>
		public static string[] ExtractHrefFromHtml(string html)
		{
			// Splitting on both angle brackets turns each piece into either the inside of a tag or
			// the text between tags. An unquoted value therefore stops at the tag end, and
			// href-like text outside tags is matched too.
			string[] htmls = html.Split(new char[] { '<', '>' });
			ArrayList al = new ArrayList();
			for (int i = 0; i < htmls.Length; i++)
			{
				string oneTag = htmls[i];
				Match m = hrefRegex.Match(oneTag);
				for (; m.Success; m = m.NextMatch()) al.Add(m.Groups[1].Value);
			}
			return (string[])al.ToArray(typeof(string));
		}

		/// <summary> 转化成可辨认的Http地址 </summary>
		public static string HttpLinkNormalize(string link)
		{
			if (link.Length<7 || ! link.Substring(0,7).ToLower().Equals("http://"))
				throw new ArgumentException();
			int indexOfSlash = link.IndexOf('/', 7);
			if (indexOfSlash < 0)
				return "http://" + link.Substring(7).ToLower();
			else
				return link.Substring(0, indexOfSlash).ToLower() + link.Substring(indexOfSlash);
		}

		/// <summary>
		/// 从一列html中的href中，获得http地址
		/// bug:不能辨别href="javascript:show('/announce/show.cfm?ID=30029')"
		/// </summary>
		public static string[] GetHttpLink(string[] hrefs, string cururl)
		{
			cururl = GetHttpDir(cururl);
			string root = GetHttpRoot(cururl);
			ArrayList al = new ArrayList();
			foreach (string href in hrefs)
			{
				try
				{
					if (href.Length <= 2 || href.IndexOf('@') >= 0)//可以跳过，否则触发异常
						continue;
					string link = href;
					int n;
					// A value wrapped in single quotes is unwrapped and trimmed, while one that
					// only starts with a quote is skipped.
					if (link[0] == '\'' && link[link.Length - 1] == '\'')
						link = link.Substring(1, link.Length - 2).Trim();
					else if (link[0] == '\'')
						continue;
					if ((n = link.IndexOf('#')) == 0)//太小的停留，不会产生index
						continue;
					// The fragment is cut off, so page.htm#top resolves the same way as page.htm.
					if (n >= 0)
						link = link.Substring(0, n);
					if (link.StartsWith("http://"))
						al.Add(HttpLinkNormalize(link));
					else if (link.IndexOf(':') < 0)	// .. xxx ? .
					{
						if (link[0] == '/')		// /.../xxx
							al.Add(HttpLinkNormalize(root + link.Substring(1)));
						else						// any
						{
							string curstart = cururl;
							while (link.StartsWith("../"))
							{
								int i2 = curstart.LastIndexOf('/', curstart.Length - 2);
								if (i2 > 8)//有多层次停留
									curstart = curstart.Substring(0, i2 + 1);
								link = link.Substring(3);
							}
							al.Add(HttpLinkNormalize(curstart + link));
						}
					}
				}
				catch ( Exception e )
				{
					// Any exception for one href, including the ArgumentException from
					// HttpLinkNormalize, is logged, and the remaining hrefs are still processed.
					Quavazo.MonitorServices.Monitor.Trace(
						System.Diagnostics.TraceLevel.Warning, typeof(WebUtilities).ToString(),
						"Can't get Http : {1}\nException: {0}", e.Message, href );
				}
			}
			return (string[])al.ToArray(typeof(string));
		}

		/// <summary> 获得网址的目录 </summary>
		public static string GetHttpDir(string url)
		{
			if (!url.StartsWith("http://"))
				throw new InvalidProgramException();
			if (url.EndsWith("/"))
				return url;
			int i = url.LastIndexOf("/");
			if (i > 8)
				return url.Substring(0, i + 1);
			else
				return url + "/";
		}

		/// <summary> 获得网站(site)根目录 </summary>
		public static string GetHttpRoot(string url)
		{
			if (!url.StartsWith("http://"))
				throw new InvalidProgramException();
			int i = url.IndexOf('/', 8);
			if (i < 0)
				return url + "/";
			return url.Substring(0, i + 1);
		}

		// &#nnnn;
		// 替换字符实体
		/// <summary> 替换&#nnnn;等字符实体 </summary>
		public static string ReplaceSymbols(string str)
		{
			StringBuilder sb = new StringBuilder();
			int start = 0;
			// Text between numeric references is copied unchanged. Each reference becomes the char
			// whose code is the decimal digits between the leading &# and the trailing semicolon.
			// A digit run too large for int makes int.Parse throw OverflowException.
			for (Match m = HtmlSymbols_Regx.Match(str); m.Success; m = m.NextMatch())
			{
				sb.Append(str, start, m.Index - start);
				sb.Append((char)int.Parse(str.Substring(m.Index + 2, m.Length - 3)));
				start = m.Index + m.Length;
			}
			sb.Append(str.Substring(start));
			str = sb.ToString();
			// Named entities are then replaced case-insensitively.
			str = HtmlLabelSP_Regx.Replace(str, " ");
			str = HtmlLabelLT_Regx.Replace(str, "<");
			str = HtmlLabelGT_Regx.Replace(str, ">");
			// &amp; goes after &lt; and &gt;, so "&amp;lt;" becomes the text "&lt;" and not "<".
			str = HtmlLabelAMP_Regx.Replace(str, "&");
			str = HtmlLabelAPOS_Regx.Replace(str, "\'");
			str = HtmlLabelQUOT_Regx.Replace(str, "\"");
			return str;
		}

		/// <summary>
		/// 除去一串html中的label
		/// 仅用于纯text的抓取，不适合还要保留样式的抓取
		/// </summary>
		public static string FilteLabels(string str)
		{
			// Source line breaks become spaces first, so the only line breaks in the result come
			// from br tags.
			str = FilteLabels_Regx0.Replace(str, " ");
			// Runs of whitespace and all tags except br tags collapse to a single space; br tags
			// survive because of the lookahead in pattern 1.
			str = FilteLabels_Regx1.Replace(str, " ");
			str = FilteLabels_Regx2.Replace(str, " ");
			// The remaining br tags become line breaks.
			str = FilteLabels_Regx3.Replace(str, "\n");
			str = ReplaceSymbols(str);
			// Entities such as &nbsp; decode to new spaces, so whitespace other than the line breaks made for tags is collapsed again.
			str = FilteLabels_Regx2.Replace(str, " ");
			return str;
		}

		/// <summary> 查找符合regex规则的匹配成功的所有text,将其参数1放入返回值 </summary>
		private static string[] GetMatchTexts(string input, Regex regex)
		{
			ArrayList list = new ArrayList();
			// Matches returned by Regex.Matches are always successful. Only group 1 is kept, so
			// the boundary characters consumed by the phone patterns are not returned.
			foreach (Match m in regex.Matches(input))
			{
				if (m.Success)
				{
					list.Add(m.Groups[1].Value);
				}
			}
			return (string[])list.ToArray(typeof(string));
		}

		/// <summary> 提取文本中的手机号码 </summary>
		public static string[] GetMobilePhoneNumbers(string text)
		{
			return GetMatchTexts(text, MobilePhoneNumber_Regex);
		}

		/// <summary> 提取文本中的常规电话号码 </summary>
		public static string[] GetPhoneNumbers(string text)
		{
			return GetMatchTexts(text, PhoneNumber_Regex);
		}

		/// <summary> 提取文本中的email </summary>
		public static string[] GetEmail(string text)
		{
			return GetMatchTexts(text, Email_Regex);
		}
	}
}
