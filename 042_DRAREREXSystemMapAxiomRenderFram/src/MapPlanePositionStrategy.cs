/*
 * Keeps the scene's map plane node positioned and oriented to match the plane's incline and size
 * and the scene's depth. Activate finds the first map plane entity in the scene, subscribes to its
 * incline and size changes and to the scene's dimension changes, and applies the placement once.
 * Each of those events then reapplies it. Deactivate removes the subscriptions and drops both
 * references, and subclasses override the placement method while sharing the two protected fields.
 */
using System;
using System.Linq;
using Axiom.Core;
using Axiom.Math;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    using Utility = Axiom.Math.Utility;
    /// <summary>
    /// Стратегия управления расположением плоскости симуляции сцены со скоростной панелью.
    /// </summary>
    internal class MapPlanePositionStrategy : IStrategy
    {
        /// <summary>
        /// MapScene is set in the constructor, while MapPlane is set only by Activate, so the plane
        /// is null before Activate, after Deactivate, or when the scene has none.
        /// </summary>
        protected IMapScene MapScene;
        protected IMapPlane MapPlane;

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="MapPlanePositionStrategy"/>.
        /// </summary>
        /// <param name="scene">Сцена.</param>
        public MapPlanePositionStrategy(IMapScene scene)
        {
            // Guard rejects a null scene, so MapScene stays non-null until Deactivate.
            MapScene = Guard.ArgumentNotNull(scene, "scene");
        }

        /// <summary>
        /// Активировать стратегию.
        /// </summary>
        public void Activate()
        {
            MapPlane = MapScene.GetEntities<IMapPlane>().FirstOrDefault();
            if(MapPlane == null)
            {
                // With no plane nothing is subscribed and no placement is done, and Deactivate
                // then does nothing either.
                Log.Error("[MapPlanePositionStrategy] map plane is not found. ");
                return;
            }

            MapPlane.InclineChanged += mapPlane_InclineChanged;
            MapPlane.SizeChanged += mapPlane_SizeChanged;
            MapScene.DimensionsChanged += mapScene_DimentionsChanged;

            // Applies the current state at once, since the events only fire on later changes.
            UpdateMapPlaneNodePositionAndOrientation();
        }

        /// <summary>
        /// Деактивировать стратегию.
        /// </summary>
        public void Deactivate()
        {
            // Unsubscribing runs only if Activate found a plane, which is also the only case in
            // which it subscribed.
            if(MapPlane != null)
            {
                MapPlane.InclineChanged -= mapPlane_InclineChanged;
                MapPlane.SizeChanged -= mapPlane_SizeChanged;
                MapScene.DimensionsChanged -= mapScene_DimentionsChanged;

                MapPlane = null;
                MapScene = null;
            }
        }

        private void mapScene_DimentionsChanged(object sender, EventArgs e)
        {
            UpdateMapPlaneNodePositionAndOrientation();
        }

        private void mapPlane_SizeChanged(object sender, EventArgs e)
        {
            UpdateMapPlaneNodePositionAndOrientation();
        }

        private void mapPlane_InclineChanged(object sender, EventArgs e)
        {
            UpdateMapPlaneNodePositionAndOrientation();
        }

        /// <summary>
        /// Обновить позицию узла плоскости симуляции сцены.
        /// </summary>
        protected virtual void UpdateMapPlaneNodePositionAndOrientation()
        {
            // Runs on every event, so a plane whose node does not exist yet is left alone until
            // the next change.
            if(MapPlane.Node == null)
            {
                return;
            }

            // Incline is in degrees and becomes a rotation about the X axis.
            var rotationQuaternion = Quaternion.FromAngleAxis(Utility.DegreesToRadians(MapPlane.Incline), Vector3.UnitX);
            MapPlane.Node.Orientation = rotationQuaternion;
       
            float distanceToRotateAround = MapPlane.Height / 2;
            var translationDistance = MapPlane.UpVector * distanceToRotateAround;
            var depthTranslationVector = MapPlane.UpVector * (MapScene.Depth/2);
            // Half the plane height along its up vector is rotated with the node, then shifted
            // back by half the scene depth along the unrotated up vector. With up (0,1,0), Height
            // 10, Depth 4 and Incline 0 this gives (0,5,0) − (0,2,0) = (0,3,0); at Incline 90 the
            // rotated offset becomes (0,0,5), giving (0,−2,5).
            MapPlane.Node.Position = (rotationQuaternion * translationDistance) - depthTranslationVector;
            MapPlane.Node.Update(true, true);
        }
    }
}
