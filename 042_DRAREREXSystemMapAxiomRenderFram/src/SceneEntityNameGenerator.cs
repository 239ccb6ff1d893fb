using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	/// <summary>
	/// Класс, обеспечивающий уникальность имён сущностей сцены в рамках <see cref="AxiomMapScene"/>.
	/// </summary>
	internal class SceneEntityNameGenerator
	{
		private readonly string _meshCompoundName;
		private readonly string _entityCompoundName;

		/// <summary>
		/// <see cref="_nextMeshId"/> - коллекция id для сущностей Mesh, <see cref="_nextEntityId"/> - коллеция id для сущностей Entity. 
		/// Ключи - <see cref="_meshCompoundName"/> и <see cref="_entityCompoundName"/> - составное имя "meshPrefix"+"baseName" и "entityPrefix"+"baseName"
		/// </summary>
		private static readonly IDictionary<string, long> _nextMeshId = new Dictionary<string, long>();
        /// <summary>
        /// Both counters are static, so every generator with the same compound name shares one
        /// sequence across all scenes in the process. Access is not synchronized.
        /// </summary>
        private static readonly IDictionary<string, long> _nextEntityId = new Dictionary<string, long>();

		/// <summary>
		/// Конструктор инициализации <see cref="SceneEntityNameGenerator"/> с пустыми префиксами
		///</summary>
		public SceneEntityNameGenerator(string baseName) :
			this(baseName, string.Empty, string.Empty)
		{ 
		}

		/// <summary>
		/// Конструктор инициализации <see cref="SceneEntityNameGenerator"/> с заданными префиксами
		///</summary>
		public SceneEntityNameGenerator(string baseName, string meshPrefix, string entityPrefix)
		{
			// The prefixes may be empty, but the base name may not be null or empty.
			Guard.ArgumentNotNullOrEmpty(baseName, nameof(baseName));

            // With prefix "m" and base name "floor", the compound name is "mfloor" and the names
            // generated are "mfloor1", "mfloor2" and so on.
            _meshCompoundName = meshPrefix + baseName;
			_entityCompoundName = entityPrefix + baseName;

			// An existing counter is kept as it is, so a new generator never restarts a sequence
			// and never repeats a name already handed out.
			setupCollection(_nextMeshId, _meshCompoundName);
			setupCollection(_nextEntityId, _entityCompoundName);
		}


		/// <summary>
		/// Генерация следующего уникального имени Mesh-сущности
		/// </summary>
		/// <returns>Сгенерированное имя</returns>
		public string GenerateMeshName()
		{
			return getNextUniqueName(_nextMeshId, _meshCompoundName);
		}

		/// <summary>
		/// Генерация следующего уникального имени Entity-сущности
		/// </summary>
		/// <returns>Сгенерированное имя</returns>
		public string GenerateEntityName()
		{
			return getNextUniqueName(_nextEntityId, _entityCompoundName);
		}
        
		private string getNextUniqueName(IDictionary<string, long> nextId, string compoundName)
		{
            nextId.TryGetValue(compoundName, out long id);
			// Counting starts from 1, because the stored value is the last id used, and 0 means
			// none has been used yet.
			id++;
			nextId[compoundName] = id;

			return compoundName + id;
		}

		private void setupCollection(IDictionary<string, long> nextIdCollection, string name)
		{
			if (!nextIdCollection.ContainsKey(name))
			{
				nextIdCollection[name] = 0;
			}
		}
	}
}
