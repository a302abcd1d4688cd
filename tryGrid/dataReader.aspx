<%@ Page Language="C#" Inherits="tryGrid.dataReader" AutoEventWireup="false" %>
<%@ Register TagPrefix="smart" Namespace="Smart.Web.UI.WebControls" Assembly="tryGrid" %>
<%@ Register TagPrefix="uc" TagName="MyUser" Src="MyUser.ascx" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>数据库数据</title>
<script>
function gridDblClicked(row) { alert(row.innerText); }
function myLogicValueFormatter(value) { return value == "True" ? "是" : "否"; }
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<asp:Panel id="Panel1" runat="server">
<asp:Label id="Label1" runat="server" Text="产品（productID 小于 21）" />
<smart:SmartGrid id="SmartGrid1" runat="server" />
<asp:Button id="Button1" runat="server" Text="读取选中行" />
<asp:Button id="Button2" runat="server" Text="多选" />
<asp:Button id="Button3" runat="server" Text="不可选择" />
<asp:Button id="Button4" runat="server" Text="简单多选" />
<asp:Button id="Button5" runat="server" Text="服务器端排序" />
<asp:Button id="Button6" runat="server" Text="浏览器端排序" />
</asp:Panel>
<asp:Panel id="cl2000" runat="server">
<asp:Label id="Label2" runat="server" Text="承运商（用户控件 MyUser）" />
<uc:MyUser id="MyUser1" runat="server" />
</asp:Panel>
</form>
</body>
</html>
