using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.Security.Permissions
{
    /// <summary>
    /// Прав на доступ к операциям с макросами
    /// </summary>
    [Serializable]
    [Flags]
    public enum MacrosAccess
    {
        /// <summary>
        /// Нет доступа
        /// </summary>
        [LocalizableDisplayName("Permission_NoAccess")]
        [OperationInfo("fff6f688-d6ca-48dc-b2cd-c781f61bd541")]
        NoAccess = 0,

        /// <summary>
        /// Полный доступ разрешен
        /// </summary>
        [LocalizableDisplayName("CommentAccess_Create")]
        [OperationInfo("c4b51180-3432-4fe0-abc4-c645bb93537e")]
        FullAccess = 1
    }
}
