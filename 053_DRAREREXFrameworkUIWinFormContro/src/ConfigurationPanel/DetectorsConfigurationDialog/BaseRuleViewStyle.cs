/*
 * Holds the themeable settings BaseRuleView reads: where its remove button goes, the right margin
 * of the properties panel, the panel background and the separator image resource.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
   using System;
   using System.Drawing;
   using GraphicControls;

   [Serializable]
   public class BaseRuleViewStyle
   {
      public Point                   RemoveButtonOffset          { get; set; }
      public int                     PropertyOffset              { get; set; }
      public CompositeBackgroundImage   BackgroundImage             { get; set; }
      public string                     PropertiesSeparatorImage    { get; set; }
   }
}
