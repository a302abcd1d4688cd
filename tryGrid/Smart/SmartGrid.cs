/*
 * An ASP.NET WebForms control that shows an XmlElement, IDataReader or DataTable as an HTML table,
 * with cell editing, selection, deletion and a new row. The DataSource setter turns every source
 * into one DataTable. For an XmlElement source the element is kept, and its child elements line up
 * with the table rows by position. SaveViewState puts every non-delegate instance field, including
 * the fields behind the properties, into the session, and only a key goes into view state.
 * LoadViewState restores those fields and then takes the posted selections, edits, deletions and
 * new row into the table, and from the table into the XmlElement. RenderContents writes the table;
 * each column object renders its own cells after the grid sets its Value, Editable and FieldName.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace Smart.Web.UI.WebControls
{
	/// <summary>
	/// A grid over an XmlElement (each child element a row, its attributes the cells), an
	/// IDataReader or a DataTable. It keeps its columns, settings and rows in the session across
	/// postbacks, takes posted edits, selections, deletions and a new row back into the rows, and
	/// writes plain HTML with a little script for sorting, filtering and formatting in the browser.
	/// </summary>
	public class SmartGrid : WebControl, IPostBackEventHandler
	{
		public SmartGridColumnCollection Columns { get; } = new SmartGridColumnCollection();
		/// <summary>Shown first, staying in place when the grid scrolls sideways.</summary>
		public SmartGridColumnCollection FrozenColumns { get; } = new SmartGridColumnCollection();
		/// <summary>
		/// Editing, deletion and the new row are handled only when this is false.
		/// </summary>
		public bool ReadOnly { get; set; } = true;
		public bool AllowAdd { get; set; }
		public bool AllowDelete { get; set; }
		public bool AllowSorting { get; set; }
		/// <summary>
		/// Client sorts rows in the browser with sgSort; any other value posts the column's
		/// AllColumns index back to raise ColumnSort.
		/// </summary>
		public SortOption SortOption { get; set; }
		/// <summary>
		/// Any value but None adds a selection checkbox to each row; the modes are not told apart
		/// here.
		/// </summary>
		public SelectionMode SelectionMode { get; set; }
		public SearchOption SearchOption { get; set; }
		public bool RowHeaderVisible { get; set; }
		public bool StatusBarVisible { get; set; }
		public bool TotalRowVisible { get; set; }
		/// <summary>&lt;head&gt;&lt;row&gt;&lt;col rowSpan colSpan&gt;text&lt;/col&gt;… over the columns that are not frozen.</summary>
		public string MultirowHeaderXml { get; set; }
		/// <summary>Template of the new row's cells, one attribute a column.</summary>
		public XmlElement RowXml { get; set; }
		/// <summary>
		/// With PageCount above zero, rows are split into PageCount pages and pagesShown of them
		/// render.
		/// </summary>
		public bool AllowLoadOnDemand { get; set; }
		public int PageCount { get; set; }
		// Names of page script functions.
		public string OnRowDblClicked { get; set; }
		public string OnRowReturnKeyStroked { get; set; }
		public string OnLoadOnDemand { get; set; }
		// Used only by browser-side editors: written into the page as attributes or CSS.
		public ActiveMode ActiveMode { get; set; }
		public bool AddCopyData { get; set; }
		public bool ColumnSizeable { get; set; }
		public Color ActiveCellColor { get; set; }
		public Color SelectedCellColor { get; set; }

		/// <summary>
		/// Raised only after columns were made from the data because none had been set.
		/// </summary>
		public event ColumnsAutoCreatedEventHandler ColumnsAutoCreated;
		public event SmartGridSortEventHandler ColumnSort;

		/// <summary>
		/// Row indexes in this table are the row ids in posted field names; deleted rows stay in it
		/// in the Deleted state, so the indexes of the others don't shift.
		/// </summary>
		DataTable table;
		XmlElement xml;
		/// <summary>
		/// Indexes into table.Rows of the rows whose selection box was checked on the last
		/// postback.
		/// </summary>
		List<int> picked = new List<int>();
		int pagesShown = 1;
		/// <summary>
		/// Made once and then reused, so each postback overwrites the same session entry.
		/// </summary>
		string key;

		/// <summary>The fields kept in the session between requests; handlers are the page's own.</summary>
		static readonly FieldInfo[] kept = typeof(SmartGrid).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType)).ToArray();

		/// <summary>
		/// An IDataReader is read at once into a DataTable, which is returned from then on. After a
		/// postback an XmlElement source is returned with a RowState attribute on each row.
		/// </summary>
		public object DataSource
		{
			get { return (object)xml ?? table; }
			set
			{
				// A DataTable source is used as it is, so AcceptChanges and later edits act on the
				// caller's own table.
				xml = value as XmlElement;
				table = value as DataTable;
				// Indexes picked over an earlier source would point at the wrong rows.
				picked = new List<int>();
				if(xml != null)
				{
					// Columns come from attribute names through Set, all as strings; a row without
					// an attribute gets DBNull there.
					table = new DataTable();
					foreach(XmlElement e in xml.SelectNodes("*"))
					{
						DataRow row = table.Rows.Add();
						foreach(XmlAttribute a in e.Attributes)
						{
							Set(row, a.Name, a.Value);
						}
					}
				}
				else if(value is IDataReader)
				{
					table = new DataTable();
					table.Load((IDataReader)value);
				}
				// Marks every row Unchanged, so RowState later tells which rows postbacks
				// modified, added or deleted.
				table.AcceptChanges();
				if(Columns.Count + FrozenColumns.Count == 0)
				{
					foreach(DataColumn c in table.Columns)
					{
						Columns.Add(new SmartGridColumn(c.ColumnName, c.ColumnName) { DataType = c.DataType.ToString() });
					}
					if(ColumnsAutoCreated != null)
					{
						ColumnsAutoCreated(this, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>The picked rows' elements of an XmlElement source.</summary>
		public XmlNodeList ClientSelected
		{
			// Picked rows 0 and 2 give the path *[position()=1 or position()=3]; with none picked,
			// false() selects nothing.
			get { return xml.SelectNodes("*[" + (picked.Count == 0 ? "false()" : string.Join(" or ", picked.Select(i => "position()=" + (i + 1)))) + "]"); }
		}

		public DataRow[] SelectedRows
		{
			get { return picked.Select(i => table.Rows[i]).ToArray(); }
		}

		internal static void Set(DataRow row, string name, string value)
		{
			if(!row.Table.Columns.Contains(name))
			{
				row.Table.Columns.Add(name);
			}
			// Empty text is stored as DBNull, so an emptied cell is cleared rather than set to "".
			row[name] = value == "" ? (object)DBNull.Value : value;
		}

		internal static string Attr(string name, string value)
		{
			// A null or empty value leaves out the attribute entirely.
			return string.IsNullOrEmpty(value) ? "" : " " + name + "=\"" + HttpUtility.HtmlAttributeEncode(value) + "\"";
		}

		static decimal Number(object v)
		{
			decimal d;
			// Anything that does not parse as an invariant number, including null and DBNull,
			// counts as 0.
			decimal.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
			return d;
		}

		object Cell(DataRow row, SmartGridColumn col)
		{
			if(col.Expression != null)
			{
				// Every identifier becomes the row's value of that column in brackets, or 0 when
				// it is missing or not a number: k*price*num with 1, 2.5 and 4 becomes
				// (1)*(2.5)*(4), and Compute gives 10.
				string e = Regex.Replace(col.Expression, @"[A-Za-z_]\w*", m => "(" + Number(row.Table.Columns.Contains(m.Value) ? row[m.Value] : null).ToString(CultureInfo.InvariantCulture) + ")");
				return Convert.ToDecimal(new DataTable().Compute(e, null), CultureInfo.InvariantCulture);
			}
			return col.ColumnName != null && row.Table.Columns.Contains(col.ColumnName) ? row[col.ColumnName] : null;
		}

		/// <summary>An amount in Chinese capital money words, e.g. 1005.30 is 壹仟零伍元叁角.</summary>
		internal static string InWords(decimal v)
		{
			// U gives the unit for each integer position counted from the right, so integer parts
			// may have at most twelve digits.
			const string D = "零壹贰叁肆伍陆柒捌玖", U = "元拾佰仟万拾佰仟亿拾佰仟";
			long cents = (long)Math.Round(Math.Abs(v) * 100);
			string n = (cents / 100).ToString(), s = "";
			for(int i = 0; i < n.Length; i++)
			{
				int d = n[i] - '0', p = n.Length - 1 - i;
				// A zero at a section position (元, 万, 亿) keeps its unit after 零 so the section
				// survives. For 1005 the digits give 壹仟, 零, 零, 伍元.
				s += d != 0 ? D[d].ToString() + U[p] : p % 4 == 0 ? "零" + U[p] : "零";
			}
			// Runs of 零 collapse, 零 before a section unit is dropped, and 亿万 loses its 万 when a
			// whole 万 section is zero: 壹仟零零伍元 becomes 壹仟零伍元.
			s = Regex.Replace(Regex.Replace(s, "零+", "零"), "零([元万亿])", "$1").Replace("亿万", "亿");
			if(cents < 100)
			{
				// Under one yuan the integer words are dropped: 0 gives 零元 and 0.05 gives just 伍分.
				s = cents == 0 ? "零元" : "";
			}
			int jiao = (int)(cents / 10 % 10), fen = (int)(cents % 10);
			// No jiao or fen adds 整; a zero jiao between yuan and fen writes 零, as in 壹拾元零伍分.
			s += jiao == 0 && fen == 0 ? "整" : (jiao != 0 ? D[jiao] + "角" : s == "" ? "" : "零") + (fen != 0 ? D[fen] + "分" : "");
			return (v < 0 ? "负" : "") + s;
		}

		/// <summary>The frozen columns, then the others: the order of the cells in a row.</summary>
		List<SmartGridColumn> AllColumns()
		{
			// Server sort postbacks send indexes into this list.
			return FrozenColumns.Concat(Columns).ToList();
		}

		List<SmartGridColumn> VisibleColumns()
		{
			return AllColumns().Where(c => c.Visible).ToList();
		}

		bool Editable(SmartGridColumn col)
		{
			// A computed column is never edited.
			return !ReadOnly && !col.ReadOnly && col.Expression == null && col.EditMode != EditMode.ReadOnly;
		}

		static List<int> Ints(string posted)
		{
			// Checkboxes sharing a name post their values joined by commas, e.g. "0,3"; null means
			// none was checked.
			return posted == null ? new List<int>() : posted.Split(',').Select(int.Parse).ToList();
		}

		/// <summary>Takes the row's posted cells that differ from what was shown; true when any did.</summary>
		bool Apply(DataRow row, string id, NameValueCollection form)
		{
			bool changed = false;
			foreach(SmartGridColumn col in VisibleColumns().Where(Editable))
			{
				// Field names are UniqueID$id$ColumnName, where id is the table row index or
				// "new".
				string posted = form[UniqueID + "$" + id + "$" + col.ColumnName];
				if(col is CheckBoxColumn)
				{
					// An unchecked box posts nothing, so whether the field is there becomes "True"
					// or "False".
					posted = (posted != null).ToString();
				}
				// Comparing with what the editor showed keeps untouched cells from marking the row
				// Modified.
				if(posted != null && posted != col.Shown(Cell(row, col)))
				{
					col.Put(row, posted);
					changed = true;
				}
			}
			if(changed)
			{
				// Every computed column, hidden ones too, is recomputed and stored once an input
				// changed.
				foreach(SmartGridColumn col in AllColumns().Where(c => c.Expression != null))
				{
					Set(row, col.ColumnName, Convert.ToString(Cell(row, col), CultureInfo.InvariantCulture));
				}
			}
			return changed;
		}

		DataRow Template()
		{
			DataRow row = new DataTable().Rows.Add();
			if(RowXml != null)
			{
				foreach(XmlAttribute a in RowXml.Attributes)
				{
					Set(row, a.Name, a.Value);
				}
			}
			// Leaves the row Unchanged, so it renders with no state class.
			row.AcceptChanges();
			return row;
		}

		protected override object SaveViewState()
		{
			if(key == null)
			{
				key = Guid.NewGuid().ToString("N");
			}
			// The values follow the order of kept, and LoadViewState restores them by the same
			// index.
			Page.Session[key] = Array.ConvertAll(kept, f => f.GetValue(this));
			return key;
		}

		protected override void LoadViewState(object savedState)
		{
			object[] saved = Page.Session[(string)savedState] as object[];
			// With the session entry gone, the fields keep their fresh defaults.
			if(saved == null)
			{
				return;
			}
			for(int i = 0; i < kept.Length; i++)
			{
				kept[i].SetValue(this, saved[i]);
			}
			NameValueCollection form = Page.Request.Form;
			picked = SelectionMode == SelectionMode.None ? new List<int>() : Ints(form[UniqueID + "$sel"]);
			if(ReadOnly || table == null)
			{
				return;
			}
			// Edits go in before deletions; a Deleted row cannot be read, so those are skipped.
			for(int i = 0; i < table.Rows.Count; i++)
			{
				if(table.Rows[i].RowState != DataRowState.Deleted)
				{
					Apply(table.Rows[i], i.ToString(), form);
				}
			}
			// Highest index first: deleting an Added row removes it and its element, which shifts
			// every later index.
			foreach(int i in AllowDelete ? Ints(form[UniqueID + "$del"]).OrderByDescending(i => i) : Enumerable.Empty<int>())
			{
				// A row added by an earlier postback leaves the table when deleted, so its element goes too.
				if(xml != null && table.Rows[i].RowState == DataRowState.Added)
				{
					xml.RemoveChild(xml.SelectNodes("*")[i]);
				}
				table.Rows[i].Delete();
			}
			DataRow template = Template();
			// Apply is true only when a posted cell differs from the template, so an untouched new
			// row adds nothing.
			if(AllowAdd && Apply(template, "new", form))
			{
				DataRow row = table.Rows.Add();
				foreach(DataColumn c in template.Table.Columns)
				{
					Set(row, c.ColumnName, Convert.ToString(template[c], CultureInfo.InvariantCulture));
				}
			}
			if(xml != null)
			{
				XmlNodeList elements = xml.SelectNodes("*");
				for(int i = 0; i < table.Rows.Count; i++)
				{
					DataRow row = table.Rows[i];
					// Each row beyond the existing elements gets a new element named like the
					// first child, or "row" when there is none.
					XmlElement e = i < elements.Count ? (XmlElement)elements[i] : (XmlElement)xml.AppendChild(xml.OwnerDocument.CreateElement(elements.Count > 0 ? elements[0].Name : "row"));
					foreach(DataColumn c in table.Columns)
					{
						// A deleted row keeps its old attributes; only RowState changes.
						if(row.RowState == DataRowState.Deleted)
						{
							break;
						}
						// A null cell removes its attribute, in line with how Set reads a missing
						// attribute.
						if(row.IsNull(c))
						{
							e.RemoveAttribute(c.ColumnName);
						}
						else
						{
							e.SetAttribute(c.ColumnName, Convert.ToString(row[c], CultureInfo.InvariantCulture));
						}
					}
					e.SetAttribute("RowState", row.RowState.ToString());
				}
			}
		}

		/// <summary>"more" shows the next page of rows; a column's index raises ColumnSort.</summary>
		public void RaisePostBackEvent(string eventArgument)
		{
			if(eventArgument == "more")
			{
				// RenderContents multiplies the page size by this; the rows themselves are not
				// changed.
				pagesShown++;
			}
			else if(ColumnSort != null)
			{
				// The grid does not sort; the handler gets the clicked column.
				ColumnSort(this, new SmartGridSortEventArgs(AllColumns()[int.Parse(eventArgument)]));
			}
		}

		/// <summary>
		/// sgV reads a cell's input or select, else its text. sgSort flips direction per header,
		/// compares numbers when both values are numeric and text otherwise, and re-appends the
		/// rows. sgFilter hides rows whose cell lacks any filter box's text. On load, data-f cells
		/// with no child elements get their text from the named function called with data-v.
		/// </summary>
		const string Script = "function sgV(c){var e=c.querySelector('input,select');return e?e.value:c.textContent}"
			+ "function sgSort(h,k){var b=h.closest('table').tBodies[0],d=h.sgd=-(h.sgd||-1);[].slice.call(b.rows).sort(function(x,y){var p=sgV(x.cells[k]),q=sgV(y.cells[k]);return d*(isNaN(p-q)?p.localeCompare(q):p-q)}).forEach(function(r){b.appendChild(r)})}"
			+ "function sgFilter(i){var f=i.closest('tr').cells;[].forEach.call(i.closest('table').tBodies[0].rows,function(r){r.style.display=[].every.call(f,function(c,k){var e=c.querySelector('input');return !e||sgV(r.cells[k]).indexOf(e.value)>=0})?'':'none'})}"
			+ "addEventListener('DOMContentLoaded',function(){[].forEach.call(document.querySelectorAll('td[data-f]'),function(c){if(!c.children.length)c.textContent=window[c.getAttribute('data-f')](c.getAttribute('data-v'))})});";

		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// The same type and key register the script once however many grids the page has.
			Page.ClientScript.RegisterClientScriptBlock(typeof(SmartGrid), "SmartGrid", Script, true);
		}

		protected override void RenderContents(HtmlTextWriter w)
		{
			List<SmartGridColumn> all = AllColumns(), cols = VisibleColumns();
			List<DataRow> rows = table == null ? new List<DataRow>() : table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
			bool select = SelectionMode != SelectionMode.None, delete = !ReadOnly && AllowDelete;
			// Leading cells: row number, selection box and delete box, in that order.
			int lead = (RowHeaderVisible ? 1 : 0) + (select ? 1 : 0) + (delete ? 1 : 0);
			// Leading cells and frozen columns stick to the left edge, each at the width of those before it.
			List<int> widths = Enumerable.Repeat(28, lead).Concat(cols.Take(FrozenColumns.Count(c => c.Visible)).Select(c => c.Width.IsEmpty ? 100 : (int)c.Width.Value)).ToList();
			Func<int, string> stick = k => k < widths.Count ? string.Format(" class=\"sgf\" style=\"left:{0}px;min-width:{1}px\"", widths.Take(k).Sum(), widths[k]) : "";
			Func<SmartGridColumn, string> align = c => Attr("align", c.HorizontalAlign == HorizontalAlign.NotSet ? null : c.HorizontalAlign.ToString().ToLower());
			// The box's value is the row index; the new row gets none.
			Func<string, string, bool, string> mark = (name, id, on) => id == "new" ? "" : string.Format("<input type=\"checkbox\" class=\"sg{0}\" name=\"{1}${0}\" value=\"{2}\"{3}>", name, UniqueID, id, on ? " checked" : "");

			// Braces are doubled for string.Format. The focused cell takes ActiveCellColor, and
			// rows with a checked selection box take SelectedCellColor.
			w.Write("<style>.sg{{border-collapse:collapse}}.sg td,.sg th{{border:1px solid #999;padding:1px 3px}}.sg th{{background:#ddd}}.sgf{{position:sticky;background:#fff}}.sg th[onclick]{{cursor:pointer}}.sg input:not([type]),.sg select{{width:100%;border:0}}"
				+ "#{0} td:focus-within{{background:{1}}}#{0} tr:has(.sgsel:checked) td{{background:{2}}}{3}</style>",
				ClientID, ColorTranslator.ToHtml(ActiveCellColor), ColorTranslator.ToHtml(SelectedCellColor), ColumnSizeable ? "#" + ClientID + " th{resize:horizontal;overflow:hidden}" : "");
			w.Write("<table class=\"sg\" data-active-mode=\"{0}\"{1}><colgroup>", ActiveMode, Attr("data-add-copy", AddCopyData ? "true" : null));
			for(int k = 0; k < lead; k++)
			{
				w.Write("<col>");
			}
			foreach(SmartGridColumn c in cols)
			{
				w.Write("<col{0}{1}{2}{3}{4}{5}{6}{7}>", Attr("style", c.Width.IsEmpty ? null : "width:" + c.Width), Attr("data-type", c.DataType), Attr("data-editor-url", c.EditorClientScriptUrl),
					Attr("data-editor", c.HtmlEditor), Attr("data-format", c.Format), Attr("data-edit-mode", c.EditMode == EditMode.Normal ? null : c.EditMode.ToString()),
					Attr("data-add-copy", c.AddCopyData ? "true" : null), Attr("data-sizeable", c.Sizeable ? null : "false"));
			}
			w.Write("</colgroup><thead>");

			// A header cell covers the columns after the cells above it; it shows only over visible columns.
			Action<IEnumerable<SmartGridColumn>, int, string> th = (covered, rowSpan, text) =>
			{
				List<SmartGridColumn> shown = covered.Where(c => c.Visible).ToList();
				if(shown.Count == 0)
				{
					return;
				}
				int k = lead + cols.IndexOf(shown[0]);
				// Only a header over a single column sorts: client sort passes the cell index k,
				// server sort the column's AllColumns index.
				string sort = !AllowSorting || shown.Count > 1 ? null : SortOption == SortOption.Client ? "sgSort(this," + k + ")" : Page.ClientScript.GetPostBackEventReference(this, all.IndexOf(shown[0]).ToString());
				w.Write("<th rowspan=\"{0}\" colspan=\"{1}\"{2}{3}>", rowSpan, shown.Count, stick(k), Attr("onclick", sort));
				w.WriteEncodedText(text);
				w.Write("</th>");
			};
			XmlNodeList headRows = null;
			if(MultirowHeaderXml != null)
			{
				XmlDocument head = new XmlDocument();
				head.LoadXml(MultirowHeaderXml);
				headRows = head.DocumentElement.SelectNodes("row");
			}
			int headCount = headRows == null ? 1 : headRows.Count;
			// For each non-frozen column, the first header row not yet covered from above. A cell
			// with rowSpan 2 over columns 0 and 1 in row 0 sets both to 2, so row 1 starts at
			// column 2.
			int[] busyUntil = new int[Columns.Count];
			for(int r = 0; r < headCount; r++)
			{
				w.Write("<tr>");
				// Leading and frozen header cells appear in the first row only, spanning every
				// header row.
				for(int k = 0; r == 0 && k < lead; k++)
				{
					w.Write("<th rowspan=\"{0}\"{1}>{2}</th>", headCount, stick(k), delete && k == lead - 1 ? "删" : "");
				}
				foreach(SmartGridColumn c in FrozenColumns.Where(c => r == 0))
				{
					th(new[] { c }, headCount, c.HeaderText);
				}
				foreach(SmartGridColumn c in Columns.Where(c => headRows == null))
				{
					th(new[] { c }, 1, c.HeaderText);
				}
				int p = 0;
				foreach(XmlElement cell in headRows == null ? new XmlElement[0] : headRows[r].SelectNodes("col").Cast<XmlElement>())
				{
					while(p < Columns.Count && busyUntil[p] > r)
					{
						p++;
					}
					int rowSpan = cell.HasAttribute("rowSpan") ? int.Parse(cell.GetAttribute("rowSpan")) : 1;
					int colSpan = cell.HasAttribute("colSpan") ? int.Parse(cell.GetAttribute("colSpan")) : 1;
					for(int i = p; i < p + colSpan && i < Columns.Count; i++)
					{
						busyUntil[i] = r + rowSpan;
					}
					// Hidden columns under the cell shrink its colspan; with all of them hidden no
					// cell is written.
					th(Columns.Skip(p).Take(colSpan), rowSpan, cell.InnerText);
					p += colSpan;
				}
				w.Write("</tr>");
			}
			if(SearchOption == SearchOption.ColumnFilter)
			{
				w.Write("<tr>");
				for(int k = 0; k < lead + cols.Count; k++)
				{
					w.Write("<td{0}>{1}</td>", stick(k), k < lead ? "" : "<input placeholder=\"过滤\" oninput=\"sgFilter(this)\">");
				}
				w.Write("</tr>");
			}
			w.Write("</thead><tbody>");

			Action<DataRow, string, string> tr = (row, id, number) =>
			{
				// Added and Modified rows carry their state as a class.
				string state = row.RowState == DataRowState.Unchanged || row.RowState == DataRowState.Detached ? null : row.RowState.ToString();
				w.Write("<tr{0}{1}{2}{3}>", Attr("class", state), Attr("ondblclick", OnRowDblClicked == null ? null : OnRowDblClicked + "(this)"),
					Attr("onkeydown", OnRowReturnKeyStroked == null ? null : "if(event.keyCode==13){" + OnRowReturnKeyStroked + "(this);return false}"), Attr("tabindex", OnRowReturnKeyStroked == null ? null : "0"));
				int k = 0;
				if(RowHeaderVisible)
				{
					w.Write("<th{0}>{1}</th>", stick(k++), number);
				}
				if(select)
				{
					w.Write("<td{0}>{1}</td>", stick(k++), mark("sel", id, picked.Contains(table.Rows.IndexOf(row))));
				}
				if(delete)
				{
					w.Write("<td{0}>{1}</td>", stick(k++), mark("del", id, false));
				}
				foreach(SmartGridColumn c in cols)
				{
					// One column object serves every row, so these are set for each cell right
					// before its Render.
					c.Value = Cell(row, c);
					c.Editable = Editable(c);
					c.FieldName = UniqueID + "$" + id + "$" + c.ColumnName;
					w.Write("<td{0}{1}{2}{3}>", stick(k++), align(c),
						Attr("data-f", c.FormatFunction), Attr("data-v", c.FormatFunction == null ? null : c.ToText(c.Value)));
					c.Render(w);
					w.Write("</td>");
				}
				w.Write("</tr>");
			};
			// With 25 rows and PageCount 4 a page holds (25+3)/4 = 7 rows, so the first render
			// shows 7 and one "more" shows 14.
			int limit = AllowLoadOnDemand && PageCount > 0 ? (rows.Count + PageCount - 1) / PageCount * pagesShown : rows.Count;
			for(int n = 0; n < rows.Count && n < limit; n++)
			{
				// The id is the row's index in table.Rows, deleted rows counted, to match
				// LoadViewState; the number shown counts from 1.
				tr(rows[n], table.Rows.IndexOf(rows[n]).ToString(), (n + 1).ToString());
			}
			w.Write("</tbody><tfoot>");
			if(AllowAdd && !ReadOnly)
			{
				tr(Template(), "new", "*");
			}
			if(TotalRowVisible)
			{
				w.Write("<tr class=\"sgt\">");
				for(int k = 0; k < lead; k++)
				{
					w.Write("<th{0}>{1}</th>", stick(k), k == 0 ? "合计" : "");
				}
				int i = lead;
				foreach(SmartGridColumn c in cols)
				{
					// The sum covers every non-deleted row, not only those rendered.
					decimal total = rows.Sum(r => Number(Cell(r, c)));
					string text = c.AllowTotal ? c.ToText(total) : "";
					w.Write("<td{0}{1}{2}{3}>", stick(i++), align(c),
						Attr("data-f", c.AllowTotal ? c.FormatFunction : null), Attr("data-v", text));
					w.WriteEncodedText(text);
					w.Write(c.AllowTotal && c.MonetaryAmountInWords ? "<br>" + InWords(total) : "");
					w.Write("</td>");
				}
				w.Write("</tr>");
			}
			w.Write("</tfoot></table>");
			if(limit < rows.Count)
			{
				// OnLoadOnDemand runs in the browser before the "more" postback.
				w.Write("<a href=\"#\" onclick=\"{0}{1};return false\">更多...</a>", OnLoadOnDemand == null ? "" : OnLoadOnDemand + "();", Page.ClientScript.GetPostBackEventReference(this, "more"));
			}
			if(StatusBarVisible)
			{
				// Counts every non-deleted row, however many are shown.
				w.Write("<div class=\"sgs\">共 {0} 行</div>", rows.Count);
			}
		}
	}
}
