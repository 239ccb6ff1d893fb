/*
 * Draws a flat button whose look comes from skin images rather than system drawing. The
 * constructor resolves a resource manager and a theme manager, hands the control to the theme
 * manager, then copies fonts, colors and padding from Style. Each visual state (normal, hovered,
 * pressed, disabled) gets a composite bitmap built from its left, middle and right images at the
 * current Size. These bitmaps are cached until the next resize. The mouse and enabled handlers
 * pick which cached bitmap becomes _currentBackground. OnPaint paints the parent behind the
 * button, stretches that bitmap over the button and then draws the text.
 */
namespace DRAREREX.Framework.UI.WinFormControls.Button
{
   using System;
   using System.Drawing;
   using System.Windows.Forms;

   using DRAREREX.Framework.UI.Contracts.ThemeManagement;
   using DRAREREX.Framework.BaseUtils;
   using DRAREREX.Framework.Utility;
   using DRAREREX.Framework.Utility.DependencyInjector;

   public class CustomRegionCustomFontsButton : CustomFontsButton, IThemeable
   {
      public const string EMPTY_BUTTON_SKIN = "8DD0E714-9399-4831-A3C4-C7655A6432BD";
      public const string GREEN_BUTTON_SKIN = "D7384A16-168B-460A-8886-1D0A4B70B6FB";
      public const string BLUE_BUTTON_SKIN = "485211C7-31D5-4218-8EDB-53902A9722A2";
      public const string ADD_PROPERTY_BUTTON_SKIN = "A85211C7-31D5-4218-8EDB-53902A9722A2";

      /// <summary>
      /// Created fresh in applySkin before the theme manager is called, so every skin starts from
      /// default style values.
      /// </summary>
      public CustomRegionCustomFontsButtonStyle Style { get; set; }

      private IResourceManager _resourceManager;
      private IThemeManager   _themeManager;

      /// <summary>
      /// Lazily built per-state composites sized to the control; all are dropped in OnSizeChanged
      /// because they were stretched to the old Size.
      /// </summary>
      private Bitmap _normalBackground;
      private Bitmap _hoveredBackground;
      private Bitmap _pressedBackground;
      private Bitmap _disabledBackground;
      /// <summary>
      /// The bitmap OnPaint draws and the region is cut from; it aliases one of the four state
      /// bitmaps.
      /// </summary>
      private Bitmap _currentBackground;

      private bool _isMouseHovered;

      [Themeable(false)]
      public string SkinId { get; private set; }
      public bool IsToggled { get; private set; }

      /// <summary>
      /// Delegates with an empty skin id, so the theme manager is still invoked.
      /// </summary>
      public CustomRegionCustomFontsButton() : this(string.Empty)
      {
      }

      public CustomRegionCustomFontsButton(string skinId)
      {
         _resourceManager = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IResourceManager>(), "resourceManager");
         _themeManager    = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IThemeManager>(), "themeManager");

         SkinId = skinId;

