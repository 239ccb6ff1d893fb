/*
 * Defines a caption attribute that turns its resource key into localized text, and a marker
 * attribute for search-criterion properties.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class CaptionAttribute : global::System.Attribute
	{
		private readonly string _caption;

		public CaptionAttribute( string caption )
		{
			// The key is resolved once, when the attribute is built, using the resource culture
			// set at that time.
			_caption = StringResources.ResourceManager.GetString(caption, StringResources.Culture);
		}

		public static string GetCaption( global::System.Type type )
		{
			// With inherit set to false, a caption on a base class is not found; a type without
			// one gets an empty string.
			var attribute = global::System.Attribute.GetCustomAttribute(type, typeof(CaptionAttribute), false) as CaptionAttribute;
			return attribute != null ? attribute._caption : string.Empty;
		}
	}

	/// <summary>
	/// Добавляется к свойствам объекта, которые будут использоваться как критерии поиска
	/// </summary>
	public class MetadataSearchAttribute : global::System.Attribute
	{
	}
}
