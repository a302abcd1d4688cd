<%@ Page Language="C#" AutoEventWireup="true" %>
<%@ Register TagPrefix="smart" Namespace="Smart.Web.UI.WebControls" Assembly="tryGrid" %>
<script runat="server">
// Example of tryGrid.MyButtonColumn: each cell shows a button with its value.
void Page_Load(object sender, EventArgs e)
{
	if(!IsPostBack)
	{
		DataGrid1.Columns.Add(new tryGrid.MyButtonColumn("name", "名称"));
		System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
		doc.LoadXml("<detail><row name='TCL彩电'/><row name='联想电脑'/><row name='浪潮服务器'/></detail>");
		DataGrid1.DataSource = doc.DocumentElement;
	}
}
</script>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>自定义按钮列</title>
</head>
<body>
<form id="Form1" method="post" runat="server">
<smart:SmartGrid id="DataGrid1" runat="server" />
</form>
</body>
</html>
