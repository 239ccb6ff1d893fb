namespace DRAREREX.Application.LicenseTool.Services
{
    /// <summary>
    /// Defines error keys.
    /// </summary>
    public class ErrorKeys
    {
        // ReSharper disable InconsistentNaming
        /// <summary>
        /// The error not enough module quantity
        /// </summary>
        public const string ERROR_NOT_ENOUGH_MODULE_QUANTITY = "computer.from.request.contains.less.module.quantity.than.expected";

        /// <summary>
        /// The request key has more computers
        /// </summary>
        public const string REQUEST_KEY_HAS_MORE_COMPUTERS = "request.key.has.more.computers";

        /// <summary> 
        /// The error computer not found in configuration exception
        /// </summary>
        public const string COMPUTER_FROM_REQUEST_NOT_FOUND_IN_CONFIGURATION_EXCEPTION =
            "computer.from.request.not.found.in.configuration";

        /// <summary>
        /// The error request file has module which not in order
        /// </summary>
        public const string REQUEST_FILE_HAS_MODULE_WHICH_NOT_IN_ORDER = "request.file.has.module.which.not.in.order";

        /// <summary>
        /// The error request file has more modules then in order
        /// </summary>
        public const string REQUEST_FILE_HAS_MORE_MODULES_THAN_IN_ORDER = "request.file.has.more.modules.then.in.order";

        /// <summary>
        /// The error configuration not found by serial number
        /// </summary>
        public const string CONFIGURATION_NOT_FOUND_BY_SERIAL_NUMBER = "configuriation.not.found.by.serial.number";

        /// <summary>
        /// The error serial number is empty
        /// </summary>
        public const string SERIAL_NUMBER_IS_EMPTY = "serial.number.is.empty";

        /// <summary>
        /// The error exceeded module quantity in configuration
        /// </summary>
        public const string NGP_ERROR_EXCEEDED_MODULE_QUANTITY_IN_CONFIGURATION =
            "ngp.error.exceeded.module.quantity.in.configuration";

        /// <summary>
        /// The error serial number not found
        /// </summary>
        public const string SERIAL_NUMBER_NOT_FOUND = "serial.number.not.found";

        /// <summary>
        /// The error serial number is in history
        /// </summary>
        public const string SERIAL_NUMBER_IS_IN_HISTORY = "serial.number.is.in.history";

        /// <summary>
        /// The error serial number is expired
        /// </summary>
        public const string SERIAL_NUMBER_IS_EXPIRED = "serial.number.is.expired";

        /// <summary>
        /// The error serial number is not active
        /// </summary>
        public const string SERIAL_NUMBER_IS_NOT_ACTIVE_YET = "serial.number.is.not.active.yet";

        /// <summary>
        /// The error computer not found by HID
        /// </summary>
        public const string ERROR_COMPUTER_NOT_FOUND_BY_HID = "error.computer.not.found.by.hid";

        /// <summary>
        /// The error not unique computers in file request
        /// </summary>
        public const string ERROR_NOT_UNIQUE_COMPUTERS_IN_FILE_REQUEST = "not.unique.computers.in.file.request";

        /// <summary>
        /// The error cant increase module quantity more than in system
        /// </summary>
        public const string CANT_INCREASE_MODULE_QUANTITY_MORE_THAN_IN_SYSTEM = "cant.increase.module.quantity.more.than.in.system";
        // ReSharper restore InconsistentNaming
    }
}
