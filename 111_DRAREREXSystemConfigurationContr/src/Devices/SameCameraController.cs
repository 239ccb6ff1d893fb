/*
 * Lets the user copy the pending edits of one configurable device object onto other objects of the
 * same type whose IP device reports the same vendor, model and firmware. SetSelectedObject binds
 * to the edited object and listens for its property, editing-status and IP settings changes, which
 * toggle the dialog's same-button. Pressing that button gathers the matching objects and shows
 * them in a searchable tree, grouped by folder or by host. ApplyChanges takes a snapshot of the
 * source's changed properties, replays them onto each ticked object and copies the
 * blocking-configuration flag if it changed. It then rebinds the source object on the UI thread.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;

using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;

using garvito.ngp.BusinessLayer;

#endregion

namespace DRAREREX.System.Configuration.Controllers.Devices
{
	/// <summary>
	/// Attaches handlers to the dialog and the tree view in the constructor and to the selected
	/// object in SetSelectedObject, so Dispose must be called to detach them.
	/// </summary>
	public class SameCameraController
		{
			// фиксированные элементы
			private readonly IConfigurableObject _root;
			private readonly SameCameraCollectionDialog _view;
			private readonly IDeviceConfigurationDialog _dialog;
			private readonly IBusinessLayerProvider _businessLayerProvider;

			// переменные состояния
			private readonly List<string> _changedBlockingConfiguration;
			/// <summary>
			/// Settings of the selected object's IP device; its PropertyValueChanged handler
			/// records blocking-configuration edits in _changedBlockingConfiguration.
			/// </summary>
			private ISettings _ipDeviceSettings;
			private IConfigurableObject _selectedObject;
			/// <summary>
			/// Handle for the ObjectPropertyChanged subscription, disposed when the controller
			/// unbinds from the selected object.
			/// </summary>
			private IDisposable _objectPropertyChangedSubscription;

			// переменные состояния - свойства
			private readonly List<KeyValuePair<PropertyDescriptorWrapper, string>> _changedProperties = new List<KeyValuePair<PropertyDescriptorWrapper, string>>();
			/// <summary>
			/// Copied from the source in fillModifiedProperties so that applyChanges can replay a
			/// reset on each target before writing property values.
			/// </summary>
			private bool _wasResetToDefault;
			private bool _wasEquipmentReset;

			/// <summary>
			/// Names that isPropertyChanged never treats as copyable, so port and display names
			/// stay per device.
			/// </summary>
			private readonly IEnumerable<string> _forbiddenProperties = new[] { "IPPort", "DisplayName", "DisplayNameShort" };

			public SameCameraController(IBusinessLayerProvider businessLayerProvider, IConfigurableObject root, IDeviceConfigurationDialog dialog)
			{
				_root = root.ArgumentNotNull("root");
				_businessLayerProvider = businessLayerProvider.ArgumentNotNull("businessLayerProvider");
				_dialog = dialog.ArgumentNotNull("dialog");

				_changedBlockingConfiguration = new List<string>();

				_dialog.CancelClicked += dialog_CancelClicked;
				_dialog.SameControlVisibilityChangeRequest += dialog_SameControlVisibilityChangeRequest;

				// The cast throws if the dialog supplies a control of another type.
				_view = (SameCameraCollectionDialog)_dialog.SameCameraCollectionControl;
				_view.SelectedNodesChanged += view_SelectedNodesChanged;
				_view.SearchBox.TextChanged += view_SearchBoxTextChanged;
				// Hide is queued to the thread pool and marshalled back, so it runs later on the
				// UI thread, outside the Deactivate handler itself.
				_view.Deactivate += (o, e) => ThreadPool.QueueUserWorkItem(oo => ServiceLocator.GetInstanceOrDefault<ISynchronizeInvoke>().SyncMarshalToUIThreadIfRequired(_view.Hide));
			}

			/// <summary>
			/// Detaches the dialog and view handlers attached in the constructor and the
			/// selected-object subscriptions.
			/// </summary>
			public void Dispose()
			{
				_dialog.CancelClicked -= dialog_CancelClicked;
				_dialog.SameControlVisibilityChangeRequest -= dialog_SameControlVisibilityChangeRequest;

				_view.SelectedNodesChanged -= view_SelectedNodesChanged;
				_view.SearchBox.TextChanged -= view_SearchBoxTextChanged;

				unsubscribeFromSelectedObject();
			}

			public void SetSelectedObject(IDisplayableObject selecteDisplayableObject)
			{
				var configurableObject = this._root.TryToGetItemBy(selecteDisplayableObject.Guid);
				// Selecting the object that is already bound returns here, so subscriptions are
				// not doubled and the tree is not cleared.
				if(Equals(this._selectedObject, configurableObject))
				{
					return;
				}

				this.unsubscribeFromSelectedObject();

				this._selectedObject = configurableObject;
				var selectedObject = this._selectedObject;
				// The local copy gives the handler the object it subscribed to, even after
				// _selectedObject changes.
				this._objectPropertyChangedSubscription = selectedObject.ObjectPropertyChanged.Subscribe(e => this.selectedObject_ObjectPropertyChanged(selectedObject, e));
				this._selectedObject.EditingStatusChanged += this.selectedObject_EditingStatusChanged;

				var ipDevice = this.getIpDevice(this._selectedObject);
				if(ipDevice != null)
				{
					this._ipDeviceSettings = ipDevice.GetSettings();
					this._ipDeviceSettings.PropertyValueChanged += this.ipDeviceSettings_PropertyValueChanged;
				}

				// Candidates shown for the previous object are cleared, and the same-button is
				// recomputed for the new one.
				this._view.Clear();
				this._dialog.SetSameButtonVisibility(this.isAnySameCamera());
			}

			public void ApplyChanges()
			{
				this.unsubscribeFromSelectedObject();

				// The ticked nodes are copied before the same-controls are hidden and any state is
				// cleared.
				var selectedNodes = this._view.SelectedNodes.ToList();

				ServiceLocator.GetInstanceOrDefault<ISynchronizeInvoke>().SyncMarshalToUIThreadIfRequired(this.setSameControlsInvisible);

				if(selectedNodes.Any())
				{
					// Must run before applyChanges, which reads _changedProperties and the reset
					// flags filled here.
					this.fillModifiedProperties();

					// Host and folder group nodes carry no configurable object and are dropped;
					// Distinct makes an object listed under several folders receive the changes
					// only once.
					var configurableObjects = selectedNodes.Select(node => node.Tag as IConfigurableObject).Where(co => co != null).Distinct().ToList();
					configurableObjects.ForEach(this.applyChanges);

					// The blocking flag is copied only when the source's settings raised a
					// BlockingConfiguration change, which is recorded under the source's display
					// name.
					if(this._ipDeviceSettings != null && this._changedBlockingConfiguration.Contains(this._selectedObject.DisplayName))
					{
						var blockingConfiguration = this._ipDeviceSettings.GetPropertyByName("BlockingConfiguration");

						if(blockingConfiguration != null && this._ipDeviceSettings.PropertiesValue.Keys.Contains(blockingConfiguration))
						{
							var blockingConfigurationSettings = this._ipDeviceSettings.PropertiesValue[blockingConfiguration].Value;
							// The value is applied only when it is a bool; otherwise no target's
							// flag is touched.
							if(blockingConfigurationSettings is bool)
							{
								var currentBlockintConfiguration = (bool)blockingConfigurationSettings;
								configurableObjects.ForEach(co =>
																{
																var ipDevice = this.getIpDevice(co);
																if(ipDevice != null)
																{
																	ipDevice.BlockingConfiguration = currentBlockintConfiguration;
																}
															});
							}
						}
					}
				}

				// Both collections are cleared even when nothing was ticked, so edits never carry
				// over to the next apply.
				this._changedBlockingConfiguration.Clear();
				this._changedProperties.Clear();

				if(this._selectedObject != null)
				{
					var selectedObject = this._selectedObject;
					// Clearing the field first defeats the equality check in SetSelectedObject, so
					// the rebind really subscribes again.
					this._selectedObject = null;
					ServiceLocator.GetInstanceOrDefault<ISynchronizeInvoke>().SyncMarshalToUIThreadIfRequired(() => this.SetSelectedObject(selectedObject));
				}
			}

			/// <summary>
			/// Only disposes and detaches; the fields keep their old values until the next
			/// selection overwrites them.
			/// </summary>
			private void unsubscribeFromSelectedObject()
			{
				if(this._selectedObject != null)
				{
					this._objectPropertyChangedSubscription?.Dispose();
				}

				if(this._ipDeviceSettings != null)
				{
					this._ipDeviceSettings.PropertyValueChanged -= this.ipDeviceSettings_PropertyValueChanged;
				}
			}

			private void ipDeviceSettings_PropertyValueChanged(object sender, SettingPropertyChangedEventArg e)
			{
				if(e.PropertyName == "BlockingConfiguration")
				{
					// Records the display name of the object currently bound; a name already in
					// the list is not added twice.
					var displayText = this._selectedObject.DisplayName;
					if(!this._changedBlockingConfiguration.Contains(displayText))
					{
						this._changedBlockingConfiguration.Add(displayText);
					}
				}
			}

			private void selectedObject_ObjectPropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
			{
				// A property change refreshes the button only when the object has copyable edits.
				if(!this.selectedObjectHasChangesForCopy())
				{
					return;
				}

				this.processSameButtonVisibility();
			}

			private void selectedObject_EditingStatusChanged(object sender, EventArgs e)
			{
				this.processSameButtonVisibility();
			}

			private void processSameButtonVisibility()
			{
				// Computed on the calling thread; only the dialog update is posted asynchronously
				// to the UI thread.
				var isAvailable = this.isAnySameCamera();
				ServiceLocator.GetInstance<ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequired(() => this._dialog.SetSameButtonVisibility(isAvailable));
			}

			/// <summary>
			/// Toggles the candidate view; it opens only when the selected object has copyable
			/// edits, and it is built with the current search text.
			/// </summary>
			private void dialog_SameControlVisibilityChangeRequest(object sender, EventArgs e)
			{
				if(this._view.Visible)
				{
					this._view.Hide();
				}
				else
				{
					if(!this.selectedObjectHasChangesForCopy())
					{
						return;
					}

					var characteristics = this.getCharacteristics(this._selectedObject);
					var sameObjects = this.getSortedSameObjects(characteristics);

					this.initializeSameControl(sameObjects, this._view.SearchBox.Text);

					this._view.Show();
				}
			}

			/// <summary>
			/// True only when the object's status is Changed and a copyable property is found in
			/// its main descriptor or, for cameras, in the stream descriptor, including nested
			/// expandable settings.
			/// </summary>
			private bool selectedObjectHasChangesForCopy()
			{
				if(this._selectedObject != null && this._selectedObject.EditingStatus == EditingStatus.Changed)
				{
					var selectedObjectProperties = this._selectedObject.Descriptor.GetProperties();
					if(this.anyPropertyChanged(selectedObjectProperties))
					{
						return true;
					}

					var cameraConfigurableObject = this._selectedObject as ICameraConfigurableObject;
					if(cameraConfigurableObject != null)
					{
						var streamProperties = cameraConfigurableObject.StreamDescriptor.GetProperties();
						if(this.anyPropertyChanged(streamProperties))
						{
							return true;
						}
					}
				}

				return false;
			}

			/// <summary>
			/// Returns false when there are no copyable edits or when the characteristics are
			/// empty; otherwise stops at the first matching object via onlyFind.
			/// </summary>
			private bool isAnySameCamera()
			{
				if(!this.selectedObjectHasChangesForCopy())
				{
					return false;
				}

				var characteristics = this.getCharacteristics(this._selectedObject);
				if(characteristics.IsEmpty())
				{
					return false;
				}

				return this.getSortedSameObjects(characteristics, true).Any();
			}

			/// <summary>
			/// Restores the plain apply label, dropping any "(+n)" count, and hides the
			/// same-button.
			/// </summary>
			private void setSameControlsInvisible()
			{
				this._dialog.SetApplyButtonText(StringResources.Global_Apply);
				this._dialog.SetSameButtonVisibility(false);
			}

			private void dialog_CancelClicked(object sender, EventArgs e)
			{
				this.setSameControlsInvisible();
			}

			/// <summary>
			/// With more than one folder manager, the tree is grouped by folder, with each top node
			/// labelled by its domain; otherwise it is grouped by host across all domains. Branches
			/// that return null are left out.
			/// </summary>
			private void initializeSameControl(IEnumerable<IConfigurableObject> sameObjects, string searchText)
			{
				var local = new TreeNode(StringResources.SameCameraController_ApplayToAll);

				if(this._businessLayerProvider.FolderManagers.Count() > 1)
				{
					foreach(var folderManager in this._businessLayerProvider.FolderManagers)
					{
						var childNode = this.getTreeNodeFor(folderManager.Folder, sameObjects, searchText, root: true);
						if(childNode != null)
						{
							local.Nodes.Add(childNode);
						}
					}
				}
				else
				{
					foreach(var domain in this._businessLayerProvider.RootCollection.Domains)
					{
						foreach(var host in domain.Hosts)
						{
							var childNode = this.getTreeNodeFor(host, sameObjects, searchText);
							if(childNode != null)
							{
								local.Nodes.Add(childNode);
							}
						}
					}
				}

				this._view.Initialize(local);
			}

			private void view_SearchBoxTextChanged(object sender, EventArgs e)
			{
				var characteristics = this.getCharacteristics(this._selectedObject);
				var sameObjects = this.getSortedSameObjects(characteristics);

				this.initializeSameControl(sameObjects, this._view.SearchBox.Text);
			}

			private void view_SelectedNodesChanged(object sender, EventArgs e)
			{
				// Only object nodes are counted, not group nodes; for example, three ticked
				// cameras give the label "{Apply} (+3)", while none gives the plain label.
				var selectedObjectsCount = this._view.SelectedNodes.Count(node => node.Tag is IConfigurableObject);
				var applyButtonText = selectedObjectsCount > 0 ? string.Format("{0} (+{1})", StringResources.Global_Apply, selectedObjectsCount) : StringResources.Global_Apply;
				this._dialog.SetApplyButtonText(applyButtonText);
			}

			/// <summary>
			/// Returns null when the host has no configurable object, when none of its items are
			/// candidates, or when the search filters out all of its children. The children are
			/// candidates whose business object is a device component on this host.
			/// </summary>
			private TreeNode getTreeNodeFor(IHost host, IEnumerable<IConfigurableObject> sameObjects, String searchText)
			{
				host.ArgumentNotNull("host");
				sameObjects.ArgumentNotNull("sameObjects");
				searchText.ArgumentNotNull("searchText");

				var hostConfigurableObject = this._root.TryToGetItemBy(host);
				if(hostConfigurableObject == null)
				{
					return null;
				}

				var hostItemCollection = hostConfigurableObject.GetAllItemCollection();
				if(!hostItemCollection.Intersect(sameObjects).Any())
				{
					return null;
				}

				var childNodes = sameObjects.Where(configurableObject => configurableObject.BusinessObject is IDeviceComponent && ((IDeviceComponent)configurableObject.BusinessObject).Host == host)
					.Select(configurableObject => createTreeNode(configurableObject, searchText))
					.Where(childNode => childNode != null)
					.OrderByDisplayableObjectComparer()
					.ToArray();

				var local = new TreeNode(host.GetDisplayName())
								{
									Tag = host
								};

				local.Nodes.AddRange(childNodes);

				if(local.Nodes.Count <= 0)
				{
					return null;
				}

				return local;
			}

			/// <summary>
			/// Recursive. Only CameraConfigurableObject candidates count, matched to the folder by
			/// their current camera. Subfolder nodes come before camera nodes, and a folder whose
			/// branch ends up empty returns null.
			/// </summary>
			private TreeNode getTreeNodeFor(IFolder folder, IEnumerable<IConfigurableObject> sameObjects, string searchText, Boolean root = false)
			{
				folder.ArgumentNotNull("folder");
				sameObjects.ArgumentNotNull("sameObjects");
				searchText.ArgumentNotNull("searchText");

				var sameObjectCameras = sameObjects.OfType<CameraConfigurableObject>();
				if(!folder.ContainsAny(sameObjectCameras.Select(co => co.GetCurrentCamera())))
				{
					return null;
				}

				var local = new TreeNode(root ? folder.Domain : folder.Name)
								{
									Tag = folder
								};

				var childFoldersNodes = folder.Folders.Select(childFolder => this.getTreeNodeFor(childFolder, sameObjects, searchText))
					.Where(n => n != null)
					.ToArray();

				local.Nodes.AddRange(childFoldersNodes);

				var childCamerasNodes = sameObjectCameras.Where(co => folder.Cameras.Any(adapter => adapter.Camera == co.GetCurrentCamera()))
					.Select(co => createTreeNode(co, searchText))
					.Where(ctn => ctn != null)
					.ToArray()
					.OrderByDisplayableObjectComparer();

				local.Nodes.AddRange(childCamerasNodes.ToArray());

				if(local.Nodes.Count <= 0)
				{
					return null;
				}

				return local;
			}

			private TreeNode createTreeNode(IConfigurableObject cameraConfigurableObject, string searchText)
			{
				var cameraText = cameraConfigurableObject.DisplayName;

				// Case-insensitive substring match; an empty search text matches every name.
				if(!cameraText.ToLower().Contains(searchText.ToLower()))
				{
					return null;
				}

				var local = new TreeNode(cameraText)
				{
					Tag = cameraConfigurableObject
				};

				return local;
			}

			/// <summary>
			/// Scans objects of the selected object's Type. It skips the selected object itself,
			/// objects not in BoundReady, objects whose characteristics differ (compared with !=)
			/// and duplicates. With onlyFind it returns the first hit unsorted; otherwise the
			/// result is sorted by DisplayId.
			/// </summary>
			private IEnumerable<IConfigurableObject> getSortedSameObjects(SimilarityCharacteristics cameraCharacteristics, bool onlyFind = false)
			{
				var local = new List<IConfigurableObject>();

				var type = this._selectedObject.Type;
				foreach(var configurableObject in this._root.TryToGetItemCollectionBy(type))
				{
					if(this._selectedObject.Equals(configurableObject) || configurableObject.CurrentState != ConfigurableObjectState.BoundReady)
					{
						continue;
					}

					var cc = this.getCharacteristics(configurableObject);
					if(cc != cameraCharacteristics || local.Contains(configurableObject))
					{
						continue;
					}

					local.Add(configurableObject);

					if(onlyFind)
					{
						return local;
					}
				}

				local.Sort((IConfigurableObject first, IConfigurableObject second) => first.DisplayId.CompareTo(second.DisplayId));

				return local;
			}

			/// <summary>
			/// When the object's own IP device yields empty characteristics, this walks up through
			/// the parents until it finds non-empty ones or runs out of parents, in which case the
			/// result stays empty.
			/// </summary>
			private SimilarityCharacteristics getCharacteristics(IConfigurableObject configurableObject)
			{
				var local = this.getCharacteristics(configurableObject.GetIpDevice());
				if(local.IsEmpty())
				{
					var parentObject = configurableObject.Parent;
					if(parentObject != null)
					{
						local = this.getCharacteristics(parentObject);
					}
				}
				return local;
			}

			/// <summary>
			/// Returns empty characteristics when the device or its connection info is null.
			/// </summary>
			private SimilarityCharacteristics getCharacteristics(IIpDevice device)
			{
				var local = new SimilarityCharacteristics();
				IIpDeviceConnectionInfo connectionInfo = device != null ? device.ConnectionInfo : null;
				if(connectionInfo != null)
				{
					local.Firmware = connectionInfo.Firmware;
					local.Model = connectionInfo.Model;
					local.Vendor = connectionInfo.Vendor;
				}
				return local;
			}

			/// <summary>
			/// A property is copyable when it is writable, not in _forbiddenProperties and marked
			/// Changed.
			/// </summary>
			private bool isPropertyChanged(PropertyDescriptorWrapper property)
			{
				return !property.IsReadOnly && !this._forbiddenProperties.Contains(property.Name) && property.EditingStatus == EditingStatus.Changed;
			}

			/// <summary>
			/// Each entry pairs a changed property with its parent name: an empty string for
			/// top-level properties, or the owning property's name for nested expandable settings.
			/// </summary>
			private void fillModifiedProperties()
			{
				this._changedProperties.Clear();

				this._wasResetToDefault = false;
				this._wasEquipmentReset = false;
				this._wasResetToDefault = this._selectedObject.WasResetToDefault;
				this._wasEquipmentReset = this._selectedObject.WasEquipmentReset;

				var objectProperties = this._selectedObject.Descriptor.GetProperties();
				addPropertiesTo(objectProperties, this._changedProperties);

				var cameraObject = this._selectedObject as ICameraConfigurableObject;
				if(cameraObject != null)
				{
					var streamProperties = cameraObject.StreamDescriptor.GetProperties();
					addPropertiesTo(streamProperties, this._changedProperties);
				}
			}

			private void applyChanges(IConfigurableObject configurableObject)
			{
				if(configurableObject == null)
				{
					return;
				}

				// The reset runs first so the copied values written afterwards override the
				// defaults.
				if(this._wasResetToDefault || this._wasEquipmentReset)
				{
					configurableObject.ResetToDefault(this._wasEquipmentReset);
				}

				configurableObject.RequestRemoteSettings(needToAsk: true);

				var objectProperties = configurableObject.Descriptor.GetProperties();
				// The snapshot entries are matched against both the main descriptor and, for
				// cameras, the stream descriptor; names that a collection lacks are skipped.
				setPropertyValues(objectProperties, this._changedProperties);

				var cameraObject = configurableObject as ICameraConfigurableObject;
				if(cameraObject == null)
				{
					return;
				}

				var streamProperties = cameraObject.StreamDescriptor.GetProperties();
				setPropertyValues(streamProperties, this._changedProperties);
			}

			/// <summary>
			/// Each target property is found by name, inside the parent's expandable settings when
			/// a parent name is given. If the parent is missing or not expandable, the lookup falls
			/// back to the top-level collection. The value is read from the source wrapper.
			/// </summary>
			private void setPropertyValues(PropertyDescriptorCollection targetProperties, List<KeyValuePair<PropertyDescriptorWrapper, string>> modifiedProperties)
			{
				foreach(var changedPropertyWithParent in modifiedProperties)
				{
					var changedProperty = changedPropertyWithParent.Key;
					var parentPropertyName = changedPropertyWithParent.Value;

					var properties = targetProperties;

					if(!string.IsNullOrEmpty(parentPropertyName))
					{
						var propertyWithExpandableSettings = properties.Cast<PropertyDescriptorWrapper>().FirstOrDefault(pr => pr.Name == parentPropertyName);
						if(propertyWithExpandableSettings != null)
						{
							var settingsPropertyDescriptor = propertyWithExpandableSettings.WrappedProperty as SettingsPropertyDescriptor;
							if(settingsPropertyDescriptor != null && settingsPropertyDescriptor.ExpandableSettingsTypeDescriptor != null)
							{
								properties = settingsPropertyDescriptor.ExpandableSettingsTypeDescriptor.GetProperties();
							}
						}
					}

					var property = properties.Cast<PropertyDescriptorWrapper>().FirstOrDefault(pr => pr.Name == changedProperty.Name);
					if(property != null)
					{
						property.SetValue(null, changedProperty.GetValue(null));
					}
				}
			}

			private bool anyPropertyChanged(PropertyDescriptorCollection properties)
			{
				// The foreach cast throws if the collection holds a descriptor that is not a
				// PropertyDescriptorWrapper.
				foreach(PropertyDescriptorWrapper property in properties)
				{
					if(this.isPropertyChanged(property))
					{
						return true;
					}
					
					var settings = property.WrappedProperty as SettingsPropertyDescriptor;
					if(settings?.ExpandableSettingsTypeDescriptor != null)
					{
						var anySettingsChanged = settings.ExpandableSettingsTypeDescriptor.GetProperties().Cast<PropertyDescriptorWrapper>().Any(this.isPropertyChanged);
						if(anySettingsChanged)
						{
							return true;
						}
					}
				}

				return false;
			}

			private void addPropertiesTo(PropertyDescriptorCollection properties, List<KeyValuePair<PropertyDescriptorWrapper, string>> collectionToAdd)
			{
				foreach(PropertyDescriptorWrapper property in properties)
				{
					if(this.isPropertyChanged(property))
					{
						collectionToAdd.Add(new KeyValuePair<PropertyDescriptorWrapper, string>(property, String.Empty));
					}

					// Nested settings are scanned even when the parent property was itself added,
					// so both can end up in the list.
					var settings = property.WrappedProperty as SettingsPropertyDescriptor;
					if(settings != null && settings.ExpandableSettingsTypeDescriptor != null)
					{
						var changedProperties = settings.ExpandableSettingsTypeDescriptor.GetProperties().Cast<PropertyDescriptorWrapper>()
							.Where(this.isPropertyChanged);

						foreach(var property1 in changedProperties)
						{
							collectionToAdd.Add(new KeyValuePair<PropertyDescriptorWrapper, string>(property1, property.Name));
						}
					}
				}
			}

			/// <summary>
			/// Uses the business object when it is an IP device; otherwise uses the camera's
			/// current camera's device, or null when neither applies.
			/// </summary>
			private IIpDevice getIpDevice(IConfigurableObject configurableObject)
			{
				IIpDevice ipDevice = configurableObject.BusinessObject as IIpDevice;
				if(ipDevice == null)
				{
					ICameraConfigurableObject cameraConfigurableObject;
					if((cameraConfigurableObject = configurableObject as ICameraConfigurableObject) != null)
					{
						ipDevice = cameraConfigurableObject.GetCurrentCamera()?.IpDevice;
					}
				}
				return ipDevice;
			}
		}
}
