using Axiom.Core;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// SceneManager used for map scenes.
	/// </summary>
	public class MapSceneManager : SceneManager
	{
		/// <summary>
		/// Creates a scene manager with the given name
		/// </summary>
		public MapSceneManager(string name) : base(name)
		{
		}

		/// <summary>
		/// Informs about the type of the SceneManager
		/// </summary>
		public override string TypeName
		{
			// Must match metaData.typeName in the factory.
			get { return "MapSceneManager"; }
		}
	}

	/// <summary>
	/// Factory for MapSceneManager instances.
	/// </summary>
	public class MapSceneManagerFactory : SceneManagerFactory
	{
		/// <summary>
		/// Initializes the metadata well known and used by all instances.
		/// </summary>
		protected override void InitMetaData()
		{
			metaData.typeName = "MapSceneManager";
			metaData.description = "The map scene manager";
			metaData.sceneTypeMask = SceneType.Generic;
			// The map has no world geometry, so the factory offers none.
			metaData.worldGeometrySupported = false;
		}

		/// <summary>
		/// Creates an instance of the map SceneManager.
		/// </summary>
		/// <param name="name">Name of the map SceneManager.</param>
		/// <returns>An instance of map SceneManager.</returns>
		public override SceneManager CreateInstance(string name)
		{
			return new MapSceneManager(name);
		}

		/// <summary>
		/// Destroys a map SceneManager.
		/// </summary>
		/// <param name="instance">A SceneManager instance to destroy.</param>
		public override void DestroyInstance(SceneManager instance)
		{
			// The factory owns the instances it creates and disposes them here.
			instance.Dispose();
		}
	}
}
