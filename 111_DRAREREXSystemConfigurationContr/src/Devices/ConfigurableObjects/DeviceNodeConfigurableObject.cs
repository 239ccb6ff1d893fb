/*
 * Wraps a device node that sits under a camera as an entry in the configuration tree, taking its
 * icon and image keys from the node's type and running state. A DeviceNodeBuilder over the node's
 * child collection supplies the menu items for creating child nodes and records which nodes it
 * created. ProcessApplyChanges and CancelChanges both clear that record, and CancelChanges first
 * deletes the recorded nodes. CurrentState decides whether apply hands the object to the base
 * class as a change, and whether cancel detaches the object from its parent.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Factories.Contracts;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
  public class DeviceNodeConfigurableObject : ComponentConfigurableObject<IDeviceNode>, IDisplayableObject
  {
    private readonly DeviceNodeBuilder _deviceNodeBuilder;

    public DeviceNodeConfigurableObject(IDeviceNode deviceNode, ICamera parentCamera) :
      base(deviceNode, DisplayableObjectType.DeviceNode, parentCamera)
    {
      // The builder is bound to this node's Nodes collection, so the children it creates land
      // under this node.
      _deviceNodeBuilder = new DeviceNodeBuilder(deviceNode.Nodes.AsProvider());
    }

    public ContextMenu BuildContextMenuForChildDeviceNodeCreation()
    {
      var result = new ContextMenu();
      // Without a builder, an empty menu is returned.
      var menuItems = _deviceNodeBuilder == null ? new MenuItem[] { } : _deviceNodeBuilder.BuildDeviceNodeTypeMenuItems();
      result.MenuItems.AddRange(menuItems);
      return result;
    }

    public override void UpdateChildCreationAvailability()
    {
      // Device nodes may always hold further device nodes.
      SetChildCreationAvailability(DisplayableObjectType.DeviceNode, true);
    }

    protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
    {
      // The builder's record of created nodes is dropped before applying, so a later cancel will
      // not delete them.
      if (_deviceNodeBuilder != null) _deviceNodeBuilder.Clear();
      if (CurrentState == ConfigurableObjectState.Adding)
      {
        try
        {
          var IpServerConfigurableObject = GetParentOfType(DisplayableObjectType.IpServer, false) as IpServerConfigurableObject;
          if (IpServerConfigurableObject != null)
          {
            IpServerConfigurableObject.GetIpDevice().Equipment.DeviceNodes.Delete(BusinessObject);
            CurrentState = ConfigurableObjectState.Removing;
            return;
          }

          var DeviceNodeConfigurableObject = GetParentOfType(DisplayableObjectType.DeviceNode, false) as DeviceNodeConfigurableObject;
          if (DeviceNodeConfigurableObject != null)
          {
            DeviceNodeConfigurableObject.BusinessObject.Nodes.Delete(BusinessObject);
            CurrentState = ConfigurableObjectState.Removing;
            return;
          }
        }
        catch (Exception exception)
        {
          Guard.RegisterException(exception, "[DeviceNodeConfigurableObject]: Can't remove device node");
          CurrentState = ConfigurableObjectState.Changed;
        }
      }

      // An object still marked Adding at this point reaches the base apply as Changed.
      if (CurrentState == ConfigurableObjectState.Adding)
      {
        CurrentState = ConfigurableObjectState.Changed;
      }

      await base.ProcessApplyChanges(progressTracker);
    }

    public override void CancelChanges()
    {
      foreach (var createdNodeDisplayName in _deviceNodeBuilder.CreatedDeviceNodes)
      {
        // Removes each child the builder created during this edit, using the name it recorded.
        BusinessObject.Nodes.Delete(createdNodeDisplayName);
      }

      if (_deviceNodeBuilder != null) _deviceNodeBuilder.Clear();
      base.CancelChanges();
      // On cancel, a new object is detached from the tree and an existing one is marked Changed.
      if (CurrentState != ConfigurableObjectState.Adding)
      {
        CurrentState = ConfigurableObjectState.Changed;
      }
      else
      {
        RemoveFromParent();
      }
    }

    public override Image Icon
    {
      get
      {
        if (BusinessObject.TreeVisualisation.Icon == null)
        {
          return null;
        }

        // Decodes a new Image from the stream on every read.
        return Image.FromStream(BusinessObject.TreeVisualisation.Icon);
      }
    }

    public override string ImageKeyPrefix
    {
      get
      {
        return BusinessObject.TypeName + base.ImageKeyPrefix;
      }
    }

    public override string DefaultImageKey
    {
      get
      {
        // Uses the base prefix without the type name and appends the bool text, so the key ends in
        // True or False.
        return (base.ImageKeyPrefix + this.IsStarted.ToString());
      }
    }
  }
}
