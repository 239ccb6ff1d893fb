/*
 * Builds command-line argument strings for license documents and hands them, with optional input
 * text, to Ls_tool.Action, returning its output. Creation methods combine a create command, domain
 * or node options, a "keys+=" attribute segment and caller-supplied restrictions. Apply methods
 * send per-host "hosts.NAME.restr+=" assignments with the existing document as input. Product type
 * and version attributes depend on ChooseLicenseUtilityModeState.SystemType, read at each call.
 * Every public builder wraps any failure in an ApplicationException that keeps the original as
 * inner exception.
 */
using System.Linq;
using System.Text;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Impl;
using DRAREREX.Application.LicenseTool.States;
using System;

namespace DRAREREX.Application.LicenseTool.BusinessLayer
{
    public static class LSToolFacade
    {
        private const string CreateDocumentCommand = " --create ";
        private const string addDomainCommand = "--add-domain ";
        private const string addNgpCommand = " --add-ngp ";
        private const string sponsorHostCommand = " --sponsor-node ";
        private const string HostNameSeparator = ",";
        private const string ProductIdAttributeName = "ProductId";
        private const string GeneratorIdAttributeName = "generatorId";
        private const int GeneratorId = 1;
        private const string ProductVersionAttributeName = "NGPVersion";
        private const string ProductVersion = "4.1.0";
        private const string GoodsSystemTypeAttributeName = "goodsSystemType";
        private const string CreateKeysQuery = "keys+=";
        private const string KeyValueSeparator = "=";
        private const string KeySeparator = ",";

        public static bool TryGetNumberOfFromHostRestrictionString(LicensedFeatureType param, System.Collections.Generic.IDictionary<LicensedFeatureType, uint> hostRestrictions, out uint cameraCount)
        {
            // Plain dictionary lookup; when the key is absent the method returns false and the out
            // value is 0.
            return hostRestrictions.TryGetValue(param, out cameraCount);
        }

        public static string CreateLicenseDocumentForAllDomainHosts(string addresses, string restrictions, string productId)
        {
            try {
                // With a product id this starts " keys+=ProductId=P1". Without one it starts as a
                // single space, and the next attributes open their own "keys+=" segment.
                var productIdQueryAddition = string.IsNullOrEmpty(productId) ? " " : addAttribute("", ProductIdAttributeName, productId);
                productIdQueryAddition = addProductType(productIdQueryAddition);
                productIdQueryAddition = addProductVersion(productIdQueryAddition);

                // Example for a non-converter-box system type X: " --create --add-domain " +
                // addresses + " keys+=ProductId=P1,goodsSystemType=X,NGPVersion=4.1.0" + " " +
                // restrictions.
                var commandLineArgs = CreateDocumentCommand + addDomainCommand + addresses + productIdQueryAddition + " " + restrictions;
                return launchLsToolAndGetOutput(commandLineArgs, null);
            }
            catch(Exception exc) {
                throw new System.ApplicationException("[LSToolFacade]: Error occurred while creating a license document.", exc);
            }
        }

        public static string CreateLicenseDocumentForSpecificDomain(string[] hostNames, string addresses, string restrictions, string productId)
        {
            try {
                // An empty host list returns an empty string without calling the tool; a null list
                // throws and is wrapped by the catch below.
                if (hostNames.Length == 0)
                    return string.Empty;

                var commandLineArgs = new StringBuilder();
                commandLineArgs.Append(CreateDocumentCommand);

                // This segment uses "keys=", not "keys+=". addAttribute therefore does not find
                // "keys+=" and opens a second segment, e.g. " keys=ProductId=P1
                // keys+=generatorId=1,goodsSystemType=X,NGPVersion=4.1.0".
                var productIdQueryAddition = string.IsNullOrEmpty(productId) ?
                    string.Empty :
                    string.Format(" keys={0}={1} ", ProductIdAttributeName, productId);

                productIdQueryAddition = addAttribute(productIdQueryAddition, GeneratorIdAttributeName, GeneratorId.ToString());
                productIdQueryAddition = addProductType(productIdQueryAddition);
                productIdQueryAddition = addProductVersion(productIdQueryAddition);

                commandLineArgs.Append(" ");
                commandLineArgs.Append(productIdQueryAddition);

                // Host names are joined with commas, e.g. {"h1","h2"} becomes "h1,h2".
                var hostNamesString = getSeparatedHostList(hostNames);
                commandLineArgs.Append(addNgpCommand);
                commandLineArgs.Append(hostNamesString);

                commandLineArgs.Append(sponsorHostCommand);
                commandLineArgs.Append(addresses);
                commandLineArgs.Append(" " + restrictions);

                return launchLsToolAndGetOutput(commandLineArgs.ToString(), null);
            }
            catch (Exception exc){
                throw new System.ApplicationException("[LSToolFacade]: Error occurred while creating a license document for specific hosts.", exc);
            }
        }

