using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls.Button
{
    /// <summary>
    /// Button that takes its look from the current theme: the theme manager fills its properties
    /// for its SkinId once, when the button first gets a parent. Icon is the picture shown before
    /// the text.
    /// </summary>
    public class ThemeableButton : System.Windows.Forms.Button, IThemeable
    {
        private bool _wasSkinApplied;

        public ThemeableButton()
            : this(string.Empty)
        {
        }

        public ThemeableButton(string skinId)
        {
            SkinId = skinId ?? string.Empty;
        }

        public string SkinId { get; }

        public Image Icon
        {
            get => Image;
            set
            {
                Image = value;
                ImageAlign = ContentAlignment.MiddleLeft;
                TextImageRelation = value == null ? TextImageRelation.Overlay : TextImageRelation.ImageBeforeText;
            }
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null && !_wasSkinApplied)
            {
                ServiceLocator.GetInstance<IThemeManager>().Apply(this);
                _wasSkinApplied = true;
            }
        }
    }
}
