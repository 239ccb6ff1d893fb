/*
 * A wizard state that builds the license restrictions for each host, creates an activation request
 * from them and decides how the request leaves the tool. SetParameters loads the configured
 * restrictions from the business layer. When system information is given, it spreads each module
 * type's system total across the hosts, then hands the restrictions to the page. GetNextStateAsync
 * keeps the restrictions not marked NotConfigured and adjusts module counts for one system type.
 * It then generates and saves the request. It activates online when there is a serial number, a
 * network connection and permission; otherwise it moves to a save-request state. Any exception is
 * logged and the wizard stays here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.License;
using DRAREREX.Application.LicenseTool.BusinessLayer;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Application.LicenseTool.Services;
using DRAREREX.Application.LicenseTool.Services.Client;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;

namespace DRAREREX.Application.LicenseTool.States
{
    internal class LicenseRestrictionsState : AbstractState<LicenseRestrictionsPage>
    {
        private readonly ILicenseBusinessLayerProvider _businessLayerFacade;

        private string _serialNumber;
        private bool _allowOnlineActivation;
        private SystemInformation _systemInfo;

        public LicenseRestrictionsState(LicenseRestrictionsPage page,
           IState previousState,
           ILicenseBusinessLayerProvider businessLayerFacade,
           StatesFactory statesFactory,
           string serialNumber,
           SystemInformation systemInfo,
           bool allowOnlineActivation)
            : base(page, previousState, statesFactory)
        {
            _businessLayerFacade = Guard.ArgumentNotNull(businessLayerFacade, "businessLayerFacade");

            Description = StringResources.LicenseTool_LicenseRestrictions_Description;

            // The constructor fills the page at once; SetParameters can be called again later to
            // reload with new values.
            SetParameters(serialNumber, systemInfo, allowOnlineActivation);
        }

        public void SetParameters(string serialNumber, SystemInformation systemInfo = null, bool allowOnlineActivation = true)
        {
            _serialNumber = serialNumber;
            _systemInfo = systemInfo;
            _allowOnlineActivation = allowOnlineActivation;
            // The fields must be set first, because getRestrictions reads _systemInfo.
            TypedPage.Restrictions = getRestrictions();

            SetNextStateAvailability(true);
        }

        public override async ValueTask<IState> GetNextStateAsync()
        {
            try
            {
                // This query is lazy: the filtering, and the changes CorrectModuleCount makes,
                // happen only when GetActivationRequest walks the sequence.
                var enableRestriction = TypedPage.Restrictions.Where(r => r.State != HostRestrictionState.NotConfigured);

                enableRestriction = CorrectModuleCount(enableRestriction);

                var activationRequestForSpecificRestrictions = await DoAsync(() => _businessLayerFacade.GetActivationRequest(enableRestriction, _serialNumber), StringResources.LicenseTool_AsyncOperations_ActivationRequestGenerating);

                // An empty request becomes a failed-activation result, and no file is written.
                if (string.IsNullOrEmpty(activationRequestForSpecificRestrictions))
                {
                    return StatesFactory.GetOperationResultState(StringResources.LicenseTool_OperationResult_ActivationFailed, StringResources.LicenseTool_OperationResult_EmptyRequestErrorDescription);
                }

                var fileName = ActivationHelper.SaveActivationRequest(activationRequestForSpecificRestrictions);

                // An empty file name from the save step gives the same failure result.
                if (string.IsNullOrEmpty(fileName))
                {
                    return StatesFactory.GetOperationResultState(StringResources.LicenseTool_OperationResult_ActivationFailed, StringResources.LicenseTool_OperationResult_EmptyRequestErrorDescription);
                }

                if (!string.IsNullOrEmpty(_serialNumber))
                {
                    // Online activation needs both a network connection and permission; if either
                    // is missing, the saved file is offered to the user instead.
                    if (NetworkHelper.IsNetConnected() && _allowOnlineActivation)
                    {
                        var activationHelper = new ActivationHelper(this, _businessLayerFacade, StatesFactory);
                        return
                            await DoAsync(
                                () =>
                                    activationHelper.ProcessOnlineActivation(TypedPage, _serialNumber,
                                        false, activationRequestForSpecificRestrictions),
                                StringResources.LicenseTool_AsyncOperations_ActivationInProgress);
                    }

                    return StatesFactory.GetActivationRequestSaveState(this, fileName,
                                    StringResources.LicenseTool_ActivationRequestSavePage_BottomDescriptionFormat(
                                        "http://support.zoobla.example", FileSystemConsts.LICENSE_FULL_FILE_NAME));
                }

                // Without a serial number, the save state uses the description variant that
                // mentions no key.
                return StatesFactory.GetActivationRequestSaveState(this, fileName,
                  StringResources.LicenseTool_ActivationRequestSavePage_BottomDescriptionNoKeyFormat(
                    "Zoobla"));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error occurred when trying to switch to the next state.");
                return this;
            }
        }

        public static IEnumerable<IDomainRestriction> CorrectModuleCount(IEnumerable<IDomainRestriction> enableRestriction)
        {
            foreach (var domainRestriction in enableRestriction)
            {
                // For system type 10, the face, LPR and tag-track counts are all set to
                // MomentQuestCount on the same objects; for example, a MomentQuestCount of 4 makes
                // all three 4.
                if (ChooseLicenseUtilityModeState.SystemType == 10)
                {
                    domainRestriction.FaceCount = domainRestriction.LPRCount = domainRestriction.TagTrackCount = domainRestriction.MomentQuestCount;
                }

                yield return domainRestriction;
            }
        }

        /// <summary>
        /// Re-distributes the number of cameras equally between all hosts
        /// </summary>
        public static IDomainRestriction[] GetRestrictionsBySystemInfo(SystemInformation systemInfo, IDomainRestriction[] configuredRestrictions)
        {
            // Returning early when the array is empty also keeps setPreferredModuleCount from
            // dividing by zero.
            if (systemInfo == null || configuredRestrictions.Length == 0)
            {
                return configuredRestrictions;
            }

            // System type "13" limits the spread to five module types; any other type uses every
            // type in DomainRestriction.ModuleTypes.
            var moduleTypes = selectRequiredModuleTypes(systemInfo.SystemType.Id, DomainRestriction.ModuleTypes);

            foreach (var moduleType in moduleTypes)
            {
                // A module type that is missing from the system information or has counts that
                // cannot be parsed leaves the hosts' counts as configured.
                if (tryGetCommonModuleCount(systemInfo, moduleType, out var total))
                {
                    setPreferredModuleCount(configuredRestrictions, moduleType, total);
                }
            }
            // The same array is returned; its objects have been changed in place.
            return configuredRestrictions;
        }

        private IDomainRestriction[] getRestrictions()
        {
            var configuredRestrictions = _businessLayerFacade.GetDomainRestrictionsByDomainRestrictions().ToArray();

            return GetRestrictionsBySystemInfo(_systemInfo, configuredRestrictions);
        }

        /// <summary>
        /// Spreads one module type's system total across the hosts. The hosts are sorted by
        /// configured count. Each host gets a Spring built from its configured count, a preferred
        /// count and the total. The springs are chained into running sums, the last sum is set to
        /// the total, and each spring's resulting value is written back to its host.
        /// </summary>
        private static void setPreferredModuleCount(IDomainRestriction[] restrictions, LicensedFeatureType moduleType, int total)
        {
            // Integer division; for example, a total of 10 over 3 hosts gives an average of 3.
            var average = total / restrictions.Length;

            var prev = Spring.Constant(0);
            // sum stays null until the Select below is run by ToArray, which happens before
            // sum.SetValue; the array is never empty here, so sum is always set.
            Spring sum = null;

            // A host without this module type counts as 0, so such hosts come first in the order.
            var ordered = restrictions.OrderBy(restriction => { restriction.ModuleCount.TryGetValue(moduleType, out int count); return count; }).ToArray();

            var springs = ordered.Select(domainRestriction =>
            {
                domainRestriction.ModuleCount.TryGetValue(moduleType, out int configured);

                DRAREREX.Framework.BaseUtils.Logging.Log.Debug("[LicenseRestrictionsState] host '{0}': module of type '{1}' configured count = {2}",
                  domainRestriction.DomainName, moduleType.ToString(), configured);

                // A configured count above the total is kept. Otherwise the average is fitted
                // between the configured count and the total; for example, an average of 3 with 5
                // configured and a total of 10 is fitted into 5..10.
                var preferred = configured > total ? configured : MathHelper.FitToInterval(average, configured, total); // the average can be less than configured count

                var spring = Spring.Constant(configured, preferred, total);

                sum = Spring.Sum(spring, prev);

                prev = sum;

                return spring;
            }).ToArray();

            sum.SetValue(total);

            var preferedValues = springs.Select(spring => spring.GetValue()).ToArray();

            for (int i = 0; i < ordered.Length; i++)
            {
                var domainRestriction = ordered[i];
                var preferred = preferedValues[i];

                DRAREREX.Framework.BaseUtils.Logging.Log.Debug("[LicenseRestrictionsState] host '{0}': module of type '{1}' preffered count = {2}",
                  domainRestriction.DomainName, moduleType.ToString(), preferred);

                // ordered holds the same objects as the input array, so each host is updated in
                // place while the array keeps its original order.
                domainRestriction.ModuleCount[moduleType] = preferred;
            }
        }

        private static bool tryGetCommonModuleCount(SystemInformation systemInfo, LicensedFeatureType moduleType, out int total)
        {
            total = 0;

            // A module is matched by comparing its Type string with the enum name.
            var module = systemInfo.CommonModules.FirstOrDefault(m => m.Type == moduleType.ToString());

            if (module == null)
            {
                DRAREREX.Framework.BaseUtils.Logging.Log.Debug("[LicenseRestrictionsState] module of type '{0}' is not defined in the system {1}",
                  moduleType.ToString(), systemInfo.SystemType.Id);
                return false;
            }

            // If ActivatedQuantity cannot be parsed, NonActivatedQuantity is not parsed at all,
            // and the type is skipped.
            if (!int.TryParse(module.ActivatedQuantity, out var active) ||
              !int.TryParse(module.NonActivatedQuantity, out var nonActive))
            {
                DRAREREX.Framework.BaseUtils.Logging.Log.Error("Cannot parse system information.");
                return false;
            }

            // For example, 6 activated and 4 not activated give a total of 10.
            total = active + nonActive;

            DRAREREX.Framework.BaseUtils.Logging.Log.Debug("[LicenseRestrictionsState] module of type '{0}' total count = {1}", moduleType.ToString(), total);

            return true;
        }

        private static IEnumerable<LicensedFeatureType> selectRequiredModuleTypes(string systemTypeId,
            IEnumerable<LicensedFeatureType> moduleTypes)
        {
            // The system type id is compared as text, so only the exact string "13" matches.
            if (systemTypeId == 13.ToString())
            {
                return new[]
                {
                    LicensedFeatureType.Camera,
                    LicensedFeatureType.LPREnhanced,
                    LicensedFeatureType.ALR,
                    LicensedFeatureType.TrackingDistanceMap,
                    LicensedFeatureType.MLD
                };
            }

            return moduleTypes;
        }
    }
}
