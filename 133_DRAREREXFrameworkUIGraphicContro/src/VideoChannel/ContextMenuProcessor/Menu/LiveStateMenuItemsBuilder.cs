/*
 * Builds the Live-state context menu of a video channel by taking the base monitoring-state items
 * and adding arming entries and a free-cell entry. Create appends each extra item only when
 * IsMenuItemAvailable allows it. The free-cell item is also left out in external setup mode, a
 * flag read once in the constructor. The availability override narrows the base verdict for the
 * three arming keys with access and arm-state checks, and skips those checks while the channel
 * connection is broken. GetMenuItemsOrder returns a fixed list of keys that sets the item order.
 */
using System.Collections.Generic;

using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

// ReSharper disable once CheckNamespace
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor.Menu
{
	/// <summary>
	/// Представляет класс построителя элементов контекстного меню видеоканала для состояния "Монитоpинг" ("Live").
	/// </summary>
	internal class LiveStateMenuItemsBuilder : MonitoringStateMenuItemsBuilder
	{
	#region init
		/// <summary>
		/// Конструктор по умолчанию.
		/// </summary>
		/// <param name="videoChannel">Видеоканал.</param>
		public LiveStateMenuItemsBuilder(IVideoChannel videoChannel)
			: base(videoChannel)
		{
			// Read once at construction, so a later change to the environment flag is not seen by
			// this builder.
			_isExternalSetup = ServiceLocator.GetInstance<IApplicationEnvironment>().IsExternalSetup;
		}
	#endregion

	#region LiveStateMenuBuilder Overrides
		/// <summary>
		/// Создать элементы меню.
		/// </summary>
		/// <returns></returns>
		protected override IEnumerable<IMenuItem> Create()
		{
			// Copies the base items into a new list, so the extra items are appended without
			// changing the base sequence.
			var items = new List<IMenuItem>(base.Create());

			if (IsMenuItemAvailable(ARM_MENU_ITEM_KEY))
				items.Add(createArmMenuItem());
			if (IsMenuItemAvailable(ARM_FOR_TIME_MENU_ITEM_KEY))
				items.Add(createArmForTimeMenuItem());
			if (IsMenuItemAvailable(ARM_PRIVATE_MENU_ITEM_KEY))
				items.Add(createArmPrivateMenuItem());
			if (IsMenuItemAvailable(FREE_CELL_MENU_ITEM_KEY) && !_isExternalSetup)
			{
				items.Add(freeCellMenuItem());
			}

			return items;
		}

		protected override bool IsMenuItemAvailable(string menuItemKey)
		{
			// Starts from the base verdict; the &= below can only turn it off, and keys not listed
			// in the switch keep the base verdict as is.
			bool available = base.IsMenuItemAvailable(menuItemKey);
			switch(menuItemKey)
			{
				case ARM_MENU_ITEM_KEY:
					// While the connection is broken the access check is skipped, so the base
					// verdict alone decides.
					if(!Channel.IsConnectionBroken)
						available &= checkArmAvailability();
					break;

				case ARM_FOR_TIME_MENU_ITEM_KEY:
					if(!Channel.IsConnectionBroken)
						available &= checkArmForTimeAvailability();
					break;

				case ARM_PRIVATE_MENU_ITEM_KEY:
					if(!Channel.IsConnectionBroken)
						available &= checkArmPrivateAvailability();
					break;
			}

			return available;
		}

		// Определяет порядок расположения элементов в контекстном меню.
		protected override IEnumerable<string> GetMenuItemsOrder()
		{
			return _menuItemsOrder;
		}
	#endregion

	#region Private Methods
		/// <summary>
		/// Создать элемент меню взятия под охрану.
		/// </summary>
		/// <returns></returns>
		private IMenuItem createArmMenuItem()
		{
			// The label depends on Channel.IsArmed: an armed channel gets the protection-off
			// label, an unarmed one the protection-on label.
			return ControlsFactory.CreateMenuItem(MENU_GROUP_ARM, ARM_MENU_ITEM_KEY, null,
				Channel.IsArmed ? StringResources.MenuItem_ProtectionOff : StringResources.MenuItem_ProtectionOn);
		}

		/// <summary>
		/// Создать элемент меню снятия с охраны на время.
		/// </summary>
		/// <returns></returns>
		private IMenuItem createArmForTimeMenuItem()
		{
			// The parent gets four children that share one key, so their Tag values tell them
			// apart: 30, 60 and 180 minutes, plus -1 for the custom entry.
			IMenuItem armForTimeMenuItem = ControlsFactory.CreateMenuItem(MENU_GROUP_ARM, ARM_FOR_TIME_MENU_ITEM_KEY, null,
				StringResources.MenuItem_ProtectionOffForTime);

			IMenuItem option30Items = ControlsFactory.CreateMenuItem(MENU_GROUP_ARM, SUB_ARM_FOR_TIME_MENU_ITEM_KEY,
				armForTimeMenuItem, StringResources.MenuItem_ProtectionOffForTime_30Min) ;
			option30Items.Tag = 30;
			armForTimeMenuItem.AddChild(option30Items);

			IMenuItem option60Items = ControlsFactory.CreateMenuItem(MENU_GROUP_ARM, SUB_ARM_FOR_TIME_MENU_ITEM_KEY,
				armForTimeMenuItem, StringResources.MenuItem_ProtectionOffForTime_1Hour) ;
			option60Items.Tag = 60;
			armForTimeMenuItem.AddChild(option60Items);

			IMenuItem option180Items = ControlsFactory.CreateMenuItem(MENU_GROUP_ARM, SUB_ARM_FOR_TIME_MENU_ITEM_KEY,
				armForTimeMenuItem, StringResources.MenuItem_ProtectionOffForTime_3Hours) ;
			option180Items.Tag = 180;	// in minutes
			armForTimeMenuItem.AddChild(option180Items);

			IMenuItem optionCustomItems = ControlsFactory.CreateMenuItem(MENU_GROUP_ARM, SUB_ARM_FOR_TIME_MENU_ITEM_KEY,
				armForTimeMenuItem, StringResources.MenuItem_ProtectionOffForTime_Custom) ;
			// -1 goes with the custom label and is kept apart from the minute values set above.
			optionCustomItems.Tag = -1;
			armForTimeMenuItem.AddChild(optionCustomItems);

			return armForTimeMenuItem;
		}

		// Создать элемент меню "Взять под охрану без тревоги"
		private IMenuItem createArmPrivateMenuItem()
		{
			return ControlsFactory.CreateMenuItem(MENU_GROUP_ARM, ARM_PRIVATE_MENU_ITEM_KEY, null,
				StringResources.MenuItem_ProtectionOnPrivate);
		}

		private IMenuItem freeCellMenuItem()
		{
			return ControlsFactory.CreateMenuItem(MENU_GROUP_ARM, FREE_CELL_MENU_ITEM_KEY, null, StringResources.MenuItem_FreeCell);
		}

		// Проверяет "видимость" элемента меню Arm.
		private bool checkArmAvailability()
		{
			return Channel.CheckControlAccess(VideoChannelControlAccess.Arm);
		}

		// Проверяет "видимость" элемента меню ArmForTime.
		private bool checkArmForTimeAvailability()
		{
			// Requires Arm access, a camera object and an armed camera. The private-arm check
			// below requires the camera not to be armed, so at most one of these two items is
			// offered.
			return Channel.CheckControlAccess(VideoChannelControlAccess.Arm) && Channel.Camera.Camera != null && Channel.Camera.IsArmed;
		}

		// Проверяет "видимость" элемента меню ArmPrivate.
		private bool checkArmPrivateAvailability()
		{
			return Channel.CheckControlAccess(VideoChannelControlAccess.Arm) && Channel.Camera.Camera != null && !Channel.Camera.IsArmed;
		}
	#endregion

	#region Private Members

		/// <summary>
		/// Group id shared by every item this builder creates.
		/// </summary>
		private const string MENU_GROUP_ARM = "54806B93-32FA-4873-9C7C-A63FFF475D30";

		/// <summary>
		/// Keys in the order the menu should show them, with the three arming items between the
		/// tracking items and freeze, and free cell last.
		/// </summary>
		private static readonly IEnumerable<string> _menuItemsOrder = new[]
		{
			"DigitalZoomMenuItem",
			"MicrophoneSelectionMenuItem",
			"detectorTrackingItem",
			"detectorMaskingItem",
			"autoTrackingItem",
			"ArmMenuItem",
			"ArmForTimeMenuItem",
			"ArmPrivateMenuItem",
			"FreezeMenuItem",
			"VisualizationMenuItem",
			"QualitySelectionMenuItem",
			"SensorItemKey",
			"RealyMenuItemKey",
			"AddToMapItemKey",
			"TextSourceMenuItem",
			"PanomorphViewTypeItem",
			"FreeCellMenuItem"
		};

		private readonly bool _isExternalSetup;

	#endregion
	}
}
