/*
 * Pairs a scene entity with a billboard whose material and size come from a style, and a style
 * that the entity supplies itself wins over the one assigned here. CreateEntity builds a new
 * billboard, or SetBillboard adopts an existing one; both end by creating the entity's renderable,
 * and OnAttached then attaches the billboard to the entity. Until one of them runs, Billboard is
 * null: Update does nothing, while Width, Height, OnAttached and IntersectsWith depend on it being
 * set.
 */
using System.Drawing;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class EntityWithBillboard
    {
        public EntityWithBillboard(SceneEntityBase entity, IBillboardStyle style)
        {
            _style = style;
            Entity = entity;
            Entity.CanCaptureMouse = true;
        }

        /// <summary>
        /// Возвращает Billboard прикрепленный к измерению
        /// </summary>
        public Billboard Billboard { get; private set; }

        public SceneEntityBase Entity { get; }

        public double Width
        {
            get { return Billboard.Width; }
        }

        public double Height
        {
            get { return Billboard.Height; }
        }

        public IBillboardStyle Style
        {
            get
            {
                // An entity implementing IHasStyle overrides the assigned style; if it returns
                // null, the assigned one is used.
                return (Entity as IHasStyle)?.GetStyle() ?? _style;
            }
            set
            {
                _style = value;
                // Setting the style restyles at once; with no billboard yet, Update returns
                // without changes.
                Update();
            }
        }

        #region Fields
        private IBillboardStyle _style;
        #endregion

        #region Methods

        /// <summary>
        /// Обновить внешний вид измерения
        /// </summary>
        public void Update()
        {
            if (Billboard == null)
                return;

            // The entity's own style counts as well as the assigned one; without either the
            // billboard redraws itself unchanged.
            if (Style != null)
            {
                Billboard.SetMaterial(SelectMaterial());
                Billboard.Resize(GetPreferredSize());
            }
            else
            {
                Billboard.Update();
            }
        }

        /// <summary>
        /// Выбирает и возвращает материал для создания измерения
        /// </summary>
        /// <returns>Material</returns>
        protected string SelectMaterial()
        {
            // With no style, or a style that returns no name, the transparent material is used.
            return Style?.GetMaterialName(Entity) ?? "TransparentBackground";
        }

        public void CreateEntity(string material = null)
        {
            Billboard = new Billboard(Entity.Scene, 0.5);
            Billboard.Cursor = null;
            // An explicitly passed material takes precedence over the one chosen by the style.
            Billboard.CreateEntity(material ?? SelectMaterial(),
                GetPreferredSize(), RenderQueueGroupID.One);
            SetBillboard(Billboard);
        }

        public void SetBillboard(Billboard billboard)
        {
            Billboard = billboard;
            Billboard.CombineHoverWithParent = true;
            Billboard.ParentPriorityOffset = 2;
            Entity.CreateEntity(RenderQueueGroupID.One);
        }

        /// <summary>
        /// Возвращает размер элемента
        /// </summary>
        /// <returns>SizeF</returns>
        protected SizeF GetPreferredSize()
        {
            // A style that reports a size comes first. Otherwise the billboard's own preferred
            // size is used, or an empty size while the billboard has no entity, as when
            // CreateEntity asks for the size before Billboard.CreateEntity has run.
            if (Style is IStyleWithSize styleWithSize)
                return styleWithSize.GetPreferredSize(Entity);
            
            if (Billboard.Entity == null)
                return SizeF.Empty;

            return Billboard.PreferredSize;
        }

        public void OnAttached()
        {
            Billboard.AttachTo(Entity);
        }

        public IntersectResult IntersectsWith(Ray ray)
        {
            var result = Billboard.IntersectsWith(ray);
            // The hit distance is lengthened by 1e-6, so when hits are compared by distance, this
            // billboard counts as slightly farther than something hit at exactly the same depth.
            result.Distance += 1e-6;
            return result;
        }
        #endregion
    }
}
