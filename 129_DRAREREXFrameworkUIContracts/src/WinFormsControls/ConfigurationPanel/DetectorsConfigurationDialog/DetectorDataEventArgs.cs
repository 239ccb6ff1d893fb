/*
 * Event data pairing a displayable object with a collection of masks, each mask a jagged bool
 * array; both fields are readonly.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog
{
  public sealed class DetectorDataEventArgs : EventArgs
  {
    public readonly IDisplayableObject DisplayableObject;
    public readonly ICollection<bool[][]> MaskCollection;

    public DetectorDataEventArgs(IDisplayableObject displayableObject, ICollection<bool[][]> maskCollection)
    {
      DisplayableObject = displayableObject;
      MaskCollection = maskCollection;
    }
  }
}
