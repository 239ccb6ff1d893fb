/*
 * Generic factory base that keeps one service instance per object id in a dictionary, guarded by a
 * lock on the factory itself. CreateApplication rejects duplicate ids and casts the configuration
 * to ConfigType. That cast matches what LoadConfig produced, because ConfigurationType reports
 * typeof(ConfigType). DestroyApplication disposes and removes an instance when one is present.
 */
using System;
using System.Collections.Generic;

namespace garvito.ngp.Application
{
    public abstract class ServiceFactoryBase<ServiceImpl, ConfigType> : IApplicationFactory
    {
        private Dictionary<string, ServiceImpl> objects = new Dictionary<string, ServiceImpl>();
 
        protected ServiceFactoryBase()
        {
        }

        protected abstract ServiceImpl CreateInstance(IContainerNamed theAppContainer, string objectId,
                                                      ConfigType configuration);

        #region IApplicationFactory Members

        public bool CreateApplication(IContainerNamed theAppContainer, string objectId, object configuration)
        {
            lock (this)
            {
                // A duplicate id returns false before CreateInstance runs; if CreateInstance
                // throws, nothing is added.
                if (objects.ContainsKey(objectId))
                    return false;
                objects.Add(objectId, CreateInstance(theAppContainer, objectId, (ConfigType) configuration));
                return true;
            }
        }

        public void DestroyApplication(string objectId)
        {
            lock (this)
            {
                if (objects.ContainsKey(objectId))
                {
                    // Instances that don't implement IDisposable are only removed; unknown ids are
                    // ignored.
                    IDisposable o = objects[objectId] as IDisposable;
                    if (o != null)
                        o.Dispose();
                    objects.Remove(objectId);
                }
            }
        }

        public Type ConfigurationType
        {
            get { return typeof (ConfigType); }
        }

        #endregion
    }
}
