using System;
using System.Collections;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.Contracts
{
	/// <summary>
	/// Список именованных объектов
	/// </summary>
	public interface INamedComponentContainer<T> : IEnumerable<T> where T : class, INamedComponent
	{
		/// <summary>
		/// Количество объектов в списке
		/// </summary>
		int Count { get; }

		/// <summary>
		/// Добавляет объект в список. Если objectToAdd = null, то метод ничего не делает.
		/// </summary>
		/// <param name="objectToAdd"> Объект добавляемый в список </param>		
		/// <exception cref="ArgumentException">Выбрасывается в случае если объект с таким именем уже есть в списке</exception>
		void Add(T objectToAdd);

		/// <summary>
		/// Удаляет объект из списка. Если объект не содержится в списке, то метод ничего не делает.
		/// </summary>
		/// <param name="objectToRemove">Удаляемый объект должен обладать адекватным именем, т.е. в списке есть объект с таким именем.</param>
		/// <returns>Возвращает false если objectToRemove не содержится в списке, в противном случае true</returns>
		bool Remove(T objectToRemove);

		/// <summary>
		/// Удаляет объект из списка по имени. Если объекта с таким именем в списке нет, метод ничего не делает.
		/// </summary>
		bool Remove(string name);

		/// <summary>
		/// Удаляет все объекты из списка
		/// </summary>
		void Clear();

		/// <summary>
		/// The array must be big enough to take Count items.
		/// </summary>
		void CopyTo(T[] array);

		/// <summary>
		/// Gives the stored objects as a collection, next to enumerating the container.
		/// </summary>
		ICollection<T> Values { get; }

		/// <summary>
		/// Поиск объекта в списке
		/// </summary>
		/// <param name="objectName">Имя искомого объекта</param>
		/// <returns>Искомый обьект, в случае если объект не найден, вернет null</returns>
		T Lookup(string objectName);

		/// <summary>
		/// Поиск объекта в списке
		/// </summary>
		/// <param name="name">Имя искомого объекта</param>
		/// <param name="component">Найденный объект, в случае если объект не найден, вернет null</param>
		/// <returns>True - объект найден</returns>
		bool TryGetValue(string name, out T component);

		/// <summary>
		/// Проверяем существует ли объект в списке
		/// </summary>
		/// <param name="objectName">Имя проверяемого объекта</param>
		/// <returns>true - существует</returns>
		bool Exists(string objectName);
	}
}
