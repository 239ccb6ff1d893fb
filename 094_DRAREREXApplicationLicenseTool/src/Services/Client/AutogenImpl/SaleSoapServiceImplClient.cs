using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
using System;

namespace DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl
{
	[GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[System.Xml.Serialization.SoapTypeAttribute(Namespace = "soap.salerpc.plugin.sale.com")]
	public class RemoteException
	{
	}

	[GeneratedCodeAttribute("svcutil", "4.0.30319.33440")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[System.Xml.Serialization.SoapTypeAttribute(
		Namespace = "http://xml.apache.org/xml-soap")]
	public class Vector
	{
		private object[] itemField;

		public object[] item
		{
			get
			{
				return itemField;
			}
			set
			{
				itemField = value;
			}
		}
	}
}
