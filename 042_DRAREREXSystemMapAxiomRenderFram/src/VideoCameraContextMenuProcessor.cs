using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	///<summary>
	/// Обработчик контекстного меню камеры видеонаблюдения.
	///</summary>
	internal partial class VideoCameraContextMenuProcessor : MarkerEntityContextMenuProcessor, IVideoCameraContextMenuProcessor
	{
		private IEnumerable<IRay> _sensorCollection;
		private IEnumerable<IRelay> _relayCollection;
		private readonly IObjectNamingService _namingService;
		private bool _isArmed;

		#region IVideoCameraContextMenuProcessor members

		///<inheritdoc/>
		public event KeyValueDataEventHandler<string, string> RequestToAddSensor;

		///<inheritdoc/>
		public event KeyValueDataEventHandler<string, string> RequestToAddRelay;

		///<inheritdoc/>
		public event DataEventHandler<string> RequestToSwitchArmedState;

		///<inheritdoc/>
		public event DataEventHandler<string> RequestToSwitchPrivateArmedState;

		///<inheritdoc/>
		public event DataEventHandler<string> RequestToShowLayout;

		///<inheritdoc/>
		public event DataEventHandler<string> RequestToCopyChannel;



		///<inheritdoc/>
		public event DataEventHandler<string> RequestToSwitchVideoOn;

		#endregion IVideoCameraContextMenuProcessor members

		///<summary>
		/// Конструктор.
		///</summary>
		///<param name="contextMenu">Контекстное меню.</param>
		///<param name="videoMonitorView">Элемент для отображения видеопотоков. Необходим для получения прав доступа.</param>
		///<param name="controlsFactory">Фабрика графических элементов управления.</param>
		public VideoCameraContextMenuProcessor(IContextMenu contextMenu, IVideoMonitorView videoMonitorView, IUIControlsFactory controlsFactory)
			: base(contextMenu, videoMonitorView, controlsFactory)
		{
			// The naming service is resolved once. The constructor throws if none is registered.
			_namingService = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IObjectNamingService>(), "ObjectNamingService");
		}

		///<inheritdoc/>
		public void SetArmedState(bool isArmed)
		{
			// The state is only stored here. The item text changes the next time the menu is
			// built.
			_isArmed = isArmed;
		}

		///<inheritdoc/>
		public void SetAvailableEquipment(IEnumerable<IRay> sensorCollection, IEnumerable<IRelay> relayCollection)
		{
			_sensorCollection = sensorCollection;
			_relayCollection = relayCollection;

			// New lists take effect immediately if the menu is already open.
			RefillContextMenuIfVisible();
		}

		///<inheritdoc/>
		public bool IsVideoOn { get; set; }


		///<inheritdoc/>
		public override void CreateMenuItems(IList<IMenuItem> menuItems)
		{
			// The show/hide video item appears only when there is a current component. Its label
			// follows IsVideoOn.
			if (!string.IsNullOrEmpty(CurrentComponentName))
			{
				menuItems.Add(CreateMenuItem(IsVideoOn ? StringResources.HideVideo : StringResources.ShowVideo, videoOn_Click));
			}

			// Edit mode offers adding sensors and relays. Otherwise the menu offers layout, arming
			// and copy.
			if (IsEditMode)
			{
				// Each submenu appears only when its list is non-empty. SetAvailableEquipment
				// supplies these lists.
				if (_sensorCollection.Any())
				{
					menuItems.Add(createAndFillSensorSelectionMenuItem());
				}
				if (_relayCollection.Any())
				{
					menuItems.Add(createAndFillRelaySelectionMenuItem());
				}
			}
			else
			{
				menuItems.Add(CreateMenuItem(StringResources.SlideButton_Layout_Text, layoutMenuItem_Click));

				// Both the arming item and the copy item depend on the camera's
				// ArmOnAccessToVideoStream right.
				if (checkArmAvailabilityForCurrentComponent())
				{
					menuItems.Add(CreateMenuItem(getTextForArmMenuItem(), armMenuItem_Click));
				}
				if (checkArmAvailabilityForCurrentComponent())
				{
					menuItems.Add(CreateMenuItem(StringResources.DeviceConfiguration_CameraGroupContextMenu_Copy, copyMenuItem_Click));
				}
			}
			// Base items are appended after the camera items.
			base.CreateMenuItems(menuItems);
		}

		///<summary>Формирует визуальный элемент меню для выбора сенсора.</summary>
		///<returns>Всплывающий элемент меню содержащий список подключённых сенсоров.</returns>
		private IMenuItem createAndFillSensorSelectionMenuItem()
		{
			var sensorMenuItem = base.CreateMenuItem(StringResources.MenuItem_AddSensor, null);
			fillEquipmentSubMenu(sensorMenuItem, sensorMenuItem_Click, _sensorCollection);
			return sensorMenuItem;
		}

		///<summary>Формирует визуальный элемент меню для выбора реле.</summary>
		///<returns>Всплывающий элемент меню содержащий список подключённых реле.</returns>
		private IMenuItem createAndFillRelaySelectionMenuItem()
		{
			var relayMenuItem = base.CreateMenuItem(StringResources.MenuItem_AddRelay, null);

			fillEquipmentSubMenu(relayMenuItem, relayMenuItem_Click, _relayCollection);

			return relayMenuItem;
		}

		///<summary>Получает текст для элемента меню установки или снятия режима охраны.</summary>
		///<returns>Текст для элемента меню установки или снятия режима охраны.</returns>
		private string getTextForArmMenuItem()
		{
			// Offers "protection on" while the camera is disarmed, and "protection off" while it
			// is armed.
			return !_isArmed
				? StringResources.MenuItem_ProtectionOn
				: StringResources.MenuItem_ProtectionOff;
		}

		///<summary>Обработчик выбора сенсора в меню.</summary>
		///<param name="item">Выбранный элемент меню.</param>
		private void sensorMenuItem_Click(IMenuItem item)
		{
			// The event carries the camera name first and the selected item's tag text second.
			CallHelper.Call(RequestToAddSensor, this, CurrentComponentName, item.Tag.ToString());
		}

		///<summary>Обработчик выбора реле в меню.</summary>
		///<param name="item">Выбранный элемент меню.</param>
		private void relayMenuItem_Click(IMenuItem item)
		{
			CallHelper.Call(RequestToAddRelay, this, CurrentComponentName, item.Tag.ToString());
		}

		///<summary>
		/// Проверяет возможность установки/снятия режима охраны.
		///</summary>
		///<returns>Возвращает true, если текущему компоненту камеры доступен функционал установки/снятия режима охраны на доступе к видео.</returns>
		private bool checkArmAvailabilityForCurrentComponent()
		{
			var businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
			var camera = businessLayerProvider.GetCameraAdapter(CurrentComponentName);
			// A camera that the business layer does not know gets neither the arming item nor the
			// copy item.
			if(camera == null)
			{
				return false;
			}

			// Access rights come from the video monitor view's appearance tuner.
			var access = VideoMonitorView.VideoChannelAppearanceTuner.CreateAccessRestrictionsFor(camera);
			return access.HasFlag(VideoChannelControlAccess.ProtectionOnOffMenuItem);
		}

		///<summary>
		/// Обработчик выбора графического слоя в меню.
		///</summary>
		///<param name="item">Выбранный элемент меню.</param>
		private void layoutMenuItem_Click(IMenuItem item)
		{
			CallHelper.Call(RequestToShowLayout, this, CurrentComponentName);
		}

		///<summary>
		/// Обработчик выбора пункта 'Set/Unset guard mode' в контекстном меню видеокамеры.
		///</summary>
		///<param name="item">Выбранный элемент меню.</param>
		private void armMenuItem_Click(IMenuItem item)
		{
			CallHelper.Call(RequestToSwitchArmedState, this, CurrentComponentName);
		}

		///<summary>
		/// Обработчик выбора пункта 'Copy' в контекстном меню видеокамеры.
		///</summary>
		///<param name="item">Выбранный элемент меню.</param>
		private void copyMenuItem_Click(IMenuItem item)
		{
			CallHelper.Call(RequestToCopyChannel, this, CurrentComponentName);
		}

		///<summary>Обработчик выбора включения/выключения окна видеонаблюдения в меню.</summary>
		///<param name="item">Выбранный элемент меню.</param>
		private void videoOn_Click(IMenuItem item)
		{
			CallHelper.Call(RequestToSwitchVideoOn, this, CurrentComponentName);
		}
	}
}
