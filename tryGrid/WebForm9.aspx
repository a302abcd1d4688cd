<%@ Page Language="C#" Inherits="tryGrid.WebForm9" AutoEventWireup="false" %>
<%@ Register TagPrefix="smart" Namespace="Smart.Web.UI.WebControls" Assembly="tryGrid" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>自动生成的列</title>
</head>
<body>
<form id="Form1" method="post" runat="server">
<smart:SmartGrid id="DataGrid1" runat="server" />
</form>
</body>
</html>
