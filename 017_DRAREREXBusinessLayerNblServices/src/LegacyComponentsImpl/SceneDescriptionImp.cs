/*
 * Wraps a scene description in the older ISceneDescription form. Its name is the access point, and
 * its source type is computed once, at construction.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.MediaSource;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    internal class SceneDescriptionImp : ISceneDescription
    {
        readonly SceneDescription _sc;

        public SceneDescriptionImp(SceneDescription sc)
        {
            _sc = sc;
            // Evaluated once here, so Type keeps this value even if the wrapped description later
            // changes.
            Type = sc.GetSourceType();
        }

        public string Name => _sc.AccessPoint;
        public VmdaSourceType Type { get; }
    }
}
