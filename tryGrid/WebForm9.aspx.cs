/*
 * Displays a SmartGrid whose columns are generated from an XML list of items. Page_Load parses the
 * document and binds its root element on every request. The ColumnsAutoCreated handler then
 * adjusts the generated columns by name once they exist.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Smart.Web.UI.WebControls;
using System.Xml;

namespace tryGrid
{
	/// <summary>
	/// Summary description for WebForm9.
	/// </summary>
	public class WebForm9 : System.Web.UI.Page
	{
		protected Smart.Web.UI.WebControls.SmartGrid DataGrid1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Without an IsPostBack check, the data is parsed and bound again on every request,
			// including postbacks.
			XmlDocument xmlDoc=new XmlDocument();

xmlDoc.LoadXml("<?xml version='1.0' encoding='gb2312'?><detail><row k='0.5' id='1'  no='CD034' name='TCL彩电' factory='TCL公司' address='福建' phone='000-0000001' contact='联系人A'/><row k='0.5'  no='CD096' id='8' name='康佳彩电' factory='康佳公司' address='四川' phone='000-0000002' contact='联系人B'/><row k='0.5' id='10' no='RJ098' name='NC产品' factory='用友公司' address='北京' phone='000-0000003' contact='联系人C'/><row k='0.5' id='11' no='YJ908' name='联想电脑' factory='联想集团' address='北京' phone='000-0000004' contact='联系人D'/><row k='0.5' id='12' no='LY897' name='路由器' factory='华为集团' address='北京' phone='000-0000005' contact='联系人E'/><row k='0.5' id='13' no='XS908' name='美格' factory='美格公司' address='美国' phone='000-0000006' contact='联系人F'/><row k='0.5' id='14' no='XS988' name='三星显示器' factory='三星集团' address='韩国' phone='000-0000003' contact='联系人G'/><row k='0.5' id='15' no='XS786' name='ViewSonic' factory='ViewSonic' address='美国' phone='000-0000007' contact='联系人H'/><row k='0.5' id='16' no='YP343' name='奔腾III' factory='INTEL' address='美国' phone='000-0000008' contact='联系人F'/><row k='0.5' id='17' no='CP789' name='毒龙' factory='MD' address='美国' phone='000-0000009' contact='联系人F'/><row k='0.5' id='18' no='XS908' name='153V' factory='三星' address='韩国' phone='000-0000010' contact='联系人F'/></detail>");

// No columns are defined in code, so the grid's columns come from automatic creation.
DataGrid1.DataSource=xmlDoc.DocumentElement;
			
		
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// Calling InitializeComponent first attaches the ColumnsAutoCreated and Load handlers
		/// before base.OnInit runs.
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
			this.DataGrid1.ColumnsAutoCreated += new Smart.Web.UI.WebControls.ColumnsAutoCreatedEventHandler(this.DataGrid1_ColumnsAutoCreated);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void DataGrid1_ColumnsAutoCreated(object sender, System.EventArgs e)
		{
			SmartGridColumnCollection cols=this.DataGrid1.Columns;
			// Columns are looked up by the attribute names used in the data rows: k, id and no.
			SmartGridColumn col=cols.FromColumnName("k");
			col.Visible=false;
			col=cols.FromColumnName("id");
			// The k and id columns are hidden, and only the no column gets a new header text.
			col.Visible=false;
			col=cols.FromColumnName("no");
			col.HeaderText="编号";
		}

	}
}
