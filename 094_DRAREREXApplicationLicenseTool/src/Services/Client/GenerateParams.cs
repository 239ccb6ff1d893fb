/*
 * Carries the demo flag for advanced key generation. It builds the matching request object for
 * whichever service client variant is in use, and each conversion returns a new object.
 */
using AutogenGenerateParams = DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl.GenerateParams;
using ManualGenerateParams = DRAREREX.Application.LicenseTool.Services.Client.ManualImpl.GenerateParams;

namespace DRAREREX.Application.LicenseTool.Services.Client
{
	public class GenerateParams
	{
		public readonly bool Demo;

		public GenerateParams(bool demo)
		{
			Demo = demo;
		}

		public AutogenGenerateParams ToAutogenClientImpl()
		{
			return new AutogenGenerateParams
			{
				demo = Demo
			};
		}

		public ManualGenerateParams ToManualClientImpl()
		{
			return new ManualGenerateParams
			{
				demo = Demo
			};
		}
	}
}
