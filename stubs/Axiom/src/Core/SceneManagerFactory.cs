// Stand-in for Axiom.Core.SceneManagerFactory, SceneManagerMetaData and SceneType of the Axiom 3D engine: a factory
// that describes and makes the scene managers of one type. Plain: no rendering here.
using System;

namespace Axiom.Core
{
    [Flags]
    public enum SceneType
    {
        Generic = 1,
        ExteriorClose = 2,
        ExteriorFar = 4,
        ExteriorRealFar = 8,
        Interior = 16
    }

    public class SceneManagerMetaData
    {
        public string typeName;
        public string description;
        public SceneType sceneTypeMask;
        public bool worldGeometrySupported;
    }

    public abstract class SceneManagerFactory
    {
        protected SceneManagerMetaData metaData = new SceneManagerMetaData();

        protected SceneManagerFactory()
        {
            InitMetaData();
        }

        public SceneManagerMetaData MetaData => metaData;

        protected abstract void InitMetaData();

        public abstract SceneManager CreateInstance(string name);

        public abstract void DestroyInstance(SceneManager instance);
    }
}
