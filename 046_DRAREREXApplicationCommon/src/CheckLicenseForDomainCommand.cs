/*
 * Checks the license status of one domain and reports the error strings it collects through the
 * Executed event. Execute runs the check on the calling thread, filling a new list through
 * LicenseChecker. It then passes onExecuted and that list to AsyncMarshalToUIThreadIfRequired on
 * the ISynchronizeInvoke taken from the service locator. ExecuteAsync only calls Execute and
 * returns an already completed task.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.Application.Common
{
    public class CheckLicenseForDomainCommand : ICommand
    {
        #region Fields

        private readonly IDomain _domain;

        #endregion Fields

        #region Properties

        #region Events

        /// <summary>
        /// Receives the list filled by LicenseChecker; the list is delivered even when the checker
        /// added nothing to it.
        /// </summary>
        public event DataEventHandler<IList<string>> Executed;

        #endregion Events

        #endregion Properties

        #region Constructors

        public CheckLicenseForDomainCommand(IDomain domain)
        {
            _domain = domain;
        }

        #endregion Constructors

        #region Methods

        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            // A new list on each call, so every Executed notification carries its own list.
            List<string> licenseErrors = new List<string>();

            LicenseChecker.CheckLicenseStatusForDomain(_domain, licenseErrors);

            ISynchronizeInvoke syncInvoke = ServiceLocator.GetInstanceOrDefault<ISynchronizeInvoke>();
            syncInvoke.AsyncMarshalToUIThreadIfRequired(onExecuted, licenseErrors);
        }

        private void onExecuted(List<string> licenseErrors)
        {
            // With no subscribers the result is dropped.
            if (Executed != null)
                Executed(this, new DataEventArgs<IList<string>>(licenseErrors));
        }

        #endregion Methods
    }
}
