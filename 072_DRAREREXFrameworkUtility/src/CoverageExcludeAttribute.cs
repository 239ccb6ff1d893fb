using System;

namespace DRAREREX.Framework.Utility
{
	/// <summary>Класс для исключения кода из кода покрытия тестами.</summary>
	public class CoverageExcludeAttribute : Attribute
	{
	}
}
