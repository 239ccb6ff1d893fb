/*
 * Turns the error keys returned by the key-sale web service into exceptions that carry both a
 * fixed English message and a localized text. A list pairs each known key with a static factory. A
 * lookup scans that list and runs the first matching factory; otherwise it builds a generic
 * online-activation error that holds the raw key. Every factory creates a new exception, so each
 * call returns a fresh instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Application.LicenseTool.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Application.LicenseTool.BusinessLayer
{
    /// <summary>
    /// Обработчик ошибок веб-сервиса
    /// </summary>
    public class SaleServiceExceptionBuilder : ISaleServiceExceptionBuilder
    {
        /// <summary>
        /// Comparison is case-insensitive and covers the whole string, so
        /// "SERIAL.NUMBER.IS.EXPIRED" finds the expired factory, but a key followed by appended
        /// parameters finds nothing. With no match, the raw text becomes the exception message and
        /// the generic online activation error resource becomes the localized text. A null message
        /// also falls back this way, since it equals no key.
        /// </summary>
        public Exception GetException(string errorMessage)
        {
            return _exceptions.Where(predicate: exception => string.Equals(exception.Key, errorMessage, StringComparison.InvariantCultureIgnoreCase))
                .Select(selector: exception => exception.Value)
                .FirstOrDefault()
                .IfNotNullWithElse(func: func => func(), elseFunc: () => new LocalizedException(message: errorMessage, StringResources.LicenseTool_OnlineActivationError));
        }

        /// <summary>
        /// Keys must match the service's spelling exactly apart from case, including forms such as
        /// "configuriation". The list is scanned in order, so with a duplicate key only the first
        /// entry would ever be used.
        /// </summary>
        private readonly List<KeyValuePair<string, Func<Exception>>> _exceptions = new List<KeyValuePair<string, Func<Exception>>>
            {
                new KeyValuePair<string, Func<Exception>>(key: "computer.from.request.contains.less.module.quantity.than.expected", createNotEnoughModuleQuantityException),
                new KeyValuePair<string, Func<Exception>>(key: "request.key.has.more.computers", createRequestKeyHasMoreComputersException),
                new KeyValuePair<string, Func<Exception>>(key: "computer.from.request.not.found.in.configuration", createComputerFromRequestNotFoundInConfigurationException),
                new KeyValuePair<string, Func<Exception>>(key: "request.file.has.module.which.not.in.order", createRequestFileHasModuleWhichNotInOrderException),
                new KeyValuePair<string, Func<Exception>>(key: "request.file.has.more.modules.then.in.order", createRequestFileHasMoreModulesThanInOrderException),
                new KeyValuePair<string, Func<Exception>>(key: "configuriation.not.found.by.serial.number", createConfigurationNotFoundBySerialNumberException),
                new KeyValuePair<string, Func<Exception>>(key: "serial.number.is.empty", createSerialNumberIsEmptyException),
                new KeyValuePair<string, Func<Exception>>(key: "serial.number.not.found", createSerialNumberNotFoundException),
                new KeyValuePair<string, Func<Exception>>(key: "serial.number.is.in.history", createSerialNumberIsNotInHistoryException),
                new KeyValuePair<string, Func<Exception>>(key: "serial.number.is.expired", createSerialNumberIsExpiredException),
                new KeyValuePair<string, Func<Exception>>(key: "serial.number.is.not.active.yet", createSerialNumberIsNotActiveYetException),
                new KeyValuePair<string, Func<Exception>>(key: "ngp.error.exceeded.module.quantity.in.configuration", createExceededModuleQuantityInConfigurationException),
                new KeyValuePair<string, Func<Exception>>(key: "error.computer.not.found.by.hid", createComputerNotFoundByHIDException),
                new KeyValuePair<string, Func<Exception>>(key: "not.unique.computers.in.file.request", createNotUniqueComputersInRequest),
                new KeyValuePair<string, Func<Exception>>(key: "cant.increase.module.quantity.more.than.in.system", createCantIncreaseModuleQuantityMoreThanInSystem),
            };

        #region Exceptions

        /// <summary>
        /// Each factory below pairs a fixed English message with the StringResources entry for the
        /// same condition and takes no input, so mapped exceptions do not keep the raw key text.
        /// </summary>
        private static Exception createNotEnoughModuleQuantityException()
        {
            return new LocalizedException(message: @"Computer from request contains less module quantity than expected.",
                localizedMessage: StringResources.LicenseTool_NotEnoughModuleQuantityError);
        }

        private static Exception createRequestKeyHasMoreComputersException()
        {
            return new LocalizedException(message: "Request key has more computers.", localizedMessage: StringResources.LicenseTool_RequestKeyHasMoreComputers);
        }

        private static Exception createComputerFromRequestNotFoundInConfigurationException()
        {
            return new LocalizedException(message: "Computer from request not found in configuration.",
                localizedMessage: StringResources.LicenseTool_ComputerFromRequestNotFoundInConfiguration);
        }

        private static Exception createRequestFileHasModuleWhichNotInOrderException()
        {
            return new LocalizedException(message: "Request file has module which is not in order.",
                localizedMessage: StringResources.LicenseTool_RequestFileHasModuleWhichNotInOrder);
        }

        /// <summary>
        /// Mapped from "cant.increase.module.quantity.more.than.in.system", the last entry in the
        /// list; the order of factories in this region does not affect lookup.
        /// </summary>
        private static Exception createCantIncreaseModuleQuantityMoreThanInSystem()
        {
            return new LocalizedException(message: "Cant increase module quantity more than in system",
                localizedMessage: StringResources.LicenseTool_CantIncreaseModuleQuantityMoreThanInSystem);
        }

        private static Exception createRequestFileHasMoreModulesThanInOrderException()
        {
            return new LocalizedException(message: "Request file has more modules than in order.",
                localizedMessage: StringResources.LicenseTool_RequestFileHasMoreModulesThenInOrder);
        }

        private static Exception createConfigurationNotFoundBySerialNumberException()
        {
            return new LocalizedException(message: "Configuration not found by serial number.",
                localizedMessage: StringResources.LicenseTool_ConfiguriationNotFoundBySerialNumber);
        }

        /// <summary>
        /// Mapped from "serial.number.is.empty"; this comes from the service's reply, not from any
        /// local check of the input.
        /// </summary>
        private static Exception createSerialNumberIsEmptyException()
        {
            return new LocalizedException(message: "Serial number is empty.", localizedMessage: StringResources.LicenseTool_SerialNumberIsEmpty);
        }

        private static Exception createSerialNumberNotFoundException()
        {
            return new LocalizedException(message: "Serial number not found.", localizedMessage: StringResources.LicenseTool_SerialNumberNotFound);
        }

        /// <summary>
        /// Reached through the key "serial.number.is.in.history"; its message states that the
        /// number is in history.
        /// </summary>
        private static Exception createSerialNumberIsNotInHistoryException()
        {
            return new LocalizedException(message: "Serial number is in history.", localizedMessage: StringResources.LicenseTool_SerialNumberIsInHistory);
        }

        /// <summary>
        /// Expired and not-yet-active each have their own key and resource, so the user sees which
        /// side of the validity period failed.
        /// </summary>
        private static Exception createSerialNumberIsExpiredException()
        {
            return new LocalizedException(message: "Serial number is expired.", localizedMessage: StringResources.LicenseTool_SerialNumberIsExpired);
        }

        private static Exception createSerialNumberIsNotActiveYetException()
        {
            return new LocalizedException(message: "Serial number is not active yet.", localizedMessage: StringResources.LicenseTool_SerialNumberIsNotActiveYet);
        }

        private static Exception createExceededModuleQuantityInConfigurationException()
        {
            // The English message keeps the "NGP error" prefix that its key carries as
            // "ngp.error".
            return new LocalizedException(message: "NGP error: exceeded module quantity in configuration.",
                localizedMessage: StringResources.LicenseTool_ExceededModuleQuantityInConfiguration);
        }

        /// <summary>
        /// Mapped from "error.computer.not.found.by.hid", whose "error" prefix is not repeated in
        /// the message.
        /// </summary>
        private static Exception createComputerNotFoundByHIDException()
        {
            return new LocalizedException(message: "Computer not found by HID.", localizedMessage: StringResources.LicenseTool_ComputerNotFoundByHID);
        }

        /// <summary>
        /// Used for the key "not.unique.computers.in.file.request"; its message speaks of a request
        /// rather than a file.
        /// </summary>
        private static Exception createNotUniqueComputersInRequest()
        {
            return new LocalizedException(message: "Computers in request are not unique", localizedMessage: StringResources.LicenseTool_NotUniqueComputersInRequest);
        }
        #endregion
    }
}
