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
    /// Стратегия управления расположением плоскости симуляции сцены со скоростной панелью в режиме "высокой"
    /// иммерсии.
    /// </summary>
    internal class ImmersionModeMapPlanePositionStrategy : MapPlanePositionStrategy
    {
        /// <summary>
        /// Инициализирует экземпляр класса <see cref="ImmersionModeMapPlanePositionStrategy"/>.
        /// </summary>
        /// <param name="scene">Сцена.</param>
        public ImmersionModeMapPlanePositionStrategy(IMapScene scene)
            : base(scene)
        {
        }

        /// <summary>
        /// Обновить позицию узла плоскости симуляции сцены.
        /// </summary>
        protected override void UpdateMapPlaneNodePositionAndOrientation()
        {
            if(MapPlane.Node == null)
            {
                return;
            }

            // The incline is fixed at 90 degrees around X, so MapPlane.Incline is ignored here.
            var rotationQuaternion = Quaternion.FromAngleAxis(Utility.HALF_PI, Vector3.UnitX);
            MapPlane.Node.Orientation = rotationQuaternion;

            // The plane is shifted by half its height along the rotated up vector, so it turns
            // about its lower edge instead of its centre. Unlike the base class, there is no
            // offset for scene depth.
            float distanceToRotateAround = MapPlane.Height / 2;
            var translationDistance = MapPlane.UpVector * distanceToRotateAround;
            MapPlane.Node.Position = rotationQuaternion * translationDistance;
            MapPlane.Node.Update(true, true);
        }

    }
}
