<%@ Page Language="C#" Inherits="tryGrid.WebForm1" AutoEventWireup="false" %>
<%@ Register TagPrefix="smart" Namespace="Smart.Web.UI.WebControls" Assembly="tryGrid" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>可编辑网格</title>
<script>
function myformat(value) { return Number(value).toLocaleString(); }
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<smart:SmartGrid id="DataGrid1" runat="server" />
<input id="Submit1" type="submit" value="提交" runat="server">
</form>
</body>
</html>
