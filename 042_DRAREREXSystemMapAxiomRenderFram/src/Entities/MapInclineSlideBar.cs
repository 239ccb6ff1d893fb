/*
 * Draws a vertical slide bar as a sprite facing along Z with Y up, plus a top cap, a bottom cap
 * and a row of marks, each a separate element made by the entity factory. The constructor builds
 * only the bar's own mesh. Attaching to a scene node creates the caps and marks from the current
 * Style and hangs each on its own child node. Skin, visibility and size changes on the bar are
 * passed on to every child element. Style must be set before AttachTo, because creating the
 * children reads its material names.
 */
using System.Collections.Generic;
using System.Linq;
using Axiom.Core;
using Axiom.Graphics;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    class MapInclineSlideBar : SpriteBase, IMapInclineSlideBar
    {
        /// <summary>
        /// Материал планки уровня камеры.
        /// </summary>
        private const string DEFAULT_BAR_MATERIAL_NAME = "MapInclineSlideBar";

        /// <summary>
        /// Нижняя часть планки.
        /// </summary>
        private IMapInclineSlideBarElement _barBottom;

        /// <summary>
        /// Верхняя часть планки.
        /// </summary>
        private IMapInclineSlideBarElement _barTop;

        /// <summary>
        /// Засечки.
        /// </summary>
        private List<IMapInclineSlideBarElement> _barMarks;

        /// <summary>
        /// Фабрика графических сущностей. 
        /// </summary>
        private readonly IEntityFactory _entityFactory;

        ///<summary>Стиль планки уровня камеры.
        ///</summary>
        public MapInclineSlideBarStyle Style { get; set; }

		///<summary>Конструктор планки уровня камеры.
		///</summary>
        ///<param name="scene">Графическая сцена отображения элементов карты.</param>
        ///<param name="entityFactory">Фабрика графических сущностей.</param>
		public MapInclineSlideBar(IMapScene scene, IEntityFactory entityFactory) :
			base(scene, Vector3.UnitZ, Vector3.UnitY)
        {
            MaterialName = DEFAULT_BAR_MATERIAL_NAME;
            _entityFactory = Guard.ArgumentNotNull(entityFactory, "entityFactory");

			// The bar's own Entity exists from construction onward, while caps and marks only
			// appear once the bar is attached.
			createEntity();
		}

        public override void AttachTo(SceneNode node)
        {
            base.AttachTo(node);

            // Each call creates new caps and rebuilds the marks list: the list is cleared and
            // refilled, not extended.
            createBarElements();
            
            if (_barBottom != null && _barTop != null)
            {
                _barBottom.AttachTo(Node.CreateChildSceneNode());
                _barTop.AttachTo(Node.CreateChildSceneNode());
            }
            if (_barMarks != null)
            {
                foreach (var barMark in _barMarks)
                    barMark.AttachTo(Node.CreateChildSceneNode());
            }
        }

        protected override void OnSkinApplied()
        {
            Entity.MaterialName = Style.BarMaterialName;
            // Width is taken from the style, while the current Height is kept.
            Resize(Style.Width, Height);

            if (_barBottom != null && _barTop != null)
            {
                _barBottom.SetMaterial(Style.BarBottomMaterialName);
                _barTop.SetMaterial(Style.BarTopMaterialName);
            }
            if (_barMarks != null)
            {
                // Iterates over a copy of the list made by ToList.
                foreach (var mark in _barMarks.ToList())
                    mark.SetMaterial(Style.BarMarkMaterialName);
            }

            base.OnSkinApplied();
        }

        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();

            if (_barBottom != null && _barTop != null)
            {
                _barBottom.IsVisible = IsVisible;
                _barTop.IsVisible = IsVisible;
            }
            if (_barMarks != null)
            {
                foreach (var mark in _barMarks)
                    mark.IsVisible = IsVisible;
            }
        }

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();

            // Positions are set on the children's nodes, which exist only after AttachTo, so
            // nothing is laid out before attachment.
            if (Node == null)
                return;

            if (_barBottom != null && _barTop != null)
            {
                // Each cap's centre sits half the bar height plus half its own height from the bar
                // centre, so the cap edge meets the bar end. Example: Height 200 and a cap height
                // of 20 give +110 for the top and -110 for the bottom, with the bar ends at ±100.
                var barTopPositionOffsetY = (Height + _barTop.Height) / 2f;
                _barTop.Node.Position = new Vector3(0, barTopPositionOffsetY, 0);

                var barBottomPositionOffsetY = (Height + _barBottom.Height) / 2f;
                _barBottom.Node.Position = new Vector3(0, -barBottomPositionOffsetY, 0);
            }
            if (_barMarks != null)
            {
                // Uses the same count as createAndFillBarMarks and splits the height into
                // markCount + 1 equal gaps, measured down from the top end. Example: 5 fixed
                // values give 3 marks; with Height 200 the step is 50, so the marks sit at 50, 0
                // and -50.
                var markCount = Scene.MapTopViewportPositionRange.CountOfFixedValues - 2;
                var verticalOffset = Height / 2f;
                var markStep = Height / (markCount + 1);
                for (var i = 0; i < markCount; i++)
                    _barMarks[i].Node.Position = new Vector3(0, verticalOffset - markStep * (i + 1), 0);
            }
        }

        /// <summary>
        /// Создать графическое представление планки.
        /// </summary>
		private void createEntity()
		{
			var mesh = CreateMesh();
            Entity = SceneManager.CreateEntity(EntityName, mesh);
            // Puts the bar in render queue group Eight.
            RenderQueueGroup = RenderQueueGroupID.Eight;
		}

        private void createBarElements()
        {
            _barBottom = _entityFactory.CreateMapInclineSlideBarElement(Scene, Style.BarBottomMaterialName);
            _barTop = _entityFactory.CreateMapInclineSlideBarElement(Scene, Style.BarTopMaterialName);

            createAndFillBarMarks();
        }
        private void createAndFillBarMarks()
        {
            if (_barMarks != null)
                _barMarks.Clear();
            else
                _barMarks = new List<IMapInclineSlideBarElement>();

            // When CountOfFixedValues is 2 or less, the loop body never runs and the list stays
            // empty.
            var markCount = Scene.MapTopViewportPositionRange.CountOfFixedValues - 2;
            for (var i = 0; i < markCount; i++)
            {
                var mark = _entityFactory.CreateMapInclineSlideBarElement(Scene, Style.BarMarkMaterialName);
                _barMarks.Add(mark);
            }
        }
    }
}
