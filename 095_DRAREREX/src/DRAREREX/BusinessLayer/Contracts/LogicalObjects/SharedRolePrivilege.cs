using System;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
	/// <summary>
	/// Привилегия на совместный ресурс
	/// </summary>
	[Flags]
	public enum SharedRolePrivilege
	{
		/// <summary>
		/// Нет привилегий
		/// </summary>
		None = 0,

		/// <summary>
		/// Папка доступна
		/// </summary>
		Read,

		/// <summary>
		/// Разрешение шарить дальше
		/// </summary>
		ReShare = 4,

		/// <summary>
		/// Разрешение редактировать ячейки макетов
		/// </summary>
		EditCells = 2,

		/// <summary>
		/// Разрешение удаления
		/// </summary>
		Remove = 8,

		/// <summary>
		/// Зарезервировано					
		/// </summary>
		RESERVED1 = 16,

		/// <summary>
		/// Зарезервировано					
		/// </summary>
		RESERVED2 = 32,

		/// <summary>
		/// Зарезервировано					
		/// </summary>
		RESERVED3 = 64,

		/// <summary>
		/// Зарезервировано
		/// </summary>
		RESERVED4 = 128,
		
		/// <summary>
		/// Все права
		/// </summary>
		All = Read | EditCells | ReShare | Remove | RESERVED1 | RESERVED2 | RESERVED3 | RESERVED4
	}
}
