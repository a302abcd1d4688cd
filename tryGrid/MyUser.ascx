<%@ Control Language="C#" Inherits="tryGrid.MyUser" AutoEventWireup="false" %>
<%@ Register TagPrefix="smart" Namespace="Smart.Web.UI.WebControls" Assembly="tryGrid" %>
<smart:SmartGrid id="SmartGrid1" runat="server" />
