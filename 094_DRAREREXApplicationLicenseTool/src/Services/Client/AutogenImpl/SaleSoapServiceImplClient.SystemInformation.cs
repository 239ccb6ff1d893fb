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
	[System.Xml.Serialization.SoapTypeAttribute(Namespace = "bean.soap.salerpc.plugin.sale.com")]
	public class SystemInformation
	{
		private SystemModule[] commonModulesField;

		private SystemComputer[] computersField;

		private string errorKeyField;

		private SystemType systemTypeField;

		[System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
		public SystemModule[] commonModules
		{
			get
			{
				return commonModulesField;
			}
			set
			{
				commonModulesField = value;
			}
		}

		[System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
		public SystemComputer[] computers
		{
			get
			{
				return computersField;
			}
			set
			{
				computersField = value;
			}
		}

		[System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
		public string errorKey
		{
			get
			{
				return errorKeyField;
			}
			set
			{
				errorKeyField = value;
			}
		}

		[System.Xml.Serialization.SoapElementAttribute(IsNullable = true)]
		public SystemType systemType
		{
			get
			{
				return systemTypeField;
			}
			set
			{
				systemTypeField = value;
			}
		}
	}
}