        public static string ApplyCameraCountRestrictionsToLicenseDocument(
            string oldLicenseDocument,
            System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<IHost, int>> cameraCountRestrictions)
        {
            try {
                // The StringBuilder seed collects one " hosts.NAME.restr+=CameraCount=N" per pair,
                // with the enum written by name. The result selector then calls the tool once with
                // the old document as input. An empty sequence still calls it, with empty
                // arguments.
                var commandLineArgs = cameraCountRestrictions.Aggregate(new StringBuilder(), (sb, pair) =>
                sb.Append(string.Format(" hosts.{0}.restr+={1}={2}", pair.Key.Name, LicensedFeatureType.CameraCount, pair.Value)),
                   sb => launchLsToolAndGetOutput(sb.ToString(), oldLicenseDocument));
                // Despite its name, this variable holds the tool output, not the arguments.
                return commandLineArgs;
            }
            catch (Exception exc) {
                throw new System.ApplicationException("[LSToolFacade]: Error occurred while applying camera count restrictions to license document.", exc);
            }
        }

        public static string ApplyMomentQuestRestrictionsToLicenseDocument(
         string oldLicenseDocument,
         System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<IHost, MomentQuestAvailability>> momentQuestRestrictions)
        {
            try {
                // Only Allowed and ForceAllowed hosts are written, each with value 1. NotAllowed
                // hosts add nothing, so their existing document entries are not touched by this
                // call.
                var commandLineArgs = momentQuestRestrictions.Where(pair => (pair.Value == MomentQuestAvailability.Allowed || pair.Value == MomentQuestAvailability.ForceAllowed))
            .Aggregate(new StringBuilder(), (sb, pair) =>
            sb.Append(string.Format(" hosts.{0}.restr+={1}={2}", pair.Key.Name, LicensedFeatureType.MomentQuest, 1)),
                sb => launchLsToolAndGetOutput(sb.ToString(), oldLicenseDocument));
                return commandLineArgs;
            }
            catch (Exception exc) {
                throw new System.ApplicationException("[LSToolFacade]: Error occurred while applying moment quest restrictions to license document.", exc);
            }
        }

        public static string ApplyArchiveSizeRestrictionToLicenseDocument(
          string oldLicenseDocument,
          string hostName,
          int countOfGigabytes)
        {
            try {
                var commandLineArgs = new StringBuilder();
                // The extra leading space plus the format's own leading space gives two spaces
                // before the single host assignment.
                commandLineArgs.Append(" ");
                commandLineArgs.Append(string.Format(" hosts.{0}.restr+={1}={2}", hostName, LicensedFeatureType.ArchiveVolumeSize, countOfGigabytes));
                return launchLsToolAndGetOutput(commandLineArgs.ToString(), oldLicenseDocument);
            }
            catch (Exception exc) {
                throw new System.ApplicationException("[LSToolFacade]: Error occurred while applying archive size restrictions to license document.", exc);
            }
        }

        private static string launchLsToolAndGetOutput(string commandLineArgs, string consoleInputText)
        {
            // The log line includes the full input text, which for apply calls is the whole old
            // license document.
            Log.Info("[LSToolFacade]: LS-tool is starting with args: " + commandLineArgs + ", input text: " + consoleInputText);
            return Ls_tool.Action(commandLineArgs, consoleInputText);
        }

        private static string getSeparatedHostList(string[] hostNames)
        {
            return string.Join(HostNameSeparator, hostNames);
        }

        private static string addProductVersion(string queryAddition)
        {
            // Both product attributes are skipped for LAN_ConverterBox. Callers add the type
            // before the version, which fixes their order in the segment.
            if (ChooseLicenseUtilityModeState.SystemType != SystemTypeEnum.LAN_ConverterBox) //if license tool used not for CB then add attribute with server version
            {
                queryAddition = addAttribute(queryAddition, ProductVersionAttributeName, ProductVersion);
            }
            return queryAddition;
        }

        private static string addProductType(string queryAddition)
        {
            if (ChooseLicenseUtilityModeState.SystemType != SystemTypeEnum.LAN_ConverterBox)
            {
                queryAddition = addAttribute(queryAddition, GoodsSystemTypeAttributeName, ChooseLicenseUtilityModeState.SystemType.ToString());
            }
            return queryAddition;
        }

        private static string addAttribute(string queryAddition, string attributeName, string attributeValue)
        {
            // The first attribute opens " keys+=NAME=VALUE". Later ones are appended as
            // ",NAME=VALUE", because "keys+=" is searched for anywhere in the text.
            if (!queryAddition.Contains(CreateKeysQuery))
            {
                queryAddition += " " + CreateKeysQuery + attributeName + KeyValueSeparator + attributeValue;
            }
            else
            {
                queryAddition += KeySeparator + attributeName + KeyValueSeparator + attributeValue;
            }
            return queryAddition;
        }
    }
}
