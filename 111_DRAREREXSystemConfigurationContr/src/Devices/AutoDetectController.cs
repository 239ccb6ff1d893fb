/*
 * Tracks autodetect runs started from the configuration UI and reports the end of each through
 * AutoDetectFinished. StartAutoDetect subscribes to the business object's finish event, records it
 * in a map from IAutodetect to its IConfigurableObject, and then starts it. A finish, cancel,
 * reset or start failure all go through processAutoDetectFinish, which removes the entry,
 * unsubscribes and raises the event. Device finish events are first marshalled through
 * ISynchronizeInvoke before the map is touched, and Stop drops every entry and subscription
 * without raising events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Framework.UI.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    class AutoDetectController : IAutoDetectController
    {
        /// <summary>
        /// An entry is added right after subscribing and removed together with unsubscribing, so
        /// the keys are the runs whose finish is still awaited.
        /// </summary>
        private IDictionary<IAutodetect, IConfigurableObject> _startedAutoDetectCollection;
        private readonly ISynchronizeInvoke _syncInvoke;

        public event DataEventHandler<IConfigurableObject> AutoDetectFinished;

        public AutoDetectController()
        {            
            _syncInvoke = ServiceLocator.GetInstance<ISynchronizeInvoke>();
            Guard.LogAndAssert(_syncInvoke != null, "[AutoDetectController] Can't get ISynchronizeInvoke instance");
            _startedAutoDetectCollection = new Dictionary<IAutodetect, IConfigurableObject>();
        }

        #region IAutoDetectController

        public void StartAutoDetect(IConfigurableObject objectToStartAutoDetect)
        {
            Log.Debug("[AutoDetectController]: Method StartAutoDetect started.");
            IAutodetect autoDetect = null;
            try
            {
                // A business object that is not IAutodetect yields null here; ContainsKey then
                // throws ArgumentNullException, and the catch below reports it.
                autoDetect = objectToStartAutoDetect.BusinessObject as IAutodetect;
                if(_startedAutoDetectCollection.ContainsKey(autoDetect) == false)
                {
                    // The handler is subscribed and the entry added before StartAutodetect, so a
                    // finish raised during that call already finds its entry.
                    autoDetect.AutodetectFinished += new EventHandler(autoDetect_AutodetectFinished);
                    _startedAutoDetectCollection.Add(autoDetect, objectToStartAutoDetect);
                    
                    autoDetect.StartAutodetect();
                    Log.Debug("[AutoDetectController]: Auto detect for bussines object '{0}' started.", objectToStartAutoDetect.BusinessObject.ToString());
                }
                else
                {
                    // A second start for the same device is only reported as a failure and changes
                    // nothing.
                    Guard.LogAndFail("[AutoDetectController]: Can't start autodetect twice.");
                }
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "[AutoDetectController]: Can't start autodetect.");
                // If StartAutodetect threw, this removes the entry, unsubscribes and still raises
                // AutoDetectFinished, so listeners are not left waiting; with a null autoDetect it
                // only logs.
                processAutoDetectFinish(autoDetect);
            }

            Log.Debug("[AutoDetectController]: Method StartAutoDetect finished.");
        }

        #region IService members

        public void Start()
        {
            Guard.LogAndAssert(_startedAutoDetectCollection.Count == 0, "[AutoDetectController]: Controller was not stopped correctly");
            _startedAutoDetectCollection.Clear();
        }

        public void Stop()
        {
            // No AutoDetectFinished is raised for the runs dropped here, and later finishes from
            // these devices no longer reach this controller.
            foreach (var device in _startedAutoDetectCollection.Keys)
            {
                device.AutodetectFinished -= autoDetect_AutodetectFinished;
            }

            _startedAutoDetectCollection.Clear();
        }

        #endregion IService members

        public void ResetAutoDetect(IConfigurableObject configObject)
        {
            var autoDetect = configObject.BusinessObject as IAutodetect;
            if (autoDetect != null)
            {
                autoDetect.Reset();
            }

            // A running detect is ended through processAutoDetectFinish, which removes its entry
            // before reporting; an idle one is reported directly.
            if (IsAutoDetectStarted(configObject))
            {
                processAutoDetectFinish(autoDetect);
            }
            else
            {
                onAutoDetectFinished(configObject);
            }            
        }

        public void CancelAutoDetect(IConfigurableObject configObject)
        {
            IAutodetect autoDetectToCancel = tryGetStartedAutoDetect(configObject);
            if(autoDetectToCancel == null)
            {
                // Cancelling an object with no running detect is only logged, and no event is
                // raised.
                Guard.LogAndFail("[AutoDetectController]: Can't cancel not started auto detect");
                return;
            }

            processAutoDetectFinish(autoDetectToCancel);
        }

        #endregion IAutoDetectController

        #region IAutoDetectController Members

        public bool IsAutoDetectStarted(IConfigurableObject configObject)
        {
            return tryGetStartedAutoDetect(configObject) != null;
        }

        #endregion IAutoDetectController Members

        #region Common methods

        private IAutodetect tryGetStartedAutoDetect(IConfigurableObject configObject)
        {
            // FirstOrDefault on a missing value returns the default pair, whose Key is null;
            // values are compared by reference.
            return _startedAutoDetectCollection.FirstOrDefault(pair => pair.Value == configObject).Key;
        }
        #endregion Common methods

        #region Event handling

        private void autoDetect_AutodetectFinished(object sender, EventArgs e)
        {
            // Off the UI thread this queues the same handler onto the UI thread and returns true;
            // the re-entered call gets false and falls through, so the map is changed only there.
            if((_syncInvoke.AsyncMarshalToUIThreadIfRequired<object,EventArgs>(autoDetect_AutodetectFinished, sender, e)))
            {
                return;
            }

            processAutoDetectFinish(sender as IAutodetect);
        }

        private void processAutoDetectFinish(IAutodetect autoDetect)
        {            
            Log.Debug("[AutoDetectController]: Auto detect finished.");
            if (autoDetect != null)
            {
                // A finish for an autodetect no longer in the collection is ignored.
                IConfigurableObject finishedAutoDetectObj;
                if (!_startedAutoDetectCollection.TryGetValue(autoDetect, out finishedAutoDetectObj))
                {
                    return;
                }
                // Removal and unsubscription come before the event, so listeners already see
                // IsAutoDetectStarted as false and can start a new detect for the same object.
                _startedAutoDetectCollection.Remove(autoDetect);
                autoDetect.AutodetectFinished -= autoDetect_AutodetectFinished;
                onAutoDetectFinished(finishedAutoDetectObj);
            }
            else
            {
                Guard.LogAndFail("[AutoDetectController]: Can't process auto detect finishing, because of lack of IAutodetect object.");
            }
        }

        private void onAutoDetectFinished(IConfigurableObject finishedAutoDetectObject)
        {
            // The delegate is copied first so an unsubscribe between the null check and the call
            // cannot lead to a null invocation.
            DataEventHandler<IConfigurableObject> handler = AutoDetectFinished;
            if (handler != null)
            {
                handler(this, new DataEventArgs<IConfigurableObject>(finishedAutoDetectObject));
            }
        }

        #endregion Event handling
    }
}
