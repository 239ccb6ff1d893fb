/*
 * Holds a configuration critical section from the root for the life of a using block and suspends
 * idle tracking meanwhile. Dispose releases the section, resumes idle tracking and then resets it.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.Framework.UI.Contracts
{
    public class CriticalSectionWrapper : IDisposable
    {
        private IDisposable _criticalSection;

        public CriticalSectionWrapper(IRoot root)
        {
            _criticalSection = root.CreateConfigCriticalSection();
            ServiceLocator.GetInstance<IGlobalEvents>().SuspendIdleTracking(true); // slowly flushing 'configuration' queue so i need to prevent (long-time) operation from interruption with screensaver.
        }

        public void Dispose()
        {
            _criticalSection.Dispose();
            ServiceLocator.GetInstance<IGlobalEvents>().SuspendIdleTracking(false);
            // The reset runs after tracking is resumed, so idle time counts from the end of the
            // critical section.
            ServiceLocator.GetInstance<IGlobalEvents>().ResetIdleTracking();
        }
    }
}
