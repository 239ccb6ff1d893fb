/*
 * Represents one macro permission as an access property, passing empty name strings and a null
 * last argument to the base constructor and exposing the mode of the macro entity.
 */
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Security;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
    /// <inheritdoc />
    public sealed class MacroPropertyDescriptor : EntityAccessPropertyDescriptor
    {
        #region Ctor

        /// <inheritdoc />
        public MacroPropertyDescriptor(IEntityPermission entityPermission, bool isReadOnly)
            : base(entityPermission, "", "", isReadOnly, null)
        {
            // The entity is converted to IMacroEntity once here, and its mode is kept for the
            // property's lifetime.
            MacroMode = entityPermission.Entity.As<Contracts.Security.IMacroEntity>().Mode;
        }

        #endregion // Ctor

        #region IMacroMode
        public Norvivio.Bl.Logic.MacroMode.TypeOneofCase MacroMode { get; }
        #endregion // IMacroMode
    }
}
