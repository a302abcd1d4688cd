/*
 * Fills a SmartGrid with every row of the Shippers table on the first request and turns on sorting
 * with SortOption.Client. OnInit calls InitializeComponent, which builds the connection from the
 * Northwind app setting and attaches Page_Load to Load.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Configuration;

namespace tryGrid
{
	/// <summary>
	///		MyUser 的摘要说明。
	/// </summary>
	public class MyUser : System.Web.UI.UserControl
	{
		protected System.Data.SqlClient.SqlConnection sqlConnection1;
		protected System.Data.SqlClient.SqlCommand sqlCommand1;
		protected Smart.Web.UI.WebControls.SmartGrid SmartGrid1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The query runs only on the first request. Postbacks skip the whole block.
			if (! this.Page.IsPostBack)
			{
				this.sqlConnection1.Open();
				sqlCommand1.CommandText="select * from Shippers";
				// The command gets its connection here because InitializeComponent does not set
				// it.
				sqlCommand1.Connection=this.sqlConnection1;
				System.Data.SqlClient.SqlDataReader dr=sqlCommand1.ExecuteReader();
				SmartGrid1.DataSource=dr;
				dr.Close();
				this.sqlConnection1.Close();
				SmartGrid1.AllowSorting=true;
				SmartGrid1.SortOption=Smart.Web.UI.WebControls.SortOption.Client;
			}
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
			// 
			// sqlConnection1
			// 
			this.sqlConnection1.ConnectionString =  ConfigurationSettings.AppSettings["Northwind"];
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
