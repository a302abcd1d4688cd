using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace Smart.Web.UI.WebControls
{
	public enum ActiveMode { FocusEdit, SingleStepEdit }
	public enum SelectionMode { None, Multi, MultiSimple, MultipleAndRegion }
	public enum SortOption { Client, Server }
	public enum SearchOption { None, ColumnFilter }
	public enum EditMode { Normal, ReadOnly, TemplateText }
	public enum SortDirection { None, ASC, DESC }

	public delegate void ColumnsAutoCreatedEventHandler(object sender, EventArgs e);
	public delegate void SmartGridSortEventHandler(object sender, SmartGridSortEventArgs e);

	public class SmartGridSortEventArgs : EventArgs
	{
		public SmartGridSortEventArgs(SmartGridColumn col) { Col = col; }
		/// <summary>The column whose header was clicked.</summary>
		public SmartGridColumn Col { get; private set; }
	}

	/// <summary>
	/// A grid column bound by ColumnName to a data column or row attribute. The grid sets Value to
	/// each cell in turn and calls Render.
	/// </summary>
	public class SmartGridColumn
	{
		public SmartGridColumn() { }
		public SmartGridColumn(string columnName, string headerText)
		{
			ColumnName = columnName;
			HeaderText = headerText;
		}

		public string ColumnName { get; set; }
		public string HeaderText { get; set; }
		public Unit Width { get; set; }
		public HorizontalAlign HorizontalAlign { get; set; }
		public bool Visible { get; set; } = true;
		public bool ReadOnly { get; set; }
		public EditMode EditMode { get; set; }
		/// <summary>A type name such as System.Int32, or money.</summary>
		public string DataType { get; set; }
		/// <summary>Decimal places shown; negative shows the value as it is.</summary>
		public int Scale { get; set; } = -1;
		/// <summary>Shown for a missing or empty value.</summary>
		public string NullText { get; set; }
		/// <summary>Computes the cell from the row's other cells, named by column, e.g. k*price*num.</summary>
		public string Expression { get; set; }
		public bool AllowTotal { get; set; }
		public bool MonetaryAmountInWords { get; set; }
		public SortDirection SortDirection { get; set; }
		/// <summary>Name of a page script function called with a cell's value; it returns the text shown.</summary>
		public string FormatFunction { get; set; }
		// Used only by browser-side editors: written into the page as attributes.
		public string ExtendedProperties { get; set; }
		public string EditorClientScriptUrl { get; set; }
		public string HtmlEditor { get; set; }
		public string Format { get; set; }
		public bool AddCopyData { get; set; }
		public bool Sizeable { get; set; } = true;

		public virtual Control ControlEditor { get; set; }
		/// <summary>The cell being rendered.</summary>
		public object Value { get; set; }
		/// <summary>Set by the grid before Render: whether the cell is edited, and its form field.</summary>
		internal bool Editable;
		internal string FieldName;

		internal string ToText(object v)
		{
			string s = Convert.ToString(v, CultureInfo.InvariantCulture);
			if(s == "")
			{
				s = NullText ?? "";
			}
			decimal d;
			return Scale >= 0 && decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d.ToString("F" + Scale, CultureInfo.InvariantCulture) : s;
		}

		/// <summary>What the cell's editor posts back while it is unchanged.</summary>
		internal virtual string Shown(object v)
		{
			return ToText(v);
		}

		/// <summary>Stores a changed posted value into the row.</summary>
		internal virtual void Put(System.Data.DataRow row, string posted)
		{
			SmartGrid.Set(row, ColumnName, posted);
		}

		public virtual void Render(HtmlTextWriter writer)
		{
			writer.WriteEncodedText(ToText(Value));
		}
	}

	public class TextBoxColumn : SmartGridColumn
	{
		public override void Render(HtmlTextWriter writer)
		{
			if(!Editable)
			{
				base.Render(writer);
				return;
			}
			writer.Write("<input name=\"{0}\" value=\"{1}\"{2}>", FieldName, HttpUtility.HtmlAttributeEncode(Shown(Value)), SmartGrid.Attr("data-ext", ExtendedProperties));
		}
	}

	/// <summary>A text input that carries its ExtendedProperties for a browser-side lookup.</summary>
	public class RefColumn : TextBoxColumn
	{
	}

	public class CheckBoxColumn : SmartGridColumn
	{
		internal override string Shown(object v)
		{
			bool b;
			return (bool.TryParse(Convert.ToString(v), out b) && b).ToString();
		}

		public override void Render(HtmlTextWriter writer)
		{
			writer.Write("<input type=\"checkbox\" name=\"{0}\" value=\"True\"{1}{2}>", FieldName, Shown(Value) == "True" ? " checked" : "", Editable ? "" : " disabled");
		}
	}

	/// <summary>
	/// A select over the items of its DropDownList. ExtendedProperties &lt;Info valueColumn='x'/&gt;
	/// sends the chosen item's Value into column x; its Text goes into this column.
	/// </summary>
	public class DropDownListColumn : SmartGridColumn
	{
		public DropDownListColumn()
		{
			ControlEditor = new DropDownList();
		}

		ListItemCollection Items { get { return ((DropDownList)ControlEditor).Items; } }

		internal override string Shown(object v)
		{
			ListItem item = Items.FindByText(ToText(v));
			return item == null ? "" : item.Value;
		}

		internal override void Put(System.Data.DataRow row, string posted)
		{
			ListItem item = Items.FindByValue(posted);
			base.Put(row, item == null ? "" : item.Text);
			if(ExtendedProperties != null)
			{
				XmlDocument info = new XmlDocument();
				info.LoadXml(ExtendedProperties);
				string valueColumn = info.DocumentElement.GetAttribute("valueColumn");
				if(valueColumn != "")
				{
					SmartGrid.Set(row, valueColumn, posted);
				}
			}
		}

		public override void Render(HtmlTextWriter writer)
		{
			if(!Editable)
			{
				base.Render(writer);
				return;
			}
			string shown = Shown(Value);
			writer.Write("<select name=\"{0}\"><option value=\"\"></option>", FieldName);
			foreach(ListItem item in Items)
			{
				writer.Write("<option value=\"{0}\"{1}>{2}</option>", HttpUtility.HtmlAttributeEncode(item.Value), item.Value == shown ? " selected" : "", HttpUtility.HtmlEncode(item.Text));
			}
			writer.Write("</select>");
		}
	}

	public class SmartGridColumnCollection : Collection<SmartGridColumn>
	{
		/// <summary>Inserts the column at index, moving it there if it is in the list already.</summary>
		public void AddAt(int index, SmartGridColumn col)
		{
			Remove(col);
			Insert(index, col);
		}

		public SmartGridColumn FromColumnName(string name)
		{
			foreach(SmartGridColumn col in this)
			{
				if(col.ColumnName == name)
				{
					return col;
				}
			}
			return null;
		}

		/// <summary>
		/// A column named like one in the list replaces it, so a page that adds its columns on
		/// every request keeps one of each.
		/// </summary>
		protected override void InsertItem(int index, SmartGridColumn col)
		{
			SmartGridColumn old = col.ColumnName == null ? null : FromColumnName(col.ColumnName);
			if(old != null)
			{
				SetItem(IndexOf(old), col);
			}
			else
			{
				base.InsertItem(index, col);
			}
		}
	}
}
