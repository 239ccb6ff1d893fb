/*
 * Presents a macro as a secured entity of the Macro device type, keyed by the macro's Guid. Its
 * name serves as both the display name and the id-with-name text. The Mode property reports which
 * case of the macro's mode oneof is set.
 */
using System;
using Norvivio.Bl.Logic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
	/// <summary>
	/// Описание макроса, который можно установить правам
	/// </summary>
	public class MacroEntity 
        : BaseSecuredEntity, IMacroEntity
    {
		private readonly IMacro _macro;
		public MacroEntity(IMacro macro)
			: base(macro.Guid,Contracts.Security.DeviceType.Macro)
		{
			_macro = macro;
		}

		public override string DisplayIdWithName => _macro.Name;

		/// <summary>
		/// Gives only the oneof case tag, not the mode's contents.
		/// </summary>
		public MacroMode.TypeOneofCase Mode => _macro.Mode.TypeCase;

		public override DisplayId DisplayId
		{
			// The getter is built from a string literal rather than from the macro, and the setter
			// drops assigned values.
			get => "";
			set
			{ }
		}

		public override string DisplayName
		{
			// Setting the display name has no effect, and the getter always returns the macro's
			// own name.
			get => _macro.Name;
			set
			{ }
		}
	}
}
