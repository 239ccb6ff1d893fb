using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Axiom.Core;
using Axiom.Graphics;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using MouseEventArgs = DRAREREX.Framework.Utility.ChainedMouseEventArgs;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
	/// <summary>
	/// Класс, представляющий объект - маркер на графической сцене отображения элементов карты.
	/// </summary>
    abstract class MarkerEntity<T> : SpriteBase, IMarkerEntity<T>
        where T : class, BusinessLayer.Contracts.Map.IMarker
    {
        /// <summary>
        /// Иденификатор скиина кнопки удаления маркера.
        /// </summary>
        public const string DELETE_BUTTON_SKIN_ID = "{553EB204-7E3D-4F5D-A550-A935D3DE0D71}";
        /// <summary>
        /// Иденификатор скиина подписи маркера.
        /// </summary>
        public const string TITLE_LABEL_SKIN_ID = "{7FCED92D-B4C5-4539-A57E-77FF60FE4BF8}";

        /// <summary>
        /// Отступа заголовка маркера от маркера по вертикали.
        /// </summary>
        public const float LABEL_INDENT_FROM_MARKER = 5;

        /// <summary>
        /// Выбран ли маркер.
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// Находится ли курсор мыши над маркером.
        /// </summary>
        private bool _isHovered;

        /// <summary>
        /// Является ли маркер редактируемым.
        /// </summary>
        private bool _isEditable;

        /// <summary>
        /// Выбрать материал для текущего состояния маркера.
        /// </summary>
        /// <returns>Имя материала.</returns>
        protected abstract string SelectMaterial();

        /// <summary>
        /// Получить вершины зоны маркера.
        /// </summary>
        /// <returns>Вершины зоны маркера.</returns>
        protected abstract Point[] GetBoundingAreaVertices();

	    #region Реализация IMarkerEntity

        /// <summary>
        /// Обьект подписи маркера.
        /// </summary>
        public ILabel TitleLabel { get; private set; }

        /// <summary>
        /// Фабрика графических сущностей. 
        /// </summary>
        protected IEntityFactory EntityFactory { get; private set; }

        /// <summary>
        /// Создает графическое представление текстового маркера на сцене по заданному полю.
        /// </summary>
        /// <param name="scene">Графическая сцена отображения элементов карты.</param>
        /// <param name="marker">Данные маркера.</param>
        /// <param name="entityFactory">Фабрика графических сущностей.</param>
        protected MarkerEntity(IMapScene scene, T marker, IEntityFactory entityFactory) :
			base(scene, Vector3.UnitZ, Vector3.UnitY)
        {
            // A null marker or factory throws here, before any event subscription is made.
            Marker = Guard.ArgumentNotNull(marker, "marker");
            // Every subscription made in this constructor is removed in dispose. The two lists
            // must be kept in sync.
            Marker.PositionChanged += updatePositionEngage;
            EntityFactory = Guard.ArgumentNotNull(entityFactory, "entityFactory");

            // The delete button must exist before SetDeleteButtonVisibility and the hover
            // handlers, because they dereference it without a null check.
            createDeleteButton();
            Scene.MapSurface.SizeChanged += mapSurface_SizeChanged;
            Scene.MapSurface.PositionChanged += updatePositionEngage;
            Scene.MapSurface.ZoomChanged += updatePositionEngage;
            Scene.MapSurface.MapSet += mapSurface_SizeChanged;
            Scene.MapSurface.RenderTransformChanged += updatePositionEngage;
            Scene.MapSurface.MapDisplayBoundsChanged += mapSurface_MapDisplayBoundsChanged;

            // The button starts hidden. This recomputes its visibility from editability and
            // visibility.
            SetDeleteButtonVisibility();
        }

        /// <summary>
        /// Указывает расположен ли объект на сцене.
        /// </summary>
        public bool CanAddToLayout { get; set; }

		/// <summary>
        /// Поведение перетаскиваемого объекта.
        /// </summary>
		public IDragBehavior DragBehavior { get; set; }

		/// <summary>
		/// Обьект кнопки удаления маркера.
		/// </summary>
		public IButton DeleteButton { get; private set; }

		/// <summary>
		/// Имя маркера.
		/// </summary>
		public string Name
		{
			// Reads straight from the marker data, so the name always follows the current
			// ComponentName.
			get { return Marker.ComponentName; }
		}

	    /// <summary>
	    /// Выбран ли маркер.
	    /// </summary>
	    public bool IsSelected
	    {
	    	get { return _isSelected; }
	    	set
	    	{
	    		// SelectedChanged is raised only on a real change, so assigning the same value
	    		// again is silent.
	    		if (_isSelected != value)
	    		{
	    			_isSelected = value;
	    			OnSelectedChanged();
	    		}
	    	}
	    }

		/// <summary>
		/// Находится ли курсор мыши над маркером.
		/// </summary>
		public bool IsHovered
		{
			get { return _isHovered; }
			set
			{
				// Hover logic runs only on a change, so repeated enter events from the marker and
				// its delete button do not repeat material and cursor updates.
				if (_isHovered != value)
					SetHoveredState(value);
			}
		}

		/// <summary>
		/// Является ли маркер редактируемым.
		/// </summary>
		public bool IsEditable 
		{ 
			// The effective value also requires the marker to be enabled. That is why
			// OnEnabledChanged raises EditableChanged too.
			get { return _isEditable && IsEnabled; } 
			set
			{
                if (_isEditable != value)
				{
					_isEditable = value;
					SetDeleteButtonVisibility();
                    // The button's visibility and position are refreshed before subscribers learn
                    // of the change.
                    UpdateDeleteButtonPosition();
					OnEditableChanged();
				}
			}
		}

		/// <summary>
		/// Данные маркера.
		/// </summary>
		public T Marker { get; private set; }

        /// <summary>
        /// Starts at 1, the bottom of the viewport, until a real position is computed.
        /// </summary>
        private float _topEdgeViewportPosition = 1f;
        /// <summary>
        /// Положение верхнего края маркера. На вьюпорте.
        /// Диапазон - [0; 1], где 0 - самый верх, 1 - самый низ.
        /// </summary>
        public float TopEdgeViewportPosition
        {
            get { return _topEdgeViewportPosition; }
            private set
            {
                //Так как во время запуска объекты могут еще не быть размещены и не иметь размера - полагаем, 
                //что положение - максимальное (самый низ):
                if (float.IsNaN(value) || (value > 1f))
                    value = 1f;

                // The event is raised only when the value actually changes, within float
                // tolerance. Values below 0 are not clamped.
                if (MathHelper.FloatEqual(_topEdgeViewportPosition, value))
                    return;

                _topEdgeViewportPosition = value;
                onTopEdgeViewportPositionChanged();
            }
        }

        /// <summary>
        /// Полная высота данного маркера (высота маркера + высота подписи).
        /// </summary>
        public virtual float TotalHeight
        {
            get
            {
                if (!string.IsNullOrEmpty(Title))
                {
                    // A title adds the indent and the label height above the marker. For example,
                    // Height 32 with label height 14 gives 5 + 14 + 32 = 51.
                    return LABEL_INDENT_FROM_MARKER + TitleLabel.Height + Height;
                }

                return Height;
            }
        }

        /// <summary>
        /// Полная ширина данного маркера.
        /// </summary>
        public virtual float TotalWidth
        {
            get
            {
                if (!string.IsNullOrEmpty(Title))
                {
                    // The wider of the marker and its label decides the width. The label is
                    // centred over the marker.
                    return global::System.Math.Max(TitleLabel.Width, Width);
                }

                return Width;
            }
        }

	    /// <summary>
	    /// Событие об изменении выделения маркера.
	    /// </summary>
	    public event EventHandler SelectedChanged;
		
		/// <summary>
		/// Событие об изменении состояния курсора мыши над маркером.
		/// </summary>
		public event EventHandler HoveredChanged;

		/// <summary>
		/// Событие об изменении заголовка маркера.
		/// </summary>
		public event EventHandler TitleChanged;

		/// <summary>
		/// Событие об изменении положения заголовка маркера.
		/// </summary>
		public event EventHandler TitlePositionChanged;
        /// <summary>
        /// Событие запроса удаления обьекта.
        /// </summary>
        public event EventHandler RequestToRemove;

        /// <summary>
        /// Событие запроса отображения контекстного меню маркера.
        /// В качестве параметра - положение мыши для отображения меню.
        /// </summary>
        public event DataEventHandler<Point> RequestToShowContextMenu;

        /// <summary>
        /// Событие об изменении свойства, указывающего редактируемость маркера.
        /// </summary>
        public event EventHandler EditableChanged;

        /// <summary>
        /// Событие об изменении верхней грани положения маркера.
        /// </summary>
        public event EventHandler TopEdgeViewportPositionChanged;

		/// <summary>
		/// Заголовок, присоединенный к маркеру.
		/// </summary>
		public string Title
		{
			get { return TitleLabel == null ? null : TitleLabel.Text; }
			set
			{
                // An empty or null title disposes the label entirely, so Title then reads null,
                // not an empty string.
                if (string.IsNullOrEmpty(value))
                {
                    destroyTitleLabel();
                }
                else
                {
                    // The label is created lazily and reused for later non-empty titles.
                    if (TitleLabel == null)
                        TitleLabel = createLabel();

                    TitleLabel.Text = value;
                    UpdateTitleLabelPosition();
                    SetTitleLabelVisibility();
                }

				// This runs for every assignment, even the same text, so the top edge is
				// recomputed and TitleChanged fires each time.
				OnTitleChanged();
			}
		}
	    #endregion

        /// <summary>
        /// Установить нужный материал (при изменении состояния).
        /// </summary>
        protected void SetMaterial()
        {
            // The name is stored even before the entity exists, so CreateEntity can pick it up
            // later.
            MaterialName = SelectMaterial();
            if (Entity != null)
                Entity.MaterialName = MaterialName;
        }

	    /// <summary>
		/// Реакция на редактируемости маркера.
	    /// </summary>
	    protected virtual void OnEditableChanged()
	    {
            EventHandler handler = EditableChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

	    /// <summary>
	    /// Children follow the marker's enabled state. Editability depends on IsEnabled, so
	    /// subscribers are notified here as well.
	    /// </summary>
	    protected override void OnEnabledChanged()
	    {
	        if (TitleLabel != null)
	            TitleLabel.IsEnabled = IsEnabled;

            if (DeleteButton != null)
                DeleteButton.IsEnabled = IsEnabled;

            base.OnEnabledChanged();

            OnEditableChanged();
	    }

	    #region Объявленные в суперклассе

        /// <summary>
        /// Изменить размеры окна.
        /// </summary>
        /// <param name="width">Новая ширина.</param>
        /// <param name="height">Новая высота.</param>
	    public override void Resize(float width, float height)
	    {
	        // A new height moves the billboard offset. Child positions are recomputed only once a
	        // node exists.
	        base.Resize(width, height);

	        SetLocalTransform();
            if (Node != null)
                OnNodeUpdatedFromParent();
	    }

        /// <summary>
        /// Присоединить дочерний объект к определённому родительскому узлу сцены (не узел-источник).
        /// </summary>
        /// <param name="node">Узел сцены.</param>
        public override void AttachTo(SceneNode node)
        {
            // Children attach under this node. The UpdatedFromParent subscription keeps the
            // billboard facing the camera. OnMapSizeChanged places the node at the marker
            // position.
            base.AttachTo(node);

            AttachChildren();
            Node.UpdatedFromParent += node_UpdatedFromParent;

            OnMapSizeChanged();
        }

        /// <summary>
        /// Реакция, когда указатель мыши входит в область данного обьекта.
        /// </summary>
        public override void ProcessMouseEnter()
        {
            base.ProcessMouseEnter();
            IsHovered = true;
        }

        /// <summary>
        /// Реакция, когда курсор выходит из области данного обьекта.
        /// </summary>
        public override void ProcessMouseLeave()
        {
            base.ProcessMouseLeave();
            IsHovered = false;
        }

        /// <summary>
		/// Реакция, когда кнопка мыши была убрана на данном обьекте.
		/// </summary>
        /// <param name="e">Событие указателя мыши.</param>
        public override void ProcessMouseUp(MouseEventArgs e)
        {
            base.ProcessMouseUp(e);

            // Restores the hovered state after a mouse release if the pointer is still over the
            // marker.
            if (ContainsPoint(e.Location))
                IsHovered = true;
        }

        /// <summary>
        /// Реакция, когда кнопка мыши была нажата на данном обьекте.
        /// </summary>
        /// <param name="e">Событие указателя мыши.</param>
        public override void ProcessMouseClick(MouseEventArgs e)
        {
            base.ProcessMouseClick(e);

            // Only a right click asks for a context menu, and it passes the click location.
            if (e.Button == MouseButtons.Right)
                onRequestToShowContextMenu(e.Location);
        }

        /// <summary>
        /// Создать графическое представление маркера изображения на сцене.
        /// </summary>
        protected virtual void CreateEntity()
        {
            var mesh = CreateMesh();
            Entity = SceneManager.CreateEntity(EntityName, mesh);
            Entity.MaterialName = MaterialName;
            Entity.CastShadows = true;
        }

        /// <summary>
        /// Обновляет вывод визуального представления маркера на сцену.
        /// </summary>
        protected void Update()
        {
            SetMaterial();
            var newSize = PreferredSize;
            Resize(newSize.Width, newSize.Height);
        }

        /// <summary>
        /// Установка локального преобразования геометрии объекта.
        /// </summary>
        protected virtual void SetLocalTransform()
        {
            // Without a node, the transform only lifts the geometry by half its height along
            // UpVector, so its bottom sits on the origin.
            var orientation = Quaternion.Identity;
            var position = UpVector * (Real)(Height / 2);

            if (Node != null)
            {
                // The anchor is projected onto the screen plane and shifted up by half the height
                // in camera space, so the marker's bottom edge rests on the map point.
                var projectedPosition = Scene.ProjectToScreenPlane(Node.DerivedPosition);
                var cameraOrientation = Scene.Camera.DerivedOrientation;
                var finalDerivedPosition = projectedPosition + cameraOrientation * position;

                position = DerivedPositionToRelative(finalDerivedPosition);
                // Removing the parent's rotation and applying the camera's makes the marker face
                // the camera whatever the node's orientation.
                orientation = Node.DerivedOrientation.Inverse() * cameraOrientation;
                orientation.Normalize();
            }

            LocalTransform = Matrix4.Compose(position, Vector3.UnitScale, orientation);
        }

        protected override void ApplyLocalTransform()
        {
            base.ApplyLocalTransform();
            // Forces the parent node's derived transform to refresh now, so later projections in
            // the same pass use the new transform.
            Entity.ParentNode.Update(false, true);
        }

		/// <summary>
		/// Присоединить дочерние объекты к определённому родительскому узлу сцены (не узел-источник).
		/// </summary>
		protected virtual void AttachChildren()
		{
			if (TitleLabel != null)
                TitleLabel.AttachTo(Node);
			// DeleteButton is assumed non-null, since the constructor always creates it.
			DeleteButton.AttachTo(Node);
		}

		/// <summary>
		/// Установка состояния курсора мыши над маркером.
		/// </summary>
        /// <param name="newHoveredState">Новое состояние.</param>
        protected virtual void SetHoveredState(bool newHoveredState)
		{
			_isHovered = newHoveredState;
		    OnHoveredChanged();
		}

        /// <summary>
        /// Реагирует на изменение видимости объекта.
        /// </summary>
        protected override void OnVisibleChanged()
        {
            // The label's position is refreshed before its visibility so it does not appear at an
            // old location.
            UpdateTitleLabelPosition();
            SetTitleLabelVisibility();
            SetDeleteButtonVisibility();
            base.OnVisibleChanged();
        }

        /// <summary>
        /// Реагирует на обновление от своего родителя.
        /// </summary>
        protected virtual void OnNodeUpdatedFromParent()
        {
            // Order matters: the label and button are placed before the top edge is measured,
            // because the measurement uses the label node's derived position.
            UpdateTitleLabelPosition();
            UpdateDeleteButtonPosition();
            updateTopEdgeViewportPosition();
            UpdateEntityVisibility();
            SetTitleLabelVisibility();
        }

        /// <summary>
        /// Реагирует на изменение размера карты.
        /// </summary>
        protected virtual void OnMapSizeChanged()
        {
            UpdatePosition();
        }
	    #endregion

        /// <summary>
        /// Обновить положение графического представления заголовка маркера.
        /// </summary>
        protected virtual void UpdateTitleLabelPosition()
		{
            if (Node == null || TitleLabel == null)
				return;

            // The label centre goes LABEL_INDENT_FROM_MARKER above the marker's top. For example,
            // Height 32 and label height 14 give an offset of 5 + 7 + 32 = 44.
            var projectedPosition = Scene.ProjectToScreenPlane(Node.DerivedPosition);
            var offset = (LABEL_INDENT_FROM_MARKER + TitleLabel.Height / 2 + Height) * Vector3.UnitY;
            var cameraOrientation = Scene.Camera.DerivedOrientation;
            var finalDerivedPosition = projectedPosition + cameraOrientation * offset;
			
			var relativePosition = DerivedPositionToRelative(finalDerivedPosition);
			var orientation = Node.DerivedOrientation.Inverse() * cameraOrientation;
            orientation.Normalize();
            TitleLabel.LocalTransform = Matrix4.Compose(relativePosition, Vector3.UnitScale, orientation);

            onTitlePositionChanged();
	    }

        /// <summary>
        /// Реакция на изменение положения заголовка.
        /// </summary>
        protected void onTitlePositionChanged()
        {
            CallHelper.Call(TitlePositionChanged, this);
        }

        /// <summary>
        /// Обновить положение графического представления кнопки удаления маркера.
        /// </summary>
        protected virtual void UpdateDeleteButtonPosition()
        {
            if (Node == null || DeleteButton == null)
                return;

            var projectedPosition = Scene.ProjectToScreenPlane(Node.DerivedPosition);
            // The button sits to the right, edge to edge with the marker (half of each width). Its
            // top aligns with the marker top, because the marker spans 0 to Height above the
            // anchor.
            var offset = new Vector3((DeleteButton.Width / 2) + (Width / 2), (-DeleteButton.Height / 2) + Height, 0);
            var finalDerivedPosition = projectedPosition + Scene.Camera.DerivedOrientation * offset;
            
            var cameraOrientation = Scene.Camera.DerivedOrientation;
            var relativePosition = DerivedPositionToRelative(finalDerivedPosition);
            var orientation = Node.DerivedOrientation.Inverse() * cameraOrientation;
            orientation.Normalize();
            
            DeleteButton.LocalTransform = Matrix4.Compose(relativePosition, Vector3.UnitScale, orientation);
        }

        /// <summary>
        /// Реакция на изменение состояния выделения.
        /// </summary>
        protected virtual void OnSelectedChanged()
        {
            EventHandler handler = SelectedChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Реакция на изменение состояний курсора мыши над маркером.
        /// </summary>
        protected virtual void OnHoveredChanged()
        {
            SetMaterial();
            updateMouseCursor();
			// The button's checked look follows hover, so hovering either the marker or the button
			// highlights both.
			DeleteButton.SetChecked(IsHovered);
            EventHandler handler = HoveredChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Реакция на запрос удаления маркера.
        /// </summary>
        protected virtual void OnRequestToRemove()
        {
            EventHandler handler = RequestToRemove;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Реакция на изменение заголовка маркера.
        /// </summary>
        protected virtual void OnTitleChanged()
        {
            // The title decides which element defines the top edge, so the top edge is recomputed
            // before notifying.
            updateTopEdgeViewportPosition();
            EventHandler handler = TitleChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Реагирует на изменение значения приоритета графического элемента относительно других на сцене. 
        /// </summary>
        protected override void OnPriorityChanged()
        {
            if (TitleLabel != null)
                TitleLabel.Priority = Priority;
            DeleteButton.Priority = Priority;
        }

        /// <summary>
        /// Реагирует на изменение приоритетности группы визуализации, в которую будет помещен объект.
        /// </summary>
        protected override void OnRenderQueueGroupChanged()
        {
            if (TitleLabel != null)
                TitleLabel.RenderQueueGroup = RenderQueueGroup;
            DeleteButton.RenderQueueGroup = RenderQueueGroup;
        }

        /// <summary>
        /// Отчищает данный обьект в памяти.
        /// </summary>
        /// <param name="disposeManagedResources">
        /// TRUE, если данный метод вызван из метода <see cref="F:System.IDisposable.Dispose"/>,
        /// В противном случае - FALSE.
        /// </param>
        protected override void dispose(bool disposeManagedResources)
        {
            // This runs once, and only for an explicit dispose. Unsubscribing keeps the map
            // surface and marker data from calling into a disposed entity.
            if (!IsDisposed && disposeManagedResources)
            {
                Scene.MapSurface.SizeChanged -= mapSurface_SizeChanged;
                Scene.MapSurface.PositionChanged -= updatePositionEngage;
                Scene.MapSurface.ZoomChanged -= updatePositionEngage;
                Scene.MapSurface.MapSet -= mapSurface_SizeChanged;
                Scene.MapSurface.RenderTransformChanged -= updatePositionEngage;
                Scene.MapSurface.MapDisplayBoundsChanged -= mapSurface_MapDisplayBoundsChanged;

                Marker.PositionChanged -= updatePositionEngage;

                if (Node != null)
                    Node.UpdatedFromParent -= node_UpdatedFromParent;

                if (TitleLabel != null)
                    TitleLabel.Dispose();
                DeleteButton.Dispose();
            }

            base.dispose(disposeManagedResources);
        }

        #region Рендер

        /// <summary>
        /// Создать полосы заствки маркера.
        /// </summary>
        /// <param name="subMesh">Использутемый SubMesh.</param>
        protected override void CreateIndexBuffer(SubMesh subMesh)
        {
            base.CreateIndexBuffer(subMesh);

            var boundingAreaVertices = GetBoundingAreaVertices();
            var verticesCount = boundingAreaVertices.Length;
            // A triangle fan over n vertices gives n - 2 triangles, plus one closing triangle (0,
            // n - 1, 1), for n - 1 triangles in total. For example, 5 vertices give 4 triangles
            // and 12 indices. At least two vertices are needed.
            BoundingArea.Indices = new short[(verticesCount - 1) * 3];
            var index = 0;

            for (short idx = 0; idx < verticesCount - 2; ++idx)
            {
                BoundingArea.Indices[index++] = 0;
                BoundingArea.Indices[index++] = (short)(idx + 1);
                BoundingArea.Indices[index++] = (short)(idx + 2);
            }

            BoundingArea.Indices[index++] = 0;
            BoundingArea.Indices[index++] = (short)(verticesCount - 1);
            BoundingArea.Indices[index] = 1;
        }

        /// <summary>
        /// Устанавливает геометрию объекта.
        /// </summary>
        /// <param name="mesh">Устанавливаемая Mesh.</param>
        protected override void SetGeometry(Mesh mesh)
        {
            base.SetGeometry(mesh);
            SetupBoundingAreaVertices();
        }

        /// <summary>
        /// Установить вершины зоны обзора маркера.
        /// </summary>
        protected virtual void SetupBoundingAreaVertices()
        {
            var geometryTransform = GetGeometryTransform();
            var boundingAreaVertices = GetBoundingAreaVertices();
            // The 2D area points are passed through the geometry transform so the bounding area
            // matches the rendered mesh.
            BoundingArea.Vertices = boundingAreaVertices.Select(point =>
                geometryTransform.TransformAffine(new Vector3(point.X, point.Y, 0))).ToArray();
        }

        /// <summary>
        /// Маскирует подпись маркера при неактивном маркере.
        /// </summary>
        public bool IsTitleLabelVisible 
        {
            set
            {
                // Writes into the marker data itself, so the choice stays with the marker, not
                // only with this entity.
                Marker.DisplayTitle = value;

                SetTitleLabelVisibility();
            }
        }

		/// <summary>
		/// Устанавливает невидимость подписи маркера в случае выбранного режима скрытия подписей.
		/// </summary>
		protected virtual void SetTitleLabelVisibility()
		{
            if (TitleLabel == null)
				return;

            // The label shows only when both the marker is visible and the marker data allows a
            // title.
            TitleLabel.IsVisible = IsVisible && Marker.DisplayTitle;
        }
		#endregion

		/// <summary>
		/// Устанавливает видимость кнопки удаления маркера.
		/// </summary>
		protected virtual void SetDeleteButtonVisibility()
		{
			// IsEditable already includes IsEnabled, so a disabled marker never shows the button.
			DeleteButton.IsVisible = IsEditable && IsVisible;
		}

	    /// <summary>
	    /// Обновляет курсор мыши над маркером.
	    /// </summary>
	    private void updateMouseCursor()
	    {
            // The hand cursor signals interaction only for an editable marker under the pointer.
            var newCursor = IsEditable && IsHovered ? Cursors.Hand : Cursors.Default;
	        Scene.SetCursor(newCursor);
	    }

        private void node_UpdatedFromParent(Vector3 derivedPosition, Quaternion derivedOrientation,
                                            Vector3 derivedScale)
        {
            // A parent change moves the projected anchor, so the billboard transform is rebuilt
            // before the children are updated.
            SetLocalTransform();
            OnNodeUpdatedFromParent();
        }

        /// <summary>
        /// Реакция на клик по кнопке удаления.
        /// </summary>
        private void deleteButton_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            OnRequestToRemove();
        }

        private void deleteButton_MouseEnter(object sender, EventArgs e)
        {
            // Entering the button keeps the marker hovered, so moving from the marker onto its
            // button does not drop the highlight.
            IsHovered = true;
        }

        private void deleteButton_MouseLeave(object sender, EventArgs e)
        {
            IsHovered = false;
        }

        /// <summary>
        /// Реакция на запрос отображения контекстного меню.
        /// </summary>
        /// <param name="location">Положение мыши для отображения меню.</param>
        private void onRequestToShowContextMenu(Point location)
        {
            DataEventHandler<Point> handler = RequestToShowContextMenu;
            if (handler != null) 
                handler(this, new DataEventArgs<Point>(location));
        }

        /// <summary>
        /// Реакция на изменение положения верхней грани маркера.
        /// </summary>
        private void onTopEdgeViewportPositionChanged()
        {
            EventHandler handler = TopEdgeViewportPositionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Обновляет положение маркера на сцене.
        /// </summary>
        protected virtual void UpdatePosition()
        {
            if (Node == null)
                return;
		
            // The map-relative marker position is converted to scene space. Updating the node at
            // once propagates it to the children and fires UpdatedFromParent.
            Node.Position = Scene.ConvertMapRelativePosition(Marker.Position);
            Node.Update(true, true);
        }

        /// <summary>
        /// Проверяет, можно ли объект сейчас рендерить.
        /// </summary>
        /// <returns>TRUE, если объект можно отобразить.</returns>
        protected virtual bool CheckEntityRenderPosibility()
        {
            // Rendering is allowed only while the node's derived position lies inside the map
            // display bounds.
            return Entity != null && Node != null && Scene.MapDisplayBoundsContainsDerivedPosition(Node.DerivedPosition);
        }

        /// <summary>
        /// Обновляет видимость обьекта.
        /// </summary>
        protected virtual void UpdateEntityVisibility()
        {
            CanRender = CheckEntityRenderPosibility();
        }

	    /// <summary>
	    /// Создание кнопки удаления маркера - пусть уже присоединяется к своему узлу.
	    /// </summary>
	    private void createDeleteButton()
	    {
	        DeleteButton = EntityFactory.CreateButton(Scene);
			DeleteButton.RenderQueueGroup = RenderQueueGroup;
			DeleteButton.IsVisible = false;
			DeleteButton.SetSkin(DELETE_BUTTON_SKIN_ID);
			DeleteButton.MouseClick += deleteButton_MouseClick;
			DeleteButton.MouseEnter += deleteButton_MouseEnter;
			DeleteButton.MouseLeave += deleteButton_MouseLeave;
			DeleteButton.ToolTipInfo.Title = StringResources.MarkerDeleteButton_ToolTipTitle;
	    }

		protected ILabel createLabel()
		{
            var label = EntityFactory.CreateLabel(Scene);
			label.RenderQueueGroup = RenderQueueGroup;
			// A new label stays hidden until SetTitleLabelVisibility applies the current
			// visibility rules. It attaches now only if this entity is already attached; otherwise
			// AttachChildren attaches it.
			label.IsVisible = false;
			label.SetSkin(TITLE_LABEL_SKIN_ID);
			label.Priority = Priority;
			label.IsEnabled = IsEnabled;
			if (Node != null)
                label.AttachTo(Node);
		    return label;
		}

	    private void destroyTitleLabel()
	    {
            if (TitleLabel != null)
            {
                TitleLabel.Dispose();
                TitleLabel = null;
            }
        }

        #region Установка TopEdgeViewportPosition

        private void updateTopEdgeViewportPosition()
        {
            // While immersion mode is fixed, the top edge keeps its last value.
            if(Scene.IsImmersionModeFixed)
                return;

            var isTitleEmpty = string.IsNullOrEmpty(Title);
            // When there is a title, the label is the highest part, so its node is measured.
            // Either element must already be attached, or the measurement is skipped.
            if (isTitleEmpty && 
                (Entity == null || Entity.ParentNode == null) ||
                (!isTitleEmpty && 
                (TitleLabel.Entity == null || TitleLabel.Entity.ParentNode == null)))
            {
                return;
            }

            TopEdgeViewportPosition = isTitleEmpty ?
                                  getEntityTopEdgeViewportPosition(Entity.ParentNode, Height) :
                                  getEntityTopEdgeViewportPosition(TitleLabel.Entity.ParentNode, TitleLabel.Height);
        }

        private float getEntityTopEdgeViewportPosition(Node node, float height)
        {
            // The top point is half the height above the node centre, along the node's own up
            // axis. Its viewport Y is 0 at the top and 1 at the bottom.
            var topPointPosition = node.DerivedPosition +
                                      node.DerivedOrientation*(Vector3.UnitY*(height*0.5f));
            return Scene.ProjectPointToViewport(topPointPosition).Y;
        }
        #endregion

        private void updatePositionEngage(object sender, EventArgs e)
        {
            UpdatePosition();
        }
        
        private void mapSurface_SizeChanged(object sender, EventArgs e)
        {
            OnMapSizeChanged();
        }

        private void mapSurface_MapDisplayBoundsChanged(object sender, EventArgs e)
        {
            UpdatePosition();
        }
    }
}
