/*
 * Declares an empty serializable class that implements the programming dialog style contract and
 * adds no members of its own.
 */
using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ProgrammingDialog;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.Programming
{
	[Serializable]
    public class ProgrammingDialogStyle : IProgrammingDialogStyle
	{
	}
}
