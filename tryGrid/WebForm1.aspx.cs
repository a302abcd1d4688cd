/*
 * Sets up an editable SmartGrid page. On the first request, Page_Load defines a frozen discount
 * column plus visible and hidden data columns, and sets grid-wide editing options. It then gives
 * the grid a two-row header, an XML detail document and a new-row template. The root element of
 * that detail document becomes the grid's DataSource, which Submit1_ServerClick reads back to
 * group rows by their RowState attribute and to count the rows selected on the client. OnInit
 * wires both handlers through InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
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
	/// Summary description for WebForm1.
	/// </summary>
	public class WebForm1 : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.HtmlControls.HtmlInputButton Submit1;
		protected Smart.Web.UI.WebControls.SmartGrid DataGrid1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Columns, options and data are set only on the first request, not on postbacks.
			if(!this.Page.IsPostBack)
			{
				//直接设定SmartGrid属性方式
				#region 处理最左端冻结列
				SmartGridColumn col=new SmartGridColumn("k","折扣");
				// The discount column k goes into FrozenColumns rather than Columns, so it is kept
				// apart from the scrolling columns and left out of the multirow header below.
				this.DataGrid1.FrozenColumns.Add(col);
				col.ColumnName="k";
				col.HeaderText="折扣";
				col.Width=54;
				col.HorizontalAlign=HorizontalAlign.Right;
				#endregion

				col=new SmartGridColumn();
				this.DataGrid1.Columns.Add(col);
				col.HeaderText="存货ID";
				col.ColumnName="inventoryID";
				// This hidden column holds the item ID, and the reference column names it through
				// idColumn='inventoryID' in its ExtendedProperties.
				col.Visible=false;

				#region 处理参照列
				col=new RefColumn();
				this.DataGrid1.Columns.Add(col);
				col.ColumnName="inventory";
				col.HeaderText="存货";
				col.Width=125;
				col.AddCopyData=true;
				col.EditorClientScriptUrl="htc/MyRef.htc";
				
				// The outer idColumn names the hidden inventoryID grid column. The inner RefInfo
				// gives the id and name fields and the page used by the reference editor.
				col.ExtendedProperties="<?xml version='1.0'?><Info idColumn='inventoryID'><RefInfo idColumn='id' nameColumn='name' url='EditRefence.aspx'></RefInfo></Info>";
				#endregion
				
				col=new SmartGridColumn();
				this.DataGrid1.Columns.Add(col);
				col.ColumnName="unitID";
				col.HeaderText="单位ID";
				// This hidden column is named as the valueColumn of the unit drop-down column
				// below.
				col.Visible=false;
				#region 自绘单位列
				col=new DropDownListColumn();
				this.DataGrid1.Columns.Add(col);
				col.ColumnName="unit";
				col.HeaderText="单位";
				col.EditorClientScriptUrl="htc/Mydropdownlist.htc";
				col.Width=75;
				col.ExtendedProperties="<?xml version='1.0'?><Info valueColumn='unitID'/>";
				DropDownList dp=col.ControlEditor as DropDownList;
				// The item values 0, 1 and 2 match the unitID values in the detail data; for
				// example, unitID='2' goes with unit '台' and unitID='1' with '套'.
				dp.Items.Add(new ListItem("条","0"));
				dp.Items.Add(new ListItem("套","1"));
				dp.Items.Add(new ListItem("台","2"));

				#endregion
				#region 常规代数列
				col=new TextBoxColumn();
				this.DataGrid1.Columns.Add(col);
				col.ColumnName="num";
				col.HeaderText="数量";
				// typeof(int).ToString() gives the type name string "System.Int32" rather than a
				// Type object.
				col.DataType=typeof(int).ToString();
				col.NullText="0";
				col.AllowTotal=true;
				col.FormatFunction="myformat";
				col.EditorClientScriptUrl="htc/Mytextbox.htc";
				
				col=new TextBoxColumn();
				this.DataGrid1.Columns.Add(col);
				col.ColumnName="price";
				col.HeaderText="单价";
				// This gives "System.Single", with Scale 2 for two decimal places.
				col.DataType=typeof(float).ToString();
				col.Scale=2;
				col.NullText="0";
				col.EditorClientScriptUrl="htc/Mytextbox.htc";
				#endregion

				//一个含有表达式的列
				col=new SmartGridColumn();
				this.DataGrid1.Columns.Add(col);
				col.ColumnName="money";
				col.HeaderText="金额";
				col.Width=150;
				col.Scale=2;
				// Unlike the other columns, DataType here is the plain string "money" rather than
				// a .NET type name.
				col.DataType="money";
				col.ReadOnly=true;
				// The expression multiplies the k, price and num columns. Evaluated as written,
				// the second data row gives 0.5*3000*1 = 1500, which matches its stored money
				// value.
				col.Expression="k*price*num";
				col.NullText="0";
				col.AllowTotal=true;
				col.MonetaryAmountInWords=true;

				#region 一个checkbox列
				col=new CheckBoxColumn();
				this.DataGrid1.Columns.Add(col);
				col.ColumnName="send";
				col.HeaderText="发货";
				col.DataType=typeof(bool).ToString();
				#endregion

				//**重要的属性,在开始时进行设置
				//这是个配置属性,用于决定网格是否可以编辑。
				this.DataGrid1.ReadOnly=false;
				//设置允许删除和追加行
				this.DataGrid1.AllowAdd=true;
				this.DataGrid1.AllowDelete=true;
				//设置行头和状态行可见
				this.DataGrid1.RowHeaderVisible=true;
				this.DataGrid1.StatusBarVisible=true;

				//设置合计行可见
				this.DataGrid1.TotalRowVisible=true;
				//设置活动模式是精确编辑模式
				this.DataGrid1.ActiveMode=ActiveMode.FocusEdit;
				//设置选择模式为多行连续选择
				this.DataGrid1.SelectionMode=SelectionMode.MultipleAndRegion;

				//设置允许复制右键菜单
				this.DataGrid1.AddCopyData=true;
				XmlDocument doc=new XmlDocument();
				//**设置多行表头
				doc.LoadXml("<?xml version='1.0' encoding='gb2312'?><head><row><col rowSpan='2'>存货ID</col><col rowSpan='2'>存货</col><col rowSpan='2'>单位ID</col><col rowSpan='2'>单位</col><col colSpan='3'>销售情况</col><col rowSpan='2'>发货</col></row><row><col>数量</col><col>单价</col><col>金额</col></row></head>");
// The root's OuterXml drops the XML declaration, so only the head element is passed.
this.DataGrid1.MultirowHeaderXml=doc.DocumentElement.OuterXml;
				doc=new XmlDocument();
				//比较标准方式
				doc.LoadXml("<?xml version='1.0' encoding='gb2312'?><detail><row k='0.5' inventoryID='1' inventory='TCL彩电' unitID='2' unit='台' num='10' money='115' price='23'/><row k='0.5' inventoryID='2'  inventory='美格显示器' unitID='2' unit='台' num='1' money='1500' price='3000'/><row k='0.5' inventoryID='3'  inventory='IBM笔记本' unitID='2' unit='台' num='12' money='120000' price='20000'/><row k='0.5'  inventoryID='4'  inventory='用友软件' unitID='1' unit='套' num='2000' money='23000' price='23'/><row k='0.5'  inventoryID='5'  inventory='联想电脑' unitID='2' unit='台' num='10' money='5000' price='1000'/><row k='0.5'  inventoryID='6'  inventory='方正' unitID='2' unit='台' num='45' money='45000' price='2000'/><row k='0.5'  inventoryID='7'  inventory='浪潮服务器' unitID='2' unit='台' num='1' money='25000' price='50000'/></detail>");

				// The root XmlElement itself becomes the DataSource, which Submit1_ServerClick
				// casts back to XmlElement.
				this.DataGrid1.DataSource=doc.DocumentElement;
				//**用特殊的行模板
				doc=new XmlDocument();
				//关于设置RowXml,必须注意每一个单元元素都要唯一对应网格中一个列。
				doc.LoadXml("<?xml version='1.0' encoding='gb2312'?><row k='0.5' num='5'/>");
				// Both attributes in this template, k and num, name defined columns.
				this.DataGrid1.RowXml=doc.DocumentElement;

				//把工作方式修改为单步编辑状态
				this.DataGrid1.ActiveMode = ActiveMode.SingleStepEdit;
				#region 设置网格底色
				this.DataGrid1.ActiveCellColor=Color.FromArgb(175,213,255);//焦点单元区

				this.DataGrid1.SelectedCellColor=Color.FromArgb(102,153,204);//选中单元区
				#endregion
			}
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load and ServerClick handlers are
		/// attached before those events fire.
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
			this.Submit1.ServerClick += new System.EventHandler(this.Submit1_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void Button1_Click(object sender, System.EventArgs e)
		{
		}

		private void Submit1_ServerClick(object sender, System.EventArgs e)
		{
			XmlElement rootElement=DataGrid1.DataSource as XmlElement;
			// Each XPath selects direct children of the root whose RowState attribute has the
			// given value. Rows with no RowState attribute match none of the four queries.
			XmlNodeList modifiedRows=rootElement.SelectNodes("*[@RowState='Modified']");
			XmlNodeList addedRows=rootElement.SelectNodes("*[@RowState='Added']");
			XmlNodeList deletedRows=rootElement.SelectNodes("*[@RowState='Deleted']");
			XmlNodeList unchangedRows=rootElement.SelectNodes("*[@RowState='Unchanged']");
			// Unlike the RowState queries, this set comes from the grid's ClientSelected property
			// rather than from the data document.
			XmlNodeList selectedRows=DataGrid1.ClientSelected;
			int n=selectedRows.Count;
		}
	}
}
