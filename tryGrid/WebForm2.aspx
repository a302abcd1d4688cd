<%@ Page Language="C#" Inherits="tryGrid.WebForm2" AutoEventWireup="false" %>
<%@ Register TagPrefix="smart" Namespace="Smart.Web.UI.WebControls" Assembly="tryGrid" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8">
<title>按需加载与列过滤</title>
<script>
function onRowDblClick(row) { alert(row.innerText); }
function onMyRetrunKeyStroked(row) { alert(row.innerText); }
function myLazyLoad() { document.body.style.cursor = "wait"; }
</script>
</head>
<body>
<form id="Form1" method="post" runat="server">
<smart:SmartGrid id="DataGrid1" runat="server" />
</form>
</body>
</html>
