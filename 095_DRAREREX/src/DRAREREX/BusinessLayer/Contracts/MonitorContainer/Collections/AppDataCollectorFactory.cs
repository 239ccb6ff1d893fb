/*
 * Builds the concrete reader and collectors behind their interfaces, so callers depend only on
 * IAppDataReader, IAppDataCollector and ISimpleDataCollector. Each call returns a new instance,
 * and nothing is cached or shared between calls.
 */
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.Framework.Utility;


namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.Collections
{
    public static class AppDataCollectorFactory
    {
        public static IAppDataReader CreateDeserializer()
        {
            return new AppDataReader();
        }

        public static IAppDataCollector<VmdaObject> CreateVmdaCollector()
        {
            return new VmdaCollector();
        }

        public static IAppDataCollector<HumanBoneObject> CreateHumanBoneCollector()
        {
            return new HumanBoneCollector();
        }

        public static IAppDataCollector<MaskObject> CreateMaskCollector()
        {
            return new MaskCollector();
        }

        public static ISimpleDataCollector<TextObject> CreateTextCollector()
        {
            return new TextCollector();
        }
    }
}
