/*
 * Provides the common frame for rule property panels. Create sets a resource background image,
 * builds a remove button, adds it to the controls, reserves padding for it and turns on auto-size.
 * ValidateLayout then pins that button to the right edge, centred vertically, before the base
 * layout runs. CreateRuleObject builds a rule instance from the generic argument of a property
 * type.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Norvivio.Bl.Events;
using Norvivio.Bl.Logic;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using Type = System.Type;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class BaseRulePropertyView : ViewWithProperties
    {
        #region Protected

        /// <summary>
        /// Used both as the inner padding on every side and as the gap between the remove button
        /// and the right edge.
        /// </summary>
        protected const int PADDING = 8;
        protected static readonly Padding LAYOUT_PADDING = new Padding(8, 8, 0, 0);

        #endregion // Protected

        #region Override

        protected override void Create()
        {
            base.Create();
            BackgroundImage = new DRAREREX.Framework.UI.GraphicControls.Images.WidgetResourceImage("Rules.ParamBack", false, true);
            CreateRemoveButton();
            if (RemoveButton != null)
            {
                Controls.Add(RemoveButton);
                // The right padding is two gaps plus the button width. For example, a 20-pixel
                // button gives 8 + 20 + 8 = 36, so the laid-out content stops short of the button.
                Padding = new Padding(PADDING, PADDING, 2 * PADDING + RemoveButton.Width, PADDING);
            }
            else
            {
                Padding = new Padding(PADDING);
            }
            AutoSize = true;
        }

        public GuiMacroRule CreateRuleObject(Type propertyType)
        {
            // The type comes from GetGenericArgument and is created with its public parameterless
            // constructor. The as-cast yields null when the instance is not a GuiMacroRule.
            return Activator.CreateInstance(GetGenericArgument(propertyType)) as GuiMacroRule;
        }

        protected override Button CreateRemoveButton()
        {
            // Assigns the inherited RemoveButton as well as returning it, because Create reads the
            // property rather than the return value.
            RemoveButton = new Button("Rules.RemoveItemMidi", false);
            return RemoveButton;
        }

        public override void ValidateLayout()
        {
            if (RemoveButton != null)
            {
                var rect = (RectangleF)ClientRectangle;
                // Example: a 200×40 client area and a 20×20 button give x = 200 − 8 − 20 = 172 and
                // y = (40 − 20) / 2 = 10. Point.Round resolves half pixels when the height
                // difference is odd.
                RemoveButton.Location = Point.Round(new PointF(rect.Width - PADDING - RemoveButton.Width, (rect.Height - RemoveButton.Height) / 2));
            }
            // The button is placed before the base pass lays out the remaining content.
            base.ValidateLayout();
        }
        
        #endregion
    }
}
