namespace DRAREREX.Framework.UI.WinFormControls.Button
{
   using System;
   using System.Drawing;
   using System.Windows.Forms;

   /// <summary>
   /// Look of a CustomRegionCustomFontsButton as the theme fills it for the button's skin: its texts' fonts, colours
   /// and padding, and per state the resource names of the left, middle and right background strips and of a center
   /// picture. Without strips (IsEmpty) the button keeps its rectangular shape.
   /// </summary>
   [Serializable]
   public class CustomRegionCustomFontsButtonStyle
   {
      public Padding DescriptionPadding { get; set; }
      public Font DescriptionFont { get; set; }
      public StringFormatFlags DescriptionFormatFlags { get; set; }
      public Color DescriptionColor { get; set; }
      public Font TitleFont { get; set; }
      public Color TitleColor { get; set; }

      public string NormalImageLeft { get; set; }
      public string NormalImageMiddle { get; set; }
      public string NormalImageRight { get; set; }
      public string NormalCenterImage { get; set; }
      public string HoveredImageLeft { get; set; }
      public string HoveredImageMiddle { get; set; }
      public string HoveredImageRight { get; set; }
      public string HoveredCenterImage { get; set; }
      public string PressedImageLeft { get; set; }
      public string PressedImageMiddle { get; set; }
      public string PressedImageRight { get; set; }
      public string PressedCenterImage { get; set; }
      public string DisabledImageLeft { get; set; }
      public string DisabledImageMiddle { get; set; }
      public string DisabledImageRight { get; set; }
      public string DisabledCenterImage { get; set; }

      public bool IsEmpty => string.IsNullOrEmpty(NormalImageLeft) || string.IsNullOrEmpty(NormalImageMiddle) || string.IsNullOrEmpty(NormalImageRight);
   }
}
