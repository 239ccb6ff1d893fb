/*
 * Registers the plugin under the area name "PeopleCounter", names PeopleCounterPluginImpl as its
 * type, and after the base registration adds that type and HomeController to the Unity container.
 */
using System;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.PeopleCounterPlugin.Controllers;
using Unity;
using Unity.Injection;
using PerpetuumSoft.Reporting;

namespace DRAREREX.Reporting.PeopleCounterPlugin {

    [Obsolete]
    public class PeopleCounterAreaRegistration : PluginRegistration {

        internal const string NAME = "PeopleCounter";

        public override string AreaName {

            get { return NAME; }
        }

        protected override Type PluginType {
            get { return typeof (PeopleCounterPluginImpl); }
        }

        protected override void RegisterPlugin(PluginRegistrationContext context) {

            base.RegisterPlugin(context);

            // An empty InjectionConstructor tells Unity to build each of these types with its
            // parameterless constructor.
            context.UnityContainer.RegisterType<PeopleCounterPluginImpl>(
                new InjectionConstructor()
                );

            context.UnityContainer.RegisterType<HomeController>(
                new InjectionConstructor()
                );
        }
    }
}
