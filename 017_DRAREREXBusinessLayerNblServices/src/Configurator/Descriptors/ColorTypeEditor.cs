/*
 * Drop-down property-grid editor and painter for colors, built on the framework editor registered
 * for System.Drawing.Color. Norvivio colors are cast to System.Drawing.Color before use and edited
 * results are wrapped back, while plain System.Drawing.Color values pass straight through.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class ColorTypeEditor : UITypeEditor
	{
		private UITypeEditor _baseEditor;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.DropDown;

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The base editor is looked up once and cached on the first edit or paint.
			_baseEditor ??= getBaseEditor();

			if (value is Norvivio.Bl.Primitive.Color alValue)
			{
				object newColor = _baseEditor.EditValue(context, provider, (global::System.Drawing.Color)alValue);
				// Any result that is not a Color is returned without wrapping.
				if (!(newColor is global::System.Drawing.Color color)) return newColor;
				return new Norvivio.Bl.Primitive.Color(color);
			}
				
			if (value is global::System.Drawing.Color color1)
			{
				return _baseEditor.EditValue(context, provider, color1);
			}
			return value;
		}

		private UITypeEditor getBaseEditor()
		{
			return (UITypeEditor)TypeDescriptor.GetEditor(typeof(global::System.Drawing.Color), typeof(UITypeEditor));
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context) => true;

		public override void PaintValue(PaintValueEventArgs e)
		{
			_baseEditor ??= getBaseEditor();

			var color = global::System.Drawing.Color.Black;

			if (e.Value is Norvivio.Bl.Primitive.Color clr)
				color = (global::System.Drawing.Color)clr;
			else if (e.Value is string colorStr)
			{
				// A string such as "255,128,0" paints Color.FromArgb(255,128,0); parts that fail
				// to parse count as 0, and any count other than three leaves black.
				var colorArray = colorStr.Split(',').Select(c => int.TryParse(c, out var res) ? res : 0).ToList();
				if (colorArray.Count == 3)
				{
					color = global::System.Drawing.Color.FromArgb(colorArray[0], colorArray[1], colorArray[2]);
				}
			}
			else if (e.Value is global::System.Drawing.Color systemColor)
				color = systemColor;

			var colorValue = new PaintValueEventArgs(e.Context,
													  color,
													  e.Graphics,
													  e.Bounds);


			_baseEditor.PaintValue(colorValue);

		}
	}
}
