<%@ Application Codebehind="Global.asax.cs" Inherits="Melreza.WebStore.Yosemite.Web.MvcApplication" Language="C#" %>
