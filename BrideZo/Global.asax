<%@ Application Codebehind="Global.asax.cs" Inherits="BrideZo.WebApiApplication" Language="C#" %>
