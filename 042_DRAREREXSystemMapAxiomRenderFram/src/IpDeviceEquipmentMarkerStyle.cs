using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using System.Text;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Базовый класс для оборудования
	/// </summary>
	internal abstract class IpDeviceEquipmentMarkerStyle<T> : IIpDeviceEquipmentMarkerStyle
		where T : class
	{
		const string NAMESPACE_DELIMITЕR = "/";
		protected const string HOVER_POSTFIX = "Hover";
		protected const string STATE_NORMAL = "Normal";
		protected const string STATE_INACTIVE = "Inactive";

		StringBuilder _materialNameBuilder;

		/// <summary>
		/// Builds a slash-separated material path: the folder, then the special styles, then the
		/// state style, in that order. Example: "Relay/Pinned/RelayOn/Normal". A new builder is
		/// made on every call, but the instance holds it, so calls must not overlap. If the entity
		/// is not a T, subclasses receive null.
		/// </summary>
		public string GetMaterialName(ISceneEntity entity)
		{
			T typedMarkerEntity = entity as T;
			_materialNameBuilder = new StringBuilder(GetMaterialFolderName());
			AddMarkerSpeacialStyles(typedMarkerEntity);
			AddMarkerStateStyle(typedMarkerEntity);
			return _materialNameBuilder.ToString();
		}

		/// <summary>
		/// Получить папку, в которой ищется все конкретное оборудование
		/// </summary>
		protected abstract string GetMaterialFolderName();
		/// <summary>
		/// Статус, который есть на всех маркерах
		/// </summary>
		protected abstract void AddMarkerStateStyle(T entity);
		/// <summary>
		/// Специальный статус для маркера 
		/// </summary>
		protected abstract void AddMarkerSpeacialStyles(T entity);
		/// <summary>
		/// Добавить материал из которых состоит имя материала маркера
		/// </summary>
		/// <param name="style"></param>
		protected void AddStyle(string style)
		{
			_materialNameBuilder.Append(NAMESPACE_DELIMITЕR);
			_materialNameBuilder.Append(style);
		}
	}
}
