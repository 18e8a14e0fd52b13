<%@ Application Inherits="obtavex.MvcApplication" Language="C#" %>
