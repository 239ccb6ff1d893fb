/*
 * Presents joystick hotkey settings as an editable configuration object with a lazily built editor
 * panel. The working copy is a HotKeyUiBridge filled with clones of the input manager's configured
 * devices plus its unused devices, wrapped by a HotKeySettingsDescriptor that shares the
 * command-type list with the editor. The constructor subscribes to joystick collection changes and
 * to a throttled stream of macro changes across business-layer roots, which rebuilds the
 * programming command type and pushes the change to the descriptor and editor. Applying saves
 * cloned device infos back to the input manager, while cancelling disposes the working copy and
 * rebuilds it.
 */
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.HotKeysSettingsEditorDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Joystick;
using DRAREREX.Framework.Joystick.HkConfiguration;
using DRAREREX.Framework.Joystick.HotKeyComands;
using DRAREREX.System.Configuration.Controllers.General.Descriptors;
using DRAREREX.Framework.UI.LocalizableResources;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
	public class HotKeysSettingsConfigurableObject : BaseConfigurableObject<IHotKeyUiBridge>, IGeneralSettingsConfigurableObject, IDisposable
	{
		/// <summary>
		/// Supplies configured and unused devices, raises the joystick collection event and
		/// receives saved device infos.
		/// </summary>
		private readonly IHotKeysInputManager _hotKeysInputManager;
		/// <summary>
		/// One list shared by the descriptor and the editor; the macro command type is rebuilt in
		/// place rather than replaced.
		/// </summary>
		private readonly BindingList<IHotKeyUiCommandType> _uiCommandTypes;

		/// <summary>
		/// Null until GetEditor first runs, hence the null-conditional refresh in the macro
		/// subscription.
		/// </summary>
		private HotKeysSettingsEditor? Editor { get; set; }

		private HotKeysSettingsConfigurableObject(HotKeyUiBridge bridge, IHotKeysInputManager hotKeysInputManager)
			: base(bridge, string.Empty, StringResources.HotKeysSettingsEditor_Caption, DisplayableObjectType.HotKeysUi)
		{
			_hotKeysInputManager = hotKeysInputManager;
			_uiCommandTypes = new BindingList<IHotKeyUiCommandType>(HotKeysSettingsCommandsLayout.CreateLayout());

			// The descriptor current at construction is the one the macro subscription below keeps
			// updating.
			var descriptor = (HotKeySettingsDescriptor)Descriptor;
			_hotKeysInputManager.JoystickCollectionChanged += hotKeysInputManager_JoystickCollectionChanged;

			// Held in Cleanup, so disposing the object ends the macro subscription and, through
			// Finally, the filtered roots list.
			Cleanup.Add(createMacroCommandsObservable()
				.Subscribe(changes =>
				{
					descriptor.UpdateMacroCommands(changes);
					this.Editor?.Refresh();
				}));
		}
		
		private IObservable<Change<IHotKeyUiCommandType, string>> createMacroCommandsObservable()
		{
			// Emits Add when no macro type is in the list yet, Remove when the rebuild returns
			// null, and otherwise Update with the existing type as the previous value.
			void updateMacroCommandsLayout(IObserver<Change<IHotKeyUiCommandType, string>> observer, IEnumerable<IRootContainer> roots)
			{
				// Matched by caption, the same caption createOrUpdateMacroCommandsType gives a
				// freshly made type.
				var globalMacrosType = _uiCommandTypes.FirstOrDefault(t => t.LocalizedName == StringResources.SystemToolbar_Programming_Caption);
				// A found type is cleared and refilled in place, so an Update carries the same
				// instance as current and previous.
				var macrosType = createOrUpdateMacroCommandsType(roots, globalMacrosType);
				
				if (globalMacrosType is null && macrosType is null)
				{
					return;
				}
				
				var change = globalMacrosType is null
					? new Change<IHotKeyUiCommandType, string>(ChangeReason.Add, macrosType.LocalizedName, macrosType)
					: macrosType is null
						? new Change<IHotKeyUiCommandType, string>(ChangeReason.Remove, globalMacrosType.LocalizedName, globalMacrosType)
						: new Change<IHotKeyUiCommandType, string>(ChangeReason.Update, macrosType.LocalizedName, macrosType, Optional<IHotKeyUiCommandType>.Create(globalMacrosType));
				
				observer.OnNext(change);
			}
			
			// Each subscriber gets its own filtered roots list.
			return Observable.Create<Change<IHotKeyUiCommandType, string>>(observer =>
			{
				var bl = ServiceLocator.GetInstance<IBusinessLayerProvider>();
				// Only roots whose security manager grants the macro feature (EFeatureAccess.Macro) contribute
				// macros.
				var roots = bl.RootCollection.Roots.Connect(r => SecurityPermissionChecker.CheckFeatureAccess(Norvivio.Bl.Security.EFeatureAccess.Macro, r.SecurityManager)).AsObservableList();
				
				// A burst of macro edits yields one rebuild after 500 ms of quiet; the rebuild
				// reads the roots' current items, not the signal's payload.
				return onMacrosChanged(roots)
					.Throttle(TimeSpan.FromMilliseconds(500))
					.ObserveOnMain()
					.Finally(roots.Dispose)
					.Subscribe(_ => updateMacroCommandsLayout(observer, roots.Items));
			});
		}

		/// <summary>
		/// Signals whenever any root's eligible macros change or a root is removed, including
		/// removals raised on unsubscribe; SubscribeMany ends a root's macro subscription when that
		/// root leaves.
		/// </summary>
		private static IObservable<Unit> onMacrosChanged(IObservableList<IRootContainer> roots)
		{
			return Observable.Create<Unit>(observer =>
			{
				return roots.Connect()
					.SubscribeMany(root =>
					{
						return root.DomainService.Macros.Connect(notContinueAndAutoRule, true)
							.Subscribe(_ => observer.OnNext(Unit.Default));
					})
					.OnItemRemoved(_ => observer.OnNext(Unit.Default), invokeOnUnsubscribe: true)
					.Subscribe();
			});
		}

		/// <summary>
		/// Continuous macros and autorules are excluded from hotkey binding. The same filter
		/// is used for change tracking and for building the list.
		/// </summary>
		private static bool notContinueAndAutoRule(IMacro o)
		{
			return o.Mode.TypeCase is
				not Norvivio.Bl.Logic.MacroMode.TypeOneofCase.Continuous and
				not Norvivio.Bl.Logic.MacroMode.TypeOneofCase.Autorule;
		}

		/// <summary>
		/// Roots after the first one with eligible macros get a counter prefix: roots A (2 macros),
		/// B (1), C (0) give subtype "A" with "1.m1", "2.m2", then "1.B" with "1.m3", while "2.C"
		/// is built but dropped for being empty.
		/// </summary>
		private static IHotKeyUiCommandType? createOrUpdateMacroCommandsType(IEnumerable<IRootContainer> roots, IHotKeyUiCommandType? type)
		{
			type ??= new HotKeyUiCommandType(StringResources.SystemToolbar_Programming_Caption);
			// Clearing first keeps a reused type from piling up subtypes across rebuilds.
			type.Subtypes.Clear();

			var unique = true;
			var hasCommands = false;
			var i = 1;
			
			roots.ForEach(root =>
			{
				var name = root.DomainDisplayName;
				if (!unique)
				{
					name = $"{i++}.{name}";
				}
				
				var commands = root.DomainService.Macros.Items.Where(notContinueAndAutoRule).ToList();
				if (commands.Any())
				{
					unique = false;
					hasCommands = true;
				}
				
				var uiSubtype = new HotKeyUiSubType(name);
				
				// Command numbering restarts at 1 for each root; each command keeps the macro's
				// Guid and the root's DomainName.
				var j = 1;
				var domainName = root.DomainName;
				uiSubtype.Commands.AddRange(commands.Select(o =>
				{
					var guid = o.Guid;
					var name = $"{j++}.{o.Name}";
					return new MacroCommand(guid, name, domainName);
				}));

				// Roots without eligible macros contribute no subtype.
				if (uiSubtype.Commands.Count > 0)
				{
					type.Subtypes.Add(uiSubtype);
				}
			});
			
			// Keeps the macro type from ever having zero subtypes.
			if (!hasCommands)
			{
				// Add virtual macro subtype if there is no True commands
				var uiSubtype = new HotKeyUiSubType(StringResources.SystemToolbar_Programming_Caption);
				type.Subtypes.Add(uiSubtype);
			}

			return type;
		}

		#region ConfigurableObjectBase implementation

		protected override IBaseObjectDescriptor CreateDescriptor()
		{
			// The descriptor's hotkey changes are re-raised as object property changes.
			var descriptor = new HotKeySettingsDescriptor(BusinessObject, _uiCommandTypes);
			descriptor.HotKeyPropertyChanged += descriptorOnHotKeyPropertyChanged;
			return descriptor;
		}

		protected override void OnDescriptorUpdating(IBaseObjectDescriptor previous)
		{
			// Unhooks the replaced descriptor so it no longer forwards changes.
			if (previous is HotKeySettingsDescriptor descriptor)
			{
				descriptor.HotKeyPropertyChanged -= descriptorOnHotKeyPropertyChanged;
			}

			base.OnDescriptorUpdating(previous);
		}

		#endregion

		/// <summary>
		/// Resolves the input manager and builds the initial working copy from it.
		/// </summary>
		public static HotKeysSettingsConfigurableObject Create()
		{
			var hotKeysInputManager = ServiceLocator.GetInstance<IHotKeysInputManager>();
			var hkSettings = getHkSettings(hotKeysInputManager);
			return new HotKeysSettingsConfigurableObject(hkSettings, hotKeysInputManager);
		}

		#region IConfigurableObject implementation
		/// <summary>
		/// Discards edits by disposing the working copy and rebuilding it from the input manager's
		/// current state, then rebinding the descriptor.
		/// </summary>
		public override void CancelChanges()
		{
			BusinessObject.Dispose();
			BusinessObject = getHkSettings(_hotKeysInputManager);
			Descriptor.Update(BusinessObject);
			UpdateEditingStatus();
		}
		#endregion

		#region IGeneralSettingsConfigurableObject implementation
		/// <summary>
		/// Built and bound once; ReleaseEditor does nothing, so later calls return the same
		/// control.
		/// </summary>
		public Control GetEditor()
		{
			if (Editor == null)
			{
				Editor = new HotKeysSettingsEditor(ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>(), _uiCommandTypes);
				Editor.SaveFileRequested += editorOnSaveFileRequested;
				Editor.OpenFileRequested += editorOnOpenFileRequested;
				Editor.Bind(Descriptor);
			}

			return Editor;
		}

		public void ReleaseEditor()
		{
		}
		#endregion

		#region HotKeySettings

		private void descriptorOnHotKeyPropertyChanged(object sender, KeyValueDataEventArgs<HotKeyTypeDescriptor, ObjectPropertyChangedEventArgs> keyValueDataEventArgs)
		{
			OnObjectPropertyChanged(keyValueDataEventArgs.Key, keyValueDataEventArgs.Value);
		}

		/// <summary>
		/// Loads a hotkey file into the chosen device, pushes the values to the descriptor and
		/// editor, and marks the object changed; Editor is set because this handler is attached
		/// only in GetEditor.
		/// </summary>
		private void editorOnOpenFileRequested(object? sender, DataEventArgs<Pair<string, IHotKeyDevice>> eventArgs)
		{
			var device = eventArgs.Data.Second;
			HotKeysConfigurationParser.LoadConfigurationFromFile(eventArgs.Data.First, out var dictionary, out var paramsInfo);
			device.UpdateParams(paramsInfo, dictionary);
			((HotKeySettingsDescriptor)Descriptor).UpdateValues(device, dictionary);
			Editor!.UpdateHotKeys();
			EditingStatus = EditingStatus.Changed;
		}

		/// <summary>
		/// Writes the chosen device's info to the given path without touching the editing status.
		/// </summary>
		private void editorOnSaveFileRequested(object? sender, DataEventArgs<Pair<string, IHotKeyDevice>> eventArgs)
		{
			HotKeysConfigurationParser.SaveConfiguration(eventArgs.Data.Second.DeviceInfo, eventArgs.Data.First);
		}

		/// <summary>
		/// Saves clones so the input manager does not share DeviceInfo objects with the working
		/// copy.
		/// </summary>
		protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
		{
			if (!this.IsModified())
				return;

			var clonedList = BusinessObject.Devices.Select(d => d.DeviceInfo.Clone()).ToList();
			_hotKeysInputManager.SaveChanges(clonedList);

			Log.Debug("ApplyChanges, updating BusinessObject.");

			Descriptor.Update(BusinessObject);

			UpdateEditingStatus();
		}

		/// <summary>
		/// Функция сравнения по названию девайса и его статусу
		/// </summary>
		private static bool areSameHotKeyDevices(IHotKeyDevice left, IHotKeyDevice right)
		{
			return (left.DeviceInfo.DeviceName == right.DeviceInfo.DeviceName) && (left.IsDeviceBinded == right.IsDeviceBinded);
		}

		/// <summary>
		/// Old [A, B] and new [B, C] give [B (old instance, edits kept), C (clone)] with changes
		/// Add C and Remove A; A is disposed.
		/// </summary>
		private static IEnumerable<CollectionChangeEventArgs> updateDevicesListAndCalculateChanges(List<IHotKeyDevice> updatedList, IEnumerable<IHotKeyDevice> newList)
		{
			var result = new List<CollectionChangeEventArgs>();
			var finalList = new List<IHotKeyDevice>();

			foreach (var newDevice in newList)
			{
				// Если среди старых устройств нашли такое же - добавляем в список старое устройство. (данное устройство присутствует и в старом, и в новом)
				var updatedDevice = updatedList.FirstOrDefault(a => areSameHotKeyDevices(a, newDevice));
				if (updatedDevice is not null)
				{
					finalList.Add(updatedDevice);
				}
				else // Такое устройство появилось в новом списке. Значит его нет в старом.
				{
					var clonedDevice = newDevice.Clone();
					finalList.Add(clonedDevice);
					result.Add(new CollectionChangeEventArgs(CollectionChangeAction.Add, clonedDevice));
				}
			}

			// Старые устройства могли остаться, а могли и исчезнуть. Если в новом списке что нашли такое же - пропускаем. Таким образом, оставшиеся - это удаленные
			foreach (var oldDevice in updatedList)
			{
				var deletedDevice = newList.FirstOrDefault(a => areSameHotKeyDevices(oldDevice, a));
				if (deletedDevice is null)
				{
					oldDevice.Dispose();
					result.Add(new CollectionChangeEventArgs(CollectionChangeAction.Remove, oldDevice));
				}
			}

			// Contents are replaced in place so the caller's list reference stays valid.
			updatedList.Clear();
			updatedList.AddRange(finalList);

			return result;
		}

		/// <summary>
		/// Resyncs bound devices, rebuilds the unused-device list from scratch, then tells the
		/// descriptor what was added or removed.
		/// </summary>
		private void hotKeysInputManager_JoystickCollectionChanged(object? sender, EventArgs e)
		{
			var cceArgsList = updateDevicesListAndCalculateChanges(BusinessObject.Devices, _hotKeysInputManager.ConfiguredDevices);
			BusinessObject.NewDevices.ForEach(d => d.Dispose());
			BusinessObject.NewDevices.Clear();
			addNewDevices(BusinessObject, _hotKeysInputManager);

			((HotKeySettingsDescriptor)Descriptor).NotifyJoystickCollectionChanged(cceArgsList);
		}

		private static HotKeyUiBridge getHkSettings(IHotKeysInputManager hotKeysInputManager)
		{
			var result = new HotKeyUiBridge();
			result.Devices.AddRange(hotKeysInputManager.ConfiguredDevices.Select(d => d.Clone()));
			
			addNewDevices(result, hotKeysInputManager);
			return result;
		}

		private static void addNewDevices(IHotKeyUiBridge uiBridge, IHotKeysInputManager hotKeysInputManager)
		{
			// Only unused devices whose name is not already among the bound devices are listed.
			uiBridge.NewDevices.AddRange(hotKeysInputManager.GetUnusedDevices(deviceName => uiBridge.Devices.All(dev => dev.DeviceInfo.DeviceName != deviceName)));
		}

		#endregion
	}
}
