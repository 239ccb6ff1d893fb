using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GuiClient
{
    /// <summary>
    /// Менеджер сборок с пользовательскими конфигураторами и UI-объектами.
    /// </summary>
    class UserObjectAssemblyManager
    {
        /// <summary>
        /// загрузчик сборок из сторонних путей
        /// </summary>
        private CustomPathAssemblyLoader _customPathLoader;

        /// <summary>
        /// соответствие имени типа объекта и сборки с фабрикой конфигуратора
        /// </summary>
        private Dictionary<string, MappingInfo> _mapConfigurators = new Dictionary<string, MappingInfo>();

        /// <summary>
        /// соответствие имени типа объекта и сборки с фабрикой UI-объекта
        /// </summary>
        private Dictionary<string, MappingInfo> _mapUiObjects = new Dictionary<string, MappingInfo>();

        /// <summary>
        /// уже загруженные типы конфигураторов
        /// </summary>
        private Dictionary<string, Type> _loadedConfigurators = new Dictionary<string, Type>();

        /// <summary>
        /// уже загруженные типы UI-объектов
        /// </summary>
        private Dictionary<string, Type> _loadedUiObjects = new Dictionary<string, Type>();

        /// <summary>
        /// конструктор: просмотр сборок в указанных путях и в каталоге приложения
        /// </summary>
        /// <param name="addPath">дополнительные пути поиска сборок</param>
        public UserObjectAssemblyManager(IEnumerable<string> addPath)
        {
            string[] args = Environment.GetCommandLineArgs();
            List<string> paths = new List<string>();
            if (addPath != null)
                paths.AddRange(addPath);
            // The application directory is appended last, so the extra paths are scanned and
            // probed before it.
            paths.Add(Path.GetDirectoryName(args[0]));

            // The loader must exist before any ReflectionOnlyLoadFrom below, because it hooks the
            // resolve events that find dependencies in these folders.
            _customPathLoader = new CustomPathAssemblyLoader(paths);

            // собираем список библиотек
            List<string> files = new List<string>();
            // A missing or unreadable folder is skipped, and files from later folders in the list
            // are still collected.
            foreach (string path in paths)
            {
                try
                {
                    files.AddRange(Directory.GetFiles(path, "*.dll"));
                }
                catch { }
            }

            foreach (string file in files)
            {
                try
                {
                    Assembly assembly;
                    try
                    {
                        // Reflection-only loading reads type metadata without running any plug-in
                        // code; a file that is not a managed assembly is skipped.
                        assembly = Assembly.ReflectionOnlyLoadFrom(file);
                    }
                    catch
                    {
                        continue;
                    }

                    // GetTypes throws if a dependency cannot be resolved, and then the whole file
                    // is skipped by the outer catch.
                    foreach (Type type in assembly.GetTypes())
                    {
                        // Attributes are read as CustomAttributeData because a reflection-only
                        // assembly cannot construct attribute instances.
                        IList<CustomAttributeData> attributes = CustomAttributeData.GetCustomAttributes(type);
                        foreach (CustomAttributeData attribute in attributes)
                        {
                            // определяем вид фабрики по атрибуту
                            Dictionary<string, MappingInfo> map = null;
                            // Attribute types are compared by full name, since the copy seen in
                            // the reflection-only context is a different Type object from the one
                            // referenced here.
                            if (typeof(ConfiguratorInterface.ConfiguratorFactoryAttribute).FullName == attribute.Constructor.DeclaringType.FullName)
                                map = _mapConfigurators;
                            else if (typeof(ConfiguratorInterface.UiObjectFactoryAttribute).FullName == attribute.Constructor.DeclaringType.FullName)
                                map = _mapUiObjects;

                            if (map == null)
                                continue;

                            string objectTypeName = null;
                            foreach (CustomAttributeNamedArgument argument in attribute.NamedArguments)
                            {
                                // Only the named argument ObjectTypeName is read; an attribute
                                // that sets it through a constructor argument is ignored.
                                if (argument.MemberInfo.Name == "ObjectTypeName")
                                {
                                    objectTypeName = argument.TypedValue.Value as string;
                                    break;
                                }
                            }

                            // Add throws on a duplicate object type name, and that exception drops
                            // the rest of the current file through the outer catch.
                            if (!string.IsNullOrEmpty(objectTypeName))
                                map.Add(objectTypeName, new MappingInfo(file, type.FullName));
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Найти тип конфигуратора по имени типа объекта
        /// </summary>
        public Type LookupConfigurator(string typeName)
        {
            return lookup(_mapConfigurators, typeName, _loadedConfigurators);
        }

        /// <summary>
        /// Найти тип UI-объекта по имени типа объекта
        /// </summary>
        public Type LookupUiObject(string typeName)
        {
            return lookup(_mapUiObjects, typeName, _loadedUiObjects);
        }

        /// <summary>
        /// поиск типа: при первом обращении сборка загружается, результат запоминается
        /// </summary>
        private static Type lookup(Dictionary<string, MappingInfo> map, string typeName, Dictionary<string, Type> loaded)
        {
            Type result = null;
            MappingInfo info;
            // A type is loaded only when its name is mapped and not yet cached; an unknown name
            // returns null without touching the cache.
            if (map.TryGetValue(typeName, out info) && !loaded.TryGetValue(typeName, out result))
            {
                try
                {
                    // The second load happens in the normal context, which runs code; failures are
                    // swallowed and leave the result null.
                    Assembly assembly = Assembly.LoadFrom(info.assemblyPath);
                    result = assembly.GetType(info.typeName);
                }
                catch { }
                // Null is cached too, so a failing assembly is tried only once per name.
                loaded.Add(typeName, result);
            }
            return result;
        }

        /// <summary>
        /// путь к сборке и полное имя типа фабрики
        /// </summary>
        private struct MappingInfo
        {
            public string assemblyPath;
            public string typeName;

            public MappingInfo(string assemblyPath, string typeName)
            {
                this.assemblyPath = assemblyPath;
                this.typeName = typeName;
            }
        }
    }
}
