/*
 * Maps switch keys to external state-control services and sets the services' state from incoming
 * directives. The constructor pairs keys with service names by position and puts every service
 * into NEUTRAL. A SwitchDirective then sets ON or OFF for each listed key that is configured, and
 * a SwitchDirectiveRevoke sets NEUTRAL. Services are looked up in the container on every call, and
 * each failure is logged without stopping the rest.
 */
namespace NotificationManager {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using garvito.ngp.Application;
    using garvito.ngp.Common;
    using garvito.ru.Notification;
    using garvito.ru.NotificationService;
    using StateControl_package = garvito.ru.Notification.StateControl_package;
    using DateTime = System.DateTime;
    using TimeSpan = System.TimeSpan;

    public class Switch: BaseNotifier<SwitchDirective, SwitchDirectiveRevoke>
    {
        private string objectId;
        /// <summary>
        /// Maps each key to a service name. It is built once in the constructor and only read
        /// afterwards.
        /// </summary>
        Dictionary<string, string> key2svc = new Dictionary<string, string>();
        public Switch(IContainerNamed theAppContainer, string objectId, SwitchConfig configuration)
            : base(theAppContainer)
        {
            this.objectId = objectId;
            // SwitchKeys[i] pairs with SwitchServices[i], so the keys array needs at least as many
            // entries. A repeated key makes Add throw, which ends construction.
            for (var i = 0; i < configuration.SwitchServices.Length; ++ i)
            {
                key2svc.Add(configuration.SwitchKeys[i], configuration.SwitchServices[i]);
                try
                {
                    var svc = (garvito.ru.Notification.StateControl)theAppContainer.FindExternalObject(configuration.SwitchServices[i]);
                    // At start-up every switched service gets the same NEUTRAL directive that a
                    // revoke sends.
                    svc.SetState(objectId, StateControl_package.EPriority.USER, StateControl_package.EDirective.NEUTRAL);
                }
                catch(Exception ex)
                {
                    Utils.Log("RevokeDirective of {0} failed: {1}", configuration.SwitchServices[i], ex.ToString());
                }
            }
        }
        protected internal override void Notify(SwitchDirective theMessage)
        {
            // The lifetime end is the earlier of now plus MaxDirectiveAge seconds and the received
            // ExpirationTime. With an age of 60 and an expiration ten minutes away, it is now plus
            // 60 seconds.
            var cfgLifetimeEnd = DateTime.Now + TimeSpan.FromSeconds(theMessage.MaxDirectiveAge);
            var receivedLifetimeEnd = CommonNotification.DTConverter.Describe(theMessage.ExpirationTime);
            var lifetimeEnd = (cfgLifetimeEnd < receivedLifetimeEnd ? cfgLifetimeEnd : receivedLifetimeEnd);
            var validUntil = CommonNotification.DTConverter.Undescribe(lifetimeEnd).value;
            // Keys with no configured service are ignored. A failing service is logged, and the
            // loop moves on.
            foreach (string key in theMessage.SwitchKeys)
            {
                string svcName;
                if (key2svc.TryGetValue(key, out svcName))
                {
                    try
                    {
                        var svc = (garvito.ru.Notification.StateControl)theAppContainer.FindExternalObject(svcName);
                        svc.SetState(objectId, StateControl_package.EPriority.USER,
                            theMessage.IsAllowed ? StateControl_package.EDirective.ON
                            : StateControl_package.EDirective.OFF);
                    }
                    catch(Exception ex)
                    {
                        Utils.Log(ex);
                    }
                }
            }
        }
        /// <summary>
        /// Sets NEUTRAL whatever the current directive, with the same lookup and per-key error
        /// handling as the directive overload.
        /// </summary>
        protected internal override void Notify(SwitchDirectiveRevoke theMessage)
        {
            foreach (string key in theMessage.SwitchKeys)
            {
                string svcName;
                if (key2svc.TryGetValue(key, out svcName))
                {
                    try
                    {
                        var svc = (garvito.ru.Notification.StateControl)theAppContainer.FindExternalObject(svcName);
                        svc.SetState(objectId, StateControl_package.EPriority.USER, StateControl_package.EDirective.NEUTRAL);
                    }
                    catch (Exception ex)
                    {
                        Utils.Log(ex);
                    }
                }
            }
        }
    }

    /// <summary>
    /// These parallel arrays are read from the XML configuration root. Both default to empty, which
    /// configures no switches.
    /// </summary>
    [XmlRoot(ElementName="configuration")]
    public class SwitchConfig
    {
        public string[] SwitchKeys = new string[0];
        public string[] SwitchServices = new string[0];
    }

    /// <summary>
    /// Builds each Switch from its object id and SwitchConfig.
    /// </summary>
    [NgpApplication(ApplicationName = "SwitchNotifier")]
    public class SwitchFactory : ServiceFactoryBase<Switch, SwitchConfig>
    {
        override protected Switch CreateInstance(IContainerNamed theAppContainer, String objectId, SwitchConfig configuration)
        {
            return new Switch(theAppContainer, objectId, configuration);
        }
    }
}
