/*
 * Base for collectors that keep struct objects keyed by an integer id. Load clears the store only
 * on a key frame, then passes every frame object to the subclass Deserializer, so later frames
 * add, replace or remove entries on top of the last key frame.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.Collections
{
    public abstract class AppDataCollector<T> : IAppDataCollector<T>, IDataCollector where T : struct
    {
        protected readonly IDictionary<int, T> Data = new Dictionary<int, T>();

        public IEnumerable<T> Objects
        {
            get { return Data.Values; }
        }

        public virtual void Load(IAppDataReader reader)
        {
            if (reader.FrameType == AppDataFrameType.KeyFrame)
                Data.Clear();

            reader.FrameObjects.ForEach(Deserializer);
        }

        protected abstract void Deserializer(AppDataObject obj);
    }
}
