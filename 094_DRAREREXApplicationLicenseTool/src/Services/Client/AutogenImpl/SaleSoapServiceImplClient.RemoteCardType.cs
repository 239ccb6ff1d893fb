using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
using System;

namespace DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl
{
	[GeneratedCode("svcutil", "4.0.30319.33440")]
	[Serializable]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[System.Xml.Serialization.SoapTypeAttribute(Namespace = "bean.soap.salerpc.plugin.sale.com")]
	public class RemoteCardType
	{
		private long? idField;

		private string nameField;

		[System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
		public long? id
		{
			get
			{
				return idField;
			}
			set
			{
				idField = value;
			}
		}

		[System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
		public string name
		{
			get
			{
				return nameField;
			}
			set
			{
				nameField = value;
			}
		}
	}
}
