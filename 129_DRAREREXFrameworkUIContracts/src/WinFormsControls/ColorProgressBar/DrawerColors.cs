/*
 * Holds the two gradient colors and the gradient direction for a progress bar drawer. ValueChanged
 * is raised whenever one of them is set to a different value.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar
{
	public  sealed class DrawerColors
	{
		Color _gradientColorFrom;
		Color _gradientColorTo;
		LinearGradientMode _gradientMode;
		
		public event EventHandler ValueChanged;
		
		public Color GradientColorFrom
		{
			get => _gradientColorFrom;
			
			set
			{
				// Assigning an equal value returns early, so repeated sets raise no event; the
				// same holds for the other two setters.
				if (_gradientColorFrom == value) return;
				_gradientColorFrom = value;
				raiseValueChanged();
			}
		}
		
		public Color GradientColorTo
		{
			get => _gradientColorTo;
			
			set
			{
				if (_gradientColorTo == value) return;
				_gradientColorTo = value;
				raiseValueChanged();
			}
		}
		
		public LinearGradientMode Gradient
		{
			get => _gradientMode;
			
			set
			{
				if (_gradientMode == value) return;
				_gradientMode = value;
				raiseValueChanged();
			}
		}
		
		public DrawerColors()
		{
			// These defaults go straight to the fields, bypassing the setters, so construction
			// raises no ValueChanged.
			_gradientColorFrom = SystemColors.Control;
			_gradientColorTo = SystemColors.ControlDark;			
			_gradientMode = LinearGradientMode.Horizontal;
		}
		
		private void raiseValueChanged()
		{
			CallHelper.Call(ValueChanged, this);
		}
	}
}
