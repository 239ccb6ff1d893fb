<%@ Application Inherits="DRAREREX.TALDEVO.WebApplication.Global" Language="C#" %>
