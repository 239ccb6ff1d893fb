using System;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.AnimatedButton
{
	/// <summary>
	/// Represents <see cref="ISimpleButton"/> that shows alarm animation.
	/// </summary>
	public interface IAlertButton : ISimpleButton, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
		///<summary>
		/// Indicates whether the button in animation mode
		/// </summary>
		bool IsAnimation { get; set; }

		///<summary>
		/// Indicates whether the button is disabled
		/// </summary>
		bool IsDisabled { get; set; }

		/// <summary>
		/// Indicates whether the button could switch to rollback state
		/// </summary>
		bool IsRollbackStateAvailable { get; set; }

		/// <summary>
		/// Region type tooltip if the button is in simple state
		/// </summary>
		string SimpleStateToolTipInfoTitle { get; set; }

		/// <summary>
		/// Tooltip type information if the button is in animated state
		/// </summary>
		string AnimatedStateToolTipInfoTitle { get; set; }

		/// <summary>
		/// Tooltip type information if the button is in disabled state
		/// </summary>
		string DisabledStateToolTipInfoTitle { get; set; }

		/// <summary>
		/// Sets the alert image's transparency
		/// </summary>
		/// <param name="alpha"> Alpha value to use </param>
		void SetAlpha(byte alpha);

		/// <summary>
		/// Occurs when AlertButton state change to visible animated alert.
		/// </summary>
		event EventHandler AlertRised;

		/// <summary>
		/// Occurs when AlertButton request change to most priority state which is higher then current visible state.
		/// </summary>
		/// <remarks>
		/// For example <see cref="IAlertButton"/> with <see cref="AlertButtonState.Recording"/> rasise event to change <see cref="IAlertButton"/> state to any visible <see cref="AlertButtonState"/>.
		/// </remarks>
		event EventHandler SwitchToRollbackStateRequest;
	}
}
