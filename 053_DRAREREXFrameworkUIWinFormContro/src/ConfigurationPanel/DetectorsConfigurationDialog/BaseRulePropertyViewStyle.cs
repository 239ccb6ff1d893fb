/*
 * Supplies fixed, read-only visual constants for rule property views: a remove button offset of 5
 * and four background colors, one for each action kind.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
   using System;
   using System.Drawing;

   [Serializable]
   public class BaseRulePropertyViewStyle
   {
      public int     RemoveButtonOffset     { get { return 5; } }
      public Color   NecessaryActionBackColor { get{ return Color.FromArgb(45, 83, 124); } }
      public Color   EditableActionBackColor  { get{ return Color.FromArgb(119,119,124); }}
      public Color   ErrorActionBackColor     { get{ return Color.FromArgb(119, 77, 50); }}
      public Color   OptionalActionBackColor  { get{ return Color.FromArgb( 65, 65, 70); }}
   }
}
