using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using Axiom.Core;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Base representation of our 3D axiom scene entity
    /// </summary>
    public interface ISceneEntity : IMouseSupport
    {
        /// <summary>
        /// The property enables hover state of parent instead of the element is really hovered
        /// </summary>
        bool CombineHoverWithParent { set; }

        /// <summary>
        /// Axiom entity instance
        /// </summary>
        Entity Entity { get; }

        /// <summary>
        /// A node to which this entity is attached
        /// </summary>
        SceneNode Node { get; }

        /// <summary>
        /// The distance from the camera at which this entity is apparent.
        /// </summary>
        Real GetViewDepth(Vector3 viewPoint, Vector3 viewDirection);

        /// <summary>
        /// Axiom render queue instance assosiated with entity
        /// </summary>
        RenderQueueGroupID RenderQueueGroup { get; set; }

        /// <summary>
        /// Indicates whether entity is visible
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// Indicates whether entity is enabled (able to receive click)
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Event witch rises when IsVisible value is changed
        /// </summary>
        event EventHandler VisibleChanged;

        /// <summary>
        /// Instructs entity which skin it should be using.
        /// </summary>
        /// <param name="skinId">Skin name. Use null for default skin</param>
        void SetSkin(string skinId);

        /// <summary>
        /// Provides a way to solve issue with incorrect (less then 0) node z position
        /// </summary>
        void CorrectNodePosition();

        /// <summary>
        /// When false, a click that ends a drag is not handled as a click.
        /// </summary>
        bool IsClickEventAllowedAfterDragging { get; }
    }
}
