/*
 * Holds a key-generation result in one read-only shape for both service client variants. Each
 * public constructor takes one variant's result and passes its three values on to the private
 * constructor.
 */
using AutogenGenerateKeyResult = DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl.GenerateKeyResult;
using ManualGenerateKeyResult = DRAREREX.Application.LicenseTool.Services.Client.ManualImpl.GenerateKeyResult;

namespace DRAREREX.Application.LicenseTool.Services.Client
{
	public class GenerateKeyResult
	{
		public readonly string ErrorKey;
		public readonly object[] ErrorParams;
		public readonly byte[] Key;

		public GenerateKeyResult(AutogenGenerateKeyResult generateKeyResult)
			: this(generateKeyResult.errorKey, generateKeyResult.errorParams, generateKeyResult.key)
		{
		}

		public GenerateKeyResult(ManualGenerateKeyResult generateKeyResult)
			: this(generateKeyResult.errorKey, generateKeyResult.errorParams, generateKeyResult.key)
		{
		}

		/// <summary>
		/// The arrays are stored by reference, so ErrorParams and Key share storage with the source
		/// object.
		/// </summary>
		private GenerateKeyResult(string errorKey, object[] errorParams, byte[] key)
		{
			ErrorKey = errorKey;
			ErrorParams = errorParams;
			Key = key;
		}
	}
}
