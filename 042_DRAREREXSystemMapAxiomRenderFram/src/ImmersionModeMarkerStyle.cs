using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Map.Contracts.Entities;
using DRAREREX.System.Map.AxiomRenderFramework.Entities;
using DRAREREX.Framework.BaseUtils;
using System;
using System.Text;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Implements an entity style with a customizable name and type change between Hover and Normal.
	/// </summary>
	public class ImmersionModeMarkerStyle : IImmersionModeMarkerStyle
	{
		/// <summary>
		/// Material name by default.
		/// </summary>
		private const String DEFAULT_MATERIAL_BASE_NAME = "ImmersionModeMarker";

		/// <summary>
		/// Material names are built as base name, this delimiter, then a state suffix, e.g.
		/// "ImmersionModeMarker/Hover" or "ImmersionModeMarker/Normal".
		/// </summary>
		private const String NAMESPACE_DELIMITER = "/";
		private const String STATE_HOVER                = "Hover";
		private const String STATE_NORMAL               = "Normal";

		#region === Fields ===============================================================================

		/// <summary>
		/// Never null or empty once constructed, so every returned name starts with a real prefix.
		/// </summary>
		private readonly String	_materialBaseName;

		#endregion ======================================================================= Fields ===

		#region === Constructors =========================================================================

		/// <summary>
		/// Creates an instance of the type using the default base material name.
		/// </summary>
		public ImmersionModeMarkerStyle()
			: this(DEFAULT_MATERIAL_BASE_NAME)
		{
		}

		#endregion ====================================================================== Constructors ===

		#region === Constructors =========================================================================

		/// <summary>
		/// Creates an instance of the type with a custom base material name.
		/// </summary>
		/// <param name="materialBaseName">the base name of the material. Cannot be null or empty.</param>
		public ImmersionModeMarkerStyle(String materialBaseName)
		{
			// Rejects null or empty names here so GetMaterialName never yields a name starting
			// with the delimiter.
			_materialBaseName = Guard.ArgumentNotNullOrEmpty(materialBaseName, "materialBaseName");
		}

		#endregion ====================================================================== Constructors ===

		#region === IImmersionModeMarkerStyle Members ==========================================

		/// <summary>
		/// Gets the corresponding material path to use with the entity.
		/// </summary>
		/// <param name="entity">the entity for which to retrieve the material name.</param>
		/// <returns>the name of the material to use with the entity.</returns>
		public String GetMaterialName(ISceneEntity entity)
		{

			// Only immersion-mode markers carry a hover state; null or any other entity type gives
			// null here.
			ImmersionModeMarkerEntity immersionModeMarker = entity as ImmersionModeMarkerEntity;

			// Empty string means no material for entities this style does not handle.
			if (immersionModeMarker == null) return "";

			StringBuilder sb = new StringBuilder(_materialBaseName);
			sb.Append(NAMESPACE_DELIMITER);
			// Hover wins over Normal only while IsHovered is true; the name changes whenever hover
			// toggles.
			sb.Append(immersionModeMarker.IsHovered ? STATE_HOVER : STATE_NORMAL);

			return sb.ToString();
		}

		#endregion ================================== IImmersionModeMarkerStyle Members ===
	}
}
