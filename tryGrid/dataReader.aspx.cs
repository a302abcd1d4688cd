/*
 * Shows products whose productID is below 21 in a SmartGrid with resizable columns, sorting,
 * MultiSimple selection and a double-click handler name. The first request reads the rows through
 * sqlCommand1. When the grid auto-creates its columns, a handler hides three key columns and
 * adjusts several others. Buttons switch the selection mode and toggle SortOption between Server
 * and Client. The ColumnSort handler flips the column's direction and requeries with an ORDER BY
 * on the bracket-quoted column name.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace tryGrid
{
	/// <summary>
	/// dataReader 的摘要说明。
	/// </summary>
	public class dataReader : System.Web.UI.Page
	{

		protected Smart.Web.UI.WebControls.SmartGrid SmartGrid1;
		protected System.Data.SqlClient.SqlCommand sqlCommand1;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Button Button2;
		protected System.Web.UI.WebControls.Button Button3;
		protected System.Web.UI.WebControls.Button Button4;
		protected System.Web.UI.WebControls.Button Button5;
		protected System.Web.UI.WebControls.Button Button6;
		protected System.Web.UI.WebControls.Panel Panel1;
		protected System.Web.UI.WebControls.Panel cl2000;
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first request reads from the database. The grid settings after this block
			// are reapplied on every request, including postbacks.
			if (! this.Page.IsPostBack)
			{
				this.sqlConnection1.Open();
				sqlCommand1.CommandText="select  * from products where productID<21";
				// sqlCommand1 already received its Connection in InitializeComponent, so only the
				// command text is set before executing.
				System.Data.SqlClient.SqlDataReader dr=sqlCommand1.ExecuteReader();
				SmartGrid1.DataSource=dr;
				dr.Close();
				this.sqlConnection1.Close();
			}
            SmartGrid1.ColumnSizeable=true;
			
			SmartGrid1.SelectionMode=Smart.Web.UI.WebControls.SelectionMode.MultiSimple;
                  
			SmartGrid1.AllowSorting=true;
			SmartGrid1.OnRowDblClicked="gridDblClicked";
		}

		#region Web 窗体设计器生成的代码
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
			this.sqlConnection1 = new System.Data.SqlClient.SqlConnection();
			this.sqlCommand1 = new System.Data.SqlClient.SqlCommand();
			this.SmartGrid1.ColumnSort+=new Smart.Web.UI.WebControls.SmartGridSortEventHandler(this.SmartGrid1_ColumnSort);
			this.SmartGrid1.ColumnsAutoCreated += new Smart.Web.UI.WebControls.ColumnsAutoCreatedEventHandler(this.SmartGrid1_ColumnsAutoCreated);
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			this.Button3.Click += new System.EventHandler(this.Button3_Click);
			this.Button4.Click += new System.EventHandler(this.Button4_Click);
			this.Button5.Click += new System.EventHandler(this.Button5_Click);
			this.Button6.Click += new System.EventHandler(this.Button6_Click);

			// 
			// sqlConnection1
			// 
			this.sqlConnection1.ConnectionString = ConfigurationSettings.AppSettings["Northwind"];
			// 
			// sqlCommand1
			// 
			this.sqlCommand1.Connection = this.sqlConnection1;

			this.Load += new System.EventHandler(this.Page_Load);

		}
		
		#endregion

		private void SmartGrid1_ColumnsAutoCreated(object sender, EventArgs e)
		{
			// FromColumnName looks columns up by the names in the products result set, so these
			// strings must match that table's column names.
			Smart.Web.UI.WebControls.SmartGridColumn oCol=SmartGrid1.Columns.FromColumnName("ProductID");
			oCol.Visible=false;
			oCol=SmartGrid1.Columns.FromColumnName("SupplierID");
			oCol.Visible=false;
			oCol=SmartGrid1.Columns.FromColumnName("CategoryID");
			oCol.Visible=false;
			oCol=SmartGrid1.Columns.FromColumnName("QuantityPerUnit");
			oCol.Sizeable=false;
			oCol=SmartGrid1.Columns.FromColumnName("UnitPrice");
			oCol.Scale=4;
			oCol=SmartGrid1.Columns.FromColumnName("Discontinued");
			// Discontinued switches to TemplateText editing with the myLogicValueFormatter
			// function name. It is then passed to Columns.AddAt at index 2, and its Format is set
			// to csl after that call.
			oCol.EditMode=Smart.Web.UI.WebControls.EditMode.TemplateText;
			oCol.FormatFunction="myLogicValueFormatter";
			SmartGrid1.Columns.AddAt(2,oCol);
			oCol.Format="csl";
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			DataTable dt=(DataTable)SmartGrid1.DataSource;
			System.Data.DataRow[] rows=SmartGrid1.SelectedRows;
			foreach(System.Data.DataRow row in rows )
			{
				int i= (int)row["productID"];
			}

		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			this.SmartGrid1.SelectionMode=Smart.Web.UI.WebControls.SelectionMode.Multi;
		}

		private void Button3_Click(object sender, System.EventArgs e)
		{
			this.SmartGrid1.SelectionMode=Smart.Web.UI.WebControls.SelectionMode.None;
		}

		private void Button4_Click(object sender, System.EventArgs e)
		{
			this.SmartGrid1.SelectionMode=Smart.Web.UI.WebControls.SelectionMode.MultiSimple;
		}

		private void Button5_Click(object sender, System.EventArgs e)
		{
			this.SmartGrid1.SortOption=Smart.Web.UI.WebControls.SortOption.Server;
		}

		private void Button6_Click(object sender, System.EventArgs e)
		{
			this.SmartGrid1.SortOption=Smart.Web.UI.WebControls.SortOption.Client ;
		}



		private void SmartGrid1_ColumnSort(object sender, Smart.Web.UI.WebControls.SmartGridSortEventArgs e)
		{
			Smart.Web.UI.WebControls.SmartGridColumn col=e.Col ;
			// The direction flips on each call. A column marked ASC is queried with ORDER BY
			// [ColumnName] DESC and then marked DESC. Any other current value leads to ASC. For
			// example, two clicks on UnitPrice starting from ASC give DESC and then ASC.
			if(col.SortDirection==Smart.Web.UI.WebControls.SortDirection.ASC)
			{
				col.SortDirection=Smart.Web.UI.WebControls.SortDirection.DESC;
				this.sqlConnection1.Open();	
				// The column name is concatenated into the SQL text, so it goes through
				// QuoteIdentifier first.
				sqlCommand1.CommandText="select  * from products where productID<21 order by "+QuoteIdentifier(col.ColumnName)+" DESC";
				SqlDataReader dr2=sqlCommand1.ExecuteReader();
				SmartGrid1.DataSource=dr2;
				dr2.Close();
				this.sqlConnection1.Close();
			}
			else
			{
				col.SortDirection=Smart.Web.UI.WebControls.SortDirection.ASC;
				this.sqlConnection1.Open();	
				sqlCommand1.CommandText="select  * from products where productID<21 order by "+QuoteIdentifier(col.ColumnName)+" ASC";
				SqlDataReader dr2=sqlCommand1.ExecuteReader();
				SmartGrid1.DataSource=dr2;
				dr2.Close();
				this.sqlConnection1.Close();
			}
		}

		/// <summary>
		/// Wraps a name in square brackets as SQL Server expects and doubles every closing bracket
		/// inside it, so the name cannot end the quoted identifier early. A null name becomes empty
		/// brackets. For example, Unit]Price becomes [Unit]]Price].
		/// </summary>
		private static string QuoteIdentifier(string name)
		{
			if(name==null)
			{
				name="";
			}
			return "["+name.Replace("]","]]")+"]";
		}


	}
}
