/*
 * Turns error keys returned by the sale service into typed, localized exceptions for the license
 * tool. A fixed, ordered list pairs each known key with a static factory. GetException finds the
 * first key equal to the given text, ignoring case under the invariant culture, and runs that
 * key's factory, so every call yields a fresh exception object. Text that matches no key,
 * including null, falls back to a GeneralOnlineActivationException that keeps the raw text. Each
 * factory pairs a fixed English message with a localized string from StringResources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Application.LicenseTool.BusinessLayer.ServiceExceptions
{
    /// <summary>
    /// The only state the class holds is the read-only lookup list, so one instance can serve
    /// repeated lookups.
    /// </summary>
    public class SaleServiceExceptionBuilder : ISaleServiceExceptionBuilder
    {
        /// <summary>
        /// Order matters only if two keys ever compare equal ignoring case, because the lookup
        /// takes the first match; the keys here are all distinct. Because this is a list of pairs
        /// rather than a dictionary, a lookup scans the 14 entries in order.
        /// </summary>
        private readonly List<KeyValuePair<string, Func<Exception>>> _exceptions =
             new List<KeyValuePair<string, Func<Exception>>>
                 {
                     new KeyValuePair<string, Func<Exception>>(
                         "computer.from.request.contains.less.module.quantity.than.expected",
                         createNotEnoughModuleQuantityException),
                     new KeyValuePair<string, Func<Exception>>(
                         "request.key.has.more.computers",
                         createRequestKeyHasMoreComputersException),
                     new KeyValuePair<string, Func<Exception>>(
                         "computer.from.request.not.found.in.configuration",
                         createComputerFromRequestNotFoundInConfigurationException),
                     new KeyValuePair<string, Func<Exception>>(
                         "request.file.has.module.which.not.in.order",
                         createRequestFileHasModuleWhichNotInOrderException),
                     new KeyValuePair<string, Func<Exception>>(
                         "request.file.has.more.modules.then.in.order",
                         createRequestFileHasMoreModulesThanInOrderException),
                     new KeyValuePair<string, Func<Exception>>(
                         "configuriation.not.found.by.serial.number",
                         createConfiguriationNotFoundBySerialNumberException),
                     new KeyValuePair<string, Func<Exception>>(
                         "serial.number.is.empty", createSerialNumberIsEmptyException),
                     new KeyValuePair<string, Func<Exception>>(
                         "serial.number.not.found", createSerialNumberNotFoundException),
                     new KeyValuePair<string, Func<Exception>>(
                         "serial.number.is.in.history", createSerialNumberIsNotInHistoryException),
                     new KeyValuePair<string, Func<Exception>>(
                         "serial.number.is.expired", createSerialNumberIsExpiredException),
                     new KeyValuePair<string, Func<Exception>>(
                         "serial.number.is.not.active.yet", createSerialNumberIsNotActiveYetException),
                     new KeyValuePair<string, Func<Exception>>(
                         "ngp.error.exceeded.module.quantity.in.configuration", createExceededModuleQuantityInConfigurationException),
                     new KeyValuePair<string, Func<Exception>>(
                         "error.computer.not.found.by.hid", createComputerNotFoundByHIDException),
                     new KeyValuePair<string, Func<Exception>>(
                         "not.unique.computers.in.file.request", createNotUniqueComputersInRequest)
                 };

        /// <summary>
        /// Example: "Serial.Number.Is.Expired" matches "serial.number.is.expired" and returns a
        /// SerialNumberException with the message "Serial number is expired.". The text "timeout"
        /// matches nothing and returns a GeneralOnlineActivationException whose message is
        /// "timeout". The exception is returned, not thrown, so the caller decides whether to throw
        /// it.
        /// </summary>
        public Exception GetException(string errorMessage)
        {
            // Every key is non-null, so a null errorMessage never matches. FirstOrDefault then
            // yields a null factory, which is the case the fallback passed to IfNotNullWithElse
            // covers.
            return _exceptions.Where(exception => string.Equals(exception.Key, errorMessage, StringComparison.InvariantCultureIgnoreCase))
                .Select(exception => exception.Value)
                .FirstOrDefault()
                .IfNotNullWithElse(func => func(), new Func<Exception>(
                       () => new GeneralOnlineActivationException(errorMessage, StringResources.LicenseTool_OnlineActivationError)));
        }

        /// <summary>
        /// The factories take no arguments, which is why the list can store them as
        /// Func&lt;Exception&gt;; none of them sees the errorMessage that selected it.
        /// </summary>
        private static Exception createNotEnoughModuleQuantityException()
        {
            return new NotEnoughModuleQuantityException(
                "Computer from request contains less module quantity than expected.",
                StringResources.LicenseTool_NotEnoughModuleQuantityError);
        }

        private static Exception createRequestKeyHasMoreComputersException()
        {
            return new RequestKeyHasMoreComputersException(
                "Request key has more computers.",
                StringResources.LicenseTool_RequestKeyHasMoreComputers);
        }

        private static Exception createComputerFromRequestNotFoundInConfigurationException()
        {
            return new ComputerFromRequestNotFoundInConfigurationException(
                "Computer from request not found in configuration.",
                StringResources.LicenseTool_ComputerFromRequestNotFoundInConfiguration);
        }

        private static Exception createRequestFileHasModuleWhichNotInOrderException()
        {
            return new RequestFileHasModuleWhichNotInOrderException(
                "Request file has module which is not in order.",
                StringResources.LicenseTool_RequestFileHasModuleWhichNotInOrder);
        }

        private static Exception createRequestFileHasMoreModulesThanInOrderException()
        {
            return new RequestFileHasMoreModulesThanInOrderException(
                "Request file has more modules than in order.",
                StringResources.LicenseTool_RequestFileHasMoreModulesThenInOrder);
        }

        private static Exception createConfiguriationNotFoundBySerialNumberException()
        {
            return new ConfiguriationNotFoundBySerialNumberException(
                "Configuriation not found by serial number.",
                StringResources.LicenseTool_ConfiguriationNotFoundBySerialNumber);
        }

        /// <summary>
        /// Five keys (empty, not found, in history, expired, not active yet) all map to
        /// SerialNumberException, so callers can tell them apart only by message text, not by type.
        /// </summary>
        private static Exception createSerialNumberIsEmptyException()
        {
            return new SerialNumberException(
                "Serial number is empty.",
                StringResources.LicenseTool_SerialNumberIsEmpty);
        }

        private static Exception createSerialNumberNotFoundException()
        {
            return new SerialNumberException(
                "Serial number not found.",
                StringResources.LicenseTool_SerialNumberNotFound);
        }

        private static Exception createSerialNumberIsNotInHistoryException()
        {
            return new SerialNumberException(
                "Serial number is in history.",
                StringResources.LicenseTool_SerialNumberIsInHistory);
        }

        private static Exception createSerialNumberIsExpiredException()
        {
            return new SerialNumberException(
                "Serial number is expired.",
                StringResources.LicenseTool_SerialNumberIsExpired);
        }

        private static Exception createSerialNumberIsNotActiveYetException()
        {
            return new SerialNumberException(
                "Serial number is not active yet.",
                StringResources.LicenseTool_SerialNumberIsNotActiveYet);
        }

        /// <summary>
        /// This key carries an extra "ngp.error." prefix, and it must match the service text
        /// exactly apart from case.
        /// </summary>
        private static Exception createExceededModuleQuantityInConfigurationException()
        {
            return new ExceededModuleQuantityInConfigurationException(
                "NGP error: exceeded module quantity in configuration.",
                StringResources.LicenseTool_ExceededModuleQuantityInConfiguration);
        }

        /// <summary>
        /// ComputerNotFoundByHIDException and NotUniqueComputersInRequest are built with the same
        /// message-plus-localized-text pair as the other factories.
        /// </summary>
        private static Exception createComputerNotFoundByHIDException()
        {
            return new ComputerNotFoundByHIDException(
                "Computer not found by HID.",
                StringResources.LicenseTool_ComputerNotFoundByHID);
        }

        private static Exception createNotUniqueComputersInRequest()
        {
            return new NotUniqueComputersInRequest(
                "Cumputers in request are not unique",
                StringResources.LicenseTool_NotUniqueComputersInRequest);
        }
    }
}
