/*
 * Builds a read-only SmartGrid entirely in code on every request. Seven columns are defined by
 * hand, the grid's behaviour and its handler names are set, and an inline XML document supplies
 * the rows. No database is used. Each column's ColumnName matches an attribute name on the row
 * elements. OnInit calls InitializeComponent, which attaches Page_Load.
 */
namespace tryGrid{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.SqlClient;

	/// <summary>
	/// WebForm2 的摘要说明。
	/// </summary>
	public class WebForm2 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.RadioButtonList RadioButtonList1;
		protected System.Web.UI.WebControls.Image Image1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox2;
		protected System.Web.UI.WebControls.TextBox TextBox3;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.Label Label4;
		protected Smart.Web.UI.WebControls.SmartGrid DataGrid1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The id column is registered but hidden. Because there is no IsPostBack check, all
			// seven columns are added again on every request, postbacks included.
			Smart.Web.UI.WebControls.SmartGridColumn col=new Smart.Web.UI.WebControls.SmartGridColumn();
			col.HeaderText="id";
			col.ColumnName="id";
			col.Visible=false;
			DataGrid1.Columns.Add(col);
			// One col variable is reused. Each column must be fully configured before Columns.Add,
			// and the variable is then reassigned for the next column.
			col=new Smart.Web.UI.WebControls.SmartGridColumn();
			col.HeaderText="编号";
			col.ColumnName="no";
			col.HorizontalAlign=HorizontalAlign.Left;
			col.Width=Unit.Pixel(150);
			DataGrid1.Columns.Add(col);

			col=new Smart.Web.UI.WebControls.SmartGridColumn();
			col.HeaderText="名称";
			col.ColumnName="name";
			col.Width=Unit.Pixel(150);

			// HtmlEditor takes raw HTML for the cell editor. Here it is a drop-down select with
			// three fixed options, inside a span whose behaviour comes from htc/selectEditor.htc,
			// a path relative to the page.
			col.HtmlEditor=@"<span border='0' id='jeditor' style='BORDER:0px;MARGIN:0px;PADDING:0px;BEHAVIOR:url(htc/selectEditor.htc);background-color:white'><table border='0' cellspacing='0' cellpadding='0' style='width:100%;height:100%' ID='Table9'><tr><td valign=middle ><select style='border:0px;width:100%;HEIGHT:100%'><option value='台'>台</option><option value='条'>条</option><option value='套'>套</option></select></td></tr></table></span>";
			DataGrid1.Columns.Add(col);

			col=new Smart.Web.UI.WebControls.SmartGridColumn();
			col.HeaderText="厂家";
			col.ColumnName="factory";
			col.Width=Unit.Pixel(150);
			// This editor is a single text input instead, inside a span driven by
			// htc/cslEditor.htc.
			col.HtmlEditor=@"<span id='csleditor' style='BORDER:0px;MARGIN:0px;PADDING:0px;BEHAVIOR:url(htc/cslEditor.htc);background-color:white'><table border='0' cellspacing=0 cellpadding =0 style='width:100%;height:100%'><tr><td><INPUT type='text' style='BORDER:0px;WIDTH:100%;' ID='Text2' NAME='Text1'></td></tr></table></span>";
			DataGrid1.Columns.Add(col);

			col=new Smart.Web.UI.WebControls.SmartGridColumn();
			col.HeaderText="产地";
			col.ColumnName="address";
			col.Width=Unit.Pixel(150);
			DataGrid1.Columns.Add(col);
			col=new Smart.Web.UI.WebControls.SmartGridColumn();
			col.HeaderText="数量";
			col.ColumnName="num";
			// num is the only column marked AllowTotal. typeof(int).ToString() yields the string
			// System.Int32, which is what DataType receives.
			col.AllowTotal=true;
			col.DataType=typeof(int).ToString();
			col.Width=Unit.Pixel(90);
			DataGrid1.Columns.Add(col);
			
			col=new Smart.Web.UI.WebControls.SmartGridColumn();
			col.HeaderText="联系人";
			col.Width=Unit.Pixel(90);
			col.HorizontalAlign=HorizontalAlign.Left;
			col.ColumnName="contact";
			DataGrid1.Columns.Add(col);

			DataGrid1.RowHeaderVisible=true;
			DataGrid1.StatusBarVisible=true;
			DataGrid1.AllowLoadOnDemand=true;
			DataGrid1.PageCount=3;
			DataGrid1.ReadOnly=true;
			// These handlers are given as plain function-name strings rather than delegates, so a
			// misspelling is not caught at compile time.
			DataGrid1.OnRowDblClicked="onRowDblClick";
			DataGrid1.OnRowReturnKeyStroked="onMyRetrunKeyStroked";
			DataGrid1.OnLoadOnDemand="myLazyLoad";
			DataGrid1.SearchOption=Smart.Web.UI.WebControls.SearchOption.ColumnFilter;
			
			DataGrid1.TotalRowVisible=true;
			// LoadXml parses an in-memory .NET string, so the gb2312 declaration in the literal
			// does not change how the text is read. Every row also carries a k attribute that no
			// column is defined for.
			System.Xml.XmlDocument data=new System.Xml.XmlDocument();
			
			data.LoadXml(@"<?xml version='1.0' encoding='gb2312'?><detail><row k='0.5' id='1'  no='CD034' name='TCL彩电' factory='TCL公司' address='福建' num='556' contact='老李'/><row k='0.5'  no='CD096' id='8' name='康佳彩电' factory='康佳公司' address='四川' num='24' contact='李工'/><row k='0.5' id='10' no='RJ098' name='NC产品' factory='用友公司' address='北京' num='56' contact='张明'/><row k='0.5' id='11' no='YJ908' name='联想电脑' factory='联想集团' address='北京' num='99' contact='刘强'/><row k='0.5' id='12' no='LY897' name='路由器' factory='华为集团' address='北京' num='56' contact='陈华'/><row k='0.5' id='13' no='XS908' name='美格' factory='美格公司' address='美国' num='560' contact='开心'/><row k='0.5' id='14' no='XS988' name='三星显示器' factory='三星集团' address='韩国' num='68' contact='周平'/><row k='0.5' id='15' no='XS786' name='ViewSonic' factory='ViewSonic' address='美国' num='44' contact='美丽'/><row k='0.5' id='16' no='YP343' name='奔腾III' factory='INTEL' address='美国' num='891' contact='开心'/><row k='0.5' id='17' no='CP789' name='毒龙' factory='MD' address='美国' num='88' contact='开心'/><row k='0.5' id='18' no='XS908' name='153V' factory='三星' address='韩国' num='544' contact='开心'/></detail>");
		
			// The grid gets the detail element rather than the whole document, so the node it
			// receives has the row elements as its direct children.
			this.DataGrid1.DataSource=data.DocumentElement;
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent must run here, before Load fires, so that Page_Load is attached in
		/// time to run.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}

}
