/*
 * Configures an already created situation detector so that it writes VMDA data. It adds the
 * detector's source to the first VMDA database on the camera's host and switches on the detector's
 * "ShouldWriteVmdaData" setting. The command runs without a transaction and reports only through
 * Completed and Error, neither of which carries a message.
 */
using System.Threading.Tasks;
using System.Threading;
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using garvito.ngp.BusinessLayer;
using DRAREREX.System.Common;
using DRAREREX.BusinessLayer.Contracts;
using System.Collections.ObjectModel;
using Drarerex.Ngp.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts.Journals;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
    public class SituationDetectorSetupCommand : ICommandWithResultNotification
    {
        private IDetector2 _detector;

        public SituationDetectorSetupCommand(IDetector2 detector)
        {
            _detector = detector.ArgumentNotNull("detector");
        }

        public bool EnableTransaction { get { return false; } }

        public event EventHandler Completed;
        public event EventHandler Error;

        public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

        public void Execute()
        {
            var parameters = _detector.GetSettings();

            // Without settings the method returns normally and nothing changes.
            if (parameters == null)
            {
                return; 
            }

            var camera = _detector.Camera;
            var vmdaDatabase = camera.Host.VmdaDatabases.FirstOrDefault();
            // With no VMDA database on the host, the source step is skipped and only the detector
            // flag is set.
            if (vmdaDatabase != null)
            {
                var vmdaDatabaseSettings = vmdaDatabase.GetSettings();
                try
                {
                    var source = camera.GetSourceFor(_detector);
                    vmdaDatabaseSettings.GetPropertyValue<ObservableCollection<string>>("Sources").Add(source.Name);
                    vmdaDatabaseSettings.Save();
                }
                catch (LicenseRestrictionException)
                {
                    // A licence refusal while adding the source or saving ends the method before
                    // the detector flag is set, and it returns normally instead of raising an
                    // error.
                    return;
                }
            }

            var isLocalDetectorSettingProperty = parameters.GetPropertyByName("ShouldWriteVmdaData");
            // Set and saved last, only after the source was added or when no database exists.
            parameters.PropertiesValue[isLocalDetectorSettingProperty].Value = true;
            parameters.Save();
        }

        private DRAREREX.BusinessLayer.Contracts.Journals.AuditEventFactory.Setting getAuditSetting()
        {
            return new DRAREREX.BusinessLayer.Contracts.Journals.AuditEventFactory.Setting(string.Empty,
                                                                          string.Empty,
                                                                          string.Empty
                                                                          );
        }

        public void OnComplete()
        {
            Completed.Call(this);
        }

        public void OnError(string errorMessage = null)
        {
            Error.Call(this);
        }

        public void OnFatalError(string errorMessage)
        {
            // A fatal error is reported the same way as an ordinary one, without its message.
            OnError();
        }
    }
}
