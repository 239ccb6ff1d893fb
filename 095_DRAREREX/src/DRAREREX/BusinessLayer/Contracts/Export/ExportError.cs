/*
 * Exception type for export failures, carrying only a message string.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Export
{
	public class ExportError : Exception
	{
		/// <summary>
		/// The message is passed straight to the base Exception as its Message.
		/// </summary>
		public ExportError(string error)
			: base(error)
		{

		}
	}
}
