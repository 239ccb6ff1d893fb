<%@ Page Language="C#" Inherits="DRAREREX.TALDEVO.WebApplication._Default" %>
