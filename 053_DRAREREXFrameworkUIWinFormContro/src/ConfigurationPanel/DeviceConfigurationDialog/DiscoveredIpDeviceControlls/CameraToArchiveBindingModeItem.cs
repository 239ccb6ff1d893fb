/*
 * Represents one recording-mode choice: an opaque mode value, the text shown for it and a settable
 * time zone. Equality and the hash code depend on Mode alone. Two items with the same mode but
 * different names or zones therefore compare equal, which lets list lookups such as IndexOf match
 * a newly built item.
 */
using System;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
   public class CameraToArchiveBindingModeItem : ICameraToArchiveBindingModeItem, IEquatable<ICameraToArchiveBindingModeItem>
   {
      public CameraToArchiveBindingModeItem(object mode, string modeDisplayName)
      {
         Mode = mode;
         DisplayName = modeDisplayName;
      }

      public object Mode { get; }

      public string DisplayName { get; }

      public garvito.ngp.BusinessLayer.Global.Timezone Timezone { get; set; }
        
      public override bool Equals(object other)
      {
         return Equals(other as ICameraToArchiveBindingModeItem);
      }

      /// <summary>
      /// The static object.Equals(Mode, other.Mode) also handles a null mode on either side.
      /// </summary>
      public bool Equals(ICameraToArchiveBindingModeItem other)
      {
         // ReSharper disable once PossibleNullReferenceException
         return other != null && Equals(Mode, other.Mode);
      }

      /// <summary>
      /// A ComboBox with no DisplayMember shows this text for the item.
      /// </summary>
      public override string ToString()
      {
         return DisplayName;
      }

      public override int GetHashCode()
      {
         return Mode.GetHashCode();
      }

      public ICameraToArchiveBindingModeItem Clone()
      {
         // The copy shares the same Mode and Timezone references rather than duplicating them.
         return new CameraToArchiveBindingModeItem(Mode, DisplayName) { Timezone = Timezone };
      }
   }
}
