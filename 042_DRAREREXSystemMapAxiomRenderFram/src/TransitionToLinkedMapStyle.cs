using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	///<summary>Стиль отображения кнопки перехода на другую локацию.</summary>
	internal class TransitionToLinkedMapStyle : ITransitionToLinkedMapStyle
	{
		/// <summary>
		/// Used by the public constructor. The private constructor rejects a null or empty base
		/// name.
		/// </summary>
		private const string DEFAULT_MATERIAL_BASE_NAME = "TransitionToLinkedMap";

	    ///<summary>
		/// Базовое имя материала, из которого собирается имя используемого материала.
		///</summary>
		protected string MaterialBaseName { get; set; }

		#region IMarkerEntityStyle members

		///<inheritdoc/>
		public Size Size { get; set; }

		#endregion IMarkerEntityStyle members

		///<summary>
		/// Конструктор стиля.
		///</summary>
		public TransitionToLinkedMapStyle() : this(DEFAULT_MATERIAL_BASE_NAME)
		{
		}

		///<summary>
		/// Конструктор стиля.
		///</summary>
		///<param name="materialBaseName">Базовое имя материала.</param>
		private TransitionToLinkedMapStyle(string materialBaseName)
		{
			// Guard throws on null or empty input, so MaterialBaseName is never empty after
			// construction.
			MaterialBaseName = Guard.ArgumentNotNullOrEmpty(materialBaseName, "materialBaseName");
		}

		#region IBillboardStyle members

		///<inheritdoc/>
		public string GetMaterialName(ISceneEntity entity)
		{
            return null;
		}

		#endregion IBillboardStyle members
	}
}
