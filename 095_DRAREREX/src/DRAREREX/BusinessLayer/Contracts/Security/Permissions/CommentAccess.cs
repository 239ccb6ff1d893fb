using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
    /// <summary>
    /// Доступ к операциям с комментариямии
    /// </summary>
    [Serializable]
    [Flags]
    public enum CommentAccess
    {
        /// <summary>
        /// Нет доступа
        /// </summary>
        [LocalizableDisplayName("Permission_NoAccess")]
        [OperationInfo("76F09084-BB00-43B0-90FC-2CB638D2BA93")]
        NoAccess = 1,

        /// <summary>
        /// Создание комментариев разрешено
        /// </summary>
        [LocalizableDisplayName("CommentAccess_Create")]
        [OperationInfo("50D6A1C0-2354-43A9-BED8-55494297B331")]
        Create = NoAccess + 2,

        /// <summary>
        /// Создание и просмотр закрытых комментариев разрешено
        /// </summary>
        [LocalizableDisplayName("CommentAccess_CreateProtect")]
        [OperationInfo("A136DC9F-2183-4355-8C27-DFFF3173B1AD")]
        CreateProtect = Create + 4,

        /// <summary>
        /// Изменение и удаление комментариев разрешено
        /// </summary>
        [LocalizableDisplayName("CommentAccess_CreateProtectEditDelete")]
        [OperationInfo("DDD71492-B442-46F3-909E-69FDB8CD6301")]
        CreateProtectEditDelete = CreateProtect + 8
    }
}
