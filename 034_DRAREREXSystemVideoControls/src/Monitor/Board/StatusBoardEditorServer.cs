using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	/// <summary>
	/// Визуализация сервера скриншотов для редактирования статус-борда.
	/// </summary>
	public class StatusBoardEditorServer : Widget
	{
		#region Events

		/// <summary>
		/// Имя сервера, для которого запрашивается удаление.
		/// </summary>
		public event DataEventHandler<string> ServerRemoveRequested;

		#endregion

		#region Private Readonly

		/// <summary>
		/// Лейбл с именем сервера.
		/// </summary>
		private readonly ILabel _serverNameLabel;

		/// <summary>
		/// Кнопка для удаления сервера.
		/// </summary>
		private readonly ISimpleButton _removeServerButton;

		/// <summary>
		/// Set once from the list position; it only decides whether the skin background is dropped
		/// in OnSkinApplied.
		/// </summary>
		private readonly bool _isOdd;

		#endregion

		#region .ctor

		/// <summary>
		/// Создать отображение сервера.
		/// </summary>
		/// <param name="serverName">Отображаемое имя сервера.</param>
		/// <param name="renderer">Визуализатор этого виджета.</param>
		/// <param name="controlsFactory">Фабрика элементов управления.</param>
		/// <param name="isOdd">Является ли нечетным в списке.</param>
		public StatusBoardEditorServer(string serverName, IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory, bool isOdd) : base(renderer, controlsFactory.LayerFactory)
		{
			_isOdd = isOdd;
			_serverNameLabel = controlsFactory.CreateLabel(StatusBoardSkinConstants.STATUSBOARDEDITOR_SERVERNAMELABEL_SKINID);
			_serverNameLabel.Text = serverName;
			// The label, the button and the row itself all use only the video elements layer.
			_serverNameLabel.PossibleLayers = new List<IGraphicControlLayer> { controlsFactory.LayerFactory.GetVideoElementsLayer() };

			Controls.Add(_serverNameLabel);

			_removeServerButton = controlsFactory.CreateSimpleButton(StatusBoardSkinConstants.STATUSBOARDEDITOR_REMOVESERVER_SKINID);
			_removeServerButton.Click += removeServerButton_Click;
			_removeServerButton.ToolTipInfo.Title = StringResources.StatusBoardEditor_RemoveServerTooltip;
			_removeServerButton.PossibleLayers = new List<IGraphicControlLayer> { controlsFactory.LayerFactory.GetVideoElementsLayer() };

			Controls.Add(_removeServerButton);

			SpringLayout layout = new SpringLayout();
			Layout = layout;

			// The delete button is pinned to the top right of the row, with a 10-pixel offset
			// between their right edges.
			layout.SetConstraint(Edge.Right, _removeServerButton, 10, Edge.Right, this);
			layout.SetConstraint(Edge.Top, _removeServerButton, 0, Edge.Top, this);
			layout.SetConstraint(Edge.Left, _serverNameLabel, 0, Edge.Left, this);
			// The label stretches from the row's left edge to the button's left edge, so a long
			// name gives way to the button.
			layout.SetConstraint(Edge.Right, _serverNameLabel, 0, Edge.Left, _removeServerButton);

			Layer = controlsFactory.LayerFactory.GetVideoElementsLayer();
			PossibleLayers = new List<IGraphicControlLayer> { controlsFactory.LayerFactory.GetVideoElementsLayer() };
		}

		#endregion

		#region Override

		protected override void OnSkinApplied()
		{
			// The base skin is applied first, and only then is the background cleared, otherwise
			// the skin would restore it.
			base.OnSkinApplied();
			if (_isOdd) BackgroundImage = null; // Каждый 2-й элемент - белый, на белом ничего не видно
		}

		#endregion

		#region EventHandler

		/// <summary>
		/// Обработчик нажатия на кнопку удаления сервера.
		/// </summary>
		/// <param name="sender">Объект-источник события.</param>
		/// <param name="e">Аргументы события.</param>
		void removeServerButton_Click(object sender, EventArgs e)
		{
			// The row does not remove itself; it only asks its owner to, passing the server name.
			onServerRemoveRequested();
		}

		#endregion

		#region FireEvent

		/// <summary>
		/// Породить событие "Запрошено удаление сервера".
		/// </summary>
		private void onServerRemoveRequested()
		{
			// The name sent is whatever the label shows now, so changing the label text changes
			// which server is requested for removal.
			if (ServerRemoveRequested != null)
				ServerRemoveRequested(this, new DataEventArgs<string>(_serverNameLabel.Text));
		}

		#endregion
	}
}
