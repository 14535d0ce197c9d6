/*
 * Builds a simple HTML table from the column titles given to the constructor and the rows added
 * through AddRow. ToString renders the title row with the header color, then every stored row with
 * the content color, in the order the rows were added.
 */
using System;
using System.Collections; 
using System.Text;

namespace Quavazo.Data
{
	/// <summary>
	/// 以html表格输出统计数据
	/// </summary>
	public class Stater
	{
		public string HeaderColor
		{
			get
			{
				return _headercolor;
			}
			set
			{
				_headercolor = value;
			}
		}

		public string FooterColor
		{
			get
			{
				return _footercolor;
			}
			set
			{
				_footercolor = value;
			}
		}

		public DateTime CreateDateTime
		{
			get
			{
				return _createdatetime;
			}
			set
			{
				_createdatetime = value;
			}
		}

		public string ContentColor
		{
			get
			{
				return _contentcolor;
			}
			set
			{
				_contentcolor = value;
			}
		}

		private string _headercolor = "";
		private string _footercolor;
		private DateTime _createdatetime;
		private string _contentcolor;

		/// <summary>
		/// Column titles are fixed at construction, and their count is the width that every added
		/// row must match.
		/// </summary>
		private string[] titles;
		private ArrayList al;

		public Stater(params string[] columns)
		{
			this.titles = (string[])columns.Clone();
			this.al = new ArrayList();
		}

		public int AddRow(params object[] cells)
		{
			// A row whose cell count differs from the column count is dropped and 0 is returned,
			// so with three columns AddRow(a, b) returns 0. A matching row is stored as a copy of
			// the array and 1 is returned.
			if (cells.Length != titles.Length)
				return 0;
			else
			{
				al.Add(cells.Clone());
				return 1;
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("<table>");
			
			// Color values are inserted unquoted, and a null color writes an empty bgcolor
			// attribute.
			sb.AppendFormat("<tr bgcolor={0}><b>", _headercolor);
			foreach (string title in titles)
			{
				sb.AppendFormat("<td>{0}</td>", title);
			}
			sb.Append("</b></tr>");

			foreach (object[] cells in al)
			{
				sb.AppendFormat("<tr bgcolor={0}>", _contentcolor);
				foreach (object cell in cells)
				{
					// Each cell is written through its own ToString, so a null cell throws
					// NullReferenceException here.
					sb.AppendFormat("<td>{0}</td>", cell.ToString());
				}
				sb.Append("</tr>");
			}
			sb.Append("</table>");
			return sb.ToString();
		}
	}
}
