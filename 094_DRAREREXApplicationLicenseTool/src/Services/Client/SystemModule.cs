/*
 * Copies a module's type and its activated and non-activated quantities from either client variant
 * into read-only fields, through the private constructor.
 */
using AutogenSystemModule = DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl.SystemModule;
using ManualSystemModule = DRAREREX.Application.LicenseTool.Services.Client.ManualImpl.SystemModule;

namespace DRAREREX.Application.LicenseTool.Services.Client
{
	public class SystemModule
	{
		public readonly string ActivatedQuantity;
		public readonly string NonActivatedQuantity;
		public readonly string Type;

		public SystemModule(AutogenSystemModule systemModule)
			: this(
				systemModule.activatedQuantity,
				systemModule.nonActivatedQuantity,
				systemModule.type)
		{
		}

		public SystemModule(ManualSystemModule systemModule) : this(
			systemModule.activatedQuantity,
			systemModule.nonActivatedQuantity,
			systemModule.type)
		{
		}

		/// <summary>
		/// The quantities stay strings exactly as received. Callers that need numbers must parse
		/// them and handle null or non-numeric values.
		/// </summary>
		private SystemModule(string activatedQuantity, string nonActivatedQuantity, string type)
		{
			ActivatedQuantity = activatedQuantity;
			NonActivatedQuantity = nonActivatedQuantity;
			Type = type;
		}
	}
}