         applySkin();
      }

      protected override void OnSizeChanged(EventArgs e)
      {
         base.OnSizeChanged(e);

         // Clearing the cache forces setViewStyleByCurrentState to rebuild the active state's
         // bitmap at the new Width and Height.
         _normalBackground   = null;
         _pressedBackground  = null;
         _hoveredBackground  = null;
         _disabledBackground = null;
         _currentBackground  = null;

         setViewStyleByCurrentState();

         // The region is reshaped only when a style is present; it follows whichever state bitmap
         // was just chosen.
         if(!Style.IsEmpty)
         {
            setRegionByCurrentBackground();
         }
      }

      private void applySkin()
      {
         if(_themeManager != null)
         {
            Style = new CustomRegionCustomFontsButtonStyle();
            _themeManager.Apply(this);
            initViewStyle();
         }
      }

      private void initViewStyle()
      {
         FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
         FlatAppearance.BorderSize = 0;
         FlatStyle = FlatStyle.Flat;

         DescriptionPadding      = Style.DescriptionPadding;
         DescriptionFont         = Style.DescriptionFont;
         DescriptionStringFormatFlags = Style.DescriptionFormatFlags;
         DescriptionForeColor    = Style.DescriptionColor;

         TitleFont               = Style.TitleFont;
         TitleForeColor          = Style.TitleColor;

         setViewStyleByCurrentState();
      }

      private void setRegionByCurrentBackground()
      {
         // Color.Transparent is passed as the key color for building the control's region from the
         // bitmap.
         BitmapRegionHelper.CreateControlRegion(this, _currentBackground, Color.Transparent);
      }

      private void setHoveredViewStyle()
      {
         if(_hoveredBackground == null)
         {
            _hoveredBackground = setViewStyleByImages(Style.HoveredImageLeft, Style.HoveredImageMiddle, Style.HoveredImageRight, Style.HoveredCenterImage);
         }

         _currentBackground = _hoveredBackground;
      }

      private void setNormalViewStyle()
      {
         if(_normalBackground == null)
         {
            _normalBackground = setViewStyleByImages(Style.NormalImageLeft, Style.NormalImageMiddle, Style.NormalImageRight, Style.NormalCenterImage);
         }

         _currentBackground = _normalBackground;
      }

      private void setPressedViewStyle()
      {

         if(_pressedBackground == null)
         {
            _pressedBackground = setViewStyleByImages(Style.PressedImageLeft, Style.PressedImageMiddle, Style.PressedImageRight, Style.PressedCenterImage);
         }

         _currentBackground = _pressedBackground;
      }

      private void setDisabledViewStyle()
      {

         if(_disabledBackground == null)
         {
            _disabledBackground = setViewStyleByImages(Style.DisabledImageLeft, Style.DisabledImageMiddle, Style.DisabledImageRight, Style.DisabledCenterImage);
         }

         _currentBackground = _disabledBackground;
      }

      /// <summary>
      /// Returns a bitmap rather than setting anything. It returns null when any edge image name is
      /// missing or the control has zero width or height, and OnPaint then skips drawing a
      /// background. The optional center image is overlaid at the origin.
      /// </summary>
      private Bitmap setViewStyleByImages(string left, string middle, string right, string centerImage)
      {
         if(string.IsNullOrEmpty(left) || string.IsNullOrEmpty(middle) || string.IsNullOrEmpty(right) || Width == 0 || Height == 0)
         {
            return null;
         }

         Bitmap combinedBitmaps = BitmapHelper.CreateCompositeBitmap(_resourceManager.GetResource(left), _resourceManager.GetResource(middle), _resourceManager.GetResource(right), Size);

         if(combinedBitmaps != null && !string.IsNullOrEmpty(centerImage))
         {
            combinedBitmaps = BitmapHelper.ComposeBitmaps(combinedBitmaps, _resourceManager.GetResource(centerImage), new Point(0, 0));
         }

         return combinedBitmaps;
      }

      protected override void OnPaint(PaintEventArgs eventArgs)
      {
         paintParentBackground(eventArgs);

         Rectangle buttonBackgroundRectangle = new Rectangle( 0, 0, Width, Height);

         if(_currentBackground != null)
         {
            eventArgs.Graphics.DrawImage(_currentBackground, buttonBackgroundRectangle);
         }

         DrawCustomText(eventArgs.Graphics);
      }

      /// <summary>
      /// Translating by (-Left, -Top) makes the parent paint itself so that the part under this
      /// button lands at the button's (0, 0). This gives a see-through look around the region. The
      /// finally block restores the transform even if the parent's painting throws.
      /// </summary>
      private void paintParentBackground(PaintEventArgs e)
      {
         if(Parent != null)
         {
            Rectangle rect = new Rectangle(Left, Top, Width, Height);

            e.Graphics.TranslateTransform(-rect.X, -rect.Y);
            try
            {
               using(PaintEventArgs pe = new PaintEventArgs((e.Graphics), rect))
               {
                  pe.Graphics.SetClip(rect);

                  InvokePaintBackground(Parent, pe);
                  InvokePaint(Parent, pe);
               }
            }
            finally
            {
               e.Graphics.TranslateTransform(rect.X, rect.Y);
            }
         }
         else
         {
            // With no parent to copy from, the button falls back to the system control color.
            e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
         }
      }

      /// <summary>
      /// Enabled outranks hover, so a disabled button stays on the disabled bitmap while the mouse
      /// is over it. Pressed is never chosen here; only OnMouseDown sets it.
      /// </summary>
      private void setViewStyleByCurrentState()
      { 
         if(Enabled)
         {
            if(_isMouseHovered)
            {
               setHoveredViewStyle();   
            }
            else
            {
               setNormalViewStyle();
            }
         }
         else
         {
            setDisabledViewStyle();
         }

         Invalidate(true);
      }

      protected override void OnMouseEnter(EventArgs e)
      {
         base.OnMouseEnter(e);

         _isMouseHovered = true;
         setViewStyleByCurrentState();
      }

      protected override void OnMouseLeave(EventArgs e)
      {
         base.OnMouseLeave(e);

         _isMouseHovered = false;
         setViewStyleByCurrentState();
      }

      protected override void OnMouseDown(MouseEventArgs mevent)
      {
         base.OnMouseDown(mevent);

         // Pressed is applied without checking Enabled or hover. OnMouseUp then recomputes the
         // state, going back to hovered or normal.
         setPressedViewStyle();
         Invalidate(true);
      }

      protected override void OnMouseUp(MouseEventArgs mevent)
      {
         base.OnMouseUp(mevent);

         setViewStyleByCurrentState();
      }

      protected override void OnMouseClick(MouseEventArgs e)
      {
         base.OnMouseClick(e);

         // Flips on every click, with no link to the drawn state.
         IsToggled = !IsToggled;
      }

      protected override void OnEnabledChanged(EventArgs e)
      {
         base.OnEnabledChanged(e);

         setViewStyleByCurrentState();
      }
   }
}
