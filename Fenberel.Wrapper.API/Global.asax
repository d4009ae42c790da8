<%@ Application Inherits="Fenberel.Wrapper.API.WebApiApplication" Language="C#" %>
