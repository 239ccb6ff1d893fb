/*
 * Groups LicenseServiceStatus values into valid, demo and active sets and turns each status into a
 * localized description. IsActive accepts a subset of what IsValid accepts, and ToLocalizedString
 * maps each status named in its cases to one StringResources entry.
 */
using Norvivio.Bl.License;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Utility
{
    public static class LicenseServiceStatusExtensions
    {
        /// <summary>
        /// Of the statuses named in ToLocalizedString, only an expired licence, an expired demo,
        /// and an invalid, missing or mismatching key fail. An unavailable service and an unknown
        /// error still pass.
        /// </summary>
        public static bool IsValid(this LicenseServiceStatus status)
        {
            return status == LicenseServiceStatus.LsOk ||
                   status == LicenseServiceStatus.LsDemoActive ||
                   status == LicenseServiceStatus.LsUnavailable ||
                   status == LicenseServiceStatus.LsDemoInactive ||
                   status == LicenseServiceStatus.LsUnknown;
        }

        public static bool IsDemo(this LicenseServiceStatus status)
        {
            // LsDemoExpired is demo here but fails IsValid, so a status can be both demo and
            // invalid.
            return status == LicenseServiceStatus.LsDemoActive ||
                   status == LicenseServiceStatus.LsDemoExpired ||
                   status == LicenseServiceStatus.LsDemoInactive;
        }

        /// <summary>
        /// Возвращает локализованное описание состояния лицензии.
        /// </summary>
        /// <returns>Локализованное описание лицензии.</returns>
        public static string ToLocalizedString(this LicenseServiceStatus status)
        {
            // Stays empty only when the default branch is reached and the Guard call returns.
            string result = string.Empty;
            switch (status)
            {
                case LicenseServiceStatus.LsOk: // Лицензия получена и действительна
                    result = StringResources.HostTypeDescriptor_LicenseModeOk;
                    break;
                case LicenseServiceStatus.LsDemoActive: // Демо-лицензия получена и действительна.
                    result = StringResources.HostTypeDescriptor_LicenseModeDemoActive;
                    break;
                case LicenseServiceStatus.LsDemoExpired: // Срок действия демо-лицензии истек.
                    result = StringResources.HostTypeDescriptor_LicenseModeDemoExpired;
                    break;
                case LicenseServiceStatus.LsDemoInactive: // Действие демо-лицензии не начиналось (демо-лицензия не активирована).
                    result = StringResources.HostTypeDescriptor_LicenseModeDemoInactive;
                    break;
                case LicenseServiceStatus.LsExpired: // Срок действия полученной лицензии истек.
                    result = StringResources.HostTypeDescriptor_LicenseModeExpired;
                    break;
                case LicenseServiceStatus.LsInvalidKey: // Предоставлен неверный ключ. 
                    result = StringResources.HostTypeDescriptor_LicenseModeInvalidKey;
                    break;
                case LicenseServiceStatus.LsUnknown: // Неизвестная ошибка.
                    result = StringResources.HostTypeDescriptor_LicenseModeUnknown;
                    break;
                case LicenseServiceStatus.LsNoKey: // Ключ не задан.
                    result = StringResources.HostTypeDescriptor_LicenseModeNoKey;
                    break;
                case LicenseServiceStatus.LsMismatchingKey: // Ключ не соответствует модели аппаратного сервера.
                    result = StringResources.HostTypeDescriptor_LicenseModeMismatchingKey;
                    break;
                case LicenseServiceStatus.LsUnavailable: // Служба лицензирования недоступна.
                    result = StringResources.HostTypeDescriptor_LicenseUnavailable;
                    break;
                default:
                    // Unsupported values are logged through Guard; if that call returns, the
                    // method gives back an empty string.
                    Guard.LogAndFailValueNotSupported(status, "License service status has unsupported value.");
                    break;
            }
            return result;
        }

        /// <summary>
        /// A licence in force: a valid key, an active demo, or a licence service that cannot be reached.
        /// </summary>
        public static bool IsActive(this LicenseServiceStatus status)
        {
            // Narrower than IsValid: LsDemoInactive and LsUnknown are valid but not active.
            return status == LicenseServiceStatus.LsOk ||
                   status == LicenseServiceStatus.LsDemoActive ||
                   status == LicenseServiceStatus.LsUnavailable;
        }
    }
}
